#!/usr/bin/env python3
"""Writes the made-up withholding-tax (Quellensteuer) data ../Qst/Qst{year}.qstx for 2024-2026 and
the made-up withholding tax on pension capital ../Qst/QstVsl2025.qstx (the engine reads it from 2025
on, a year without its own file taking the latest earlier one).

Each file is the gzip-compressed protobuf message QStGoDto of ../proto/QstKantonGoDto.proto, which
QstTable reads beside the assembly. Every canton gets the same invented tariffs: A0N (single),
B0N, B1N, B2N (married, one earner, 0-2 children), C0N (married, two earners), H1N, H2N (single
parent) and E0N (simplified procedure); no church tax (no confession), at most 2 children, annual
adjustment (YearBalancing) in GE only. A step applies to monthly incomes from StEinkommenAb up to
below StEinkommenBis; SteuerInProzent is in hundredths of a percent (the engine divides by 10,000):
250 is 2.5 %. QstVsl: message WithholdingTaxGoDto of ../proto/WithholdingTaxKantonGoDto.proto, per
canton the full (0) and reduced (1) classification, each a rate in percent of the whole capital by
steps (from, width): up to 100,000 at 2 % (reduced 1.5 %), up to 1,000,000 at 3 % (2.5 %), up to
100,000,000 at 4 % (3.5 %). None of it is a real tariff. Needs no package beyond Python's standard library.
"""
import gzip, os, struct

HERE = os.path.dirname(os.path.abspath(__file__))
OUT = os.path.join(HERE, '..', 'Qst')
CANTONS = 'AG AI AR BE BL BS FR GE GL GR JU LU NE NW OW SG SH SO SZ TG TI UR VD VS ZG ZH'.split()
# tariff code -> rates of the steps 0-2,000 / 2,000-5,000 / 5,000-10,000 / 10,000-100,000
TARIFFS = {'A0N': (0, 300, 800, 1400), 'B0N': (0, 100, 500, 1100), 'B1N': (0, 50, 400, 1000),
           'B2N': (0, 0, 300, 900), 'C0N': (0, 200, 700, 1300), 'H1N': (0, 100, 500, 1100),
           'H2N': (0, 50, 400, 1000), 'E0N': (500, 500, 500, 500)}
STEPS = ((0, 2000), (2000, 5000), (5000, 10000), (10000, 100000))


def varint(n):
    out = b''
    while True:
        b, n = n & 0x7F, n >> 7
        out += bytes([b | (0x80 if n else 0)])
        if not n:
            return out


def field(num, value):
    if isinstance(value, bool) or isinstance(value, int):
        return varint(num << 3) + varint(int(value))
    if isinstance(value, float):
        return varint(num << 3 | 1) + struct.pack('<d', value)
    data = value.encode('utf-8') if isinstance(value, str) else value
    return varint(num << 3 | 2) + varint(len(data)) + data


def canton(code, year):
    msg = b''
    for name, rates in TARIFFS.items():
        steps = b''.join(field(1, field(1, float(a)) + field(2, float(b)) + field(3, float(r)))
                         for (a, b), r in zip(STEPS, rates))
        msg += field(1, steps + field(2, name))  # Sex 0 (All) is the default and is left out
    return msg + field(2, code) + field(3, year) + field(4, 2) + field(5, 'H') + field(7, code == 'GE')


def vsl_canton(code, year):
    msg = field(1, code) + field(2, year)
    for classification, rates in ((0, (2.0, 3.0, 4.0)), (1, (1.5, 2.5, 3.5))):
        steps = b''.join(field(2, field(1, float(a)) + field(2, float(w)) + field(3, 0.0) + field(4, r))
                         for (a, w), r in zip(((0, 100000), (100000, 900000), (1000000, 99000000)), rates))
        msg += field(3, field(1, classification) + steps)
    return msg


if __name__ == '__main__':
    os.makedirs(OUT, exist_ok=True)
    for year in (2024, 2025, 2026):
        data = b''.join(field(1, canton(c, year)) for c in CANTONS)
        with open(os.path.join(OUT, 'Qst%d.qstx' % year), 'wb') as f:
            f.write(gzip.compress(data, mtime=0))
        print('Qst/Qst%d.qstx' % year)
    with open(os.path.join(OUT, 'QstVsl2025.qstx'), 'wb') as f:
        f.write(gzip.compress(b''.join(field(1, vsl_canton(c, 2025)) for c in CANTONS), mtime=0))
    print('Qst/QstVsl2025.qstx')
