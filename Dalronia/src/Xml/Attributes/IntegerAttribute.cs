/*
 * Wraps a single integer under the fixed type code -3. Equality and hashing both depend on the
 * integer alone.
 */
using System;

namespace Dalronia.Xml.Attributes
	{
	internal class IntegerAttribute : IAttributeValue, IEquatable<IAttributeValue>, IEquatable<IntegerAttribute>
		{
		private readonly int value;

		public IntegerAttribute(int value)
			{
			this.value = value;
			}

		public int Value
			{
			get { return value; }
			}

		public int Type
			{
			get { return -3; }
			}

		public void ToString(TextBuilder stream)
			{
			// The value is passed to TextBuilder as an int, with no unit text.
			stream.Append(value);
			}

		public bool Equals(IAttributeValue other)
			{
			return Equals(other as IntegerAttribute);
			}

		public bool Equals(IntegerAttribute other)
			{
			if (object.ReferenceEquals(other, null))
				return false;

			return value.Equals(other.value);
			}

		public override bool Equals(object obj)
			{
			return Equals(obj as IntegerAttribute);
			}

		public override int GetHashCode()
			{
			// The integer itself serves as its hash, so equal values hash equally.
			return value;
			}

		public override string ToString()
			{
			return value.ToString();
			}
		}
	}
