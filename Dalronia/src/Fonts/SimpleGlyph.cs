/*
 * Holds a glyph outlined by its own quadratic contours. Load, on first use, decodes contour end
 * indices, instructions, point flags and relative x/y deltas from the shared stream. It then
 * rewrites each contour so that it begins with an on-curve point. Draw walks these normalized
 * deltas through the caller's matrix, drawing lines for on-curve points and quadratic curves for
 * off-curve ones. The coordinate properties force Load and return the normalized lists, not the
 * raw bytes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Drawing.Drawing2D;

namespace Dalronia.Fonts
{
	class SimpleGlyph : GlyphGraphic
	{
		int contourCount;
		int[] endPoints;
		int instructionLength;
		RawFontData instructions;
		List<int> xDeltas = new List<int>();
		List<int> yDeltas = new List<int>();
		List<byte> flags = new List<byte>();
		Matrix transform;

		public SimpleGlyph()
		{
			contourCount = 0;
			Box.X = 0;
			Box.Y = 0;
			Box.Width = 0;
			Box.Height = 0;
			// The empty glyph: a null stream makes IsEmpty true, Draw a no-op and Save write
			// nothing, and IsLoaded keeps Load from touching the stream.
			stream = null;
			IsLoaded = true;
		}

		public SimpleGlyph(Stream stream, int contourCount)
			: base(stream)
		{
			this.contourCount = contourCount;
		}

		public override void Save(Stream stream)
		{
			// Copies the backing stream byte for byte from its start; the parsed lists are not
			// consulted.
			if (this.stream != null)
			{
				this.stream.Seek(0, SeekOrigin.Begin);
				byte[] buffer = new byte[this.stream.Length];
				this.stream.Read(buffer, 0, buffer.Length);
				stream.Write(buffer, 0, buffer.Length);
			}
		}

		public override void Load()
		{
			if (IsLoaded)
				return;

			stream.Seek(StartOffset, SeekOrigin.Begin);
			endPoints = new int[contourCount];
			for (int i = 0; i < contourCount; ++i)
			{
				endPoints[i] = (int)BigEndianReader.ReadUInt16(stream);
			}
			instructionLength = (int)BigEndianReader.ReadUInt16(stream);
			byte[] buffer = new byte[instructionLength];
			stream.Read(buffer, 0, instructionLength);
			instructions = new RawFontData(buffer);
			if (contourCount == 0)
				return;
			// Flag bit 8 means the next byte is a repeat count, so a flag with bit 8 followed by 3
			// yields four copies of that flag.
			int iii = 0;
			while (iii < endPoints[contourCount - 1] + 1)
			{
				flags.Add((byte)stream.ReadByte());
				iii++;
				if ((flags[iii - 1] & 8) != 0)
				{
					int repeats = stream.ReadByte();
					for (int j = 0; j < repeats; j++)
					{
						flags.Add(flags[iii - 1]);
					}
					iii += repeats;
				}
			}
			xDeltas.Clear();
			for (int i = 0; i < endPoints[contourCount - 1] + 1; i++)
			{
				// Bit 2 marks a one-byte magnitude whose sign comes from bit 16 (set means
				// positive). Without bit 2, bit 16 means a zero delta and its absence a signed
				// 16-bit delta. The y loop uses bits 4 and 32 the same way.
				switch (flags[i] & 18)
				{
					case 0:
						xDeltas.Add(BigEndianReader.ReadInt16(stream));
						break;
					case 2:
						xDeltas.Add(-stream.ReadByte());
						break;
					case 16:
						xDeltas.Add(0);
						break;
					case 18:
						xDeltas.Add(stream.ReadByte());
						break;
				}
			}
			yDeltas.Clear();
			for (int i = 0; i < endPoints[contourCount - 1] + 1; i++)
			{
				switch (flags[i] & 36)
				{
					case 0:
						yDeltas.Add(BigEndianReader.ReadInt16(stream));
						break;
					case 4:
						yDeltas.Add(-stream.ReadByte());
						break;
					case 32:
						yDeltas.Add(0);
						break;
					case 36:
						yDeltas.Add(stream.ReadByte());
						break;
				}
			}
			int j1 = 0;
			for (int i = 0; i < contourCount; i++)
			{
				if ((flags[j1] & 1) == 0)
				{
					// When the last point is on-curve, it moves to the front with the contour's
					// summed deltas, and the old first delta loses that sum. For example, previous
					// x 0 with points 10 (off) and 20 (on) gives deltas 10, 10 and then 20, -10.
					if ((flags[endPoints[i]] & 1) != 0)
					{
						int sum = 0;
						for (int j = j1; j <= endPoints[i]; j++)
							sum += xDeltas[j];

						xDeltas.Insert(j1, sum);
						xDeltas[j1 + 1] -= sum;
						sum = 0;
						for (int j = j1; j <= endPoints[i]; j++)
							sum += yDeltas[j];

						yDeltas.Insert(j1, sum);
						yDeltas[j1 + 1] -= sum;
						flags.Insert(j1, 1);
						flags.RemoveAt(endPoints[i] + 1);
						// The next contour's first delta was measured from the removed point, so
						// that point's delta is folded into it.
						if (i != contourCount - 1)
						{
							xDeltas[endPoints[i] + 2] += xDeltas[endPoints[i] + 1];
							yDeltas[endPoints[i] + 2] += yDeltas[endPoints[i] + 1];
						}
						xDeltas.RemoveAt(endPoints[i] + 1);
						yDeltas.RemoveAt(endPoints[i] + 1);
					}
					else
					{
						// When both ends are off-curve, an on-curve midpoint is inserted using
						// integer division. For example, previous x 0, first 10 and last 30 give
						// an inserted delta (10 + 30) / 2 = 20 and a first delta (10 - 30) / 2 =
						// -10. End indices from this contour on grow by one.
						int sum = 0;
						for (int j = j1; j <= endPoints[i]; j++)
							sum += xDeltas[j];

						xDeltas.Insert(j1, (xDeltas[j1] + sum) / 2);
						xDeltas[j1 + 1] = (xDeltas[j1 + 1] - sum) / 2;
						sum = 0;
						for (int j = j1; j <= endPoints[i]; j++)
							sum += yDeltas[j];
						yDeltas.Insert(j1, (yDeltas[j1] + sum) / 2);
						yDeltas[j1 + 1] = (yDeltas[j1 + 1] - sum) / 2;
						flags.Insert(j1, 1);
						for (int j = i; j < contourCount; j++)
							endPoints[j]++;
					}
				}
				j1 = endPoints[i] + 1;
			}
			IsLoaded = true;
		}

		public override void Draw(GlyphOutline outline)
		{
			Draw(outline, new Matrix(1, 0, 0, 1, 0, 0));
		}

		/// <summary>
		/// Deltas are offsets, so only the linear part of the matrix applies; the translation is
		/// added once, to the first point, in Draw.
		/// </summary>
		int TransformX(int dx, int dy)
		{
			return (int)(transform.Elements[0] * dx + transform.Elements[2] * dy);
		}

		int TransformY(int dx, int dy)
		{
			return (int)(transform.Elements[1] * dx + transform.Elements[3] * dy);
		}

		internal override void Draw(GlyphOutline outline, Matrix matrix)
		{
			if (this.stream == null)
				return;

			Load();
			this.transform = matrix;
			int i = 0;
			int startX = TransformX(xDeltas[0], yDeltas[0]) + (int)transform.Elements[4];
			int startY = TransformY(xDeltas[0], yDeltas[0]) + (int)transform.Elements[5];
			outline.MoveTo(startX, startY);

			bool pathOpen = true;
			int j = 1;
			while (j < endPoints[contourCount - 1] + 1)
			{
				if (endPoints[i] >= j)
				{
					if ((flags[j] & 1) != 0)
					{
						outline.AddRelativeLine(TransformX(xDeltas[j], yDeltas[j]), TransformY(xDeltas[j], yDeltas[j]));
						j++;
					}
					else
					{
						int minusX;
						int minusY;
						int plusX;
						int plusY;
						int p;
						int r;
						int s;
						int t;
						// An off-curve last point curves back to the contour's start in startX and
						// startY; the end offset is start minus pen minus control.
						if (j == endPoints[i])
						{
							if ((flags[j - 1] & 1) == 0)
							{
								minusX = xDeltas[j] / 2;
								minusY = yDeltas[j] / 2;
							}
							else
							{
								minusX = xDeltas[j];
								minusY = yDeltas[j];
							}

							p = startX - outline.CurrentPoint.X - TransformX(minusX, minusY);
							r = startY - outline.CurrentPoint.Y - TransformY(minusX, minusY);
							outline.AddQuadraticCurve(TransformX(minusX, minusY), TransformY(minusX, minusY), p, r);
							outline.ClosePath();

							pathOpen = false;
							// Moves the pen back to the last point's position, because the next
							// contour's first delta is measured from it.
							outline.MoveBy(-p, -r);
							j++;
						}
						else
						{
							// After an off-curve neighbour the pen sits at the implied midpoint,
							// so the control uses the rest of the delta; a delta of 7 splits into
							// 3 and 4. The curve ends at an on-curve next point, which is then
							// consumed, or halfway to an off-curve one.
							if ((flags[j - 1] & 1) == 0)
							{
								plusX = xDeltas[j] - xDeltas[j] / 2;
								plusY = yDeltas[j] - yDeltas[j] / 2;
							}
							else
							{
								plusX = xDeltas[j];
								plusY = yDeltas[j];
							}

							if ((flags[j + 1] & 1) == 0)
							{
								s = xDeltas[j + 1] / 2;
								t = yDeltas[j + 1] / 2;
							}
							else
							{
								s = xDeltas[j + 1];
								t = yDeltas[j + 1];
							}
							outline.AddQuadraticCurve(TransformX(plusX, plusY), TransformY(plusX, plusY), TransformX(s, t), TransformY(s, t));
							if ((flags[j + 1] & 1) != 0)
								j++;

							j++;
						}
					}
				}
				// Past the contour's end, the next contour opens with a move by its first delta
				// and records its start for the closing curve.
				if (endPoints[i] < j && i < contourCount - 1)
				{
					if (pathOpen)
					{
						outline.ClosePath();
						pathOpen = false;
					}
					outline.MoveBy(TransformX(xDeltas[j], yDeltas[j]), TransformY(xDeltas[j], yDeltas[j]));
					j++;
					i++;

					pathOpen = true;

					Point current = outline.CurrentPoint;
					startX = current.X;
					startY = outline.CurrentPoint.Y;
				}
			}
			if (pathOpen)
				outline.ClosePath();
		}

		public int ContourCount { get { return contourCount; } }
		public int[] ContourEndPoints { get { Load(); return endPoints; } }
		public int InstructionLength { get { Load(); return instructionLength; } }
		public RawFontData Instructions { get { Load(); return instructions; } }
		public List<byte> Flags { get { Load(); return flags; } }
		public List<int> XCoordinates { get { Load(); return xDeltas; } }

		public List<int> YCoordinates { get { Load(); return yDeltas; } }

		public override bool IsEmpty
		{
			get { return stream == null; }
		}
	}
}
