#!/usr/bin/env python3
"""Stand-in for the serial measuring devices (no hardware here): simulates one device on a
pseudo-terminal, linked as /dev/ttyUSB<n> so that SerialPort.GetPortNames lists it, and answers in
that device's protocol as the ZALDEDEX device classes speak it. Prints the port name, then every
command line it receives that it does not answer (MCU2 display commands). SIGUSR1 makes it stop (and
start again) answering. Needs stubs/env (LD_PRELOAD of ptyserial.c) on the side that opens the port.

  devsim.py B520|L1009 [--value lux] [--range r] [--min-range r]   Bisync frames, "E" readings
  devsim.py PwmMux [--value temperature]                           IDN, DAT, FRQ/PRO settings
  devsim.py FlickerUnit|FlashUnit|MCU2|GenericSerial               identification / echo
  devsim.py PCE_HPT1 [--value celsius]                             16-byte temperature reply
  devsim.py BlueClino|ClinotronicPLUS [--value degrees]            the two Wyler protocols
"""
import argparse, math, os, pty, select, signal, sys, tty

DLE, STX, ETX, ACK, NAK = 0x10, 0x02, 0x03, 0x06, 0x15


def bcc(payload):
    c = 0x13
    for b in payload:
        c ^= b
    return c


def frame(text):
    payload = text.encode('latin-1')
    return bytes([DLE, STX]) + payload + bytes([DLE, ETX, bcc(payload)])


class Bisync:
    """ELVIFEN B520/L1009: frames DLE STX payload DLE ETX BCC; each received frame is ACKed (but
    "v"), then answered with frames."""
    def __init__(self, a):
        self.a, self.buf, self.range = a, b'', a.range
        a.out(frame(self.idn()))  # announces itself when it starts

    def idn(self):
        return 'ELVIFEN %s,%s' % (self.a.device, self.a.serial)

    def reading(self):
        v, r = self.a.value, self.range
        fs = 6 * 10.0 ** (r - 2)
        status = 2 if v > fs else 0 if (r > self.a.min_range and v < fs / 100) else 1
        exp = int(math.floor(math.log10(v))) - 2 if v > 0 else 0
        return '01 0 00 0 %d 0 00 %d %07.3f E%+03d' % (r, status, v / 10.0 ** exp, exp)

    def feed(self, data):
        self.buf += data
        while True:
            start = self.buf.find(bytes([DLE, STX]))
            end = self.buf.find(bytes([DLE, ETX]), start + 2)
            if start < 0 or end < 0 or len(self.buf) < end + 3:
                return
            payload, check = self.buf[start + 2:end], self.buf[end + 2]
            self.buf = self.buf[end + 3:]
            if check != bcc(payload):
                self.a.out(bytes([NAK]))
                continue
            cmd = payload.decode('latin-1')
            if cmd.startswith('v'):
                self.a.out(frame('V' + self.a.version))
                continue
            self.a.out(bytes([ACK]))
            if cmd == 'V':
                self.a.out(frame(self.idn()))
            elif cmd == 'E':
                self.a.out(frame('OK') + frame(self.reading()))
            elif cmd.startswith('R') and cmd[1:].isdigit() and self.a.min_range <= int(cmd[1:]) <= 7:
                self.range = int(cmd[1:])
                self.a.out(frame('OK'))
            elif cmd.startswith('F'):
                self.a.out(frame('OK'))
            else:
                self.a.out(frame('ERR'))


class Lines:
    """Devices that take commands ending in CR."""
    def __init__(self, a):
        self.a, self.buf = a, b''

    def feed(self, data):
        self.buf += data
        while b'\r' in self.buf:
            line, self.buf = self.buf.split(b'\r', 1)
            answer = self.answer(line.decode('latin-1'))
            if answer is None:
                print(line.decode('latin-1'), flush=True)
            elif answer:
                self.a.out(answer.encode('latin-1'))


class PwmMux(Lines):
    def __init__(self, a):
        Lines.__init__(self, a)
        self.freq, self.duty = [100.0] * 6, [50.0] * 6

    def answer(self, cmd):
        if cmd == 'PMS:IDN?':
            return 'PMS:IDN:ELVIFEN,PMS,%s\r' % self.a.version
        if cmd == 'PMS:DAT?':
            return 'PMS:DAT:%s;%.1f\r' % (';'.join('%.1f,%.1f' % c for c in zip(self.freq, self.duty)), self.a.value)
        head, _, value = cmd.partition(' ')
        channel, _, param = head[2:].partition(':')
        if cmd.startswith('PM') and channel.isdigit() and param in ('FRQ', 'PRO'):
            (self.freq if param == 'FRQ' else self.duty)[int(channel) - 1] = float(value)
            return ''


class Identifying(Lines):
    """FlickerUnit and MCU2 answer their identification request; FlashUnit answers nothing."""
    def answer(self, cmd):
        if self.a.device == 'FlickerUnit' and cmd == 'FLI:IDN?':
            return 'FLI:IDN:ELVIFEN FlickerUnit; Version %s\r' % self.a.version
        if self.a.device == 'MCU2' and cmd == 'IDN?':
            return 'MCU2 ELVIFEN-MCU2 %s\r' % self.a.version


