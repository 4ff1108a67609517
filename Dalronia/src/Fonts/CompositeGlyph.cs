/*
 * Reads, draws and writes a glyph built from other glyphs, each placed by an affine Matrix. Load
 * waits until first use, then seeks back to the offset the base constructor recorded. It parses
 * component records until one lacks the continuation bit 32. Draw composes each component's matrix
 * with the caller's and passes it to the referenced glyph in the shared GlyphTable, which may
 * itself be composite. Save writes the records back after a contour count of -1 and the box.
 */
using System.IO;
using System.Collections;
using System.Drawing.Drawing2D;

namespace Dalronia.Fonts
{
	class CompositeGlyph : GlyphGraphic
	{
		GlyphTable glyphTable;
		ArrayList components = new ArrayList();
		/// <summary>
		/// True while Draw is walking the components, so a chain of components that leads back to
		/// this glyph returns instead of recursing without end.
		/// </summary>
		bool isDrawing;

		public CompositeGlyph(Stream stream, GlyphTable glyphTable)
			: base(stream)
		{
			this.glyphTable = glyphTable;
		}

		public override void Load()
		{
			if (IsLoaded)
				return;

			stream.Seek(StartOffset, SeekOrigin.Begin);
			float[] elements = new float[6];
			int glyphIndex;

			ushort flags;

			do
			{
				// Each record starts from the identity matrix, and only the fields named by its
				// flags overwrite it.
				elements[1] = elements[2] = elements[4] = elements[5] = 0f;
				elements[0] = elements[3] = 1f;

				flags = (ushort)BigEndianReader.ReadUInt16(stream);
				glyphIndex = (int)BigEndianReader.ReadUInt16(stream);

				int arg1;
				int arg2;
				// The low two bits pick the argument form: bit 1 means 16-bit and bit 2 means
				// signed, so flags 3 reads two signed 16-bit values and flags 0 reads two unsigned
				// bytes.
				switch (flags & 3)
				{
					case 0:
						arg1 = stream.ReadByte();
						arg2 = stream.ReadByte();
						break;
					case 1:
						arg1 = (int)BigEndianReader.ReadUInt16(stream);
						arg2 = (int)BigEndianReader.ReadUInt16(stream);
						break;
					case 2:
						arg1 = (sbyte)stream.ReadByte();
						arg2 = (sbyte)stream.ReadByte();
						break;
					case 3:
						arg1 = BigEndianReader.ReadInt16(stream);
						arg2 = BigEndianReader.ReadInt16(stream);
						break;
					default:
						arg1 = 0;
						arg2 = 0;
						break;
				}

				// Only with bit 2 set do the arguments become the x and y offset; otherwise they
				// are read just to advance the stream and the offset stays zero.
				if ((flags & 2) != 0)
				{
					elements[4] = arg1;
					elements[5] = arg2;
				}

				// Bit 8 gives one uniform scale, bit 64 separate x and y scales, and bit 128 a
				// full 2x2 matrix, all as 2.14 fixed-point values; the first set bit in this order
				// wins.
				if ((flags & 8) != 0)
				{
					elements[0] = elements[3] = (float)BigEndianReader.ReadF2Dot14(stream);
				}
				else if ((flags & 64) != 0)
				{
					elements[0] = (float)BigEndianReader.ReadF2Dot14(stream);
					elements[3] = (float)BigEndianReader.ReadF2Dot14(stream);
				}
				else if ((flags & 128) != 0)
				{
					elements[0] = (float)BigEndianReader.ReadF2Dot14(stream);
					elements[1] = (float)BigEndianReader.ReadF2Dot14(stream);
					elements[2] = (float)BigEndianReader.ReadF2Dot14(stream);
					elements[3] = (float)BigEndianReader.ReadF2Dot14(stream);
				}
				components.Add(new Component(glyphIndex, new Matrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5])));
			} while ((flags & 32) != 0);

