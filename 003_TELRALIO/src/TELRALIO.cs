using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TELRALIO
{
    // Es muss eine C# Klasse sein, die C++ Enumerierer nicht unterstützt. Man kann aber enumerierbare Collections liefern, deren Member Properties
    // des anderen Objekts der enumerierten Items sind (Eines der Felder dran ist selber enumeeeeriert).

    [GuidAttribute("CD4B0ED3-9212-433D-99D4-F11EF3E793AC")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IMyCollectionInterface))]   // igitt, VB-Script kann keine Nr.1
    public class InteropArrayList : ArrayList, IMyCollectionInterface
    {
        #region IMyCollectionInterface Members
        /// <summary>
        /// DispId -4 (DISPID_NEWENUM) lets COM clients use for each over the list.
        /// </summary>
        [DispId(-4)]
        public override IEnumerator GetEnumerator()
        {
            return base.GetEnumerator();
        }
        /// <summary>
        /// Explicit implementation so the indexer appears under DispId 0 as the default member.
        /// </summary>
        object IMyCollectionInterface.this[Int32 d] { 
            get { return this[d];     }
        }
        #endregion
    }
    [GuidAttribute("0490E147-F2D2-4909-A4B8-3533D2F264D0")]
    [ComVisible(true)]
    public interface IMyCollectionInterface 
    {
        #region The usual
        int Add(object value);
        void Clear();
        bool Contains(object value);
        int IndexOf(object value);
        void Insert(int index, object value);
        void Remove(object value);
        void RemoveAt(int index);
	    #endregion

        [DispId(-4)]   // DISPID_NEWENUM -==- wichtig um als Eigenschaft eines Scriptobjektes enumerierbar gemacht zu werden (nicht über Parameter-Index zu iterieren, sondern in for each-Loop verwendbar)
        System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// IndexerName _Default, together with DispId 0, makes coll(i) work in VBScript.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        [DispId(0)]
        object this[int index] { 
            get;
        }
    }

    [ClassInterface(ClassInterfaceType.AutoDual)]
    [GuidAttribute("2DEECB1A-6841-412A-AA7D-A08426251948")]
    [ComVisible(true)]
    public class MyObject
    {
        /// <summary>
        /// Both values start as "nulo", never null, so scripts always read a string.
        /// </summary>
        private string value1 = "nulo";
        private string value2 = "nulo";

        public string Value1
        {
            get { return value1; }
            set { value1 = value; }
        }

        public string Value2
        {
            get { return value2; }
            set { value2 = value; }
        }
    }
}
