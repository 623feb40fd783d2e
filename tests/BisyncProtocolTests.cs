/*
 * Tests BisyncProtocol against a scripted device: DeviceSide hands out queued answer bytes through
 * ReadByte and records what Send writes. Each test feeds bytes in and checks the written frame,
 * the returned length or the IOException message.
 */
using System.Collections.Generic;
using System.Linq;
using ZALDEDEX.IO.ELVIFEN;
using Xunit;

namespace Tests
{
    public class BisyncProtocolTests
    {
        /// <summary>
        /// The device side of a connection: what it answers, and what it was sent.
        /// </summary>
        private sealed class DeviceSide : ZALDEDEX.Connection
        {
            public readonly Queue<byte> Answer;
            public readonly List<byte> Sent = new List<byte>();
            public DeviceSide(params byte[] answer) { Answer = new Queue<byte>(answer); }
            public override ZALDEDEX.IO.IAdapter Adapter { get { return null; } }
            public override int Read(byte[] buffer, int count) { throw new System.NotSupportedException(); }
            public override void Write(byte[] buffer, int count) { Sent.AddRange(buffer.Take(count)); }
            /// <summary>
            /// An empty queue makes Dequeue throw, so an answerless DeviceSide shows that the
            /// protocol reads nothing back.
            /// </summary>
            public override int ReadByte() { return Answer.Dequeue(); }
            public override string ReadTo(string EOD) { throw new System.NotSupportedException(); }
        }

        [Fact]
        public void SendFramesWithBlockCheckAndNeedsAck()
        {
            var device = new DeviceSide(0x06);
            new BisyncProtocol().Send(device, new byte[] { (byte)'R', (byte)'2' });
            // Expected frame: DLE STX, the payload, DLE ETX, then a block check of 0x13 XORed with
            // each payload byte. The single 0x06 answer is the ACK that Send waits for.
            Assert.Equal(new byte[] { 0x10, 0x02, (byte)'R', (byte)'2', 0x10, 0x03, 0x13 ^ 'R' ^ '2' }, device.Sent);

            var e = Assert.Throws<ZALDEDEX.IO.IOException>(() => new BisyncProtocol().Send(new DeviceSide(0x15), new byte[] { (byte)'E' }));
            Assert.Contains("NAK", e.Message);
            // the version request is not acknowledged
            new BisyncProtocol().Send(new DeviceSide(), new byte[] { (byte)'v' });
        }

        [Fact]
        public void ReceiveChecksFrameAndBlockCheck()
        {
            var buffer = new byte[16];
            // The two leading 0x20 bytes come before DLE STX and are skipped. Receive returns the
            // payload length, 2.
            var ok = new DeviceSide(0x20, 0x20, 0x10, 0x02, (byte)'O', (byte)'K', 0x10, 0x03, 0x13 ^ 'O' ^ 'K');
            Assert.Equal(2, new BisyncProtocol().Receive(ok, buffer));
            Assert.Equal("OK", System.Text.Encoding.ASCII.GetString(buffer, 0, 2));

            // The block check 0x13 alone does not match 0x13 ^ 'O' ^ 'K', so Receive must throw.
            var badBcc = new DeviceSide(0x10, 0x02, (byte)'O', (byte)'K', 0x10, 0x03, 0x13);
            Assert.Contains("BCC", Assert.Throws<ZALDEDEX.IO.IOException>(() => new BisyncProtocol().Receive(badBcc, buffer)).Message);

            // Nine junk bytes before DLE STX are too many to skip, unlike the two in the first
            // case.
            var noDle = new DeviceSide(Enumerable.Repeat((byte)'x', 9).Concat(new byte[] { 0x10, 0x02 }).ToArray());
            Assert.Contains("DLE", Assert.Throws<ZALDEDEX.IO.IOException>(() => new BisyncProtocol().Receive(noDle, buffer)).Message);
        }

        [Fact]
        public void AShortReplyIsAFormatError()
        {
            // The reply "01 0 00" is too short to parse.
            Assert.Throws<ZALDEDEX.IO.IOException>(() => new BisyncReading().SetData("01 0 00"));
        }
    }
}
