/*
 * Small static helpers for platform detection and for the folders the application uses.
 */
using System;
using System.IO;

namespace ZALDEDEX.Util
{
    /// <summary>
    /// Application environment & os-specifics
    /// </summary>
    public static class App
    {
        /// <summary>
        /// Are we running on Linux?
        /// </summary>
        public static bool IsLinux
        {
            get
            {
                // Casting to int lets the raw value 128 be matched alongside the named PlatformID
                // members. The property returns true for MacOSX as well as Unix.
                switch ((int)Environment.OSVersion.Platform)
                {
                    case (int)PlatformID.Unix:
                    case (int)PlatformID.MacOSX:
                    case 128: // MONO
                        return true;
                    default:
                        return false;
                }
            }
        }

        public static class SpecialFolder
        {
            /// <summary>
            /// Common Application Data Folder
            /// </summary>
            public static string CommonApplicationData
            {
                get
                {
                    try
                    {
                        // Any exception from GetFolderPath falls back to a fixed path under /tmp;
                        // unlike the other folder getters, this one never throws.
                        return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    }
                    catch (Exception)
                    {
                        return "/tmp/appuser/";
                    }
                }
            }

            /// <summary>
            /// Application Data Folder
            /// </summary>
            public static string ApplicationData
            {
                // Unlike CommonApplicationData, this getter has no fallback, so exceptions reach
                // the caller.
                get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); }
            }

            /// <summary>
            /// Temporary Folder
            /// </summary>
            public static string Temp
            {
                get { return Path.GetTempPath(); }
            }
        }
    }
}
