/*
 * Gives the COM wrappers a common base. The constructor runs a one-time ReflectionUtil setup
 * guarded by a static flag. Each instance carries a help link and the last error code.
 * ThrowException records that code before throwing, so a COM caller can read LastError after a
 * failure.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

using ZALDEDEX;

namespace TELRALIO
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid(GUIDs.COMC_Base)]
    public abstract class Base
    {
        /// <summary>
        /// Static, so the setup runs once for all instances, and also when AOSystem calls
        /// Initialize without deriving from Base.
        /// </summary>
        protected static bool initialized = false;
        protected ErrCode lastError;

        public static void Initialize()
        {
            if (initialized) return;          
            
            ReflectionUtil.AddPathAndProbingFromConfig();

            initialized = true;
        }

        protected string helpLink = string.Empty;

        public Base()
        {
            Initialize();
        }

        [ComVisible(true)]
        public string HelpLink
        {
            get { return helpLink; }
            set { helpLink = value; }
        }

        [ComVisible(true)]
        public AOVersion Version
        {
            get { return new AOVersion(Assembly.GetExecutingAssembly()); }
        }

        [ComVisible(true)]
        public ErrCode LastError
        {
            get { return lastError; }
		}

        /// <summary>
        /// Throws an Exception.
        /// </summary>
        public void ThrowException(string Message, ErrCode ErrNo)
        {
            Exception e = new Exception(Message);
            // Stored before the throw, and it keeps this value until the next ThrowException call,
            // since nothing else assigns it.
            lastError = ErrNo;
            e.HelpLink = helpLink;
            throw e;
        }
    }
}
