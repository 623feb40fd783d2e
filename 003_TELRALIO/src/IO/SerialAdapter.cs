using System;
using System.Runtime.InteropServices;

using A = ZALDEDEX.IO.Adapter;
using ASE = ZALDEDEX.IO.ISERIAL;

namespace TELRALIO.IO
{
    [Guid(GUIDs.COMC_SerialAdapter)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class SerialAdapter : Adapter
    {
        /// <summary>
        /// Typed as the general adapter interface; BaudRate casts it to ISERIAL on each access.
        /// </summary>
        internal ZALDEDEX.IO.IAdapter serialAdapter;

        public SerialAdapter(string name)
        {
            serialAdapter = A.Get(name);
        }

        [ComVisible(true)]
        public int BaudRate
        {
            // The cast throws InvalidCastException if the named adapter is not a serial one.
            get { return ((ASE)serialAdapter).BaudRate; }
            set { ((ASE)serialAdapter).BaudRate = value; }
        }
    }
}
