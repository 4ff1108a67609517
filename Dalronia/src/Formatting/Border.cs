/*
 * Describes one border edge by length, style, colour and a flag, and gives it two orderings for
 * picking the winning border, plus value equality and hashing. The nested builder collects each
 * property under its own priority. Its Create normalizes the values, interns the result in a
 * shared set with a use count, and resets the builder. The nested reader walks an XML element's
 * attributes and dispatches each one by its definition hash to parsers that feed per-side
 * builders. It then creates one border per side, and its element and context fields are set only
 * while Read runs.
 */
using System;
using System.Collections.Generic;
using Dalronia.Collections;
using Dalronia.Drawing.Colors;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Formatting.Layout.Nodes;

namespace Dalronia.Formatting
{
	/// <summary>
	/// Equality and hashing cover all four fields, so a Border can act as a set key; the builder
	/// relies on this for interning.
	/// </summary>
	internal class Border
		: IComparable<Border>, IEquatable<Border>
	{
		// свойства
		private double length;
		private BorderStyle style;
		private ColorValue color;
		/// <summary>
		/// Exposed as IsEnabled; it feeds ChooseFlag and takes part in Equals and GetHashCode.
		/// </summary>
		private bool space;

		// конструктор
		private Border()
		{
			// BorderBuilder's constructor calls this implicitly, and its Reset then overwrites
			// every field.
			this.style = BorderStyle.None;
		}
		public Border(double length, ColorValue color, BorderStyle style, bool space)
		{
			this.color = color;
			this.space = space;
			this.length = length;
			this.style = style;
		}
		public double Length
		{
			get
			{
				return this.length;
			}
		}
		public BorderStyle Style
		{
			get
			{
				return this.style;
			}
		}
		public ColorValue Color
		{
			get
			{
				return this.color;
			}
			set
			{
				this.color = value;
			}
		}

		/// <summary>
		/// The two-argument CompareTo picks its branch from this: both ranks below 10, or both at
		/// least 10.
		/// </summary>
		public int StyleRank
		{
			get
			{
				return this.style.GetHashCode();
			}
		}
		public bool IsEnabled
		{
			get
			{
				return this.space;
			}
		}

		/// <summary>
		/// Null-like borders, meaning style None or Hidden, collapse to the shared Empty instance,
		/// so a cloned Hidden border comes back with style None.
		/// </summary>
		public virtual Border Clone()
		{
			if (Border.IsNullOrEmpty(this))
			{
				return Border.Empty;
			}
			return new Border(this.length, this.color, this.style, this.space);
		}
		/// <summary>
		/// Empty borders yield true. Otherwise the result is true only when the flag is set and
		/// both arguments are true; with the flag set, (true, false) gives false.
		/// </summary>
		public bool ChooseFlag(bool left, bool right)
		{
			if (!Border.IsNullOrEmpty(this))
			{
				if (this.space)
				{
					if (right)
					{
						return left;
					}
				}
				return false;
			}
			return true;
		}

		// методы сравнения
		public virtual int CompareTo(Border other)
		{
			// Empty borders sort lowest and two empties compare equal. Non-empty borders order by
			// length, then by style hash; for example, length 1 against 5 gives -1.
			if (Border.IsNullOrEmpty(other))
			{
				if (!Border.IsNullOrEmpty(this))
				{
					return 1;
				}
				return 0;
			}
			if (Border.IsNullOrEmpty(this))
			{
				return -1;
			}
			if (this.length != other.length)
			{
				return this.length.CompareTo(other.length);
			}
			return this.style.GetHashCode().CompareTo(other.style.GetHashCode());
		}

		/// <summary>
		/// Each component c becomes 1-(1-c)*alpha, which blends it toward 1 by the alpha. Component
		/// 0 is weighted by r, component 2 by b and component 1 always by 2. Example: components
		/// (1,0,0) with alpha 1 and r=b=1 give 1*1+1*0+2*0 = 1.
		/// </summary>
		public static double ComputeWeight(ColorValue color, int r, int b)
		{
			return ((double)r * (1 - (1 - color.Components[0]) * color.Alpha)
					 + (double)b * (1 - (1 - color.Components[2]) * color.Alpha)
					 + 2.0 * (1 - (1 - color.Components[1]) * color.Alpha));
		}
		/// <summary>
		/// spaceResult is an outside tie-break whose sign is used. This ordering never returns 0:
		/// every tie ends in 1, so the receiver wins ties.
		/// </summary>
		public int CompareTo(Border other, int spaceResult)
		{
			// A null or colourless other, such as Empty, loses before styles are looked at.
			if (other == null || other.color == null)
			{
				return 1;
			}
			if (color == null)
			{
				return -1;
			}
			int result;
			// In the low-rank branch, None loses and Priority 100 wins outright. After that,
			// length decides, then Priority, then spaceResult.
			if (this.StyleRank < 10 && other.StyleRank < 10)
			{
				if (other.style == BorderStyle.None)
				{
					return 1;
				}
				if (this.style == BorderStyle.None)
				{
					return -1;
				}
				if (this.style.Priority == 100)
				{
					return 1;
				}
				if (other.style.Priority == 100)
				{
					return -1;
				}
				result = this.length.CompareTo(other.Length);
				if (result != 0)
				{
					return result;
				}
				result = this.style.Priority.CompareTo(other.style.Priority);
				if (result != 0)
				{
					return result;
				}
				if (spaceResult != 0)
				{
					return spaceResult;
				}
				return 1;
			}
			// In the high-rank branch, NoBorder loses. Then the sign of spaceResult decides, then
			// inner width times Priority, then Priority, then three colour weightings.
			if (this.StyleRank >= 10 && other.StyleRank >= 10)
			{
				if (other.style == BorderStyle.NoBorder)
				{
					return 1;
				}
				if (this.style == BorderStyle.NoBorder)
				{
					return -1;
				}
				// Only the sign is kept: spaceResult -7 gives -1.
				result = spaceResult.CompareTo(0);
				if (result != 0)
				{
					return result;
				}
				double n1 = this.style.ToInnerWidth(this.length) * this.style.Priority;
				result = n1.CompareTo(other.style.ToInnerWidth(other.length) * other.style.Priority);
				if (result != 0)
				{
					return result;
				}
				result = this.style.Priority.CompareTo(other.style.Priority);
				if (result != 0)
				{
					return result;
				}
				// The colour tie-breaks run in the order weights (r=1,b=1), (0,1), (0,0); the last
				// one compares only component 1, scaled by 2.
				double n2 = Border.ComputeWeight(this.color, 1, 1);
				result = n2.CompareTo(Border.ComputeWeight(other.color, 1, 1));
				if (result != 0)
				{
					return result;
				}
				double n3 = Border.ComputeWeight(this.color, 0, 1);
				result = n3.CompareTo(Border.ComputeWeight(other.color, 0, 1));
				if (result != 0)
				{
					return result;
				}
				double n4 = Border.ComputeWeight(this.color, 0, 0);
				result = n4.CompareTo(Border.ComputeWeight(other.color, 0, 0));
				if (result != 0)
				{
					return result;
				}
				if (style.GetLineCount() == 0)
				{
					return 1;
				}
				return 1;
			}
			// Reached when one rank is below 10 and the other is not.
			throw new System.InvalidOperationException("Undefined border.");
		}

		/// <summary>
		/// Length 0, null colour, style None and flag true; Clone returns this for every empty
		/// border.
		/// </summary>
		public static readonly Border Empty = new Border(0.0, null, BorderStyle.None, true);

		/// <summary>
		/// Hidden counts as empty just like None and null.
		/// </summary>
		public static bool IsNullOrEmpty(Border border)
		{
			return border == null || border.style == BorderStyle.None || border.style == BorderStyle.Hidden;
		}

		public bool Equals(Border other)
		{
			if (ReferenceEquals(null, other))
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			// The colour goes through CommonUtilities.Equals instead of a direct call on a
			// possibly null field.
			return other.length == this.length
				   && other.style == this.style
				   && CommonUtilities.Equals<ColorValue>(other.color, this.color)
				   && other.space == this.space;
		}
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
			{
				return false;
			}
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			// A non-Border argument becomes null through "as" and so yields false.
			return Equals(obj as Border);
		}
		/// <summary>
		/// Combines the same four fields that Equals compares, using multiplier 397.
		/// </summary>
		public override int GetHashCode()
		{
			int result = this.length.GetHashCode();
			result = (result * 397) ^ this.style.GetHashCode();
			result = (result * 397) ^ CommonUtilities.GetHashCode(this.color);
			result = (result * 397) ^ this.space.GetHashCode();
			return result;
		}

