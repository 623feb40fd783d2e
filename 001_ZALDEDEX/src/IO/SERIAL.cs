/*
 * Wraps a System.IO.Ports.SerialPort as a direct adapter and passes its open, close, timeout,
 * buffer, read and write calls straight through. Its own event has subscribers of its own type. It
 * hooks into the port's DataReceived event only while at least one subscriber is attached. The
 * static handler routes each port event back to the owning adapter by looking up the port name in
 * the base class's inUse table. Available lists the serial ports by the same short names the
 * constructor expects.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;
using ZALDEDEX.Util;

namespace ZALDEDEX.IO
{
  // Delegate to use for handling a DataReceived event
  public delegate void DataReceivedDelegate(object sender, DataReceivedEventArgs e);

  public class SERIAL : DirectAdapter<ISERIAL>, ISERIAL
  {
    #region private data
    protected SerialPort port;
    #endregion

    #region Events
    private event DataReceivedDelegate m_OnDataReceivedHandler; // Alle anderen Events, 
    // nicht das eigentliche "NewReading"! sind aus einem anderen, 
    // Grunde heraus in Gebrauch...!

    /// <summary>
    /// Event handler. Called by the underlying <see cref="SerialPort">port</see> when a receiving event occurs. 
    /// </summary>
    private static void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
    {
      SerialPort port = (SerialPort)sender;
      // The handler is static, so it finds its adapter by port name. This only works if the
      // adapter was registered in inUse under the same name that SerialPort.PortName returns.
      SERIAL adapter = (SERIAL)inUse[port.PortName];
      if (adapter.m_OnDataReceivedHandler != null)
      {
        adapter.m_OnDataReceivedHandler(adapter, new DataReceivedEventArgs());
      }
    }

    public event DataReceivedDelegate OnDataReceivedHandler
    {
      // The port subscription is added only when the first subscriber arrives. Repeated adds
      // therefore never register DataReceivedHandler with the port more than once.
      add
      {       
        if (m_OnDataReceivedHandler == null)
        {
          Logger.IO.Debug("Add SerialPort DataReceived handler");
          port.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);
        }

        m_OnDataReceivedHandler += value;
      }
      remove
      {
        m_OnDataReceivedHandler -= value;

        // Once the last subscriber is gone the port subscription is dropped. Removing a delegate
        // made from the same static method matches the one that was added.
        if (m_OnDataReceivedHandler == null)
        {
          Logger.IO.Debug("Remove SerialPort DataReceived handler");
          port.DataReceived -= new SerialDataReceivedEventHandler(DataReceivedHandler);
        }
      }
    }
    #endregion

    #region constructor&destructor
    public SERIAL(Uri portUri)
      : base(portUri)
    {
      // On Linux the short name is turned back into a device path. For example, "ttyS0" becomes
      // "/dev/ttyS0"; elsewhere a name such as "COM3" is used unchanged.
      port = new SerialPort((App.IsLinux ? "/dev/" : "") + Name);
    }

    #endregion constructor&destructor

    // return string [] of various tty port names
    public static string[] Available
    {
        get
        {
            var list = new List<string>();
            foreach (String port in SerialPort.GetPortNames()) {
                // Only /dev/ttyS ports are probed by opening and closing them. All other names are
                // listed without a test.
                if(port.StartsWith("/dev/ttyS")) {
                    SerialPort testPort = new SerialPort(port);
                    try {
                        testPort.Open();
                        testPort.Close();
                    } catch(System.IO.IOException) {
                        // An IOException on open drops the port from the list. Any other
                        // exception, such as the port being in use, still lets it through to the
                        // list.
                        continue;
                    } catch (Exception) {
                    }                
                }
                // The "/dev/" prefix is stripped, so "/dev/ttyUSB0" is listed as "ttyUSB0". This
                // matches the constructor, which adds the prefix back on Linux.
                list.Add(port.StartsWith("/dev/") ? port.Substring(5) : port);
            }
            return list.ToArray();
        }
    }

    public override void Open()
    {
      port.Open();
    }

    public override bool IsOpen { get { return port.IsOpen; } }

    public override void Close()
    {
      port.Close();
    }

    public override int ReadTimeout {
        get { return port.ReadTimeout; }
        set { port.ReadTimeout = value; }
    }
    public override int WriteTimeout {
        get { return port.WriteTimeout; }
        set { port.WriteTimeout = value; }
    }

    public override void DiscardInBuffer()
    {
        port.DiscardInBuffer();
        }
    public override void DiscardOutBuffer()
    {
        port.DiscardOutBuffer();
    }

    public override void Write(byte[] buffer, int count)
    {
        port.Write(buffer, 0, count);
    }

    /// <summary>
    /// Fills the buffer from index 0 and returns the number of bytes actually read, which can be
    /// fewer than count.
    /// </summary>
    public override int Read(byte[] buffer, int count)
    {
        return port.Read(buffer, 0, count);
    }
    
    public override int BytesToRead() 
    {
      return port.BytesToRead;
    }

    public override int ReadByte()
    {
      return port.ReadByte();
    }

    /// <summary>
    /// Blocks until EOD arrives and returns the text before it. If ReadTimeout passes first,
    /// SerialPort throws a TimeoutException.
    /// </summary>
    public override string ReadTo(string EOD)
    {
        return port.ReadTo(EOD);
    }


    #region ISERIAL implementation
    #region properties
    public int BaudRate
    {
        get { return port.BaudRate; }
        set { port.BaudRate = value; }
    }
    public Parity Parity
    {
        get { return port.Parity; }
        set { port.Parity = value; }
    }
    public int DataBits
    {
        get { return port.DataBits; }
        set { port.DataBits = value; }
    }
    public StopBits StopBits
    {
        get { return port.StopBits; }
        set { port.StopBits = value; }
    }
    public Handshake Handshake
    {
        get { return port.Handshake; }
        set { port.Handshake = value; }
    }
    public bool DtrEnable
    {
        get { return port.DtrEnable; }
        set { port.DtrEnable = value; }
    }
    #endregion

    #region public methods
    public string ReadExisting()
    {
      return port.ReadExisting();
    }
    #endregion
    #endregion
   }
}
