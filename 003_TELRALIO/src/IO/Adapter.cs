/*
 * Abstract COM base for adapter wrappers, where Name always returns "iuiu", IsOpen is always
 * false, and Open and Close do nothing, so derived adapters inherit these results unless they hide
 * the members.
 */
using System;
using System.Runtime.InteropServices;

namespace TELRALIO.IO
{
    [Guid(GUIDs.COMC_Adapter)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public abstract class Adapter : Base
    {
        [ComVisible(true)]
        public string Name
        {
            get { return "iuiu"; }
        }

        [ComVisible(true)]
        public bool IsOpen
        {
            get {return false; }
        }

        [ComVisible(true)]
        public void Open() { }

        [ComVisible(true)]
        public void Close() { }
    }
}
