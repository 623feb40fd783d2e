/*
 * Adapters are found by reflection and shared by name. Get takes the text before the first colon
 * and returns the instance cached for it. Failing that, it scans every concrete Adapter subclass
 * for one whose public static Available property lists the name, and builds that class from a Uri.
 * ConnectDevice opens the adapter on first use and gives the device a Connection through
 * SetConnection. A direct adapter wraps itself, while a bus adapter parses the device id into its
 * own address type, so several devices share one adapter and their connections only forward calls,
 * adding the address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZALDEDEX.IO
{
    /// <summary>
    /// Base of all adapters. The adapter types are the classes whose base type is generic
    /// (DirectAdapter or BusAdapter); each concrete adapter class lists the names it offers in its
    /// static Available property.
    /// </summary>
    public abstract class Adapter : IAdapter
    {
        /// <summary>
        /// Holds one instance per adapter name for the whole process, filled only by Get under a
        /// lock; nothing shown removes an entry, so a name keeps the instance, host and port it was
        /// first created with.
        /// </summary>
        private static readonly Dictionary<string, Adapter> instances = new Dictionary<string, Adapter>();

        protected readonly Uri adapterUri;
        private readonly string name;

        /// <summary>
        /// The name is the part before "://" as given (Uri.Scheme would be lower case).
        /// </summary>
        protected Adapter(Uri adapterUri)
        {
            this.adapterUri = adapterUri;
            name = adapterUri.OriginalString.Split(':')[0];
        }

        public string Name { get { return name; } }

        public override string ToString() { return Name; }

        public static Type[] Types
        {
            get
            {
                // Keeps only classes whose direct base is a constructed generic type such as
                // DirectAdapter<I>. A class derived from one of those, e.g. GPIB_NI below GPIB, is
                // left out here and is counted by GetAvailable instead. Sorting by name gives a
                // stable order.
                var types = new List<Type>(ReflectionUtil.GetTypes(t => t.IsSubclassOf(typeof(Adapter)) && !t.IsGenericType && t.BaseType.IsGenericType));
                types.Sort((t1, t2) => t1.Name.CompareTo(t2.Name));
                return types.ToArray();
            }
        }

        public static string[] TypeNames
        {
            get { return Types.Select(t => t.Name).ToArray(); }
        }

        private static string[] Available(Type adapterClass)
        {
            // Only a public static property counts, and its value must be a string[] for the cast;
            // a class without the property offers no names instead of failing.
            PropertyInfo available = adapterClass.GetProperty("Available", BindingFlags.Public | BindingFlags.Static);
            return available == null ? new string[0] : (string[])available.GetValue(null, null);
        }

        /// <summary>
        /// The names that the adapter type and its subclasses offer, e.g. "GPIB" gathers GPIB_NI's.
        /// </summary>
        public static string[] GetAvailable(string typeName)
        {
            var names = new List<string>();
            // Types are matched by simple name, and IsAssignableFrom is true for the type itself.
            // So the type's own names are gathered along with those of each class assignable to it
            // that ReflectionUtil.GetTypes returns, and an unknown type name gives an empty array.
            foreach (Type type in Types.Where(t => t.Name == typeName))
                foreach (Type adapterClass in ReflectionUtil.GetTypes(t => type.IsAssignableFrom(t)))
                    names.AddRange(Available(adapterClass));
            return names.ToArray();
        }

        /// <summary>
        /// The adapter for "NAME" or "NAME://host:port": one instance per name, created by the
        /// adapter class whose Available lists the name.
        /// </summary>
        public static Adapter Get(string adapterUriString)
        {
            string adapterName = adapterUriString.Split(':')[0];
            // The lock covers the lookup, the reflection scan and the construction, so two threads
            // asking for one name get the same instance; the first class found that lists the name
            // is used.
            lock (instances)
            {
                Adapter adapter;
                if (instances.TryGetValue(adapterName, out adapter))
                    return adapter;
                foreach (Type adapterClass in ReflectionUtil.GetTypes(t => t.IsSubclassOf(typeof(Adapter)) && !t.IsAbstract))
                {
                    if (Available(adapterClass).Contains(adapterName))
                    {
                        var uri = new Uri(adapterUriString.Contains("://") ? adapterUriString : adapterName + "://");
                        adapter = (Adapter)Activator.CreateInstance(adapterClass, uri);
                        return instances[adapterName] = adapter;
                    }
                }
            }
            throw new IOException("No adapter " + adapterName);
        }

        /// <summary>
        /// Connects the device to the one with this id on the adapter (empty for direct adapters).
        /// </summary>
        public abstract void ConnectDevice(Device device, string deviceId);

        /// <summary>
        /// The device must derive from Device&lt;I&gt; for exactly this adapter's interface type I.
        /// Any other device is refused with an IOException naming both the device type and the
        /// adapter.
        /// </summary>
        protected void SetConnection<I>(Device device, Connection connection) where I : IAdapter
        {
            var d = device as Device<I>;
            if (d == null)
                throw new IOException(device.GetType().Name + " can't connect through " + Name);
            d.SetConnection(connection);
        }

        public abstract void Open();
        public abstract void Close();
        public abstract bool IsOpen { get; }
        public abstract int ReadTimeout { get; set; }
        public abstract int WriteTimeout { get; set; }
        public abstract void DiscardInBuffer();
        public abstract void DiscardOutBuffer();
    }

    public abstract class DirectAdapter<I> : Adapter, IDirectAdapter<I> where I : IAdapter
    {
        /// <summary>
        /// The adapters that a device is connected through, by name.
        /// </summary>
        protected static readonly Dictionary<string, Adapter> inUse = new Dictionary<string, Adapter>();

        protected DirectAdapter(Uri adapterUri) : base(adapterUri) { }

        public abstract void Write(byte[] buffer, int count);
        public abstract int Read(byte[] buffer, int count);
        public abstract int BytesToRead();
        public abstract int ReadByte();
        public abstract string ReadTo(string EOD);

        public override void ConnectDevice(Device device, string deviceId)
        {
            // The adapter is opened only on the first connect, so later devices reuse the open
            // adapter; a direct adapter does not use deviceId.
            if (!IsOpen) Open();
            lock (inUse) inUse[Name] = this;
            SetConnection<I>(device, new DirectConnection(this));
        }

        private sealed class DirectConnection : Connection
        {
            private readonly DirectAdapter<I> adapter;
            public DirectConnection(DirectAdapter<I> adapter) { this.adapter = adapter; }
            public override IAdapter Adapter { get { return adapter; } }
            public override int Read(byte[] buffer, int count) { return adapter.Read(buffer, count); }
            public override void Write(byte[] buffer, int count) { adapter.Write(buffer, count); }
            public override int ReadByte() { return adapter.ReadByte(); }
            public override string ReadTo(string EOD) { return adapter.ReadTo(EOD); }
        }
    }

    /// <summary>
    /// An adapter with several devices, each at its own address.
    /// </summary>
    public abstract class BusAdapter<I, ADDR> : Adapter where I : IAdapter where ADDR : IAddress
    {
        protected BusAdapter(Uri adapterUri) : base(adapterUri) { }

        public abstract ADDR GetAddressFromString(string addressString);
        public abstract int GetReadTimeout(ADDR device);
        public abstract void SetReadTimeout(ADDR device, int milliseconds);
        public abstract int GetWriteTimeout(ADDR device);
        public abstract void SetWriteTimeout(ADDR device, int milliseconds);
        public abstract void Write(ADDR device, byte[] buffer, int count);
        public abstract int Read(ADDR device, byte[] buffer, int count);
        public abstract int ReadByte(ADDR device);
        /// <summary>
        /// These defaults throw NotSupportedException, so BytesToRead and a BusConnection's ReadTo
        /// work only where the concrete bus adapter overrides them.
        /// </summary>
        public virtual int BytesToRead(ADDR device) { throw new NotSupportedException(); }
        public virtual string ReadTo(ADDR device, string EOD) { throw new NotSupportedException(); }

        public override void ConnectDevice(Device device, string deviceId)
        {
            // Parsing the id, and any failure while doing so, belong to the concrete adapter's
            // GetAddressFromString.
            Connect(device, GetAddressFromString(deviceId));
        }

        public virtual void Connect(Device device, ADDR address)
        {
            if (!IsOpen) Open();
            // Every device gets its own BusConnection holding its address, while all of them share
            // this one adapter.
            SetConnection<I>(device, new BusConnection<I, ADDR>(this, address));
        }
    }

    /// <summary>
    /// Binds one address to a bus adapter, so a device reads and writes through the Connection
    /// calls without knowing its address.
    /// </summary>
    public class BusConnection<I, ADDR> : Connection where I : IAdapter where ADDR : IAddress
    {
        public readonly ADDR Address;
        private readonly BusAdapter<I, ADDR> adapter;

        public BusConnection(BusAdapter<I, ADDR> adapter, ADDR address)
        {
            this.adapter = adapter;
            Address = address;
        }

        public override IAdapter Adapter { get { return adapter; } }
        public override int Read(byte[] buffer, int count) { return adapter.Read(Address, buffer, count); }
        public override void Write(byte[] buffer, int count) { adapter.Write(Address, buffer, count); }
        public override int ReadByte() { return adapter.ReadByte(Address); }
        public override string ReadTo(string EOD) { return adapter.ReadTo(Address, EOD); }
    }
}
