/*
 * Ports, prefix, document root and Run/Stop for a web control. No member carries a DispId, so the
 * runtime assigns the dispatch IDs itself.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SYREREX
{
    [Guid(GUIDs.COM_IWebControl)]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWebControl
    {
        int HttpPort { get; set; }
        int HttpsPort { get; set; }
        int TestInt { get; set; }
        string Prefix { get; set;}
        string DocumentRoot { get; set;}

        void Run();
        void Stop();

    }
}
