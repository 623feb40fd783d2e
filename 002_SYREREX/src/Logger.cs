/*
 * Gives COM callers a named logger. Each method passes the message unchanged to the matching level
 * of a ZALDEDEX.Logger created with that name.
 */
#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
	[ComVisible(true)]
	[Guid(GUIDs.COM_Logger)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(ILogger))]
    public class Logger : AOBase, ILogger
	{
        protected ZALDEDEX.Logger logger;

        /// <summary>
        /// Internal, so COM code gets instances through SYREREXSystem.CreateLogger.
        /// </summary>
        internal Logger(string name)
            : base()
        {
            this.logger = new ZALDEDEX.Logger(name);
        }

        public void Debug(string Message)
        {
            logger.Debug(Message);
        }

        public void Info(string Message)
        {
            logger.Info(Message);
        }

        public void Warn(string Message)
        {
            logger.Warn(Message);
        }

        public void Error(string Message)
        {
            logger.Error(Message);
        }

        public void Fatal(string Message)
        {
            logger.Fatal(Message);
        }
    }
}
