/*
 * Marks a class as a plug-in of a named type; Plugin creates a class only when its PType equals
 * the requested type name.
 */
using System;

namespace TALLENEX.Interfaces
{
    [AttributeUsage(AttributeTargets.Class)]
    sealed public class PluginAttribute : Attribute
    {
        private readonly string mType;

        public PluginAttribute(string str)
        {
            mType = str;
        }

        public string PType
        {
            get
            {
                return mType;
            }
        }
    }
}
