/*
 * Lets COM clients list adapter types and available adapters through ZALDEDEX.IO.Adapter, and
 * build device wrappers. CreateDevice finds a public, non-abstract Device subclass whose simple
 * type name equals deviceName, constructs it, and attaches the ZALDEDEX device created under the
 * same name.
 */
using System;
using System.Runtime.InteropServices;

using ZALDEDEX;
using ZALDEDEX.IO;

namespace TELRALIO.IO
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid(GUIDs.COMC_IO)]
    public class IOSystem : Base
    {
        [ComVisible(true)]
        public string[] GetAdapterTypes()
        {
            return ZALDEDEX.IO.Adapter.TypeNames;
        }

        [ComVisible(true)]
        public string[] GetAvailableAdapter(string adapterType)
        {
            return ZALDEDEX.IO.Adapter.GetAvailable(adapterType);
        }

        [ComVisible(true)]
        public Device CreateDevice(string deviceName)
        {
            Device dev = null;
            var allDevices = ReflectionUtil.GetSubclassesOf(typeof(TELRALIO.IO.Device), t => t.IsPublic && !t.IsAbstract);
            foreach (var d in allDevices)
            {
                // Only the short type name is compared, so the name must suit both this wrapper
                // class and ZALDEDEX.IO.Device.Create; if several subclasses share it, the first
                // that constructs wins.
                if (d.Name == deviceName)
                {
                    try
                    {
                        dev = (Device)Activator.CreateInstance(d);
                    }
                    catch
                    {
                        // A subclass that fails to construct, for example one without a
                        // parameterless constructor, is skipped.
                        continue;
                    }
                    break;
                }
            }

            // Also reached for a null or unknown name.
            if (dev == null)
                throw new ArgumentException("Invalid Devicename");

            dev.device = ZALDEDEX.IO.Device.Create(deviceName);
            return dev;
        }

        [ComVisible(true)]
        public Adapter CreateAdapter(string adapterName)
        {
            throw new NotImplementedException();
        }
    }
}
