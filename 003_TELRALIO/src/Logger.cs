/*
 * Wraps a named ZALDEDEX.Logger for COM: the constructor creates the inner logger, and each level
 * method forwards its message unchanged. Logger does not derive from Base, so it runs no setup
 * itself. COM clients obtain one through AOSystem.LoggerCreate, whose constructor has already run
 * Base.Initialize.
 */
using System;
using System.Runtime.InteropServices;

namespace TELRALIO
{
    [Guid(GUIDs.COMC_Logger)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]

    public class Logger
    {
        protected ZALDEDEX.Logger _logger;

        public Logger(string Name)
        {
            _logger = new ZALDEDEX.Logger(Name);
        }

        [ComVisible(true)]
        public string Name
        {
            get { return _logger.Name; }
        }
        [ComVisible(true)]
        public void Debug(string Message)
        {
            _logger.Debug(Message);
        }
        [ComVisible(true)]
        public void Info(string Message)
        {
            _logger.Info(Message);
        }
        [ComVisible(true)]
        public void Warn(string Message)
        {
            _logger.Warn(Message);
        }
        [ComVisible(true)]
        public void Error(string Message)
        {
            _logger.Error(Message);
        }
    }
}
