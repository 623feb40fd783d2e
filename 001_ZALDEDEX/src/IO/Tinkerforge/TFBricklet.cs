/*
 * Provides the base for devices backed by a Tinkerforge bricklet. Before connecting, it builds the
 * bricklet object from the bus connection's UID and the adapter's IPConnection. After connecting,
 * it queries the bricklet's identity to fill in the model and version strings. OnBeforeConnect
 * must run first, because the bricklet field is only assigned there.
 */
using System;
using Tinkerforge;
using System.Reflection;

namespace ZALDEDEX.IO.Tinkerforge
{
	public abstract class TFBricklet<READINGTYPE, BRICKLETTYPE> : ReadingDevice<READINGTYPE, ITF>
    where READINGTYPE : Reading, new()
    where BRICKLETTYPE: global::Tinkerforge.Device
  {
    internal BRICKLETTYPE bricklet;

    public override void OnBeforeConnect(ITF adapter, Connection connection)
    {
      // The bricklet type is created through reflection with a (uid, IPConnection) constructor.
      // The connection must be a BusConnection<ITF, TFUid>, or the cast throws.
      this.bricklet = (BRICKLETTYPE)Activator.CreateInstance(typeof(BRICKLETTYPE), ((BusConnection<ITF, TFUid>)connection).Address.Uid, adapter.IPConnection);
    }

    public override void OnAfterConnect(ITF adapter)
    {
      base.OnAfterConnect(adapter);

      string uid;
      string connectedUid;
      byte[] firmwareVersion;
      byte[] hardwareVersion;
      int deviceIdentifier;
      char position;

      bricklet.GetIdentity(out uid, out connectedUid, out position, out hardwareVersion, out firmwareVersion, out deviceIdentifier);

      try
      {
        // The model is read from the bricklet type's public static DEVICE_DISPLAY_NAME field. If
        // that field is missing or is not a string, the exception is caught and the model becomes
        // empty.
        m_model = (string)bricklet.GetType().GetField("DEVICE_DISPLAY_NAME", BindingFlags.Static | BindingFlags.Public).GetValue(bricklet);
      }
      catch
      {
        m_model = "";
      }

      // Firmware and hardware versions are joined as "firmware;hardware". For example, firmware
      // {2,0,1} and hardware {1,0,0} give "2.0.1;1.0.0".
      m_version = string.Join<byte>(".", firmwareVersion) + ";" + string.Join<byte>(".", hardwareVersion);
    }

    protected TFBricklet() { }
  }
}