class PCE:
    """PCE-HPT1: 8-byte command STX cmd 0 0 0 0 0 ETX; 0x41 answers 16 bytes, hundredths of a
    degree in bit 0 of byte 3 and bytes 4, 5."""
    def __init__(self, a):
        self.a, self.buf = a, b''

    def feed(self, data):
        self.buf += data
        while len(self.buf) >= 8:
            cmd, self.buf = self.buf[:8], self.buf[8:]
            if cmd[0] == STX and cmd[1] == 0x41 and cmd[7] == ETX:
                raw = int(round(self.a.value * 100)) & 0x1FFFF
                self.a.out(bytes([STX, 0x41, 0, raw >> 16, (raw >> 8) & 0xFF, raw & 0xFF] + [0] * 9 + [ETX]))


def wyler_checksum(hexdigits):
    return sum(int(c, 16) for c in hexdigits) & 0xFF


class BlueClino(Lines):
    """Wyler BlueClino: "~~~~~~" 0000000000 addr(2) 1 opcode(1) data(8) checksum(2) CR. A command
    with data 55AA55AA fetches the result of the command before it."""
    ADDRESS = 0x21

    def __init__(self, a):
        Lines.__init__(self, a)
        self.last = 0

    def answer(self, cmd):
        body = cmd.lstrip('~')[10:]
        op, data = int(body[3], 16), body[4:12]
        if data != '55AA55AA':
            self.last = op
            return ''
        result = {0x0: (int(self.a.version) << 16) | 1,
                  0xA: (self.ADDRESS << 24) | int(self.a.serial),
                  0x4: int(round(self.a.value * 52707178.5332891343 / 180)) & 0x0FFFFFFF}.get(self.last, 0)
        hexdigits = '0000000000%s1%X%08X' % (body[0:2], op, result)
        return '~~~~~~%s%02X\r' % (hexdigits, wyler_checksum(hexdigits))


class ClinotronicPLUS(Lines):
    """Wyler ClinotronicPLUS: "~~~~~~" addr(2) 1 opcode(1) data(8) checksum(2) CR; echoes the
    command, then answers "~~~~~~" addr(2) 0 value(8) checksum(2) CR."""
    ADDRESS, TYPE = 0x21, 0x56

    def answer(self, cmd):
        body = cmd.lstrip('~')
        op, data, serial = int(body[3], 16), int(body[4:12], 16), int(self.a.serial)
        if op == 0x5:
            value = {0x0: self.ADDRESS, 0xA: serial & 0xFF, 0xB: (serial >> 8) & 0xFF, 0xC: (serial >> 16) & 0xFF}.get(data >> 8, 0)
        elif op == 0x0:
            value = (int(self.a.version) << 16) | self.TYPE
        elif op == 0x4:
            value = (int(round(self.a.value * 843314856.5326262 / 180)) >> 4) & 0x0FFFFFFF
        else:
            value = 0
        hexdigits = '%s0%08X' % (body[0:2], value)
        return cmd + '\r' + '~~~~~~%s%02X\r' % (hexdigits, wyler_checksum(hexdigits))


class Echo:
    def __init__(self, a):
        self.a = a

    def feed(self, data):
        self.a.out(data)


SIMULATORS = {'B520': Bisync, 'L1009': Bisync, 'PwmMux': PwmMux, 'FlickerUnit': Identifying, 'FlashUnit': Identifying,
              'MCU2': Identifying, 'PCE_HPT1': PCE, 'BlueClino': BlueClino, 'ClinotronicPLUS': ClinotronicPLUS,
              'GenericSerial': Echo}
DEFAULT_VALUES = {'B520': 1234.5, 'L1009': 321.5, 'PwmMux': 31.5, 'PCE_HPT1': 25.0, 'BlueClino': 1.5, 'ClinotronicPLUS': -2.25}


def main():
    p = argparse.ArgumentParser(description=__doc__, formatter_class=argparse.RawDescriptionHelpFormatter)
    p.add_argument('device', choices=sorted(SIMULATORS))
    p.add_argument('--link', help='name under /dev (default: the first free ttyUSB<n>)')
    p.add_argument('--value', type=float, help='the value the device measures')
    p.add_argument('--range', type=int, default=4, help='Bisync: the range it starts in')
    p.add_argument('--min-range', type=int, help='Bisync: the lowest range it takes (B520 2, L1009 1)')
    p.add_argument('--serial', default='12345', help='serial number it announces (a number)')
    p.add_argument('--version', default='2', help='firmware version it announces (Wyler: a number)')
    a = p.parse_args()
    if a.value is None:
        a.value = DEFAULT_VALUES.get(a.device, 0.0)
    if a.min_range is None:
        a.min_range = 2 if a.device == 'B520' else 1

    master, slave = pty.openpty()
    tty.setraw(slave)  # the slave stays open here, so the master never reads EIO
    n = 0
    while True:
        name = a.link or 'ttyUSB%d' % n
        try:
            os.symlink(os.ttyname(slave), '/dev/' + name)
            break
        except FileExistsError:
            if a.link:
                raise
            n += 1
    muted = [False]

    def out(data):
        if not muted[0]:
            os.write(master, data)

    def stop(*_):
        os.unlink('/dev/' + name)
        sys.exit(0)

    a.out = out
    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    signal.signal(signal.SIGUSR1, lambda *_: muted.__setitem__(0, not muted[0]))
    print(name, flush=True)
    sim = SIMULATORS[a.device](a)
    while True:
        try:
            if select.select([master], [], [], 1)[0]:
                data = os.read(master, 4096)
                if not muted[0]:
                    sim.feed(data)
        except InterruptedError:
            pass


if __name__ == '__main__':
    main()
