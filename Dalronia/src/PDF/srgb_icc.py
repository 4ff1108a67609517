"""Writes sRGB_IEC61966-2.1.icc, the sRGB profile the PDF writer embeds for its ICCBased RGB colour space
(ResourceNames writes it with a fixed /Length of 3144, so the profile is made that size).

An ICC v2 display profile from the published sRGB figures (IEC 61966-2-1): the D65 white point, the
primaries' colorants adapted to the D50 connection space, and the sRGB transfer curve as a sampled curve.
"""
import struct

SIZE = 3144


def s15(v):
    return struct.pack('>i', int(round(v * 65536)))


def xyz(x, y, z):
    return b'XYZ \0\0\0\0' + s15(x) + s15(y) + s15(z)


def text_description(text):
    ascii_ = text.encode('ascii') + b'\0'
    return (b'desc\0\0\0\0' + struct.pack('>I', len(ascii_)) + ascii_
            + struct.pack('>II', 0, 0) + struct.pack('>HB', 0, 0) + b'\0' * 67)


def curve(count):
    def srgb(v):
        return v / 12.92 if v <= 0.04045 else ((v + 0.055) / 1.055) ** 2.4
    values = [int(round(srgb(i / (count - 1)) * 65535)) for i in range(count)]
    return b'curv\0\0\0\0' + struct.pack('>I', count) + struct.pack('>%dH' % count, *values)


def pad(data):
    return data + b'\0' * (-len(data) % 4)


def main():
    fixed = [
        (b'desc', text_description('sRGB IEC61966-2.1')),
        (b'cprt', b'text\0\0\0\0' + b'No copyright, use freely\0'),
        (b'wtpt', xyz(0.9505, 1.0, 1.0890)),
        (b'rXYZ', xyz(0.4361, 0.2225, 0.0139)),
        (b'gXYZ', xyz(0.3851, 0.7169, 0.0971)),
        (b'bXYZ', xyz(0.1431, 0.0606, 0.7141)),
    ]
    tag_count = len(fixed) + 3
    offset = 128 + 4 + 12 * tag_count
    table, body = [], b''
    for sig, data in fixed:
        table.append((sig, offset + len(body), len(data)))
        body += pad(data)
    trc_offset = offset + len(body)
    trc = curve((SIZE - trc_offset - 12) // 2)
    for sig in (b'rTRC', b'gTRC', b'bTRC'):
        table.append((sig, trc_offset, len(trc)))
    body += trc
    header = (struct.pack('>I', SIZE) + b'\0\0\0\0' + struct.pack('>I', 0x02100000) + b'mntrRGB XYZ '
              + struct.pack('>6H', 2026, 1, 1, 0, 0, 0) + b'acsp' + b'\0' * 24 + struct.pack('>I', 0)
              + s15(0.9642) + s15(1.0) + s15(0.8249) + b'\0' * 48)
    tags = struct.pack('>I', tag_count) + b''.join(struct.pack('>4sII', *t) for t in table)
    profile = header + tags + body
    assert len(profile) == SIZE, len(profile)
    with open('sRGB_IEC61966-2.1.icc', 'wb') as f:
        f.write(profile)


if __name__ == '__main__':
    main()
