/*
 * Adapts a Tinkerforge IPConnection to the bus-adapter model, with device addresses given as TFUid
 * values parsed from strings. Opening connects to the host and port in the adapter URI. Bricklet
 * objects built on the exposed IPConnection do the device I/O, so the byte-stream members here
 * throw NotSupportedException. One connection-wide timeout serves for both reading and writing and
 * for every device.
 */
using System;
using Tinkerforge;

namespace ZALDEDEX.IO.Tinkerforge
{
	public class TF : BusAdapter<ITF, TFUid>, ITF
  {
    private const string _Prefix = "TF";
    private const byte MAX_ADAPTERS = 8;

    internal global::Tinkerforge.IPConnection ipcon;

    #region ITF implementation
    public object IPConnection { get { return ipcon; } }
    #endregion

    public static string[] Available
    {
      get {
        // Always returns the eight fixed names "TF0" to "TF7" without contacting any daemon.
        string[] names = new string[MAX_ADAPTERS];
        for (int i = 0; i < MAX_ADAPTERS; ++i)
          names[i] = _Prefix + i;

        return names;
      }
    }

    public override TFUid GetAddressFromString(string addressString)
    {
      return new TFUid(addressString);
    }

    public override void Open()
    {
      Logger.IO.Debug("TF.Open   Host=\"" + adapterUri.Host + "\"  Port=" + adapterUri.Port);
      try
      {
        // Uri.Port is -1 when the URI has no port and its scheme has no default, so 4223 is used
        // instead. Failures are logged and then rethrown to the caller.
        ipcon.Connect(adapterUri.Host, adapterUri.Port < 0 ? 4223 : adapterUri.Port);
      }
      catch (Exception x)
      {
        Logger.IO.Error("TFErr " + x.Message + "\n--" + x.ToString());
        throw x;
      }
    }
    public override void Close()
    {
      ipcon.Disconnect();
    }

    public override bool IsOpen { get { return (ipcon.GetConnectionState() == global::Tinkerforge.IPConnection.CONNECTION_STATE_CONNECTED); } }

    public override int ReadTimeout 
    { 
      get { return ipcon.GetTimeout(); } set { ipcon.SetTimeout(value); } 
    }
    /// <summary>
    /// The write timeout is the same connection timeout as the read timeout. Setting either one
    /// changes both, for all devices.
    /// </summary>
    public override int WriteTimeout
    {
      get { return ReadTimeout; }
      set { ReadTimeout = value; } 
    }

    /// <summary>
    /// The device argument is ignored by all four per-device timeout accessors.
    /// </summary>
    public override int GetReadTimeout(TFUid dvc) { return ReadTimeout; }
    public override void SetReadTimeout(TFUid dvc, int tmo) { ReadTimeout = tmo; }
    public override void SetWriteTimeout(TFUid dvc, int tmo) { WriteTimeout = tmo; }
    public override int GetWriteTimeout(TFUid dvc) { return WriteTimeout; }

    public override void Write(TFUid device, byte[] buffer, int count)
    {
      throw new NotSupportedException();
    }

    public override int Read(TFUid device, byte[] buffer, int count)
    {
      throw new NotSupportedException();
    }

    public override int BytesToRead(TFUid device)
    {
      throw new NotSupportedException();
    }
    public override int ReadByte(TFUid device)
    {
      throw new NotSupportedException();
    }
    public override string ReadTo(TFUid device, string EOD)
    {
      throw new NotSupportedException();
    }

    public override void DiscardInBuffer()
    {
      throw new NotSupportedException();
    }
    public override void DiscardOutBuffer()
    {
      throw new NotSupportedException();
    }

    public TF(Uri TFDaemonUri)
      : base(TFDaemonUri)
    {
      // Starts with a 4000 ms timeout and automatic reconnection enabled, before any Open call.
      ipcon = new global::Tinkerforge.IPConnection();
      ipcon.SetTimeout(4000);
      ipcon.SetAutoReconnect(true);
    }
  }
}
