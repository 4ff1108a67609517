/*
 * Holds an ordered list of attribute values written in space-separated form, under type code -5.
 * Stored text, from a NumberReader or set through Text, is written in place of the children when
 * it is present. Equality and hashing use the children only. Children and the indexer both read
 * the live list, so callers' edits change this value.
 */
using Dalronia.Drawing;
using System;
using System.Collections.Generic;

namespace Dalronia.Xml.Attributes
	{
	internal class MultipleAttribute : IAttributeValue, IEquatable<IAttributeValue>
		{
		private readonly List<IAttributeValue> arguments;
		private string representation;

		public MultipleAttribute(int capacity)
			{
			this.arguments = new List<IAttributeValue>(capacity);
			}

		public MultipleAttribute(int capacity, NumberReader representation)
			{
			this.arguments = new List<IAttributeValue>(capacity);
			this.representation = representation.ToString();
			}

		public MultipleAttribute(List<IAttributeValue> arguments, NumberReader representation)
			{
			this.arguments = arguments;
			// This constructor keeps the passed list without copying it and records the reader's
			// text as the written form.
			this.representation = representation.ToString();
			}

		/// <summary>
		/// With no arguments, the list starts with capacity 8.
		/// </summary>
		public MultipleAttribute()
			: this(8)
			{
			}

		public MultipleAttribute(params IAttributeValue[] arguments)
			{
			this.arguments = new List<IAttributeValue>(arguments);
			}

		public List<IAttributeValue> Children
			{
			get { return arguments; }
			}

		public LengthAttribute this[int index]
			{
			// Returns null when the item at this position is not a LengthAttribute. An index out
			// of range throws from the List.
			get { return arguments[index] as LengthAttribute;}
			}

		public string Text
			{
			get { return representation; }
			set { representation = value; }
			}

		public int Type
			{
			get { return -5; }
			}

		public void ToString(TextBuilder stream)
			{
			// Stored text takes precedence over the current children.
			if (representation != null)
				{
				stream.Append(representation);
				return;
				}

			bool wasAppended = false;

			for (int i = 0; i < arguments.Count; i++)
				if (!object.ReferenceEquals(arguments[i], null))
					{
					// One space goes between written items, and null children are skipped. For
					// example, three children with the middle one null give two items separated by
					// a single space.
					if (wasAppended)
						stream.Append(' ');
					else
						wasAppended = true;

					arguments[i].ToString(stream);
					}
			}

		#region Equals/GetHashCode

		public bool Equals(MultipleAttribute other)
			{
			if (object.ReferenceEquals(other, null))
				return false;
			if (object.ReferenceEquals(other, this))
				return true;
			// A length mismatch ends the comparison before any item is checked.
			if (other.arguments.Count != arguments.Count)
				return false;

			// Items are compared position by position, so reordering the children breaks equality.
			for (int i = 0; i < arguments.Count; i++)
				if (!CommonUtilities.Equals<IAttributeValue>(arguments[i], other.arguments[i]))
					return false;

			return true;
			}

		public override bool Equals(object obj)
			{
			return Equals(obj as MultipleAttribute);
			}

		public override int GetHashCode()
			{
			// XOR combining ignores order, and equal items cancel in pairs. For example, two
			// identical children hash to 0.
			int hc = 0;

			foreach (IAttributeValue item in arguments)
				hc ^= CommonUtilities.GetHashCode(item);

			return hc;
			}

		#endregion

		public override string ToString()
			{
			TextBuilder builder = new TextBuilder();
			ToString(builder);
			return builder.ToString();
			}

		#region IEquatable<n012AAttribute> Members

		public bool Equals(IAttributeValue other)
			{
			return Equals(other as MultipleAttribute);
			}

		#endregion
		}
	}
