/*
 * Holds a parsed color together with the exact text it came from, and writes that text back
 * unchanged. Two instances are equal only if both the color and the text match, so one color
 * written two different ways does not compare equal. The type code is fixed at -4.
 */
using Dalronia.Drawing.Colors;
using Dalronia.Xml.Collections;
using System;

namespace Dalronia.Xml.Attributes
	{
	internal class ColorAttribute : IAttributeValue, IEquatable<IAttributeValue>
		{
		private readonly ColorValue value;
		private readonly string representation; 

		public ColorAttribute(ColorValue value, string representation)
			{
			this.value = value;
			this.representation = representation;
			}

		public ColorValue Color
			{
			get { return value; }
			}

		public int Type
			{
			get { return -4; }
			}

		public void ToString(TextBuilder stream)
			{
			stream.Append(representation);
			}

		public bool Equals(ColorAttribute color)
			{
			if (object.ReferenceEquals(color, null))
				return false;

			return value.Equals(color.value) && representation.Equals(color.representation);
			}

		public bool Equals(IAttributeValue other)
			{
			return Equals(other as ColorAttribute);
			}

		public override bool Equals(object obj)
			{
			return Equals(obj as ColorAttribute);
			}

		public override int GetHashCode()
			{
			// Hashing the color alone is consistent with equality, because any two equal instances
			// share the same color.
			return value.GetHashCode();
			}

		public override string ToString()
			{
			return representation;
			}
		}
	}
