/*
 * Declares IAOObject, a contract for name-based property access, and a COM-visible Device wrapper
 * that implements it and forwards Connect to an inner ZALDEDEX device. The property members give
 * fixed results, Disconnect and GrossesExperiment do nothing, and the read and write members throw
 * NotImplementedException.
 */
using System;
using System.Runtime.InteropServices;

namespace TELRALIO
{
    /// <summary>
    /// IAOObject is an interface for enhanced properties access in COM-vDirs
    /// It can be used for many objects like Sensors, Devices, etc.
    /// Implementing IAOObject you must implement all three methods Properties, GetProperty and SetProperty!
    /// </summary>
    [Guid(GUIDs.COMI_AOObject)]
    [ComVisible(true)]
    public interface IAOObject
    {
        string[] Properties { get; }
        object GetProperty(string propertyName);
        void SetProperty(string propertyName, object propertyValue);
    }
}

namespace TELRALIO.IO
{
    [Guid(GUIDs.COMC_Device)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfaces(typeof(IAOObject))]
    public class Device : Base, IAOObject
    {
        /// <summary>
        /// Assigned by IOSystem.CreateDevice after construction; while it is still null, Connect
        /// throws NullReferenceException.
        /// </summary>
        internal ZALDEDEX.IO.Device device;

        #region IAOObject Members
        [ComVisible(true)]
        public string[] Properties
        {
            // A new empty array on each read, so no property names are advertised.
            get { return new string[0]; }
        }

        [ComVisible(true)]
        public object GetProperty(string propertyName)
        {
            // Ignores propertyName and returns the boxed float 12.4 for every name, including
            // null.
            return 12.4f;
        }

        /// <summary>
        /// Accepts and discards every value.
        /// </summary>
        [ComVisible(true)]
        public void SetProperty(string propertyName, object propertyValue)
        {
        }
        #endregion

        [ComVisible(true)]
        public void Disconnect()
        {
        }

        [ComVisible(true)]
        public void Connect(string uriString)
        {
            device.Connect(uriString);
        }

        [ComVisible(true)]
        public void WriteByte(ref Byte[] byteArray)
        {
            throw new NotImplementedException();
        }

        [ComVisible(true)]
        public void Write(String dataString)
        {
            throw new NotImplementedException();
        }

        [ComVisible(true)]
        public Byte[] ReadByte()
        {
            throw new NotImplementedException();
        }

        [ComVisible(true)]
        public String Read()
        {
            throw new NotImplementedException();
        }

        [ComVisible(true)]
        public void GrossesExperiment(Object schnickSchnack)
        {
        }
    }
}
