/*
 * Controls an MCU2 device and bridges it to COM in both directions. Outgoing, SendTeleControlStr
 * turns escape-prefixed telecontrol strings into MCU command text and sends it. Incoming, device
 * commands go to the CommandReceived event with a one-letter key taken from Mapping. Connect
 * attaches the device handler after the base connection is made, and Disconnect detaches it first.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using ZALDEDEX;


namespace SYREREX
{
    [ComVisible(true)]
    [Guid(GUIDs.COM_MCUControl)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IMCUControlEvents), typeof(IMCUControl))]
    public class MCUControl : DeviceControl, IMCUControl
    {
        [ComVisible(false)]
        public delegate void CommandReceivedHandler(string Command, string KeyChar);
        /// <summary>
        /// Current subscriber chain. It is changed only through compare-exchange in the event
        /// accessors and is read once per incoming command.
        /// </summary>
        CommandReceivedHandler Handler;

        /// <summary>
        /// Any command not listed here is reported with the key "?".
        /// </summary>
        static readonly Dictionary<string, string> Mapping = new Dictionary<string, string>
            {
                { "CMD:START", "a" },
                { "CMD:H-", "b" },
                { "CMD:V-", "c" },
                { "CMD:F1", "d" },
                { "CMD:CAL", "e" },
                { "CMD:HEAD", "f" },
                { "CMD:ZERO", "g" },
                { "CMD:HSTOP", "h" },
                { "CMD:VSTOP", "i" },
                { "CMD:F2", "j" },
                { "CMD:CLEAR", "k" },
                { "CMD:SET", "l" },
                { "CMD:ADJ", "m" },
                { "CMD:H+", "n" },
                { "CMD:V+", "o" },
                { "CMD:F3", "p" },
                { "CMD:SW", "q" },
                { "CMD:AIM", "r" },
                { "CMD:STOP", "s" },
                { "CMD:H0", "t" },
                { "CMD:V0", "u" },
                { "CMD:F4", "v" },
                { "CMD:LOFF", "w" },
                { "CMD:LON", "x" },
            };

        public MCUControl() : base()
        {
            // Creates the device by the MCU2 type name, so the casts in Connect and Disconnect get
            // an MCU2.
            ZALDEDEX.IO.Device d = ZALDEDEX.IO.Device.Create(typeof(ZALDEDEX.IO.ELVIFEN.MCU2).Name);
            this.Device = new SYREREX.Device(d);
        }

        public override void Connect(string uriString)
        {
            base.Connect(uriString);

            (this.Device.device as ZALDEDEX.IO.ELVIFEN.MCU2).CommandReceived += MCU_CommandReceived;

        }

        public override void Disconnect()
        {
            (this.Device.device as ZALDEDEX.IO.ELVIFEN.MCU2).CommandReceived -= MCU_CommandReceived;

            base.Disconnect();
        }

        public void SendTeleControlStr(string Data)
        {
            string Command = string.Empty;

            try
            {
                // Strings without a leading ESC are sent unchanged. The escape forms are told
                // apart by their first four characters, and any other escape string is rejected.
                if (!Data.StartsWith("\x1b"))
                {
                    Command = Data;
                }
                else if (Data.StartsWith("\x1b=  "))
                {
                    string speed = string.Empty;
                    // A 27-character string gets a space inserted at index 6, making it 28 long
                    // with no speed text. Any other length reads the speed from index 6: 's' gives
                    // " slow" and anything else gives " fast".
                    if (Data.Length == 27)
                        Data = Data.Substring(0, 6) + " " + Data.Substring(6);
                    else
                        speed = (Data[6] == 's') ? " slow" : " fast";
                    // Turns decimal commas into dots before the fixed-position fields are cut out.
                    Data = Data.Replace(',', '.');
                    Command = string.Format("DIS:SEN Head{0}{1} ({2},{3});DIS:PHO {4};DIS:PHO:DIM {5}",
                        Data[5], // Head
                        speed, // slow or fast
                        Data.Substring(21, 3), // azimuth
                        Data.Substring(25, 3), // polar
                        Data.Substring(9, 9), // RGB
                        Data.Substring(18, 2) // N-dimm
                        );
                }
                else if (Data.StartsWith("\x1b= !"))
                {
                    // A 27-character string with "H= " at index 4 and "V= " at index 16 carries
                    // two 7-character angles, read from indexes 7 and 19. Anything else is shown
                    // as text from index 4 on.
                    if (Data.Length == 27 && Data.Substring(4, 3) == "H= " && Data.Substring(16, 3) == "V= ")
                    {
                        Data = Data.Replace(',', '.');
                        Command = string.Format("DIS:ANG1 {0};DIS:ANG2 {1}", Data.Substring(7, 7), Data.Substring(19, 7));
                    }
                    else
                        Command = "DIS:SEN " + Data.Substring(4);
                }
                else if (Data.StartsWith("\x1b= \x1a"))
                {
                    // The shown text starts at index 3, so it includes the 0x1A character.
                    Command = "DIS:SEN " + Data.Substring(3);
                }
                else
                {
                    throw new ArgumentException("unknown format ;-(");
                }

            }
            catch (Exception ex)
            {
                // Any parse error is logged with the URL-encoded input and leaves Command empty,
                // so nothing is sent and the caller gets no exception. This includes a string too
                // short for the fixed positions.
                ZALDEDEX.Logger.IO.Error("ERR SendTeleControlStr [" + StringUtil.UrlEncode(Data) + "] " + ex.Message);
                Command = string.Empty;
            }


            if (!string.IsNullOrEmpty(Command))
            {
                ZALDEDEX.Logger.IO.Debug("MCU <- [" + Command + "]");
                try
                {
                    this.Device.device.SendCommand(Command);
                }
                catch (Exception ex)
                {
                    // Send errors are logged and not passed on to the COM caller.
                    ZALDEDEX.Logger.IO.Error("***MCU [" + Command + "]-> " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Add or remove final command sink
        /// </summary>
        public event CommandReceivedHandler CommandReceived
        {
            // Lock-free add: retries until the new chain is swapped in with no other thread having
            // changed Handler in between.
            add
            {
                CommandReceivedHandler orig, value2;
                do
                {
                    orig = Handler;
                    value2 = (CommandReceivedHandler)Delegate.Combine(orig, value);
                } while (orig != Interlocked.CompareExchange(ref Handler, value2, orig));

            }
            remove
            {
                CommandReceivedHandler orig, value2;
                do
                {
                    orig = Handler;
                    value2 = (CommandReceivedHandler)Delegate.Remove(orig, value);
                } while (orig != Interlocked.CompareExchange(ref Handler, value2, orig));
            }
        }

        void MCU_CommandReceived(string command)
        {
            // Copies the chain once, so a concurrent unsubscribe cannot make it null between the
            // check and the call.
            CommandReceivedHandler handler = Handler;
            if (handler == null)
                return;

            ZALDEDEX.Logger.IO.Debug("SYREREX DataReceived start");

            // Runs subscribers on a separate task, so the device's event call does not wait for
            // them. The "done" line is logged once the task starts, not when it ends.
            Task t = new Task(delegate
            {
                handler.Invoke(
                    command,
                    MCUControl.Mapping.ContainsKey(command) ? MCUControl.Mapping[command] : "?");
            });
            t.Start();

            ZALDEDEX.Logger.IO.Debug("SYREREX DataReceived done");
        }


    }
}
