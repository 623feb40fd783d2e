/*
 * Colour choices for COM clients; None is -1, so Red is 0, Green 1, Amber 2 and Grey 3.
 */
using System;
using System.Runtime.InteropServices;

namespace ZALDEDEX
{
    [Guid("2BA85C67-DCF7-4949-BE8A-058F95FF7A2B")]
    [ComVisible(true)]
    public enum ColorScheme
    {
        None = -1,
        Red,
        Green,
        Amber,
        Grey,
    }

    
}
