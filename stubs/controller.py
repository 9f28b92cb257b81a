#!/usr/bin/env python3
"""Stand-in for the servo motion controller, a device that is not rebuilt here.

It opens a pseudo-terminal in place of the serial cable, prints the slave's path on its first
line, and answers the frames that LorriLix's Communication writes (E4 A5, address, count,
payload) with replies (E4 A5, source address, length, data), computed from what it received
and from what it holds in memory: 32-bit variable cells by id, a program store, flash areas
and descriptors. data[0] of a reply is the command byte and data[1] is 0 when done, 2 when
failed. It prints one line for each command but Report and Nop, with its parameters.
"""
import os
import struct
import sys
import tty
import zlib

SYNC = b'\xe4\xa5'
CHUNK = 40
# What Info answers: a version, a serial number and an application code.
VERSION = bytes([1, 2, 3, 4])
SERIAL = 0x12345678
APPLICATION = bytes([5, 6])


def put(store, offset, data):
    """Writes data into a bytearray at offset, growing it as needed."""
    if len(store) < offset:
        store.extend(bytes(offset - len(store)))
    store[offset:offset + len(data)] = data


def adler32(data):
    return zlib.adler32(bytes(data)) & 0xFFFFFFFF


def program_valid(prog):
    """The first 4 bytes must be the Adler-32 of the rest, up to the length at offset 16."""
    if len(prog) < 18:
        return False
    length = struct.unpack_from('<h', prog, 16)[0]
    if length < 4 or length > len(prog):
        return False
    return struct.unpack_from('<I', prog, 0)[0] == adler32(prog[4:length])


def flash_valid(flash):
    """Records of CRC, signature and length, each aligned to 4 bytes, up to an erased mark."""
    i = 0
    while i < len(flash):
        if i + 8 > len(flash):
            return False
        crc, signature, length = struct.unpack_from('<IHH', flash, i)
        if signature == 0xFFFF and length == 0xFFFF:
            return True
        if length < 8 or i + length > len(flash) or crc != adler32(flash[i + 4:i + length]):
            return False
        i += (length + 3) & 0xFFFC
    return i == len(flash)


