/*
 * Wraps an Assembly so COM clients can read its four version numbers as separate integers, and
 * each property reads the assembly name afresh on every call.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;

namespace TELRALIO
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid(GUIDs.COMC_AOVersion)]
    public class AOVersion
    {
        /// <summary>
        /// Kept as given; if it is null, every property throws NullReferenceException on read.
        /// </summary>
        protected readonly Assembly assembly;

        public AOVersion(Assembly assembly)
        {
            this.assembly = assembly;
        }

        [ComVisible(true)]
        public int Major
        {
            get { return assembly.GetName().Version.Major; }
        }
        [ComVisible(true)]
        public int Minor
        {
            get { return assembly.GetName().Version.Minor; }
        }
        [ComVisible(true)]
        public int Build
        {
            get { return assembly.GetName().Version.Build; }
        }
        [ComVisible(true)]
        public int Revision
        {
            get { return assembly.GetName().Version.Revision; }
        }
    }

}
