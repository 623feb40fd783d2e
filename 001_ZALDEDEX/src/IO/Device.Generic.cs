/*
 * Generic Device bases tie a concrete device to one to four adapter interface types.
 * Device.IsDeviceType finds these bases by reflection, and GetSupportedAdaptertypes maps their
 * type arguments to adapter classes. SetConnection runs the before-connect hook for the first
 * adapter type, stores the connection, then runs the after-connect hook. Each subclass with more
 * type parameters adds one more pair of hook overloads for its extra adapter type.
 */
using System;
using System.Linq;

namespace ZALDEDEX.IO
{
    public abstract class Device<A>
        : Device
        , IDevice<A>
        , IDevice
        where A : IAdapter
    {

   
        #region IDevice Members
        
        public override void Disconnect()
        {
            this.Connection.Adapter.GetType().GetInterfaces().Contains(typeof(IDirectAdapter<>));
        }

        #endregion
        public virtual void OnBeforeConnect(A adapter, Connection connection)
        {

        }

        public virtual void OnAfterConnect(A adapter)
        {
        }

        internal void SetConnection(Connection Connection)
        {
            // The cast to A throws InvalidCastException if the connection's adapter does not
            // implement A. It runs before the field is assigned, so a failed cast leaves the
            // previous connection in place; the after-hook sees the new connection through the
            // Connection property.
            this.OnBeforeConnect((A)Connection.Adapter, Connection);
            this.connection = Connection;
            this.OnAfterConnect((A)Connection.Adapter);
        }

    }
}

namespace ZALDEDEX.IO
{
    /// <summary>
    /// Devices for more adapter types: each adds the hooks for one more, as ReadingDevice.MultiAdapter.cs does.
    /// </summary>
    public abstract class Device<A1, A2> : Device<A1>, IDevice<A2>
        where A1 : IAdapter
        where A2 : IAdapter
    {
        public virtual void OnBeforeConnect(A2 adapter, Connection connection) { }
        public virtual void OnAfterConnect(A2 adapter) { }
    }

    public abstract class Device<A1, A2, A3> : Device<A1, A2>, IDevice<A3>
        where A1 : IAdapter
        where A2 : IAdapter
        where A3 : IAdapter
    {
        public virtual void OnBeforeConnect(A3 adapter, Connection connection) { }
        public virtual void OnAfterConnect(A3 adapter) { }
    }

    public abstract class Device<A1, A2, A3, A4> : Device<A1, A2, A3>, IDevice<A4>
        where A1 : IAdapter
        where A2 : IAdapter
        where A3 : IAdapter
        where A4 : IAdapter
    {
        public virtual void OnBeforeConnect(A4 adapter, Connection connection) { }
        public virtual void OnAfterConnect(A4 adapter) { }
    }
}
