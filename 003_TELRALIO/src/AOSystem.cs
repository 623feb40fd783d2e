/*
 * Serves as the COM entry object. Its parameterless constructor runs the shared Base.Initialize
 * setup. Its methods build Logger and WindowsServiceController wrappers, which a COM client cannot
 * create directly because their constructors take arguments. It also reports the version of this
 * library's own assembly.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Reflection;

using ZALDEDEX;

namespace TELRALIO
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid(GUIDs.COMC_AOSystem)]
    public class AOSystem
    {
        public AOSystem()
        {
            // Needed because AOSystem does not derive from Base; a repeat call returns at once
            // because of Base's static flag.
            Base.Initialize();
        }

        [ComVisible(true)]
        public AOVersion Version
        {
            get { return new AOVersion(Assembly.GetExecutingAssembly()); }
        }
       
        [ComVisible(true)]
        public void LoggerSetup(string configFile)
        {
            ZALDEDEX.Logger.Setup(configFile);
        }

        [ComVisible(true)]
        public Logger LoggerCreate(string Name)
        {
            return new Logger(Name);
        }

        [ComVisible(true)]
        public WindowsServiceController WindowsServiceControllerCreate(string ServiceName)
        {
            return new WindowsServiceController(ServiceName);
        }
    }

}
