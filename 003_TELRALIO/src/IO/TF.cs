/*
 * Looks up the named ZALDEDEX adapter and casts it, so a name that finds another adapter type
 * throws InvalidCastException in the constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace TELRALIO.IO
{
    [Guid(GUIDs.COMC_TF)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class TF : Adapter
    {
        internal ZALDEDEX.IO.Tinkerforge.TF tf;

        public TF(string name)
        {
            tf = (ZALDEDEX.IO.Tinkerforge.TF)ZALDEDEX.IO.Adapter.Get(name);
        }
    }
}
