/*
 * Parses and holds A1-style cell references, and pairs one with an XML node as a cursor over a
 * cell. ParseAddress turns text such as "$B$3" into zero-based column and row numbers, using -1
 * for an absent part. TryParseRange splits "start:end" text and accepts it only when both ends are
 * the same kind of address. A cursor's spans start at 1 and, like its formula value, are set by
 * callers.
 */
using System;
using Dalronia.Xml;
using Dalronia.Publishing.Expressions.Operators;
using Dalronia.Publishing;
namespace Dalronia.Charting.Formatting {
    internal class CellCursor {
        /// <summary>
        /// A -1 in Column or Row marks that part as absent, and the four properties below sort
        /// every address into exactly one of empty, cell, row-only and column-only.
        /// </summary>
        public struct CellAddress {
            public int Column;
            public int Row;

            /// <summary>
            /// Set from a '$' before the letters or digits; Equals ignores them, so "$A$1" equals
            /// "A1".
            /// </summary>
            public bool ColumnAbsolute;
            public bool RowAbsolute;

            public bool IsEmpty {
                get {
                    return this.Column == -1 && this.Row == -1;
                }
            }

            public bool IsCell {
                get {
                    return this.Column != -1 && this.Row != -1;
                }
            }

            public bool IsRowOnly {
                get {
                    return this.Column == -1 && this.Row != -1;
                }
            }

            public bool IsColumnOnly {
                get {
                    return this.Column != -1 && this.Row == -1;
                }
            }

            public override string ToString() {
                return string.Format( "{0}{1}:{2}{3}",
                    this.RowAbsolute ? "$" : "",
                    this.Row,
                    this.ColumnAbsolute ? "$" : "",
                    this.Column );
            }

            public override int GetHashCode() {
                return ( this.Column << 16 ) & this.Row;
            }

            public override bool Equals( object @object ) {
                CellAddress o = (CellAddress)@object;

                return this.Column == o.Column && this.Row == o.Row;
            }
        }

        private readonly CellAddress address;
        private readonly Dalronia.Xml.IXmlNode node;
        private int columnSpan;
        private int rowSpan;
        private CellValue formula;

        public CellCursor( CellAddress address, Dalronia.Xml.IXmlNode node ) {
            this.address = address;
            this.node = node;
            this.columnSpan = 1;
            this.rowSpan = 1;
        }

        public CellAddress Address {
            get {
                return address;
            }
        }

        public int ColumnSpan {
            get {
                return columnSpan;
            }
            set {
                columnSpan = value;
            }
        }

        public int RowSpan {
            get {
                return rowSpan;
            }
            set {
                rowSpan = value;
            }
        }

        /// <summary>
        /// Casts the stored node, so a node of another IXmlNode type throws InvalidCastException
        /// here rather than at construction.
        /// </summary>
        public DocumentElement2 Node {
            get {
                return (DocumentElement2)node;
            }
        }

        public CellValue Formula {
            get {
                return formula;
            }
            set {
                formula = value;
            }
        }

        public override string ToString() {
            return string.Format( "({0}:{1}, {2}:{3})", address.Row, rowSpan, address.Column, columnSpan );
        }

        /// <summary>
        /// Returns zero-based indices: the letters form a base-26 column where A is 0, Z is 25 and
        /// AA is 26, and the digits give the row minus one, so "AB12" yields Column 27, Row 11.
        /// </summary>
        public static CellAddress ParseAddress( string src ) {
            if (src.Length == 0) {
                return new CellAddress {
                    Column = -1,
                    Row = -1
                };
            }
            int alpha = -1;
            int i = 0;
            bool bAlphaAbs = false;

            if (src[i] == '$') {
                bAlphaAbs = true;
                i++;
            }
            { // discard anc read all leters
                // Stops at the first digit or '$'. Letters are upper-cased and any other character
                // is passed over; for "AB", alpha goes -1, 0, then (0 + 1) * 26 + 1 = 27.
                do {
                    if (char.IsDigit( src[i] ) || src[i] == '$') {
                        break;
                    }
                    if (char.IsLetter( src[i] )) {
                        alpha = ( alpha + 1 ) * 26 + Char.ToUpper( src[i] ) - 'A';
                    }
                } while (i++ < src.Length - 1);
            }
            int row = 0;
            // Only letters were read, as in "C", so the result is column-only with Row -1.
            if (i == src.Length) {
                return new CellAddress {
                    Column = alpha,
                    Row = -1
                };
            }
            bool bNumAbs = false;

            if (src[i] == '$') {
                bNumAbs = true;
                i++;
            }
            { // read number
                // Any non-digit after the row part starts, as in "A1B", makes the whole address
                // empty. Text with no letters, such as "5", keeps Column -1 and comes back
                // row-only with Row 4.
                do {
                    if (!char.IsDigit( src[i] )) {
                        return new CellAddress {
                            Column = -1,
                            Row = -1
                        };
                    }
                    row = row * 10 + src[i] - '0';
                } while (i++ < src.Length - 1);
            }
            return new CellAddress {
                Column = alpha,
                Row = row - 1,

                ColumnAbsolute = bAlphaAbs,
                RowAbsolute = bNumAbs
            };
        }

        /// <summary>
        /// A null source returns false with both ends empty, and text without ':' uses one address
        /// for both ends. The result is true for "A1:B2", "A:C" or "3:7", but false for mixed kinds
        /// like "A1:C" and for empty text.
        /// </summary>
        public static bool TryParseRange( string src, out CellAddress start, out CellAddress end ) {
            if (src == null) {
                start = new CellAddress {
                    Column = -1,
                    Row = -1
                };
                end = new CellAddress {
                    Column = -1,
                    Row = -1
                };
                return false;
            }
            string[] parts = src.Split( new char[] { ':' } );
            start = ParseAddress( parts[0] );
            end = parts.Length == 1 ? start : ParseAddress( parts[1] );
            if (( start.IsCell && end.IsCell ) || ( start.IsRowOnly && end.IsRowOnly ) || ( start.IsColumnOnly && end.IsColumnOnly )) {
                return true;
            }

            return false;
        }
    }
}
