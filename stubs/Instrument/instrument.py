#!/usr/bin/env python3
"""Instrument stand-in: a plain Modbus TCP device (not the real instrument) for the monitoring
of BLLibrary.Strumenti through wtProtocols. Registers 0..99 (holding and input) read
500 + round(400*sin(2*pi*t/60 + r)), t in seconds, so values move and cross the alarm limits;
the lowest bit of register 11 is an alarm flag, set for 140 s and then clear for 20 s, over and
over (longer than the seed's alarm delay of a minute plus the minute before its mail); a holding register written by function 6 or 16 then reads back the written value. Coils 0..99
are kept for function 5 (and read by 1 and 2). Addresses from 100 up answer exception 02,
unknown function codes exception 01. Any unit id; several connections at once.
Usage: instrument.py [port]   (default 5020, on 127.0.0.1)"""
import math, socketserver, struct, sys, threading, time

N = 100
ALARM_REGISTER, ALARM_ON, ALARM_OFF = 11, 140, 20
holding = {}          # registers written by fc 6/16
coils = [False] * N
lock = threading.Lock()


def register(r, fc):
    with lock:
        if fc == 3 and r in holding:
            return holding[r]
    t = time.time()
    value = (500 + round(400 * math.sin(2 * math.pi * t / 60 + r))) & 0xFFFF
    if r == ALARM_REGISTER:
        value = (value & ~1) | (t % (ALARM_ON + ALARM_OFF) < ALARM_ON)
    return value


def pdu_answer(pdu):
    fc = pdu[0]
    if fc in (3, 4) and len(pdu) >= 5:
        start, count = struct.unpack('>HH', pdu[1:5])
        if count < 1 or start + count > N:
            return bytes([fc | 0x80, 2])
        values = [register(r, fc) for r in range(start, start + count)]
        return bytes([fc, 2 * count]) + struct.pack('>%dH' % count, *values)
    if fc in (1, 2) and len(pdu) >= 5:
        start, count = struct.unpack('>HH', pdu[1:5])
        if count < 1 or start + count > N:
            return bytes([fc | 0x80, 2])
        data = bytearray((count + 7) // 8)
        with lock:
            for i in range(count):
                if coils[start + i]:
                    data[i // 8] |= 1 << (i % 8)
        return bytes([fc, len(data)]) + bytes(data)
    if fc == 5 and len(pdu) >= 5:
        addr, value = struct.unpack('>HH', pdu[1:5])
        if addr >= N:
            return bytes([fc | 0x80, 2])
        with lock:
            coils[addr] = value == 0xFF00
        return pdu[:5]
    if fc == 6 and len(pdu) >= 5:
        addr, value = struct.unpack('>HH', pdu[1:5])
        if addr >= N:
            return bytes([fc | 0x80, 2])
        with lock:
            holding[addr] = value
        return pdu[:5]
    if fc == 16 and len(pdu) >= 6:
        start, count = struct.unpack('>HH', pdu[1:5])
        if count < 1 or start + count > N:
            return bytes([fc | 0x80, 2])
        values = struct.unpack('>%dH' % count, pdu[6:6 + 2 * count])
        with lock:
            for i, v in enumerate(values):
                holding[start + i] = v
        return pdu[:5]
    return bytes([fc | 0x80, 1])


class Handler(socketserver.BaseRequestHandler):
    def recv(self, n):
        buf = b''
        while len(buf) < n:
            chunk = self.request.recv(n - len(buf))
            if not chunk:
                raise ConnectionError
            buf += chunk
        return buf

    def handle(self):
        try:
            while True:
                tid, proto, length = struct.unpack('>HHH', self.recv(6))
                body = self.recv(length)
                unit, pdu = body[0], body[1:]
                answer = pdu_answer(pdu)
                self.request.sendall(struct.pack('>HHHB', tid, proto, len(answer) + 1, unit) + answer)
        except (ConnectionError, OSError):
            pass


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == '__main__':
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 5020
    Server(('127.0.0.1', port), Handler).serve_forever()
