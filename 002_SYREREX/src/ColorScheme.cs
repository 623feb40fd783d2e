using System;
using System.Runtime.InteropServices;

namespace SYREREX
{
    /// <summary>
    /// The numeric values cross the COM boundary, so reordering the members changes what clients
    /// receive.
    /// </summary>
    [Guid(GUIDs.COM_ColorScheme)]
    [ComVisible(true)]
    public enum ColorScheme
    {
        /// <summary>
        /// -1 means no scheme. The named schemes count up from 0.
        /// </summary>
        None = -1,
        Red,
        Green,
        Amber,
        Grey,
    }

    
}
