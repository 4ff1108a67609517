/*
 * Finds a shape's stream offset in a property list and reads a size-prefixed record from that
 * point. Every record has a four-value bounds block; only records whose Left bound exceeds 98
 * carry the extended layout, which holds position, size, insets, four measures, transform values,
 * a text entry and an optional image entry. When no offset is found, every field keeps its default
 * value.
 */
namespace Document.Formatting
{
	using System;
	using System.Drawing;
	using System.IO;
	using Document.Binary;
	using Document.Binary.Drawing;
	using Document.Binary.Records;
	using Document.Binary.IO;

	internal class ShapeRecord : Document.Binary.Records.StructureBase
	{
		public enum ShapeKind
		{
			Unknown,

			Rectangle,

			Ellipse
		}
		public struct ShapeBounds
		{
			public short Left;

			public short Top;

			public short Right;

			public short Bottom;
		}

		public byte[] Reserved;

		public short X;

		public short Y;

		public ushort Width;

		public ushort Height;

		public ShapeRecord.ShapeKind Type;

		public string Name;

		public ShapeRecord.ShapeBounds Bounds;

		public short LeftInset;

		public short TopInset;

		public short RightInset;

		public short BottomInset;

		public short Flip;

		public short Scale;

		public short Skew;

		public Document.Binary.Drawing.TextData TextData;

		public Document.Binary.Drawing.ImageData ImageData;

		public ShapeMeasure Origin;

		public ShapeMeasure Start;

		public ShapeMeasure End;

		public ShapeMeasure Extent;

		public ShapeRecord(ShapeProperties record, DataStream stream)
		{
			// -1 means that no locating property was found.
			int offset = FindShapeOffset(record);
			if (offset >= 0)
			{
				Load(stream, offset);
			}
		}

		private void Load(DataStream stream, int offset)
		{
			stream.Seek((System.Int64)offset, SeekOrigin.Begin);
			BinaryDataReader reader = new BinaryDataReader(stream);
			int size = reader.ReadInt32();
			// A size of zero or less leaves everything unread.
			if (size > 0)
			{
				// A 16-bit value between the size and the bounds is skipped.
				reader.ReadUInt16();
				ShapeRecord.ShapeBounds bounds = default(ShapeRecord.ShapeBounds);
				bounds.Left = reader.ReadInt16();
				bounds.Top = reader.ReadInt16();
				bounds.Right = reader.ReadInt16();
				bounds.Bottom = reader.ReadInt16();
				Bounds = bounds;
				// This test chooses the layout; when it fails, only Bounds is set.
				if (this.Bounds.Left > 98)
				{
					// The 14 bytes are kept raw; another int16 after the insets is read and
					// discarded.
					Reserved = reader.ReadBytes(14);
					X = reader.ReadInt16();
					Y = reader.ReadInt16();
					Width = reader.ReadUInt16();
					Height = reader.ReadUInt16();
					LeftInset = reader.ReadInt16();
					TopInset = reader.ReadInt16();
					RightInset = reader.ReadInt16();
					BottomInset = reader.ReadInt16();
					reader.ReadInt16();
					Origin = new ShapeMeasure(reader.ReadBytes(4));
					Start = new ShapeMeasure(reader.ReadBytes(4));
					End = new ShapeMeasure(reader.ReadBytes(4));
					Extent = new ShapeMeasure(reader.ReadBytes(4));
					Flip = reader.ReadInt16();
					Scale = reader.ReadInt16();
					Skew = reader.ReadInt16();
					// The cast throws InvalidCastException if the entry that was read is not
					// TextData.
					TextData = (Document.Binary.Drawing.TextData)BinaryEntry.Read(reader, 0u);
					long position = (System.Int64)(reader.BaseStream.Position);
					// An image is read only while the position is still inside the record; e.g.
					// with offset 1000 and size 200, position 1150 reads one more entry. It is
					// kept only if its exact runtime type is ImageData.
					if (position < offset + size)
					{
						BinaryEntry entry = BinaryEntry.Read(reader, 0u);
						if (entry.GetType() == typeof(Document.Binary.Drawing.ImageData))
						{
							ImageData = (Document.Binary.Drawing.ImageData)entry;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads an int32 from the arguments of either of two codes; a later match overwrites an
		/// earlier one, and the third code is ignored.
		/// </summary>
		public static int FindShapeOffset(ShapeProperties record)
		{
			int result = -1;
			foreach (PropertyEntry entry in record.Entries)
			{
				switch (entry.Code)
				{
					case PropertyEntry.OperationCode.n6C1D:
						result = BitConverter.ToInt32(entry.Arguments, 0);
						break;
					case PropertyEntry.OperationCode.n6C9C:
						result = BitConverter.ToInt32(entry.Arguments, 0);
						break;
					case PropertyEntry.OperationCode.n6C9D:
						break;
				}
			}
			return result;
		}

		public virtual void Convert<T>(T visitor)
		{
			((Document.Binary.Records.IVisitor<ShapeRecord>)((object)visitor)).Visit(this);
		}
	}
}
