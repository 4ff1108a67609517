/*
 * Wraps a plain string under type code -2 and writes it out unchanged. Equality and hashing use
 * the string alone, and the comparison is ordinal and case-sensitive.
 */
using Dalronia.Drawing;
using System;

namespace Dalronia.Xml.Attributes
	{
	internal class StringAttribute : IAttributeValue, IEquatable<IAttributeValue>, IEquatable<StringAttribute>
		{
		private readonly string value;

		public StringAttribute(string value)
			{
			this.value = value;
			}

		public string Value
			{
			get { return value; }
			}

		public int Type
			{
			get { return -2; }
			}

		public void ToString(TextBuilder stream)
			{
			stream.Append(value);
			}

		public bool Equals(IAttributeValue other)
			{
			return Equals(other as StringAttribute);
			}

		public bool Equals(StringAttribute otherString)
			{
			if (object.ReferenceEquals(otherString, null))
				return false;

			// string.Equals(string) compares ordinally, so values that differ only in case are
			// unequal.
			return value.Equals(otherString.value);
			}

		public override bool Equals(object obj)
			{
			return Equals(obj as StringAttribute);
			}

		public override int GetHashCode()
			{
			return value.GetHashCode();
			}

		public override string ToString()
			{
			return value;
			}
		}
	}
