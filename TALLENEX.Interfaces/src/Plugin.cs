/*
 * Loads one plug-in from a DLL in a given folder and wraps it so callers can run it and read its
 * assembly details. The constructor looks for a file named after the requested type and creates
 * the first type there whose PluginAttribute PType equals that same name. The run methods,
 * Version, Title and PostProcessedLoaded all check InternalPlugIn for null first, so a failed load
 * shows up as false or an empty string.
 */
using System;
using System.IO;
using System.Reflection;
using System.ComponentModel;

namespace TALLENEX.Interfaces
{
    public class Plugin
    {
        private const string DllExtension = ".dll";

        private string mPlugInAttribute;
        /// <summary>
        /// Null until SetPlugIn creates a matching type; it is public, so callers can also replace
        /// it after construction.
        /// </summary>
        public IPlugIn InternalPlugIn;

        /// <summary>
        /// A single static worker, shared by every Plugin instance.
        /// </summary>
        public static BackgroundWorker PostProcessorWorker = new BackgroundWorker();

        public Plugin(string path, string strPlugInType)
        {
            SetPlugIn(path, strPlugInType);
        }

        /// <summary>
        /// Returns false without calling anything when no plug-in is loaded; otherwise it passes
        /// sender and e straight through and returns true once the plug-in returns.
        /// </summary>
        public bool RunCmd(object sender, DoWorkEventArgs e)
        {
            if (InternalPlugIn == null)
            {
                return false;
            }
            else
            {
                InternalPlugIn.RunCmd(sender, e);
                return true;
            }
        }

        public bool RunOptions(object sender, DoWorkEventArgs e)
        {
            if (InternalPlugIn == null)
            {
                return false;
            }
            else
            {
                InternalPlugIn.RunOptions(sender, e);
                return true;
            }
        }

        public string Version()
        {
            string version = string.Empty;
            if (InternalPlugIn == null)
            {
                version = string.Empty;
            }
            else
            {
                Type plugInType = InternalPlugIn.GetType();
                Assembly assembly = plugInType.Assembly;
                version = assembly.GetName().Version.ToString();
            }
            return version;
        }

        public string Title()
        {
            string strTitle = string.Empty;
            if (InternalPlugIn == null)
            {
                strTitle = string.Empty;
            }
            else
            {
                Type plugInType = InternalPlugIn.GetType();
                Assembly assembly = plugInType.Assembly;
                if (Attribute.IsDefined(assembly, typeof(AssemblyTitleAttribute)))
                {
                    AssemblyTitleAttribute assemblyAttributeCustom = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute));
                    if (assemblyAttributeCustom != null)
                    {
                        strTitle = assemblyAttributeCustom.Title;
                    }
                }
            }

            return strTitle;
        }

        private void SetPlugIn(string path, string strPlugInType)
        {
            // Every exception in here is caught and not rethrown, so the constructor does not fail
            // from a bad load; callers detect it through PostProcessedLoaded.
            try
            {
                if (!Directory.Exists(path))
                {
                    return;
                }

                Assembly assembly;

                // The type name doubles as the file name: path "plugins" and type "Report" give
                // "plugins\Report.dll" on Windows.
                string fileName = strPlugInType + DllExtension;
                fileName = Path.Combine(path, fileName);

                if (File.Exists(fileName) == false) return;
                assembly = Assembly.LoadFile(fileName);

                if (assembly != null)
                {
                    // GetTypes throws ReflectionTypeLoadException if any type can't be loaded,
                    // which is caught below and leaves no plug-in.
                    foreach (Type t in assembly.GetTypes())
                    {
                        if (t.IsAbstract)
                        {
                            continue;
                        }
                        // Inherit is true, so a subclass of a marked class matches as well.
                        object[] attrList = t.GetCustomAttributes(typeof(PluginAttribute), true);
                        if (attrList.Length > 0)
                        {
                            foreach (PluginAttribute attribute in attrList)
                            {
                                string strAttributeType = attribute.PType;
                                if (strAttributeType == strPlugInType)
                                {
                                    // Needs a public parameterless constructor; if the type
                                    // doesn't implement IPlugIn, the cast gives null, yet the
                                    // return still ends the search at this first match.
                                    InternalPlugIn = Activator.CreateInstance(t) as IPlugIn;
                                    mPlugInAttribute = strAttributeType;
                                    return;
                                }
                            }
                        }
                    }
                }   //End of if assembly

            }
            catch (ReflectionTypeLoadException e)
            {
                Exception[] loaderExceptions = e.LoaderExceptions;

                foreach (Exception exception in loaderExceptions)
                {
                    string strException = exception.ToString();
                }
            }
            catch (Exception exception)
            {
                string Message = exception.Message;
            }
        }

        public bool PostProcessedLoaded
        {
            get
            {
                bool isLoaded = false;

                if (this.InternalPlugIn != null)
                {
                    isLoaded = true;
                }
                return isLoaded;
            }
        }

        /// <summary>
        /// Reads a 32-bit value at position 0x3C, moves to that value plus 232, and reports whether
        /// the 32-bit value there is nonzero; the file is opened read-only and both streams are
        /// disposed on exit.
        /// </summary>
        private static bool IsAssembly(string filename)
        {
            using (Stream s = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader binaryReader = new BinaryReader(s))
                {
                    s.Position = 0x3C;
                    s.Position = binaryReader.ReadUInt32() + 4 + 20 + 96 + 112;
                    return binaryReader.ReadUInt32() != 0;
                }
            }
        }

    }
}
