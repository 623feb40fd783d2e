/*
 * Defines a COM test object whose class interface is None, so COM sees only the IGenericObj
 * members. GenericEvent matches the same-named IGenericObjEvents method that COM sinks handle.
 * Methods returns three fixed names, KleinerTest doubles its argument, and the property members
 * throw NotImplementedException.
 */
using System;
using System.Runtime.InteropServices;
using TELRALIO;

namespace SYREREX
{
    [ComSourceInterfaces(typeof(IGenericObjEvents), typeof(IGenericObj))]
    [GuidAttribute(GUIDs.COMC_SYREREX)]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class GenericObj : IGenericObj
    {
        public GenericObj()
        {
        }
        [ComVisible(true)]
        public string[] Properties
        {
            get { throw new NotImplementedException(); }
        }
        [ComVisible(true)]
        public object GetProperty(string propertyName)
        {
            throw new NotImplementedException();
        }
        [ComVisible(true)]
        public void SetProperty(string propertyName, object propertyValue)
        {
            throw new NotImplementedException();
        }
        [ComVisible(true)]
        public string[] Methods
        {
            get { return new string[] { "uhu", "aha", "zack" }; }
        }
        [ComVisible(true)]
        public double KleinerTest(double zahl)
        {
            return 2 * zahl;
        }

        /// <summary>
        /// Not exported to COM; clients see the event through the IGenericObjEvents signature
        /// instead.
        /// </summary>
        [ComVisible(false)]
        public delegate void GenericEventHandler(short id, string txt, Object info);
        public event GenericEventHandler GenericEvent;

        private void GenericObj_GenericEvent(object sender, EventArgs e)
        {
            // With no subscribers the event field is null and nothing is raised; otherwise it
            // passes id 23, a fixed text and this object.
            if (GenericEvent != null)
                GenericEvent(23, "ÜÖ pp прима", this);          
        }
    }

    /// <summary>
    /// Fixed DispIds keep late-bound callers tied to the same members even if the declaration order
    /// changes.
    /// </summary>
    [GuidAttribute(GUIDs.COMI_SYREREX)]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IGenericObj
    {
        [ComVisible(true)]
        [DispId(1)]
        string[] Properties { get; }

        [ComVisible(true)]
        [DispId(2)]
        object GetProperty(string propertyName);
        
        [ComVisible(true)]
        [DispId(3)]
        void SetProperty(string propertyName, object propertyValue);

        [ComVisible(true)]
        [DispId(4)]
        string[] Methods { get; }

        [ComVisible(true)]
        [DispId(5)]
        double KleinerTest(double zahl);
    }

    [GuidAttribute(GUIDs.COMI_SYREREXEvents)] 
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IGenericObjEvents
    {
        [DispId(1)]
        void GenericEvent(short id, string txt, object info);
    }
}
