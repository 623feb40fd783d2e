namespace ZALDEDEX
{
    /// <summary>
    /// A device's path through its adapter: direct adapters and bus adapters (with the device's
    /// address) each make their own.
    /// </summary>
    public abstract class Connection
    {
        public abstract IO.IAdapter Adapter { get; }
        public abstract int Read(byte[] buffer, int count);
        public abstract void Write(byte[] buffer, int count);
        public abstract int ReadByte();
        public abstract string ReadTo(string EOD);
    }
}
