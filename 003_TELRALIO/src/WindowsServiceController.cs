/*
 * Wraps a ServiceController for the named Windows service: IsRunning refreshes and checks the
 * status, while Start and Stop turn any exception into false.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace TELRALIO
{
    [Guid(GUIDs.COMC_WindowsServiceController)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class WindowsServiceController : Base
    {
        protected System.ServiceProcess.ServiceController sc;

        /// <summary>
        /// The name is not checked here. For an unknown service, reading Status throws
        /// InvalidOperationException, so IsRunning throws while Start and Stop return false.
        /// </summary>
        public WindowsServiceController(string ServiceName)
        {
            sc = new System.ServiceProcess.ServiceController(ServiceName);
        }

        [ComVisible(true)]
        public bool IsRunning
        {
            get {
                // ServiceController caches Status, so it is refreshed first to see Start, Stop
                // and external changes.
                sc.Refresh();
                return sc.Status == ServiceControllerStatus.Running;
            }
        }

        [ComVisible(true)]
        public bool Start()
        {
            try
            {
                // Returns once the request is sent, without waiting, so IsRunning can still be
                // false right after Start returns true.
                sc.Start();
            }
            catch(Exception) 
            {
                return false;
            }

            return true;
        }

        [ComVisible(true)]
        public bool Stop()
        {
            try
            {
                sc.Stop();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
