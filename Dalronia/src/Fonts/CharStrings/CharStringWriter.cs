/*
 * Turns one glyph outline into an encoded CFF-style charstring and wraps it in a
 * CharStringInterpreter. The constructor replays the outline into this builder, and the overridden
 * MoveTo, SetPosition, SetEndPoint and BeginPath callbacks record one operator kind per segment.
 * They also record the matching relative coordinates in the X and Y lists. GetCFFCharString later
 * walks those lists in step to emit operands and operators, so all recording finishes before
 * either CreateCharString overload runs.
 */
using System;
using Dalronia.Drawing;
using System.Collections.Generic;

namespace Dalronia.Fonts.CharStrings
{
    internal class CharStringWriter : PathBuilder
    {
        readonly GlyphOutline m_Glyph;
        /// <summary>
        /// Left edge of the glyph's bounding box, taken once at construction and emitted as the
        /// first leading operand of the charstring.
        /// </summary>
        readonly int m_CharStringL;
        /// <summary>
        /// X and Y are parallel lists that stay in step with m_Operators: each move or line adds
        /// one entry, each curve adds three, and a close adds none.
        /// </summary>
        readonly List<int> X = new List<int>();
        readonly List<int> Y = new List<int>();
        readonly List<CffConstants.PathSegmentKind> m_Operators = new List<CffConstants.PathSegmentKind>();
        public CharStringWriter(GlyphOutline glyph)
        {

            m_Glyph = glyph;

            m_CharStringL = m_Glyph.BBox.Left;
            // m_Glyph must be assigned before Replay, because the recording callbacks read
            // m_Glyph.CurrentPoint while the outline is replayed.
            glyph.Replay(this, false, true);

        }
        private void WriteOperator(System.IO.Stream stream, CffConstants.PathSegmentKind op)
        {
            // The operator code sits in the high byte of the enum value; when that byte is 12, the
            // escape prefix of two-byte charstring operators, the low byte follows it.
            BigEndianWriter.WriteInt8(stream, (int)op >> 8);
            if ((int)op >> 8 == 12)
            {
                BigEndianWriter.WriteInt8(stream, (int)op & 0xFF);
            }
        }
        private void WriteNumber(System.IO.Stream stream, int op)
        {
            // Values from -107 to 107 take one byte, biased by 139, so 0 is written as 139 and
            // -107 as 32.
            if (Math.Abs(op) <= 107)
            {
                BigEndianWriter.WriteInt8(stream, op + 139);

            }
            else if (Math.Abs(op) <= 1131)
            {

                // For 108..1131 the value is re-based by 108 and split into two bytes: 500 gives
                // 392, then 392 / 256 + 247 = 248 and 392 % 256 = 136.
                if (op > 0)
                {
                    op -= 108;
                    BigEndianWriter.WriteInt8(stream, op / 256 + 247);
                    BigEndianWriter.WriteInt8(stream, op % 256);
                }
                else
                {


                    // Negative values mirror the positive case with base 251: -500 gives 392,
                    // which is written as 252 and then 136.
                    op = -op - 108;
                    BigEndianWriter.WriteInt8(stream, op / 256 + 251);
                    BigEndianWriter.WriteInt8(stream, op % 256);

                }

            }
            else
            {
                // Anything larger in magnitude gets the 28 prefix followed by a 16-bit big-endian
                // value.
                BigEndianWriter.WriteInt8(stream, 0x1C);
                BigEndianWriter.WriteInt16(stream, op);
            }
        }
        byte[] GetCFFCharString()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            // The bounding-box left and a zero are pushed as the two operands of the StartOfGlyph
            // operator that follows.
            WriteNumber(stream, m_CharStringL);
            WriteNumber(stream, 0);
            WriteOperator(stream, CffConstants.PathSegmentKind.StartOfGlyph);
            // no indexes the X and Y lists; a curve advances it by three and a move or line by
            // one, matching how the callbacks appended entries.
            int no = 0;
            foreach (CffConstants.PathSegmentKind op in m_Operators)
            {
                switch (op)
                {
                    case CffConstants.PathSegmentKind.CurveSegment:
                        WriteNumber(stream, X[no]);
                        WriteNumber(stream, Y[no]);
                        no++;
                        WriteNumber(stream, X[no]);
                        WriteNumber(stream, Y[no]);
                        no++;
                        WriteNumber(stream, X[no]);
                        WriteNumber(stream, Y[no]);
                        no++;
                        WriteOperator(stream, op);
                        break;
                    case CffConstants.PathSegmentKind.LineSegment:
                    case CffConstants.PathSegmentKind.MoveSegment:
                        WriteNumber(stream, X[no]);
                        WriteNumber(stream, Y[no]);
                        no++;
                        WriteOperator(stream, op);
                        break;
                    case CffConstants.PathSegmentKind.CloseSegment:
                        WriteOperator(stream, op);
                        break;
                    // Kinds the callbacks never record, such as StartOfGlyph and EndOfGlyph,
                    // produce no output here.
                    default:
                        break;
                }
            }

