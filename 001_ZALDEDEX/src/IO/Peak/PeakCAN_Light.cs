/*
 * Lists the PCAN adapter names whose driver answers a version query, and passes a URI to the CAN
 * base class. Discovery works without an instance: the static Available property walks the
 * hardware table, probes each type through PCANLight and logs what it finds. The instance's open,
 * close, timeout and read/write members all throw NotSupportedException, so callers can only use
 * this class to list adapters.
 */
using System;
using System.Collections.Generic;
using ZALDEDEX.IO.Peak.Can.Light;

namespace ZALDEDEX.IO.Peak
{
  public class PeakCAN_Light:CAN
  {
    private const string _Prefix = "PCAN";

    /// <summary>
    /// Each key is a hardware type to probe, and each value is the name that Available reports for
    /// it. Only these three types are ever tried.
    /// </summary>
    private static readonly Dictionary<HardwareType, string> HWTypes = new Dictionary<HardwareType, string>()
      {
        { HardwareType.PCC_1CH, "PCANPCC" },
        { HardwareType.PCI_1CH, "PCANPCI" },
        { HardwareType.USB_1CH, "PCANUSB" }
      };

    public static string[] Available
    {
      get
      {
        // Try to load all PCAN hardware supported in the configured set of devices
        List<string> adapterNames = new List<string>();

        string pVersion;
        // Each pass probes one hardware type. If the driver library cannot be loaded, the
        // DllNotFoundException is logged and the loop moves on to the next type. Other exceptions
        // from DllVersionInfo are not caught here and end the whole property.
        foreach (HardwareType hardware in HWTypes.Keys)
          try
          {
            // The result of this call is ignored and the version string it fills is overwritten by
            // the next call. The call is there so that a missing driver library raises
            // DllNotFoundException before the device query runs.
            PCANLight.DllVersionInfo(hardware,out pVersion);
            try
            {
              // A zero status counts as present. For example, if only the USB type returns 0, the
              // result is {"PCANUSB"}. A nonzero status, or any exception from this call, leaves
              // the type out without logging.
              if ((uint)PCANLight.VersionInfo(hardware, out pVersion) == 0u)
              {
                Logger.IO.Info("Got Peak Hardware " + pVersion);
                adapterNames.Add(HWTypes[hardware]);
              }
            }
            catch { }
          }
          catch (DllNotFoundException x)
          {
            Logger.IO.Error("PeakCAN_Light: " + x.Message);
          }

        return adapterNames.ToArray();
      }
    }

    public PeakCAN_Light(Uri adapterUri) : base(adapterUri) { }
    public override bool IsOpen
    {
      get { throw new NotSupportedException(); }
    }

    public override void Open()
    {
      throw new NotSupportedException();
    }

    public override void Close()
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


    public override int ReadTimeout
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    public override int WriteTimeout
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }

    public override int GetReadTimeout(ZALDEDEX.IO.Peak.CANid device)
    {
      throw new NotSupportedException();
    }

    public override void SetReadTimeout(ZALDEDEX.IO.Peak.CANid device, int milliseconds)
    {
      throw new NotSupportedException();
    }

    public override int GetWriteTimeout(ZALDEDEX.IO.Peak.CANid device)
    {
      throw new NotSupportedException();
    }

    public override void SetWriteTimeout(ZALDEDEX.IO.Peak.CANid device, int milliseconds)
    {
      throw new NotSupportedException();
    }

    public override void Write(ZALDEDEX.IO.Peak.CANid device, byte[] buffer, int count)
    {
      throw new NotSupportedException();
    }

    public override int Read(ZALDEDEX.IO.Peak.CANid device, byte[] buffer, int count)
    {
      throw new NotSupportedException();
    }

    public override int BytesToRead(ZALDEDEX.IO.Peak.CANid device)
    {
      throw new NotSupportedException();
    }

    public override int ReadByte(ZALDEDEX.IO.Peak.CANid device)
    {
      throw new NotSupportedException();
    }

    public override string ReadTo(ZALDEDEX.IO.Peak.CANid device, string EOD)
    {
      throw new NotSupportedException();
    }
  }
}
