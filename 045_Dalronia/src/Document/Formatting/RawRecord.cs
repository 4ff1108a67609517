namespace Document.Formatting
{
	using System;
	using n6166.n6167.n6168;
	using n6166.n6167.n6530.n036C;

	internal class RawRecord : n6779
	{
		public RawRecord(byte[] bytes) : base(bytes)
		{

		}

		public override void Convert<T>(T visitor)
		{
			((n6166.n6167.n6168.IVisitor<RawRecord>)(object)visitor).n5F1B(this);
		}
	}
}
