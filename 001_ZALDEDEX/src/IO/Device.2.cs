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
            // The result of this check is discarded.
            this.Connection.Adapter.GetType().GetInterfaces().Contains(typeof(IDirectAdapter<>));
        }

        #endregion
        public virtual void OnBeforeConnect(A adapter, Connection connection)
        {

        }

        public virtual void OnAfterConnect(A adapter)
        {
        }

        /// <summary>
        /// The hooks run in a fixed order: OnBeforeConnect runs while the connection field still
        /// holds its old value, and OnAfterConnect runs once it is set.
        /// </summary>
        internal void SetConnection(Connection Connection)
        {
            this.OnBeforeConnect((A)Connection.Adapter, Connection);
            this.connection = Connection;
            this.OnAfterConnect((A)Connection.Adapter);
        }

    }
}
