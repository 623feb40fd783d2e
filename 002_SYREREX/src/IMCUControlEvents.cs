/*
 * Dispatch interface with a single member, CommandReceived, which passes a command string and a
 * key-character string.
 */
using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    [Guid(GUIDs.COM_IMCUControlEvents)]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IMCUControlEvents
    {
        [DispId(1)]
        void CommandReceived(string Command, string KeyChar);
    }
}
