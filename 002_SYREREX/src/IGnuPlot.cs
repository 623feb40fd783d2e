/*
 * Dispatch interface with four read-write string settings (WinBinary, PltOutFile, Terminal,
 * PltScript) and two Plot3d_CG methods that take a title, C and G arrays and a two-dimensional
 * value grid by ref. It does not derive from IAOBase and repeats only LastError and
 * ThrowException.
 */
using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    [Guid(GUIDs.COM_IGnuPlot)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IGnuPlot
    {
        [DispId(1)]
        ErrCode LastError { get; }

        [DispId(2)]
        void ThrowException(string Message, ErrCode ErrNo);

        [DispId(11)]
        String WinBinary { get; set; }

        [DispId(12)]
        String PltOutFile { get; set; }

        [DispId(13)]
        String Terminal { get; set; }


        [DispId(14)]
        String PltScript { get; set; }


        [DispId(15)]
        void Plot3d_CG(String Title, ref float[] C, ref float[] G, ref float[,] Values);

        /// <summary>
        /// Same inputs as Plot3d_CG, plus caller-given GMax and VMax values.
        /// </summary>
        [DispId(16)]
        void Plot3d_CG_manualMax(String Title, ref float[] C, ref float[] G, ref float[,] Values, float GMax, float VMax);
    }


}
