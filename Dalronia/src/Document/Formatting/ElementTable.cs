/*
 * Reads a table at a given stream offset: a run of int32 offsets, followed by fixed-size elements
 * that are built through reflection from a caller-supplied record type. GetElement then maps an
 * offset value to the element at the same index. The constructor leaves the stream positioned
 * after the last byte it read.
 */
namespace Document.Formatting
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Document.Binary.IO;
using System.Reflection;

	internal class ElementTable
	{
		/// <summary>
		/// Holds count+1 values, one more than Elements, so the last offset has no element.
		/// </summary>
		public List<int> Offsets;

		public List<FixedSizeRecord> Elements;

		/// <summary>
		/// Bytes taken off the table size before counting entries; the constructor uses the literal
		/// 4 rather than this constant.
		/// </summary>
		protected const int HeaderSize = 4;

		public ElementTable(Type elementType, int elementSize, DataStream stream, uint offset, uint size)
		{
			stream.Seek((System.Int64)offset, System.IO.SeekOrigin.Begin);
			BinaryDataReader reader = new BinaryDataReader(stream);
			int count = 0;
			if (elementSize > 0)
			{
				// Each element costs its own size plus one 4-byte offset; e.g. size 40 and
				// elementSize 8 give (40-4)/12 = 3 elements and 4 offsets.
				count = (int)(size - 4u) / (elementSize + 4);
			}
			else
			{
				// With no element size the table holds only offsets, e.g. size 20 gives 4 entries
				// and 5 offsets are read.
				count = (int)(size - 4u) / 4;
			}
			Offsets = new List<int>();
			for (int i = 0; i < count + 1; i++)
			{
				Offsets.Add(reader.ReadInt32());
			}
			// Elements stays null when there is no type or no element size, and GetElement then
			// returns null.
			if (elementType != null && elementSize > 0)
			{
				Elements = new List<FixedSizeRecord>();
				for (int i = 0; i < count; i++)
				{
					System.Type[] parameterTypes = { typeof(BinaryDataReader), typeof(int) };
					ConstructorInfo constructor = elementType.GetConstructor(parameterTypes);
					// The element type needs a public (BinaryDataReader, int) constructor;
					// otherwise GetConstructor returns null and Invoke throws. Each constructor
					// reads from the shared reader, so the elements are consumed one after
					// another, right after the offsets.
					FixedSizeRecord element = (FixedSizeRecord)constructor.Invoke(new object[] { reader, elementSize });
					Elements.Add(element);
				}
			}
		}

		/// <summary>
		/// Linear search for the first equal offset; returns null when no offset matches, or when
		/// the match is the trailing offset at index count.
		/// </summary>
		public FixedSizeRecord GetElement(int offset)
		{
			int index = -1;
			for (int i = 0; i < Offsets.Count; i++)
			{
				if (Offsets[i] == offset)
				{
					index = i;
					break;
				}
			}
			if (index >= 0 && Elements != null && index < Elements.Count)
			{
				return Elements[index];
			}
			return null;
		}
	}
}