		/// <summary>
		/// It derives from Border so the builder itself can serve as the lookup key in the set, and
		/// as a nested class it writes the inherited private fields directly.
		/// </summary>
		public class BorderBuilder : Border
		{
			/// <summary>
			/// May be null, in which case Create allocates without interning.
			/// </summary>
			private readonly Set<Border> set;
			/// <summary>
			/// Each priority field holds the priority of the value currently stored; Reset sets
			/// them all to 0.
			/// </summary>
			private int lengthCPriority;
			private int styleCPriority;
			private int colorCPriority;
			private int spaceCPriority;
			private readonly double defLength;
			public BorderBuilder(Set<Border> set, double defLength)
			{
				this.set = set;
				this.defLength = defLength;
				this.Reset();
			}

			/// <summary>
			/// The comparison is &gt;=, so an equal priority overwrites. SetLength(5,5) followed by
			/// SetLength(1,4) keeps 5, while SetLength(1,5) replaces it.
			/// </summary>
			public void SetLength(double length, int priority)
			{
				if (priority >= this.lengthCPriority)
				{
					this.length = length;
					this.lengthCPriority = priority;
				}
			}

			public void SetStyle(BorderStyle style, int priority)
			{
				if (priority >= this.styleCPriority)
				{
					this.style = style;
					this.styleCPriority = priority;
				}
			}

