#!/usr/bin/env python3
"""Stand-in for the Tinkerforge brick daemon and its bricklets (no hardware here): listens on
127.0.0.1, holds the simulated bricklets given as TYPE:UID:VALUE and answers the Tinkerforge TCP/IP
protocol for them: GetIdentity (function 255) and function 1 (GetTemperature, GetHumidity,
GetPosition; WriteLine on the LCD, whose text it prints). A request for a UID it does not hold gets
no answer, as from a daemon without that bricklet. Prints the port it listens on first.

  brickd.py [--port 4223] PTC:abc:2250 Humidity:def:456 LCD20x4:ghi:0
  types (value unit): PTC, Thermocouple, Temperature (1/100 degC), Humidity (1/10 %RH),
                      RotaryPoti (position), LCD20x4
"""
import argparse, socket, struct, sys, threading

BASE58 = '123456789abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ'
# device identifier and the format of function 1's answer
TYPES = {'PTC': (226, '<i'), 'Thermocouple': (266, '<i'), 'Temperature': (216, '<h'),
         'Humidity': (27, '<H'), 'RotaryPoti': (215, '<h'), 'LCD20x4': (212, None)}


def decode_uid(text):
    value = 0
    for c in text:
        value = value * 58 + BASE58.index(c)
    return value


def serve(conn, bricklets, lock):
    buf = b''
    with conn:
        while True:
            data = conn.recv(4096)
            if not data:
                return
            buf += data
            while len(buf) >= 8 and len(buf) >= buf[4]:
                packet, buf = buf[:buf[4]], buf[buf[4]:]
                uid, length, fid, seq, flags = struct.unpack('<IBBBB', packet[:8])
                if uid not in bricklets:
                    continue
                name, kind, value = bricklets[uid]
                error, payload = 0, b''
                if fid == 255:
                    payload = struct.pack('<8s8sc3B3BH', name.encode(), b'1', b'a', 1, 1, 0, 2, 0, 3, TYPES[kind][0])
                elif fid == 1 and kind == 'LCD20x4':
                    line, pos = packet[8], packet[9]
                    with lock:
                        print('LCD %s line %d position %d: %s' % (name, line, pos, packet[10:30].rstrip(b'\0').decode('latin-1')), flush=True)
                elif fid == 1:
                    payload = struct.pack(TYPES[kind][1], value)
                else:
                    error = 2  # function not supported
                if seq & 0x08:
                    conn.sendall(struct.pack('<IBBBB', uid, 8 + len(payload), fid, seq, error << 6) + payload)


def main():
    p = argparse.ArgumentParser(description=__doc__, formatter_class=argparse.RawDescriptionHelpFormatter)
    p.add_argument('--port', type=int, default=4223, help='port on 127.0.0.1 (0: any free one)')
    p.add_argument('bricklets', nargs='+', metavar='TYPE:UID:VALUE')
    a = p.parse_args()
    bricklets = {}
    for spec in a.bricklets:
        kind, name, value = spec.split(':')
        if kind not in TYPES:
            p.error('unknown type ' + kind)
        bricklets[decode_uid(name)] = (name, kind, int(value))
    server = socket.socket()
    server.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    server.bind(('127.0.0.1', a.port))
    server.listen()
    print(server.getsockname()[1], flush=True)
    lock = threading.Lock()
    while True:
        conn, _ = server.accept()
        threading.Thread(target=serve, args=(conn, bricklets, lock), daemon=True).start()


if __name__ == '__main__':
    try:
        main()
    except KeyboardInterrupt:
        sys.exit(0)