			IsLoaded = true;
		}

		internal override void Draw(GlyphOutline outline, Matrix matrix)
		{
			Load();
			if (isDrawing)
				return;

			isDrawing = true;
			try
			{
				Matrix componentMatrix;
				foreach (Component component in components)
				{
					// Clone leaves the caller's matrix intact for the next component. Multiply in
					// its default prepend order applies the component's transform first, so a
					// component offset (10, 0) inside a parent scaled by 2 lands at x 20.
					componentMatrix = matrix.Clone();
					componentMatrix.Multiply(component.Transform);
					if (glyphTable.Glyphs[component.GlyphIndex] == null)
						glyphTable.EnsureGlyphLoaded(component.GlyphIndex);

					glyphTable.Glyphs[component.GlyphIndex].Draw(outline, componentMatrix);
				}
			}
			finally
			{
				isDrawing = false;
			}
		}

		public override void Draw(GlyphOutline outline)
		{
			Draw(outline, new Matrix(1, 0, 0, 1, 0, 0));
		}

		public ArrayList Components { get { Load(); return components; } }
		public override bool IsEmpty
		{
			get { return false; }
		}

		public override void Save(Stream stream)
		{
			// Writes -1 as the contour count, which GlyphGraphic.Create reads back as a composite,
			// then the box in the order the base constructor reads it.
			BigEndianWriter.WriteInt16(stream, -1);
			BigEndianWriter.WriteInt16(stream, Box.Left);
			BigEndianWriter.WriteInt16(stream, Box.Top);
			BigEndianWriter.WriteInt16(stream, Box.Right);
			BigEndianWriter.WriteInt16(stream, Box.Bottom);
			for (int i = 0; i < components.Count; i++)
			{
				Component component = (Component)components[i];
				// Arguments are always written as signed 16-bit offsets, with any fraction cut off
				// by the int cast. The scale bits follow the matrix: shear needs 128, an unequal
				// diagonal 64, and an equal diagonal other than 1 needs 8. For example, elements
				// {0.5, 0, 0, 0.5, 3, 4} give flags 3|8 and one 2.14 value.
				ushort flags = 3;
				float[] elements = component.Transform.Elements;
				if (elements[1] != 0 || elements[2] != 0)
				{
					flags |= 128;
				}
				else if (elements[0] != 1 || elements[3] != 1)
				{
					if (elements[0] != elements[3])
						flags |= 64;
					else
						flags |= 8;
				}
				// Every record but the last carries bit 32, which is what ends Load's do-while
				// loop on read-back.
				if (components.Count != i + 1)
					flags |= 32;

				BigEndianWriter.WriteUInt16(stream, flags);
				BigEndianWriter.WriteUInt16(stream, (uint)component.GlyphIndex);
				switch (flags & 3)
				{
					case 0:
						stream.WriteByte((byte)elements[4]);
						stream.WriteByte((byte)elements[5]);
						break;
					case 1:
						BigEndianWriter.WriteUInt16(stream, (uint)elements[4]);
						BigEndianWriter.WriteUInt16(stream, (uint)elements[5]);
						break;
					case 2:
						stream.WriteByte((byte)elements[4]);
						stream.WriteByte((byte)elements[5]);
						break;
					case 3:
						BigEndianWriter.WriteInt16(stream, (int)elements[4]);
						BigEndianWriter.WriteInt16(stream, (int)elements[5]);
						break;
				}
				if ((flags & 8) != 0)
					BigEndianWriter.WriteF2Dot14(stream, elements[0]);
				else if ((flags & 64) != 0)
				{
					BigEndianWriter.WriteF2Dot14(stream, elements[0]);
					BigEndianWriter.WriteF2Dot14(stream, elements[3]);
				}
				else if ((flags & 128) != 0)
				{
					BigEndianWriter.WriteF2Dot14(stream, elements[0]);
					BigEndianWriter.WriteF2Dot14(stream, elements[1]);
					BigEndianWriter.WriteF2Dot14(stream, elements[2]);
					BigEndianWriter.WriteF2Dot14(stream, elements[3]);
				}

			}
		}

		public class Component
		{
			int glyphIndex;
			Matrix transform;
			public Component(int glyphIndex, Matrix transform)
			{
				this.glyphIndex = glyphIndex;
				this.transform = transform;
			}

			public int GlyphIndex
			{
				get { return glyphIndex; }
				set { glyphIndex = value; }
			}
			public Matrix Transform
			{
				get { return transform; }
			}
		}
	}
}
