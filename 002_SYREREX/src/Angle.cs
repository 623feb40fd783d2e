/*
 * Two dispatch interfaces give COM clients read-only access to a list of angles: its count,
 * minimum, maximum and mean, whether it is evenly spaced and with what step, and the angles as an
 * array. Both declare the same members under the same DispIds, so a late-bound caller uses the
 * same numbers on either, and only their GUIDs differ.
 */
using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    [Guid(GUIDs.COM_IAngleList)]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAngleList
    {
        [DispId(10)]
        int Count { get; }

        [DispId(20)]
        double Min { get; }

        [DispId(30)]
        double Max { get; }

        [DispId(40)]
        double Mean { get; }

        [DispId(50)]
        bool Equidistant { get; }

        [DispId(60)]
        double StepSize { get; }

        [DispId(70)]
        double[] AngleArray { get; }

    }

    [Guid(GUIDs.COM_ICircularAngleList)]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICircularAngleList
    {
        [DispId(10)]
        int Count { get; }

        [DispId(20)]
        double Min { get; }

        [DispId(30)]
        double Max { get; }

        [DispId(40)]
        double Mean { get; }

        [DispId(50)]
        bool Equidistant { get; }

        [DispId(60)]
        double StepSize { get; }

        [DispId(70)]
        double[] AngleArray { get; }

    }
}
