/*
 * Holds an ordered list of attribute values written in comma-separated form. If text is stored,
 * whether from a NumberReader at construction or set through Text, ToString writes that text
 * instead of rebuilding it from the children. Equality and hashing look only at the children and
 * ignore the stored text. Children exposes the live list, so changes made by callers alter this
 * value.
 */
using System;
using System.Collections.Generic;

namespace Dalronia.Xml.Attributes
	{
	internal class ListAttribute : IAttributeValue, IEquatable<IAttributeValue>
		{
		/// <summary>
		/// The constructor taking a List keeps the caller's list itself. The params constructor
		/// copies the array into a new list.
		/// </summary>
		private readonly List<IAttributeValue> arguments;
		private string representation;

		public ListAttribute(int capacity)
			{
			this.arguments = new List<IAttributeValue>(capacity);
			}

		public ListAttribute(int capacity, NumberReader representation)
			{
			this.arguments = new List<IAttributeValue>(capacity);
			// The reader's current text becomes the written form of the value.
			this.representation = representation.ToString();
			}

		public ListAttribute(List<IAttributeValue> arguments, NumberReader representation)
			{
			this.arguments = arguments;
			this.representation = representation.ToString();
			}

		/// <summary>
		/// With no arguments, the list starts with capacity 8.
		/// </summary>
		public ListAttribute()
			: this(8)
			{
			}

		public ListAttribute(params IAttributeValue[] arguments)
			{
			this.arguments = new List<IAttributeValue>(arguments);
			}

		public List<IAttributeValue> Children
			{
			get { return arguments; }
			}

		public string Text
			{
			get { return representation; }
			set { representation = value; }
			}

		public int Type
			{
			get { return -6; }
			}

		public void ToString(TextBuilder stream)
			{
			// Stored text takes precedence, even if the children were changed after it was set.
			if (representation != null)
				{
				stream.Append(representation);
				return;
				}

			bool wasAppended = false;

			// When no text is stored the children are joined with commas.
			for (int i = 0; i < arguments.Count; i++)
				if (!object.ReferenceEquals(arguments[i], null))
					{
					// A comma goes before every written item except the first, so null children
					// leave no empty slots. For example, children [a, null, b] produce "a,b".
					if (wasAppended)
						stream.Append(',');
					else
						wasAppended = true;

					arguments[i].ToString(stream);
					}
			}

		#region Equals/GetHashCode

		public bool Equals(ListAttribute other)
			{
			if (object.ReferenceEquals(other, null))
				return false;
			if (object.ReferenceEquals(other, this))
				return true;
			// Lists of different lengths are unequal without comparing any items.
			if (other.arguments.Count != arguments.Count)
				return false;

			// Items are compared by position, so order matters.
			for (int i = 0; i < arguments.Count; i++)
				if (!CommonUtilities.Equals<IAttributeValue>(arguments[i], other.arguments[i]))
					return false;

			return true;
			}

		public override bool Equals(object obj)
			{
			return Equals(obj as ListAttribute);
			}

		public override int GetHashCode()
			{
			// XOR ignores order, and identical items cancel out. For example, [a, a] hashes to 0,
			// the same as an empty list.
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

		public bool Equals(IAttributeValue other)
			{
			return Equals(other as ListAttribute);
			}
		}
	}
