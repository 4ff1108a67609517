/*
 * Provides three static steps for reading font program data. UnpackPfbStream joins a segmented
 * file into one stream, passing text segments through and writing binary segments as hexadecimal
 * text. DecryptEexecStream decrypts a section held as hex or raw bytes using a running 16-bit key.
 * It returns the result without its first 4 bytes and leaves the source positioned after what it
 * consumed. DecryptCharString applies the same cipher, with another starting key, to a string and
 * drops a given number of leading bytes.
 */
using System;
using System.IO;

namespace Dalronia.Fonts {
    internal sealed class Type1FontDecoder {
        private Type1FontDecoder() {
        }
        public static Stream DecryptEexecStream(Stream stream) {
            System.UInt16[] c1 = new System.UInt16[2];
            c1[0] = 52845;
            c1[1] = 22719;
            System.UInt16 r = 55665;
            int ch1;
            int c2;
            // Leading spaces, CR and LF are skipped; the first other byte is kept in ch1 and
            // becomes buffer[0], so length counts it plus the rest of the stream.
            do {
                c2 = stream.ReadByte();
                ch1 = c2;
            } while (c2 == 32 || ch1 == 13 || ch1 == 10);  // пропуск пробелов
            int i;
            long position = stream.Position;
            int length = (int)(stream.Length - stream.Position) + 1;
            byte[] buffer = new byte[length];
            buffer[0] = (byte)ch1;
            stream.Read(buffer, 1, length - 1);
            bool isHex = true;
            // Проверка первых символов
            for (i = 0; i < 4; i++) {
                if (!CommonUtilities.IsHexDigit(buffer[i])) {
                    isHex = false;
                }
            }
            MemoryStream m = new MemoryStream();
            byte c;
            byte cryptByte;
            int zeronum = 0;
            for (i = 0; i < length; i++) {
                if (isHex) {
                    // CR and LF may appear before a pair and between its two digits; a lone digit
                    // at the end is paired with 0.
                    for (; i < length && (buffer[i] == 13 || buffer[i] == 10); i++) {
                    }
                    if (i == length) {
                        break;
                    }

                    byte ch;
                    ch = buffer[i];
                    i++;

                    for (; i < length && (buffer[i] == 13 || buffer[i] == 10); i++) {
                    }
                    if (i < length) {
                        c = (byte)CommonUtilities.HexPairValue(ch, buffer[i]);
                    } else {
                        c = (byte)CommonUtilities.HexPairValue(ch, 0);
                    }

                    // In hex mode a zero byte counts as two zero characters; in raw mode each '0'
                    // character counts as one, and CR or LF leave the run unchanged.
                    if (c == 0) {
                        zeronum += 2;
                    } else {
                        zeronum = 0;
                    }
                } else {
                    c = buffer[i];
                    if (c == '0') {
                        zeronum++;
                    } else if (c != 13 && c != 10) {
                        zeronum = 0;
                    }
                }

                // The key is used before it is updated, and the update mixes in the cipher byte c
                // rather than the plain byte. Swapping these lines, or updating from cryptByte,
                // would garble every byte after the first.
                cryptByte = (byte)(c ^ (r >> 8));
                r = (System.UInt16)((c + r) * c1[0] + c1[1]);

                m.WriteByte(cryptByte);
                // A run of 512 zero characters ends the section; the zero bytes already written
                // stay in the output.
                if (zeronum == 512) {
                    break;
                }
            }
            m.Flush();
            m.Seek(0, SeekOrigin.Begin);

            // buffer[i] sits at stream position position - 1 + i, so this seeks just past the last
            // byte consumed.
            stream.Seek(position + i, SeekOrigin.Begin);
            // The first 4 decrypted bytes are left out of the returned stream.
            return Dalronia.IO.SubStream.Create(m, 4, (int)(m.Length - 4));
        }
        public static byte[] DecryptCharString(string pdf, int decrypt) {
            if (decrypt < 0) {
                return CommonUtilities.StringToBytes(pdf);
            }
            System.UInt16[] c1 = new System.UInt16[2];
            c1[0] = 52845;
            c1[1] = 22719;
            System.UInt16 r = 4330;
            int lenght = pdf.Length;
            // The first decrypt bytes still advance the key but are left out of the result, which
            // holds pdf.Length - decrypt bytes.
            byte[] buffer = new byte[lenght - decrypt];
            for (int i = 0; i < lenght; i++) {
                if (i >= decrypt) {
                    buffer[i - decrypt] = (byte)(pdf[i] ^ (r >> 8));
                }
                r = (System.UInt16)((pdf[i] + r) * c1[0] + c1[1]);
            }
            return buffer;
        }
        public static Stream UnpackPfbStream(Stream stream) {
            byte[] header = new byte[6];
            stream.Read(header, 0, 6);
            // Input that does not start with marker 0x80 and type 1 is rewound by the 6 header
            // bytes and returned as is.
            if (header[0] != 0x80 || header[1] != 1) {
                stream.Seek(-6, SeekOrigin.Current);
                return stream;
            }
            MemoryStream m = new MemoryStream();
            bool eof = false;
            byte[] buffer = new byte[2048];
            byte[] writebuffer = new byte[4097];
            byte[] ch = new byte[2];

            int blocklen, readlen;
            int readnum;
            int k;
            bool prevcrlf = false, crlf;
            for (; header[0] == 0x80 && header[1] != 3 && !eof;) {
                // The segment length is little-endian, unlike the big-endian readers: bytes 10 00
                // 00 00 give 16.
                blocklen = (header[5] << 24) + (header[4] << 16) + (header[3] << 8) + (header[2] << 0);

                // A text segment that directly follows a binary one drops its leading CR and LF,
                // because each binary segment ends with a CR written below.
                crlf = prevcrlf && header[1] == 1;

                for (; blocklen > 0;) {
                    if (blocklen <= 2048) {
                        readlen = blocklen;
                    } else {
                        readlen = 2048;
                    }
                    blocklen -= readlen;

                    if ((readnum = stream.Read(buffer, 0, readlen)) != readlen) {
                        eof = true;
                    }

                    k = 0;

                    if (header[1] == 1) {
                        for (; crlf && ((buffer[k] == 13 || buffer[k] == 10) && k < readnum); k++)
                            ;

                        m.Write(buffer, k, readnum - k);
                    } else {
                        for (int j = 0; j < readnum; j++) {
                            // Each byte becomes two uppercase hex digits, so 0x3C gives '3' then
                            // 'C'; writebuffer holds 2 * 2048 digits plus the trailing CR.
                            ch[0] = (byte)(buffer[j] / 16);
                            ch[1] = (byte)(buffer[j] % 16);
                            for (k = 0; k < 2; k++) {
                                if (ch[k] < 10) {
                                    writebuffer[2 * j + k] = (byte)(ch[k] + 0x30);
                                } else {
                                    writebuffer[2 * j + k] = (byte)(ch[k] + 0x41 - 0x0a);
                                }
                            }
                        }
                        writebuffer[readnum * 2] = 13;
                        m.Write(writebuffer, 0, readnum * 2 + 1);
                    }
                }
                // The flag records a binary segment for the next text segment's CR/LF skip; the
                // next header is then read, and segment type 3 or a short read stops the loop.
                prevcrlf = (header[1] == 2);

                if (!eof && stream.Read(header, 0, 6) != 6) {
                    eof = true;
                }
            }
            m.Flush();
            m.Seek(0, SeekOrigin.Begin);
            return m;
        }
    }
}
