using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    /// <summary>
    /// Event source interface. COM clients sink these DispIds to receive commands from the remote.
    /// </summary>
    [Guid("F13FFD6E-B04E-4D33-B9CB-0BCA37BF17B2")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IMCUControlEvents
    {
        /// <summary>
        /// KeyChar is passed as a string, not a char, so that every IDispatch client can receive
        /// it.
        /// </summary>
        [DispId(1)]
        void CommandReceived(string Command, string KeyChar);
    }
}
