/*
 * Two dispatch callbacks: Connect takes no arguments, and VBAXTestResponse passes Keys, Values and
 * Response by reference, so a handler may write back Response.
 */
using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    [Guid(GUIDs.COM_IWebControlEvents)]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWebControlEvents
    {
        [DispId(1)]
        void Connect();

        [DispId(2)]
        void VBAXTestResponse(ref string[] Keys, ref string[] Values, ref string Response);
    }
}
