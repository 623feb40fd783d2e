/*
 * Wraps the ZALDEDEX adapter found by name and exposes its baud rate, casting to ISERIAL on each
 * access, so an adapter without that interface throws InvalidCastException on get or set.
 */
using System;
using System.Runtime.InteropServices;

using ZALDEDEXAdapter = ZALDEDEX.IO.Adapter;
using ISERIAL = ZALDEDEX.IO.ISERIAL;

namespace TELRALIO.IO
{
    [Guid(GUIDs.COMC_SerialAdapter)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class SerialAdapter : Adapter
    {
        internal ZALDEDEX.IO.IAdapter serialAdapter;

        public SerialAdapter(string name)
        {
            serialAdapter = ZALDEDEXAdapter.Get(name);
        }

        [ComVisible(true)]
        public int BaudRate
        {
            get { return ((ISERIAL)serialAdapter).BaudRate; }
            set { ((ISERIAL)serialAdapter).BaudRate = value; }
        }
    }
}
