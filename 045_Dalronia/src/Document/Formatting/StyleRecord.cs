namespace Document.Formatting
{
	using System;
	using n6166.n6167.n6530.n036C;

	internal class StyleRecord : n6680
	{
		private const int RecordSize = 12;

		public short Kind;

		public short Flags;

		public int Width;

		public int Height;

		public StyleRecord(BinaryDataReader reader, int size) : base(reader, size)
		{
			Kind = n6176.ReadInt16();
			Height = n6176.ReadInt32();
			Flags = n6176.ReadInt16();
			Width = n6176.ReadInt32();
		}
	}
}
