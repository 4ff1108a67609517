namespace Document.Formatting
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using n6166.n6167.n616E;
	using n6166.n6167.n6168;
	using n6166.n6167.n6530.n036C;

	internal class LinkedRecord : n6779
	{
		public ushort StyleIndex;

		public bool IsOverridden;

		public LinkedRecord()
		{
		}

		public LinkedRecord(byte[] bytes, DataStream stream) : base(new List<byte>(bytes).GetRange(2, bytes.Length - 2).ToArray())
		{
			if (bytes.Length != 0)
			{
				StyleIndex = System.BitConverter.ToUInt16(bytes, 0);
			}

			foreach (n677A entry in n677C)
			{
				if (entry.n677D == n677A.n677E.n6C7E || entry.n677D == n677A.n677E.n6A94)
				{
					ReaderBase reader = new BinaryDataReader(stream);
					uint offset = System.BitConverter.ToUInt32(entry.n6780, 0);
					byte[] lengthBytes = new byte[2];
					stream.Read(lengthBytes, 0, 2, (System.Int64)(int)offset);
					ushort length = System.BitConverter.ToUInt16(lengthBytes, 0);
					byte[] data = reader.ReadBytes(length);
					n6779 record = new n6779(data);
					n677C = record.n677C;
					n677C.Remove(entry);
				}
			}
		}

		public override void Convert<T>(T visitor)
		{
			((n6166.n6167.n6168.IVisitor<LinkedRecord>)(object)visitor).n5F1B(this);
		}
	}
}
