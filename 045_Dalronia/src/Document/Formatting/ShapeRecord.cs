namespace Document.Formatting
{
	using System;
	using System.Drawing;
	using System.IO;
	using n6166.n6167;
	using n6166.n6167.n616E;
	using n6166.n6167.n6168;
	using n6166.n6167.n6530.n036C;

	internal class ShapeRecord : n6166.n6167.n6168.StructureBase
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

		public n6166.n6167.n616E.TextData TextData;

		public n6166.n6167.n616E.ImageData ImageData;

		public n66C1 Origin;

		public n66C1 Start;

		public n66C1 End;

		public n66C1 Extent;

		public ShapeRecord(n6771 record, DataStream stream)
		{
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
			if (size > 0)
			{
				reader.ReadUInt16();
				ShapeRecord.ShapeBounds bounds = default(ShapeRecord.ShapeBounds);
				bounds.Left = reader.ReadInt16();
				bounds.Top = reader.ReadInt16();
				bounds.Right = reader.ReadInt16();
				bounds.Bottom = reader.ReadInt16();
				Bounds = bounds;
				if (this.Bounds.Left > 98)
				{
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
					Origin = new n66C1(reader.ReadBytes(4));
					Start = new n66C1(reader.ReadBytes(4));
					End = new n66C1(reader.ReadBytes(4));
					Extent = new n66C1(reader.ReadBytes(4));
					Flip = reader.ReadInt16();
					Scale = reader.ReadInt16();
					Skew = reader.ReadInt16();
					TextData = (n6166.n6167.n616E.TextData)BinaryEntry.n1E54(reader, 0u);
					long position = (System.Int64)(reader.BaseStream.Position);
					if (position < offset + size)
					{
						BinaryEntry entry = BinaryEntry.n1E54(reader, 0u);
						if (entry.GetType() == typeof(n6166.n6167.n616E.ImageData))
						{
							ImageData = (n6166.n6167.n616E.ImageData)entry;
						}
					}
				}
			}
		}

		public static int FindShapeOffset(n6771 record)
		{
			int result = -1;
			foreach (n677A entry in record.n677C)
			{
				switch (entry.n677D)
				{
					case n677A.n677E.n6C1D:
						result = BitConverter.ToInt32(entry.n6780, 0);
						break;
					case n677A.n677E.n6C9C:
						result = BitConverter.ToInt32(entry.n6780, 0);
						break;
					case n677A.n677E.n6C9D:
						break;
				}
			}
			return result;
		}

		public virtual void Convert<T>(T visitor)
		{
			((n6166.n6167.n6168.IVisitor<ShapeRecord>)((object)visitor)).n5F1B(this);
		}
	}
}