class Controller:
    def __init__(self):
        self.cells = {24: struct.pack('<f', 1.0)}  # SPRD, the sample period: 1 ms
        self.saved = dict(self.cells)
        self.program = bytearray()
        self.flash = {}
        self.descriptors = {}

    def set_int(self, var, value):
        self.cells[var] = struct.pack('<I', int(value) & 0xFFFFFFFF)

    def handle(self, payload):
        """Returns (done, answer bytes, text for the log or None)."""
        command, p = payload[0], bytes(payload[1:])
        if command == 26:  # Report
            ids = struct.unpack('<%dh' % (len(p) // 2), p[:len(p) // 2 * 2])
            return True, b''.join(self.cells.get(i, bytes(4)) for i in ids), None
        if command == 10:  # Nop
            return True, b'', None
        if command == 3:  # Assign
            pairs = [(struct.unpack_from('<h', p, k)[0], p[k + 2:k + 6]) for k in range(0, len(p) - 5, 6)]
            for var, raw in pairs:
                self.cells[var] = raw
            return True, b'', 'Assign ' + ' '.join('%d=%g' % (v, struct.unpack('<f', r)[0]) for v, r in pairs)
        if command == 32:  # Config: an id, then floats
            var = struct.unpack_from('<h', p, 0)[0]
            values = struct.unpack('<%df' % ((len(p) - 2) // 4), p[2:2 + (len(p) - 2) // 4 * 4])
            if var == 300:  # shutter command {shutter, command, position, ...}
                base = 920 + 10 * (int(values[0]) - 1)
                self.set_int(base, values[1])
                if int(values[1]) != 7:  # open loop {7, enable, pwm, time} leaves the position
                    self.set_int(base + 5, values[2])
            elif 900 <= var <= 925 or 930 <= var <= 935:  # words the program reads as bits
                self.set_int(var, values[0])
            else:
                self.cells[var] = struct.pack('<f', values[0])
            return True, b'', 'Config %d %s' % (var, ' '.join('%g' % v for v in values))
        if command == 1:  # Move
            position = p[0:4]
            self.cells[0] = self.cells[9] = position
            return True, b'', 'Move %g' % struct.unpack('<f', position)[0]
        if command in (7, 17, 18, 20, 21, 23):
            names = {7: 'OpenLoop', 17: 'Enable', 18: 'Disable', 20: 'Monitor', 21: 'MonitorAddr', 23: 'Kill'}
            return True, b'', (names[command] + ' ' + p.hex()).strip()
        if command == 19:  # Info
            return True, VERSION + struct.pack('<I', SERIAL) + APPLICATION, 'Info'
        if command == 55:  # GetDescriptor
            return True, self.descriptors.get(p[0], b''), 'GetDescriptor %d' % p[0]
        if command == 56:  # SetDescriptor d, 4, 8, 15, 7, text
            self.descriptors[p[0]] = p[5:]
            return True, b'', 'SetDescriptor %d %r' % (p[0], p[5:].decode('ascii', 'replace'))
        if command == 42:  # WriteProgram chunk, bytes
            put(self.program, p[0] * CHUNK, p[1:])
            return True, b'', 'WriteProgram chunk %d, %d bytes' % (p[0], len(p) - 1)
        if command == 43:  # ReadProgram chunk
            return True, bytes(self.program[p[0] * CHUNK:(p[0] + 1) * CHUNK]), 'ReadProgram chunk %d' % p[0]
        if command == 44:
            return program_valid(self.program), b'', 'ValidateProgram'
        if command in (45, 46):  # ExecuteProgram, StopProgram: ProgStatus
            self.set_int(901, 1 if command == 45 else 0)
            return True, b'', 'ExecuteProgram' if command == 45 else 'StopProgram'
        if command == 13:
            self.saved = dict(self.cells)
            return True, b'', 'SaveFlash ' + p.hex()
        if command == 14:
            self.cells = dict(self.saved)
            return True, b'', 'RestoreFlash ' + p.hex()
        if command == 51:  # EraseFlash addr, 90, area
            self.flash[p[2]] = bytearray()
            return True, b'', 'EraseFlash area %d' % p[2]
        if command == 52:  # WriteFlash addr, 90, area, chunk, bytes
            put(self.flash.setdefault(p[2], bytearray()), p[3] * CHUNK, p[4:])
            return True, b'', 'WriteFlash area %d chunk %d, %d bytes' % (p[2], p[3], len(p) - 4)
        if command == 53:  # ReadFlash area, chunk
            area = self.flash.get(p[0], bytearray())
            return True, bytes(area[p[1] * CHUNK:(p[1] + 1) * CHUNK]), 'ReadFlash area %d chunk %d' % (p[0], p[1])
        if command == 54:
            return flash_valid(self.flash.get(p[0], bytearray())), b'', 'ValidateFlash area %d' % p[0]
        return False, b'', 'Unknown command %d %s' % (command, p.hex())


def main():
    master, slave = os.openpty()
    tty.setraw(slave)
    print(os.ttyname(slave), flush=True)
    controller = Controller()
    received = bytearray()
    while True:
        received += os.read(master, 4096)
        while True:
            start = received.find(SYNC)
            if start < 0:
                del received[:-1]
                break
            del received[:start]
            if len(received) < 4 or len(received) < 4 + received[3]:
                break
            address, payload = received[2], received[4:4 + received[3]]
            del received[:4 + len(payload)]
            if not payload:
                continue
            try:
                done, answer, text = controller.handle(payload)
            except (IndexError, struct.error):
                done, answer, text = False, b'', 'Malformed command %s' % payload.hex()
            if text:
                print(text + ('' if done else ': failed'), flush=True)
            data = bytes([payload[0], 0 if done else 2]) + answer
            os.write(master, SYNC + bytes([address, len(data)]) + data)


if __name__ == '__main__':
    try:
        main()
    except KeyboardInterrupt:
        sys.exit(0)