			public void SetColor(ColorValue color, int priority)
			{
				if (priority >= this.colorCPriority)
				{
					this.color = color;
					this.colorCPriority = priority;
				}
			}

			public void SetEnabled(bool space, int priority)
			{
				if (priority >= this.spaceCPriority)
				{
					this.space = space;
					this.spaceCPriority = priority;
				}
			}

			/// <summary>
			/// Returns to the defaults: defLength, style None, an sRGB colour with three zero
			/// components and the flag true.
			/// </summary>
			public void Reset()
			{
				this.length = this.defLength;
				this.lengthCPriority = 0;
				this.style = BorderStyle.None;
				this.styleCPriority = 0;
				this.color = new ColorValue(SRgbColorSpace.Instance, new double[3]);
				this.colorCPriority = 0;
				this.space = true;
				this.spaceCPriority = 0;
			}

			public Border Create()
			{
				// Normalization: None or Hidden forces length 0, and a visible style with length 0
				// becomes None; for example, Solid with length 0 becomes None.
				if (this.style == BorderStyle.None || this.style == BorderStyle.Hidden)
				{
					this.length = 0;
				}
				else if (this.length == 0)
				{
					this.style = BorderStyle.None;
				}
				Border current;
				if (this.set != null)
				{
					// Looks up the builder's current values. An existing entry is shared and its
					// count rises; a new combination is copied into a fresh Border inserted with
					// count 1.
					int key = this.set.GetHashCode(this);
					int index = this.set.FindEntry(this, key);
					if (index == -1)
					{
						current = new Border(this.length, this.color, this.style, this.space);
						this.set.Insert(key, current, 1);
					}
					else
					{
						current = this.set.Entries[index].Key;
						this.set.Entries[index].value++;
					}
				}
				else
				{
					// With no set, each call allocates a new Border.
					current = new Border(this.length, this.color, this.style, this.space);
				}
				// The reset after building lets the same builder serve the next element, because
				// all priorities drop back to 0.
				Reset();
				return current;
			}
		}

		public class BorderReader
		{
			/// <summary>
			/// Both fields are set in Read and cleared before it returns; the parse helpers read
			/// them in between.
			/// </summary>
			private IXmlNode el;
			private FormattingNode context;
			/// <summary>
			/// These are the fixed lengths ParseD assigns for attribute types 3, 2 and 1
			/// respectively.
			/// </summary>
			public double ThickLength = 10;
			public double MediumLength = 5;
			public double ThinLength = 1;
			public BorderReader(SideSet<BorderBuilder> builders)
			{
				Builders = builders;
			}

			public SideSet<Border.BorderBuilder> Builders { get; private set; }

