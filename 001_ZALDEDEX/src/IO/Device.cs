/*
 * Non-generic base of all devices. Its static members find concrete device types by reflection,
 * list them and their adapter types, and create a device by its simple type name. Connect splits a
 * connection string into an adapter address and a device id and hands the device to the adapter.
 * Send and Receive convert between strings and bytes with the device's encoding, and they go
 * through the optional protocol or straight to the connection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ZALDEDEX.IO
{

    public abstract class Device : IDevice
    {

        /// <summary>
        /// Stays null until SetConnection assigns it; SendCommand dereferences it, and Send and
        /// Receive pass it on or dereference it.
        /// </summary>
        internal Connection connection = null;

        private IProtocol   protocol   = null;
        /// <summary>
        /// Code page 1252 is a single-byte encoding, so each character of Send(string) becomes
        /// exactly one byte.
        /// </summary>
        private System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(1252);

        protected string m_model    = null;
        protected string m_version  = null;
        protected string m_serialNo = null;

        public abstract void Disconnect();
        /// <summary>
        /// Returns the closed Device&lt;...&gt; base, or null for abstract types. For example,
        /// GenericSerial walks one step to Device&lt;ISERIAL&gt; and returns it. The loop checks
        /// IsPublic on each type before it steps up. A nested type has IsPublic false, so it never
        /// matches, and neither does any type whose chain passes a non-public class before it
        /// reaches the generic base.
        /// </summary>
        public static Type IsDeviceType(Type t)
        {
            if (t.IsAbstract)
                return null;
            while (t.IsPublic && t.BaseType != null)
            {
                t = t.BaseType;
                if (t.IsGenericType)
                {
                    Type genericDefinition = t.GetGenericTypeDefinition();
                    if (genericDefinition == typeof(Device<>) || genericDefinition == typeof(Device<,>) || genericDefinition == typeof(Device<,,>) || genericDefinition == typeof(Device<, , ,>))
                        return t;
                }
            }
            return null;
        }
        public static Type[] Types
        {
            get
            {
                // Rebuilt by reflection on each access and sorted by simple name; types with equal
                // names have no defined order between them.
                var devicetypelist = new List<Type>(ReflectionUtil.GetTypes(t => IsDeviceType(t) != null));
                devicetypelist.Sort((t1, t2) => t1.Name.CompareTo(t2.Name));
                return devicetypelist.ToArray();
            }
        }
        public static string[] TypeNames
        {
            get
            {
                Type[] t = Types;
                var result = new string[t.Length];
                for (int m = 0; m < t.Length; m++)
                    result[m] = t[m].Name;
                return result;
            }
        }

        /// <summary>
        /// Reflection: Gets all devices that are sensors
        /// </summary>
        public static string[] SensorNames
        {
            get
            {
                List<string> names = new List<string>();
                foreach (Type t in Device.Types)
                {
                    if (typeof(ISensor).IsAssignableFrom(t))
                        names.Add(t.Name);
                }
                return names.ToArray();
            }
        }

        /// <summary>
        /// Gets all supported adapter types for a device
        /// </summary>
        public static Type[] GetSupportedAdaptertypes(Type deviceType)
        {
            Type baseType = IsDeviceType(deviceType);
            if(baseType==null) 
                throw new ArgumentException("Type is not a device");
            List<Type> adapters = new List<Type>();
            Dictionary<Type, Type> adapterTypeByConnectionType = new Dictionary<Type,Type>();
            foreach (Type aType in Adapter.Types)
            {
                // Keyed by the first generic argument of each adapter's base class. Add throws
                // ArgumentException if two adapters share that argument.
                adapterTypeByConnectionType.Add(aType.BaseType.GetGenericArguments()[0], aType);
            }

            Type[] types = baseType.GetGenericArguments();
            for (int n = 0; n < types.Length; n++)
            {
                // Type arguments are looked up in declaration order, so Device<X, Y> gives
                // [adapter for X, adapter for Y]. The lookup throws KeyNotFoundException if no
                // adapter is keyed by an argument.
                adapters.Add(adapterTypeByConnectionType[types[n]]);
            }
            return adapters.ToArray();

        }        
        public static string[] GetSupportedAdaptertypeNames(Type deviceType)
        {
            List<string> adaptertypeNames = new List<string>();
            foreach (Type adapterType in GetSupportedAdaptertypes(deviceType))
            {
                adaptertypeNames.Add(adapterType.Name);
            }
            // Sorting by name means this order can differ from the order of the device's type
            // arguments.
            adaptertypeNames.Sort();
            return adaptertypeNames.ToArray();
        }

        public static Device Create(string deviceName)
        {
            Exception error = null;
            foreach (Type devType in Types)
            {
                if (devType.Name == deviceName)
                {
                    try
                    {
                        // This needs a public parameterless constructor. Any failure moves on to
                        // the next type with the same name.
                        return (Device)Activator.CreateInstance(devType);
                    }
                    catch (Exception e)
                    {
                        error = e;
                        continue;
                    }
                }
            }
            // Thrown when no type has this name or every matching type failed to construct; the
            // last construction failure is its inner exception.
            throw new ArgumentException("Invalid Devicename", error);
        }

        public Connection Connection
        {
            get { return connection; }
        }
        public void Connect(string ConnectionUri)
        {
            Logger.IO.Debug(string.Format("ZALDEDEX {0}.Connect(\"{1}\"", this.GetType().Name, ConnectionUri));
            // Only the text after the last '|' is used; anything before it is ignored.
            string[] parts = ConnectionUri.Split('|');
            string connectionUri = parts[parts.Length - 1];
            string deviceId = string.Empty;
            if (connectionUri.IndexOf(':') >= 0)
            {                
                Uri dest = new Uri(connectionUri);
                connectionUri = connectionUri.Substring(0, connectionUri.IndexOf(':')) + "://" + (string.IsNullOrEmpty(dest.UserInfo) ? "" : dest.UserInfo + "@") + dest.Host + (dest.Port < 0 ? "" : ":" + dest.Port) + (string.IsNullOrEmpty(dest.Query) ? "" : "/" + dest.Query);
                // A path of just "/" gives an empty id. A string with no ':' goes to Adapter.Get
                // whole, with an empty id.
                deviceId = dest.AbsolutePath.Substring(1);
            }

            Adapter adapter = Adapter.Get(connectionUri);
            adapter.ConnectDevice(this, deviceId);
        }

        public IProtocol Protocol
        {
            get { return this.protocol; }
            set { this.protocol = value; }
        }

        public System.Text.Encoding Encoding
        {
            get { return this.encoding; }
            set { this.encoding = value; }
        }

        public string Model {
            get { return m_model; }
        }
        
        public string Version {
            get { return m_version; }
        }

        public string SerialNo {
            get { return m_serialNo; }
        }

        public void Send(byte Data)
        {
            this.Send(new byte[] { Data });
        }

        public void Send(string Data)
        {
            Send(encoding.GetBytes(Data));
        }
        public int Receive(byte[] buffer)
        {
            Logger.IO.Debug(this.GetType().Name + ".Receive <max " + buffer.Length + ">");
            int received;
            if (this.protocol != null)
            {
                // Returns the number of bytes actually placed in the buffer, which may be fewer
                // than its length.
                received = protocol.Receive(this.connection, buffer);
            }
            else
            {
                received = this.connection.Read(buffer, buffer.Length);
            }
            Logger.IO.Debug(this.GetType().Name + ".Receive <got " + received + ">");
            return received;
        }
        public string Receive(int maxLength)
        {
            // The buffer is twice maxLength bytes, so the parameterless Receive reads up to 4096
            // bytes. With a single-byte encoding, the string can be that many characters long.
            byte[] buffer = new byte[2*maxLength];
            int received = this.Receive(buffer);
            return encoding.GetString(buffer, 0, received);
        }
        public string Receive()
        {
            return this.Receive(2048);
        }

        public void SendCommand(string command)
        {
            // Both buffers are emptied first, so stale bytes are neither sent with the command nor
            // read back as its reply.
            connection.Adapter.DiscardOutBuffer();
            connection.Adapter.DiscardInBuffer();
            // A subclass may replace the command through ref; the replacement is what gets encoded
            // and sent, and what the after-hook receives.
            OnBeforeSendCommand(ref command);
            this.Send(command);
            OnAfterSendCommand(command);
        }
        protected virtual void OnBeforeSendCommand(ref string command)
        {

        }
        protected virtual void OnAfterSendCommand(string command)
        {

        }

        public void Send(byte[] buffer)
        {
            // The whole buffer is decoded only for the log; what goes out is the raw bytes.
            Logger.IO.Debug(this.GetType().Name + ".Send(\"" + encoding.GetString(buffer) + "\")");
            if (protocol != null)
            {
                // With a protocol set, framing is left to it; otherwise the bytes are written
                // unchanged.
                this.protocol.Send(connection, buffer);
            }
            else
            {
                this.connection.Write(buffer, buffer.Length);
            }
            Logger.IO.Debug(this.GetType().Name + ".Send(...) done");
        }
     
    }

}
