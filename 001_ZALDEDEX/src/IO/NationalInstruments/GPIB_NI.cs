using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALDEDEX.IO.NationalInstruments
{
    public sealed class GPIB_NI : GPIB
    {
#pragma warning disable 1591
        const string GpibAPI = "GPIB-32.DLL";

        const Byte UNL = 0x3F;
        const Byte UNT = 0x5F;
        const Byte GTL = 0x01;
        const Byte SDC = 0x4;
        const Byte PPC = 0x5;
        const Byte GET = 0x8;
        const Byte TCT = 0x9;
        const Byte LLO = 0x11;
        const Byte DCL = 0x14;
        const Byte PPU = 0x15;
        const Byte SPE = 0x18;
        const Byte SPD = 0x19;
        const Byte PPE = 0x60;
        const Byte PPD = 0x70;

        // GPIB error codes returned in iberr
        const Byte EDVR = 0;
        const Byte ECIC = 1;
        const Byte ENOL = 2;
        const Byte EADR = 3;
        const Byte EARG = 4;
        const Byte ESAC = 5;
        const Byte EABO = 6;
        const Byte ENEB = 7;
        const Byte EDMA = 8;
        const Byte EOIP = 10;
        const Byte ECAP = 11;
        const Byte EFSO = 12;
        const Byte EBUS = 14;
        const Byte ESTB = 15;
        const Byte ESRQ = 16;
        const Byte ETAB = 20;
        const Byte ELCK = 21;
        const Byte EARM = 22;
        const Byte EHDL = 23;
        const Byte EWIP = 26;
        const Byte ERST = 27;
        const Byte EPWR = 28;

        const ushort WCFG = 24;
        const ushort ECFG = 24;

        const ushort EOS_MASK = 0x1C00;
        const ushort REOS = 0x0400;
        const ushort XEOS = 0x0800;
        const ushort BIN = 0x1000;

        const int NO_SAD = 0;
        const int ALL_SAD = -1;

        // Board Configuration 'ibconfig'/'SetCfg' parameters
        const ushort IbcPAD = 0x0001;   //  Primary Address
        const ushort IbcSAD = 0x0002;   //  Secondary Address
        const ushort IbcTMO = 0x0003;   //  Time Limit for I/O and Command Timeouts
        const ushort IbcEOT = 0x0004;   //  Send EOI With Last Byte of a GPIB Write
        const ushort IbcPPC = 0x0005;	//  Parallel Poll Capability
        const ushort IbcREADDR = 0x0006;	//  Automatically Readdress GPIB Device
        const ushort IbcAUTOPOLL = 0x0007;	//  Continuous Automatic CFG_SPOLL in Background
        const ushort IbcCICPROT = 0x0008;	//  Use CIC Protocol Optimization
        const ushort IbcIRQ = 0x0009;	//  State of CFG_IRQ signal
        const ushort IbcSC = 0x000A;	//  A True System Controller is In Control
        const ushort IbcSRE = 0x000B;	//  Enable NI-488 to respond to CFG_SRQ from Devices
        const ushort IbcEOSrd = 0x000C;	//  Read Termination Method
        const ushort IbcEOSwrt = 0x000D;	//  Which Characters to Send as EOS
        const ushort IbcEOScmp = 0x000E;	//  Which Characters to Compare as EOS
        const ushort IbcEOSchar = 0x000F;	//  Which Character to Compare as EOS
        const ushort IbcPP2 = 0x0010;	//  Use the Parallel Poll Secondary Address Set
        const ushort IbcTIMING = 0x0011;	//  Timing Restriction on GPIB Transfers
        const ushort IbcDMA = 0x0012;	//  DMA Channel Selection
        const ushort IbcReadAdjust = 0x0013; //  Control Old-versus-New Read Behavior
        const ushort IbcWriteAdjust = 0x0014; //  Control Old-versus-New Write Behavior
        const ushort IbcEventQueue = 0x0015; //  Enable the NI-488 Event Queue
        const ushort IbcSpollBit = 0x0016; //  Customize the return of ibrsp function
        const ushort IbcSendLLO = 0x0017; // Send LLO after each ibloc.
        const ushort IbcSPollTime = 0x0018; // Serial poll wait timer.
        // long term
        const ushort IbcPPollTime = 0x0019; // Parallel poll min time
        const ushort IbcEndBitIsNormal = 0x001A; // Normal transfer end behavior
        const ushort IbcUnAddr = 0x001B; // Enable support for unaddressing in T6 mode
        const ushort IbcSignalNumber = 0x001C; // Signal number to use for ibnotify, ibtmo, and event queue
        const ushort IbcBlockIfLocked = 0x001D; // Block or fail ibrd, ibwrt, and ibcmd if active controller

        // Only for Windows 98, NT and 2000 -- Incorrect spelling
        const ushort IbcHSCableLength = 0x001F; // High-speed cable length.
        const ushort IbcIst = 0x0020; // Individual Status ibist bit
        const ushort IbcRsv = 0x0021; // Requested Service ibrsv bit

        // Only use with CEC or non-Controller; controller automatically sets device LON off
        const ushort IbcLON = 0x0022; // Set Listen Only mode
        // Only for Windows 98, NT and 2000 -- Incorrect spelling
        const ushort IbcBNA = 0x0200; // A User's Application is Accessing a Device

        const ushort NOADDR = 0xFFFF;

        // ibask options ( Get Status Functions )
        const ushort IbaPAD = 0x0001; // Primary Address

        const ushort IbaSAD = 0x0002; // Secondary Address

        const ushort IbaTMO = 0x0003; // Time Limit for I/O and Command Timeouts

        const ushort IbaEOT = 0x0004; // Send EOI With Last Byte of a GPIB Write

        const ushort IbaPPC = 0x0005; // Parallel Poll Capability

        const ushort IbaREADDR = 0x0006; // Automatically Readdress GPIB Device

        const ushort IbaAUTOPOLL = 0x0007; // Continuous Automatic CFG_SPOLL in Background

        const ushort IbaCICPROT = 0x0008; // Use CIC Protocol Optimization

        const ushort IbaIRQ = 0x0009; // State of CFG_IRQ signal

        const ushort IbaSC = 0x000A; // A True System Controller is In Control

        const ushort IbaSRE = 0x000B; // Enable NI-488 to respond to CFG_SRQ from Devices

        const ushort IbaEOSrd = 0x000C; // Read Termination Method

        const ushort IbaEOSwrt = 0x000D; // Which Characters to Send as EOS

        const ushort IbaEOScmp = 0x000E; // Which Characters to Compare as EOS

        const ushort IbaEOSchar = 0x000F; // Which Character to Compare as EOS

        const ushort IbaPP2 = 0x0010; // Use the Parallel Poll Secondary Address Set

        const ushort IbaTIMING = 0x0011; // Timing Restriction on GPIB Transfers

        const ushort IbaDMA = 0x0012; // DMA Channel Selection

        const ushort IbaReadAdjust = 0x0013; // Control Old-versus-New Read Behavior

        const ushort IbaWriteAdjust = 0x0014; // Control Old-versus-New Write Behavior

        const ushort IbaSendLLO = 0x0017; // Send LLO after each ibloc.

        const ushort IbaSPollTime = 0x0018; // Serial poll wait timer.

        const ushort IbaPPollTime = 0x0019; // Parallel poll min time

        const ushort IbaEndBitIsNormal = 0x001A; // Normal transfer end behavior

        const ushort IbaUnAddr = 0x001B; // Enable support for unaddressing in T6 mode

        const ushort IbaSignalNumber = 0x001C; // Signal number to use for ibnotify, ibtmo, and event queue

        const ushort IbaBlockIfLocked = 0x001D; // Block or fail ibrd, ibwrt, and ibcmd if active controller

        //--- Only for Windows 98, NT, and 2000

        const ushort IbaHSCableLength = 0x001F; // High-speed cable

        const ushort IbaIst = 0x0020; // Individual Status ibist bit

        const ushort IbaRsv = 0x0021; // Requested Service ibrsv bit

//--- Only valid for non-controllers and CECs (Controller automatically sets device LON off)

        const ushort IbaLON = 0x0022; // Listen Only (nonstandard)

        //--- Only for Windows 98, NT, and 2000

        const ushort IbaSerialNumber = 0x0023; //Serial number of NI interface board.

        const ushort IbaBNA = 0x0200; // A User's Application is Accessing a Device

        // End-of-strint (EOS) modes */
        const Byte NULLend = 0x00; // Null end (CompareDev only).

        const Byte NLend = 0x01; // Line feed, CHR$(10).

        const Byte DABend = 0x02; // Last DAB received.

        // ibconfig'/'SetCfg' and ibask options */

        const Int16 STOPend = 0x100; // Hardware signal END */

        /* Timing modes for IbaTIMING */
        const Int16 TNONE = 0; // 0 sec
        const Int16 T10us = 1; // 10 usec
        const Int16 T30us = 2; // 30 usec
        const Int16 T100us = 3; // 100 usec
        const Int16 T300us = 4; // 300 usec
        const Int16 T1ms = 5; // 1 msec
        const Int16 T3ms = 6; // 3 msec
        const Int16 T10ms = 7; // 10 msec
        const Int16 T30ms = 8; // 30 msec
        const Int16 T100ms = 9; // 100 msec
        const Int16 T300ms = 10; // 300 msec
        const Int16 T1s = 11; // 1 second
        const Int16 T3s = 12; // 3 seconds
        const Int16 T10s = 13; // 10 seconds
        const Int16 T30s = 14; // 30 seconds
        const Int16 T100s = 15; // 100 seconds
        const Int16 T300s = 16; // 300 seconds
        const Int16 T1000s = 17; // 1000 seconds

        // Bit mask values for board and device status words 'ThreadIbsta'
        [Flags]
        enum StatusWord: ushort
        {
            ERR      = 0x8000, /* Error */
            TIMO     = 0x4000, /* Timeout */
            END      = 0x2000, /* EOI or EOS detected */
            SRQI     = 0x1000, /* SRQ detected by CIC */
            RQS      = 0x0800, /* Device needs service */
            CMPL     = 0x0100, /* I/O completed */

            LOK      = 0x0080, /* Local lockout is in affect */
            REM      = 0x0040, /* Remote state */
            CIC      = 0x0020, /* Current controller in charge */
            ATN      = 0x0010, /* Attention is being asserted */
            TACS     = 0x0008, /* Board addressed to talk */
            LACS     = 0x0004, /* Board addressed to listen */
            DTAS     = 0x0002, /* Device trigger (X) state */
            DCAS     = 0x0001  /* Device clear (C) state */
        }

        /* Bit mask values for special function status indication */
        const ushort BusEOI = 0x8000;	//	EOI
        const ushort BusATN = 0x4000;	//	ATN
        const ushort BusSRQ = 0x2000;	//	SRQ
        const ushort BusREN = 0x1000;	//	REN
        const ushort BusIFC = 0x0800;	//	IFC
        const ushort BusNRFD = 0x0400;	//	NRFD
        const ushort BusNDAC = 0x0200;	//	NDAC
        const ushort BusDAV = 0x0100;	//	DAV

        const ushort ValidEOI = 0x0080;
        const ushort ValidATN = 0x0040;
        const ushort ValidSRQ = 0x0020;
        const ushort ValidREN = 0x0010;
        const ushort ValidIFC = 0x0008;
        const ushort ValidNRFD = 0x0004;
        const ushort ValidNDAC = 0x0002;
        const ushort ValidDAV = 0x0001;
#pragma warning restore 1591

        private const string _Prefix = "GPIB";

        private short adapterNum;

        #region API threads, error, readed length

        [System.Runtime.InteropServices.DllImport(GpibAPI)]
        static extern Int16 ThreadIbsta();

        [System.Runtime.InteropServices.DllImport(GpibAPI)]
        static extern Int16 ThreadIberr();

        [System.Runtime.InteropServices.DllImport(GpibAPI)]
        static extern Int16 ThreadIbcnt();

        [System.Runtime.InteropServices.DllImport(GpibAPI)]
        static extern Int32 ThreadIbcntl();

        #endregion

        #region High-level routines
        [System.Runtime.InteropServices.DllImport(GpibAPI)]
        static extern StatusWord ibask(Int16 UD, UInt16 Option, out UInt16 v);

        [System.Runtime.InteropServices.DllImport(GpibAPI)]
        static extern Int16 ibdev(Int16 BoardID, Int16 PAD, Int16 SAD, Int16 TMO, Int16 EOT, UInt16 EOS);

        [System.Runtime.InteropServices.DllImport(GpibAPI)]
        static extern StatusWord ibclr(Int16 UD);

        [System.Runtime.InteropServices.DllImport(GpibAPI)]
        static extern StatusWord ibtmo(Int16 UD, Int16 v);

        [System.Runtime.InteropServices.DllImport(GpibAPI)]
        static extern StatusWord ibtrg(Int16 UD);

        [System.Runtime.InteropServices.DllImport(GpibAPI)]
        static extern StatusWord ibrd(Int16 UD, [System.Runtime.InteropServices.Out] byte[] databuf, Int32 cnt);

        [System.Runtime.InteropServices.DllImport(GpibAPI)]
        static extern StatusWord ibwrt(Int16 UD, byte[] databuf, Int32 cnt);

        [System.Runtime.InteropServices.DllImport(GpibAPI)]
        static extern StatusWord ibonl(Int16 UD, UInt16 v);
        #endregion

        #region Low-level routines
        [System.Runtime.InteropServices.DllImport(GpibAPI)]
        static extern void DevClear(Int16 BoardID, UInt16 addr);

        [System.Runtime.InteropServices.DllImport(GpibAPI)]
        static extern void DevClearList(Int16 BoardID, UInt16[] addrlist);

        [System.Runtime.InteropServices.DllImport(GpibAPI)]
        static extern void SendIFC(Int16 BoardID);

        [System.Runtime.InteropServices.DllImport(GpibAPI)]
        static extern void FindLstn(Int16 BoardID, UInt16[] addrlist, UInt16[] results, UInt16 limit);

        [System.Runtime.InteropServices.DllImport(GpibAPI)]
        static extern void Receive(Int16 BoardID, UInt16 addr, byte[] buffer, UInt16 cnt, UInt16 termination);

        [System.Runtime.InteropServices.DllImport(GpibAPI)]
        static extern void Send(Int16 BoardID, UInt16 addr, byte[] databuf, UInt16 datacnt, UInt16 eotMode);
        #endregion

        public GPIB_NI(Uri boardUri) : base(boardUri) { adapterNum = short.Parse(Name.Substring(_Prefix.Length)); }

        /// <summary>
        /// Converts a timeout code to milliseconds. Odd codes are powers of ten and even codes are
        /// three times the power below; the exponent uses integer division. For example, 5 gives
        /// 10^0 = 1 ms, 12 gives 10^3 * 3 = 3000 ms, and 17 gives 10^6 = 1,000,000 ms. Codes 1 to 4
        /// are below a millisecond and round to 0.
        /// </summary>
        private static int TimeoutEnum2ms(int tmo)
        {
            // Zero or negative codes mean no timeout, so they report 0 ms.
            if (tmo <= 0) return 0; // none
            return (int)Math.Round(Math.Pow(10, (tmo + 1) / 2 - 3) * Math.Pow(3, (tmo + 1) % 2));
        }

        /// <summary>
        /// Converts milliseconds to a timeout code. Each decade adds two codes, splitting at 3x and
        /// 9.5x the decade base. For example, 2 ms gives 5 (T1ms), 5 ms gives 6 (T3ms), 1000 ms
        /// gives 11 (T1s), and 3000 ms gives 12 (T3s). Zero or negative input gives 0 (TNONE).
        /// </summary>
        private static short TimeoutMs2Enum(int timeout)
        {
            double t = .01;
            Int16 enu = 0;
            // The post-increment means the comparison sees the code before it is bumped, so each
            // pass can advance the code twice.
            while ((timeout > 0) && (enu++ < T1000s))
            {
                if (timeout < t * 3) break;
                enu++;
                if (timeout < t * 9.5) break;
                t = t * 10;
            }
            // Beyond 1000 s the longest timeout (T1000s) is taken.
            return Math.Min(enu, T1000s);
        }

        /// <summary>
        /// Throws if the status word reports a problem and otherwise passes it through. TIMO
        /// (0x4000) is tested before ERR (0x8000), so a timeout surfaces as TimeoutException rather
        /// than the generic IOException.
        /// </summary>
        private static StatusWord CheckIBSTA(StatusWord ibsta)
        {
            if ((ibsta & StatusWord.TIMO) == StatusWord.TIMO) throw new TimeoutException(_Prefix);
            if ((ibsta & StatusWord.ERR) == StatusWord.ERR) throw new IO.IOException((_Prefix + " " + ibsta));
            return ibsta;
        }

        public override void Trigger(GpibAddr Address)
        {
            CheckIBSTA(ibtrg(Address.Ud));
        }
        public override void Clear(GpibAddr Address)
        {
            CheckIBSTA(ibclr(Address.Ud));
        }

        private static string AdapterNumToName(int n)
        {
            return _Prefix + n;
        }

        /// <summary>
        /// Lists adapters by probing board indices 0 to 7 only. Each one is opened with a short
        /// timeout code (T100us) and taken offline straight away, so probing leaves no handle open.
        /// </summary>
        public static string[] Available
        {
            get
            {
                var Names = new List<string>();
                try
                {
                    Int16 handle;
                    for (Int16 i = 0; i < 8; i++)
                    {
                        // A non-negative handle alone is not taken as proof; iberr must also be 0.
                        if ((handle = ibdev(i, NO_SAD, NO_SAD, T100us, 0, REOS)) >= 0)
                        {
                            if (ThreadIberr() == 0)
                                Names.Add(AdapterNumToName(i));
                            ibonl(handle, 0);
                        }
                    }
                }
                catch (DllNotFoundException ex) 
                { Logger.IO.Debug(ex.Message); }
                return Names.ToArray();
            }
        }

        public override void Open() { Attach(null, address); }
        public override void Close() { Detach(null, address); }

        public override int ReadTimeout
        {
            get { return GetReadTimeout(address); }
            set { SetReadTimeout(address, value); }
        }
        public override int WriteTimeout
        {
            get { return GetWriteTimeout(address); }
            set { SetWriteTimeout(address, value); }
        }

        /// <summary>
        /// Returns the byte count the driver reports for this thread, which can be less than count.
        /// </summary>
        public override int Read(GpibAddr device, byte[] buffer, int count)
        {
            CheckIBSTA(ibrd(device.Ud, buffer, count));
            return ThreadIbcntl();
        }

        public override void Write(GpibAddr device, byte[] buffer, int count)
        {
            CheckIBSTA(ibwrt(device.Ud, buffer, count));
            // The count is read and discarded; write success is judged only from the status word.
            ThreadIbcntl();
        }

        public override int ReadByte(GpibAddr device)
        {
            var b = new byte[1];
            // Returns -1 when the driver delivers no byte, in the manner of Stream.ReadByte.
            return (Read(device, b, 1) > 0) ? b[0] : -1;
        }

        public override int GetReadTimeout(GpibAddr dvc)
        {
            UInt16 toutcode;
            CheckIBSTA(ibask(dvc.Ud, IbaTMO, out toutcode));
            return TimeoutEnum2ms(toutcode);
        }

        public override void SetReadTimeout(GpibAddr dvc, int tmo)
        {
            CheckIBSTA(ibtmo(dvc.Ud, TimeoutMs2Enum(tmo)));
        }

        /// <summary>
        /// The driver keeps one timeout per handle, so read and write timeouts are the same value
        /// and setting either changes both.
        /// </summary>
        public override int GetWriteTimeout(GpibAddr dvc)
        {
            return GetReadTimeout(dvc);
        }

        public override void SetWriteTimeout(GpibAddr dvc, int tmo)
        {
            SetReadTimeout(dvc, tmo);
        }

        /// <summary>
        /// Ud &gt;= 0 marks an open handle and -1 a closed one (Detach resets it), so attaching
        /// twice is refused.
        /// </summary>
        protected override void Attach(IDevice<IGPIB> device, GpibAddr addr)
        {
            string devName = (device == null) ? ToString() : device.ToString();
            if (addr.Ud >= 0)
            {
                throw new IOException("Device or board already connected: " + devName);
            }
            Logger.IO.Debug("Attach GPIB " + devName);
            
            // Opens with a 3 s timeout and no EOI on write. REOS together with 0x0A in the low
            // byte ends reads on a line feed.
            addr.Ud = ibdev(adapterNum, addr.PA, addr.SA, T3s, 0, REOS | 0x0A);

            // ibdev signals failure with a negative handle; Ud then stays negative, so a later
            // attach may retry.
            if (addr.Ud < 0)
            {
                throw new IO.IOException("Can't attach GPIB device or board: " + devName);
            }
        }

        protected override void Detach(IDevice<IGPIB> device, GpibAddr addr)
        {
            string devName = (device == null) ? ToString() : device.ToString();
            // Detaching an already closed handle does nothing. Ud is reset only after ibonl
            // succeeds, because CheckIBSTA throws first on failure.
            if (addr.Ud >= 0)
            {
                CheckIBSTA(ibonl(addr.Ud, 0));
                addr.Ud = -1;
            }
        }

        public override void DiscardInBuffer()
        {
        }

        public override void DiscardOutBuffer()
        {
        }
    }
}
