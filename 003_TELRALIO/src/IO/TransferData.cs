/*
 * Abstract COM base for transfer results: Duration always reads 0, and Data reads null unless a
 * derived class overrides the virtual property.
 */
using System;
using System.Runtime.InteropServices;

namespace TELRALIO.IO
{
    [Guid(GUIDs.COMC_TransferData)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public abstract class TransferData : Base
    {
        [ComVisible(true)]
        public System.Int64 Duration
        {
            get { return 0; }
        }

        
        [ComVisible(true)]
        public virtual object Data
        {
            get { return null; }
        }
    }
}
