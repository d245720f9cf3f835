/*
 * Checks the plug-in loader against an add-on defined in this test assembly. The tests cover
 * loading it, the empty answers when loading fails, running the command and options on the
 * loader's shared background worker, and reading the add-on assembly's version and title.
 * TestAddOn echoes the work argument through its text event, so the tests can see what reached it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using TALLENEX.Interfaces;
using Xunit;

namespace TALLENEX.Tests
{
    /// <summary>
    /// The add-on the tests load: the loader finds it in the test assembly, TALLENEX.Tests.dll,
    /// in the test output folder.
    /// </summary>
    [Plugin("TALLENEX.Tests")]
    public class TestAddOn : IPlugIn
    {
        public event OutputTextEventHandler OutputTextEvent;
        public event ProgressEventHandler ProgressEvent;

        public void RunCmd(object sender, DoWorkEventArgs eventArgs)
        {
            // Blue for the command and red for the options let the test tell the two runs apart by
            // colour name.
            OutputTextEvent(this, new OutputTextEventArgs("cmd " + eventArgs.Argument, Color.Blue));
            ProgressEvent(this, new OutputProgressEventArgs(100));
        }

        public void RunOptions(object sender, DoWorkEventArgs eventArgs)
        {
            OutputTextEvent(this, new OutputTextEventArgs("options " + eventArgs.Argument, Color.Red));
        }
    }

    public class PluginTests
    {
        private static readonly string Folder = AppContext.BaseDirectory;

        [Fact]
        public void LoadsTheMarkedClassFromTheDllNamedByItsType()
        {
            // The name picks both the DLL in the folder and the class whose Plugin attribute
            // carries that name.
            Plugin plugin = new Plugin(Folder, "TALLENEX.Tests");

            Assert.True(plugin.PostProcessedLoaded);
            Assert.Equal(typeof(TestAddOn).FullName, plugin.InternalPlugIn.GetType().FullName);
        }

        [Fact]
        public void MissingFolderFileOrClassLeavesItUnloadedAndEveryMemberSaysSo()
        {
            Plugin[] unloaded =
            {
                new Plugin(Path.Combine(Folder, "no such folder"), "TALLENEX.Tests"),
                new Plugin(Folder, "NoSuchType"),
                // The DLL is there but holds no class marked with its name.
                new Plugin(Folder, "TALLENEX.Interfaces"),
            };

            foreach (Plugin plugin in unloaded)
            {
                Assert.False(plugin.PostProcessedLoaded);
                Assert.Null(plugin.InternalPlugIn);
                // A loader that failed still answers: both runs return false, and the version and
                // title are empty strings.
                Assert.False(plugin.RunCmd(this, new DoWorkEventArgs("model")));
                Assert.False(plugin.RunOptions(this, new DoWorkEventArgs("model")));
                Assert.Equal(string.Empty, plugin.Version());
                Assert.Equal(string.Empty, plugin.Title());
            }
        }

        [Fact]
        public void RunsCmdAndOptionsOnTheWorkerAndPassesOnTextAndProgress()
        {
            Plugin plugin = new Plugin(Folder, "TALLENEX.Tests");
            List<string> texts = new List<string>();
            int progress = 0;
            plugin.InternalPlugIn.OutputTextEvent += (sender, e) => texts.Add(e.Text + " " + e.TextColour.Name);
            plugin.InternalPlugIn.ProgressEvent += (sender, e) => progress = e.Porcentage;

            Assert.True(RunOnWorker(plugin.RunCmd, "model"));
            Assert.True(RunOnWorker(plugin.RunOptions, "model"));

            // The options run reports no progress, so the 100 comes from the command.
            Assert.Equal(new[] { "cmd model Blue", "options model Red" }, texts);
            Assert.Equal(100, progress);
        }

        [Fact]
        public void TellsTheAddOnAssemblysVersionAndTitle()
        {
            Plugin plugin = new Plugin(Folder, "TALLENEX.Tests");

            Assert.Equal("1.0.0.0", plugin.Version());
            Assert.Equal("TALLENEX.Tests", plugin.Title());
        }

        /// <summary>
        /// Runs one loader call as the shared worker's job and returns that call's result, failing
        /// the test if the job does not finish within 30 seconds or ends with an exception.
        /// </summary>
        private static bool RunOnWorker(Func<object, DoWorkEventArgs, bool> run, object argument)
        {
            bool result = false;
            Exception error = null;
            using ManualResetEventSlim done = new ManualResetEventSlim();
            DoWorkEventHandler doWork = (sender, e) => result = run(sender, e);
            RunWorkerCompletedEventHandler completed = (sender, e) => { error = e.Error; done.Set(); };
            // The handlers belong to this call only and are removed in the finally block even when
            // the wait fails, so a later run on the same static worker does not fire them again.
            Plugin.PostProcessorWorker.DoWork += doWork;
            Plugin.PostProcessorWorker.RunWorkerCompleted += completed;
            try
            {
                Plugin.PostProcessorWorker.RunWorkerAsync(argument);
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            }
            finally
            {
                Plugin.PostProcessorWorker.DoWork -= doWork;
                Plugin.PostProcessorWorker.RunWorkerCompleted -= completed;
            }
            // The error is checked after unhooking, so a failed job still leaves no handlers
            // behind.
            Assert.Null(error);
            return result;
        }
    }
}
