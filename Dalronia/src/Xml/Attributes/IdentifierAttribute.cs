/*
 * Represents a named keyword value with a caller-supplied integer type code. Two identifiers are
 * equal only when both the name and the type match.
 */
using Dalronia.Drawing;
using System;

namespace Dalronia.Xml.Attributes
	{
	internal class IdentifierAttribute : IAttributeValue, System.IEquatable<IAttributeValue>, System.IEquatable<IdentifierAttribute>
		{
		private readonly int type;
		private readonly string name;

		public IdentifierAttribute(int type, string name)
			{
			this.type = type;
			this.name = name;
			}

		public int Type
			{
			get { return type; }
			}

		public void ToString(TextBuilder stream)
			{
			stream.Append(name);
			}

		public bool Equals(IAttributeValue other)
			{
			return Equals(other as IdentifierAttribute);
			}

		public bool Equals(IdentifierAttribute otherWord)
			{
			if (object.ReferenceEquals(otherWord, null))
				return false;

			// Names are compared first, and the type is checked only when the names match.
			if (name.Equals(otherWord.name))
				return type.Equals(otherWord.type);

			return false;
			}

		public override bool Equals(object obj)
			{
			return Equals(obj as IdentifierAttribute);
			}

		public override int GetHashCode()
			{
			// The hash is the type code alone. Identifiers that share a type therefore collide,
			// but Equals still tells them apart by name.
			return type;
			}

		public override string ToString()
			{
			return name;
			}
		}
	}
