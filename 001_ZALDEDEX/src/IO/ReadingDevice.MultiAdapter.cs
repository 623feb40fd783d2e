using System.IO.Ports;

namespace ZALDEDEX.IO
{
	/// <summary>
	/// Base class for reading devices.
	/// </summary>
	/// <typeparam name="READINGTYPE">typed reading</typeparam>
	/// <typeparam name="A1">allowed adapter type(s) can be combined</typeparam>
	/// <typeparam name="A">actual used adapter type. can be the interface only</typeparam>
    public abstract class ReadingDevice<READINGTYPE, A1, A> :
		ReadingDevice<READINGTYPE, A1>,
		IDevice<A>
		where READINGTYPE : Reading, new()
		where A1 : IAdapter
		where A : IAdapter
    {
		/// <summary>
		/// Empty defaults; a device overrides only the hooks for the adapter type it actually uses.
		/// </summary>
		public virtual void OnBeforeConnect(A adapter, Connection connection) { }
		public virtual void OnAfterConnect(A adapter) { }
    }

	/// <summary>
	/// Base class for reading devices.
	/// </summary>
	/// <typeparam name="READINGTYPE">typed reading</typeparam>
	/// <typeparam name="A1">allowed adapter type(s) can be combined</typeparam>
	/// <typeparam name="A2"></typeparam>
	/// <typeparam name="A">actual used adapter type. can be the interface only</typeparam>
    public abstract class ReadingDevice<READINGTYPE, A1, A2, A> :
		ReadingDevice<READINGTYPE, A1, A2>,
		IDevice<A>
		where READINGTYPE : Reading, new()
		where A1 : IAdapter
		where A2 : IAdapter
		where A : IAdapter
    {
		/// <summary>
		/// Empty defaults; a device overrides only the hooks for the adapter type it actually uses.
		/// </summary>
		public virtual void OnBeforeConnect(A adapter, Connection connection) { }
		public virtual void OnAfterConnect(A adapter) { }
    }

	/// <summary>
	/// Base class for reading devices.
	/// </summary>
	/// <typeparam name="READINGTYPE">typed reading</typeparam>
	/// <typeparam name="A1">allowed adapter type(s) can be combined</typeparam>
	/// <typeparam name="A2"></typeparam>
	/// <typeparam name="A3"></typeparam>
	/// <typeparam name="A">actual used adapter type. can be the interface only</typeparam>
    public abstract class ReadingDevice<READINGTYPE, A1, A2, A3, A> :
		ReadingDevice<READINGTYPE, A1, A2, A3>,
		IDevice<A>
		where READINGTYPE : Reading, new()
		where A1 : IAdapter
		where A2 : IAdapter
		where A3 : IAdapter
		where A : IAdapter
    {
		/// <summary>
		/// Empty defaults; a device overrides only the hooks for the adapter type it actually uses.
		/// </summary>
		public virtual void OnBeforeConnect(A adapter, Connection connection) { }
		public virtual void OnAfterConnect(A adapter) { }
    }
}