			/// <summary>
			/// Returns the shared empty borders only when the element is missing, has no attributes
			/// or has bit 2 of Depth clear, and present is false. Otherwise it goes on, and with no
			/// attributes the four sides come straight from the builder defaults.
			/// </summary>
			public SideMap<Border> Read(IXmlNode element, FormattingNode ctx, bool present)
			{
				if (element == null || element.Attributes == null || (element.Depth & 2) == 0)
				{
					if (!present)
					{
						return BoxProperties.EmptyBorders;
					}
				}
				this.el = element;
				this.context = ctx;
				if (element != null && element.Attributes != null)
				{
					// Each attribute is routed by its definition hash to a parser with a target
					// side and priority. Several attributes may hit one side, and the builders'
					// priority rule chooses among them; at equal priority the later attribute
					// wins.
					foreach (KeyValuePair<AttributeDefinition, IAttributeValue> item in element.Attributes)
					{
						switch (item.Key.Hash)
						{
							// The target side comes from ctx.Edges, so which builder receives the
							// Over, Under, Begin and End cases depends on the context.
							case 580:
								this.ParseD(item, ctx.Edges.Left, 5);
								break;
							case 578:
								this.ParseC(item, ctx.Edges.Left, 5);
								break;
							case 579:
								this.ParseS(item, ctx.Edges.Left, 5);
								break;
							case 576:
								this.ParseAll(item, ctx.Edges.Left, 5);
								break;
							case 560:
								this.ParseD(item, ctx.Edges.Bottom, 5);
								break;
							case 558:
								this.ParseC(item, ctx.Edges.Bottom, 5);
								break;
							case 559:
								this.ParseS(item, ctx.Edges.Bottom, 5);
								break;
							case 556:
								this.ParseAll(item, ctx.Edges.Bottom, 5);
								break;
							case 593:
								this.ParseD(item, ctx.Edges.Right, 5);
								break;
							case 591:
								this.ParseC(item, ctx.Edges.Right, 5);
								break;
							case 592:
								this.ParseS(item, ctx.Edges.Right, 5);
								break;
							case 589:
								this.ParseAll(item, ctx.Edges.Right, 5);
								break;
							case 616:
								this.ParseD(item, ctx.Edges.Top, 5);
								break;
							case 614:
								this.ParseC(item, ctx.Edges.Top, 5);
								break;
							case 615:
								this.ParseS(item, ctx.Edges.Top, 5);
								break;
							case 612:
								this.ParseAll(item, ctx.Edges.Top, 5);
								break;
							case 552:
								this.ParseD(item, ctx.Edges.Over, 4);
								break;
							case 554:
								this.ParseD(item, ctx.Edges.Over, 6);
								break;
							case 553:
								this.ParseSpace(item, ctx.Edges.Over, 6);
								break;
							case 549:
								this.ParseC(item, ctx.Edges.Over, 4);
								break;
							case 551:
								this.ParseS(item, ctx.Edges.Over, 4);
								break;
							case 548:
								this.ParseAll(item, ctx.Edges.Over, 5);
								break;
							case 545:
								this.ParseD(item, ctx.Edges.Under, 4);
								break;
							case 547:
								this.ParseD(item, ctx.Edges.Under, 6);
								break;
							case 546:
								this.ParseSpace(item, ctx.Edges.Under, 6);
								break;
							case 542:
								this.ParseC(item, ctx.Edges.Under, 4);
								break;
							case 544:
								this.ParseS(item, ctx.Edges.Under, 4);
								break;
							case 541:
								this.ParseAll(item, ctx.Edges.Under, 4);
								break;
							case 607:
								this.ParseD(item, ctx.Edges.Begin, 4);
								break;
							case 609:
								this.ParseD(item, ctx.Edges.Begin, 6);
								break;
							case 608:
								this.ParseSpace(item, ctx.Edges.Begin, 6);
								break;
							case 604:
								this.ParseC(item, ctx.Edges.Begin, 4);
								break;
							case 606:
								this.ParseS(item, ctx.Edges.Begin, 4);
								break;
							case 603:
								this.ParseAll(item, ctx.Edges.Begin, 4);
								break;
							case 570:
								this.ParseD(item, ctx.Edges.End, 4);
								break;
							case 572:
								this.ParseD(item, ctx.Edges.End, 6);
								break;
							case 571:
								this.ParseSpace(item, ctx.Edges.End, 6);
								break;
							case 567:
								this.ParseC(item, ctx.Edges.End, 4);
								break;
							case 569:
								this.ParseS(item, ctx.Edges.End, 4);
								break;
							case 566:
								this.ParseAll(item, ctx.Edges.End, 4);
								break;
							// These four cases are shorthands that spread one value list over all
							// four sides.
							case 617:
								this.ParseD(item, 2);
								break;
							case 610:
								this.ParseS(item, 2);
								break;
							case 565:
								this.ParseC(item, 2);
								break;
							case 540:
								this.ParseAll(item, 1);
								break;
							default:
								break;
						}
					}
				}
				this.el = null;
				this.context = null;
				// Create also resets each builder, leaving them clean for the next Read.
				return new SideSet<Border>(Builders[Side.Left].Create(),
										Builders[Side.Bottom].Create(),
										Builders[Side.Right].Create(),
										Builders[Side.Top].Create());
			}
			/// <summary>
			/// Keyword types map to the reader's fixed lengths; type -1 is resolved through the
			/// context.
			/// </summary>
			private void ParseD(KeyValuePair<AttributeDefinition, IAttributeValue> pair, Side axis, int priority)
			{
				var attribute = pair.Key.GetAttribute(this.el, pair.Value);
				if (attribute == null)
				{
					return;
				}
				switch (attribute.Type)
				{
					case 3:
						Builders[axis].SetLength(this.ThickLength, priority);
						return;
					case 2:
						Builders[axis].SetLength(this.MediumLength, priority);
						return;
					case 1:
						Builders[axis].SetLength(this.ThinLength, priority);
						return;
					case -1:
						{
							var c = ((LengthAttribute)attribute).GetLength(AttributeKind.Percent, context, 768 | (int)axis);
							// Zero and positive resolved lengths are accepted.
							if (c >= 0)
							{
								Builders[axis].SetLength(c, priority);
								return;
							}
							else if (attribute is NumberAttribute && ((NumberAttribute)attribute).Number == 0)
							{
								Builders[axis].SetLength(0, priority);
								return;
							}
							break;
						}
					default:
						break;
				}
				// Reached for unrecognized types and for lengths that could not be resolved.
				context.ValidateAttribute(attribute, pair.Key, this.el);
			}
			private void ParseSpace(KeyValuePair<AttributeDefinition, IAttributeValue> pair, Side axis, int priority)
			{
				var attribute = pair.Key.GetAttribute(this.el, pair.Value);
				if (attribute != null)
				{
					switch (attribute.Type)
					{
						// Type 1 turns the flag on and type 2 turns it off; any other type goes to
						// validation.
						case 1:
							Builders[axis].SetEnabled(true, priority);
							return;
						case 2:
							Builders[axis].SetEnabled(false, priority);
							return;
						default:
							break;
					}
					context.ValidateAttribute(attribute, pair.Key, el);
				}
			}
			private void ParseC(KeyValuePair<AttributeDefinition, IAttributeValue> pair, Side axis, int priority)
			{
				var attribute = pair.Key.GetAttribute(this.el, pair.Value);
				if (attribute != null)
				{
					switch (attribute.Type)
					{
						// Only type -4 is accepted, and its colour is taken from the
						// ColorAttribute.
						case -4:
							Builders[axis].SetColor(((ColorAttribute)attribute).Color, priority);
							return;
						default:
							break;
					}
					context.ValidateAttribute(attribute, pair.Key, el);
				}
			}
			private void ParseS(KeyValuePair<AttributeDefinition, IAttributeValue> pair, Side axis, int priority)
			{
				var attribute = pair.Key.GetAttribute(this.el, pair.Value);
				if (attribute != null)
				{
					switch (attribute.Type)
					{
						// These types return without changing the style and without validation.
						case 4:
						case 5:
						case 6:
							return;
						case 7:
							Builders[axis].SetStyle(BorderStyle.Dashed, priority);
							return;
						case 3:
							Builders[axis].SetStyle(BorderStyle.Dotted, priority);
							return;
						case 9:
							Builders[axis].SetStyle(BorderStyle.Double, priority);
							return;
						case 10:
							Builders[axis].SetStyle(BorderStyle.Groove, priority);
							return;
						case 2:
							Builders[axis].SetStyle(BorderStyle.Hidden, priority);
							return;
						case 12:
							Builders[axis].SetStyle(BorderStyle.Inset, priority);
							return;
						case 1:
							Builders[axis].SetStyle(BorderStyle.None, priority);
							return;
						case 13:
							Builders[axis].SetStyle(BorderStyle.Outset, priority);
							return;
						case 11:
							Builders[axis].SetStyle(BorderStyle.Ridge, priority);
							return;
						case 8:
							Builders[axis].SetStyle(BorderStyle.Solid, priority);
							return;
						default:
							break;
					}
					context.ValidateAttribute(attribute, pair.Key, el);
				}
			}
			/// <summary>
			/// The list children are taken as length, style and colour in that order, each applied
			/// to this side at the same priority.
			/// </summary>
			private void ParseAll(KeyValuePair<AttributeDefinition, IAttributeValue> pair, Side axis, int priority)
			{
				var attribute = pair.Key.GetAttribute(el, pair.Value);
				if (attribute != null)
				{
					switch (attribute.Type)
					{
						case -6:
							var info = (ListAttribute)attribute;
							ParseD(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, info.Children[0]), axis, priority);
							ParseS(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, info.Children[1]), axis, priority);
							ParseC(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, info.Children[2]), axis, priority);
							return;
						default:
							break;
					}
					context.ValidateAttribute(attribute, pair.Key, el);
				}
			}
			/// <summary>
			/// One to four values are spread over the sides. With n=2, Top gets child 0, Right
			/// child 1, Bottom child 0 (n&gt;2 fails) and Left child 1; with n=3, Bottom gets child
			/// 2 and Left child 1; with n=1, every side gets child 0.
			/// </summary>
			private void ParseD(KeyValuePair<AttributeDefinition, IAttributeValue> pair, int priority)
			{
				var attribute = pair.Key.GetAttribute(el, pair.Value);
				if (attribute != null)
				{
					switch (attribute.Type)
					{
						case -6:
							var info = (ListAttribute)attribute;
							int n = 0;
							while (n < 4 && info.Children[n] != null) { n++; }
							ParseD(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, info.Children[0]), context.Edges.Top, priority);
							ParseD(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, info.Children[n > 1 ? 1 : 0]), context.Edges.Right, priority);
							ParseD(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, info.Children[n > 2 ? 2 : 0]), context.Edges.Bottom, priority);
							ParseD(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, info.Children[n > 3 ? 3 : n > 1 ? 1 : 0]), context.Edges.Left, priority);
							return;
						default:
							break;
					}
					context.ValidateAttribute(attribute, pair.Key, el);
				}
			}
			private void ParseC(KeyValuePair<AttributeDefinition, IAttributeValue> pair, int priority)
			{
				var attribute = pair.Key.GetAttribute(el, pair.Value);
				if (attribute != null)
				{
					int t;
					switch (attribute.Type)
					{
						case -6:
							var info = (ListAttribute)attribute;
							t = 0;
							// Same one-to-four spreading of values as in the length shorthand,
							// here applied to colours.
							while (t < 4 && info.Children[t] != null) { t++; }
							ParseC(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, info.Children[0]), context.Edges.Top, priority);
							ParseC(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, info.Children[t > 1 ? 1 : 0]), context.Edges.Right, priority);
							ParseC(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, info.Children[t > 2 ? 2 : 0]), context.Edges.Bottom, priority);
							ParseC(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, info.Children[t > 3 ? 3 : t > 1 ? 1 : 0]), context.Edges.Left, priority);
							return;
						default:
							break;
					}
					context.ValidateAttribute(attribute, pair.Key, el);
				}
			}
			private void ParseS(KeyValuePair<AttributeDefinition, IAttributeValue> pair, int priority)
			{
				var attribute = pair.Key.GetAttribute(el, pair.Value);
				if (attribute != null)
				{
					int size;
					switch (attribute.Type)
					{
						case -6:
							var info = (ListAttribute)attribute;
							size = 0;
							// Same one-to-four spreading of values, here applied to styles.
							while (size < 4 && info.Children[size] != null) { size++; }
							ParseS(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, info.Children[0]), context.Edges.Top, priority);
							ParseS(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, info.Children[size > 1 ? 1 : 0]), context.Edges.Right, priority);
							ParseS(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, info.Children[size > 2 ? 2 : 0]), context.Edges.Bottom, priority);
							ParseS(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, info.Children[size > 3 ? 3 : size > 1 ? 1 : 0]), context.Edges.Left, priority);
							return;
						default:
							break;
					}
					context.ValidateAttribute(attribute, pair.Key, el);
				}
			}
			private void ParseAll(KeyValuePair<AttributeDefinition, IAttributeValue> pair, int priority)
			{
				var attribute = pair.Key.GetAttribute(el, pair.Value);
				if (attribute != null)
				{
					switch (attribute.Type)
					{
						case -6:
							// The whole list is passed to the per-side ParseAll for each clockwise
							// side, so every side gets the same length, style and colour, with the
							// attribute parsed again each time.
							foreach (Side i in DockingHelper.ClockwiseSides)
							{
								ParseAll(pair, i, priority);
							}
							return;
						default:
							break;
					}
					context.ValidateAttribute(attribute, pair.Key, el);
				}
			}
		}
	}
}