            WriteOperator(stream, CffConstants.PathSegmentKind.EndOfGlyph);


            return stream.ToArray();
        }
        /// <summary>
        /// The charstring bytes are re-encoded from the recorded lists on each call; this overload
        /// passes an existing interpreter as the source.
        /// </summary>
        public CharStringInterpreter CreateCharString(WeightClass type, int gid, CharStringInterpreter source)
        {
            return CharStringInterpreter.Create(type, GetCFFCharString(), gid, source);
        }
        /// <summary>
        /// Same as the overload above, but hands Create a stem-metrics provider instead of a source
        /// interpreter.
        /// </summary>
        public CharStringInterpreter CreateCharString(WeightClass type, int gid, IStemMetrics provider)
        {
            return CharStringInterpreter.Create(type, GetCFFCharString(), gid, provider);
        }
        public override void MoveTo(double x, double y)
        {
            // Coordinates are cast to int before the subtraction, which truncates toward zero: x =
            // 10.7 with CurrentPoint.X = 4 records 6.
            X.Add((int)(x) - m_Glyph.CurrentPoint.X);
            Y.Add((int)(y) - m_Glyph.CurrentPoint.Y);
            m_Operators.Add(CffConstants.PathSegmentKind.MoveSegment);
            // The origin is remembered so that BeginPath can return the pen to the subpath start.
            this.OriginX = this.PenX = x;
            this.OriginY = this.PenY = y;
        }
        public override void SetPosition(double x, double y)
        {
            X.Add((int)(x) - m_Glyph.CurrentPoint.X);
            Y.Add((int)(y) - m_Glyph.CurrentPoint.Y);
            m_Operators.Add(CffConstants.PathSegmentKind.LineSegment);
            this.PenX = x;
            this.PenY = y;
        }
        public override void SetEndPoint(double P1_X, double P1_Y, double P2_X, double P2_Y, double P3_X, double P3_Y)
        {
            X.Add((int)(P1_X) - m_Glyph.CurrentPoint.X);
            // The second and third control points are stored as deltas from the previous point,
            // and the difference is truncated rather than each coordinate: P1_X = 10, P2_X = 15.5
            // records 5.
            X.Add((int)(P2_X - P1_X));
            X.Add((int)(P3_X - P2_X));

            Y.Add((int)(P1_Y) - m_Glyph.CurrentPoint.Y);
            Y.Add((int)(P2_Y - P1_Y));
            Y.Add((int)(P3_Y - P2_Y));
            m_Operators.Add(CffConstants.PathSegmentKind.CurveSegment);
            this.PenX = P3_X;
            this.PenY = P3_Y;


        }
        public override void BeginPath()
        {
            // Records a close operator with no operands, then resets the pen to the origin saved
            // by the last MoveTo.
            m_Operators.Add(CffConstants.PathSegmentKind.CloseSegment);


            this.PenX = this.OriginX;
            this.PenY = this.OriginY;
        }


    }




}
