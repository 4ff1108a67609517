/*
 * Turns the XML attributes of a formatting node into per-side margin lengths and border values.
 * MarginParser and BorderParser walk the node's attributes and switch on each attribute's hash.
 * The matching Apply method resolves the value and writes it, with a priority, into that side's
 * builder. After the loop, Create is called on each builder: for margins it yields a
 * StackableLength or a FixedLength, and for borders it yields a Border2 that may be shared through
 * a counting set. Every builder resets inside Create, so the same builders are reused for the next
 * node.
 */
using System;
using System.Collections.Generic;

using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Formatting.Layout.Nodes;

namespace Dalronia.Formatting {
	// margin
	internal abstract class LengthValue : ICloneable<LengthValue>, ICloneable {
		/// <summary>
		/// Collects one side's margin settings from several attributes. It keeps two channels: a
		/// plain value guarded by valuePriority, and writes into the shared scalar builder, which
		/// raise dataPriority to the highest priority seen. Create compares the two channels.
		/// </summary>
		public class LengthBuilder {
			private double fixedValue;
			private readonly FuzzyValue.Scalar.ScalarBuilder scalar;
			public LengthBuilder(FuzzyValue.Scalar.ScalarBuilder scalar) {
				this.scalar = scalar;
			}
			/// <summary>
			/// The comparison is &gt;=, so an equal priority replaces the earlier value.
			/// SetValue(10,5) then SetValue(20,5) keeps 20, and a later SetValue(30,4) is ignored.
			/// </summary>
			public void SetValue(double value, int priority) {
				if (priority >= valuePriority) {
					this.valuePriority = priority;
					this.fixedValue = value; 
				}
			}
			/// <summary>
			/// While true, SetFixed leaves the scalar's inverted flag as it is, so a flag raised by
			/// SetAuto or SetFlag is kept.
			/// </summary>
			public bool isLocked;
			/// <summary>
			/// Clears the inverted flag unless isLocked is set, writes the value through Data.Set
			/// with all three flags raised, and sets the data's integer to 1.
			/// </summary>
			public void SetFixed(double value, int priority) {
				this.dataPriority = Math.Max(this.dataPriority, priority);
				if (!isLocked) {;
					scalar.SetInverted(false, priority);
				}
				scalar.Data.Set(value, true, true, true, priority);
				scalar.Data.SetPriority(1, priority);
			}
			/// <summary>
			/// Both fields start at zero and are zeroed again by Create. dataPriority only grows
			/// between resets, through Math.Max.
			/// </summary>
			private int dataPriority, valuePriority;
			/// <summary>
			/// Auto stores a zero length with the inverted flag raised, and passes
			/// FuzzyValue.EmptyData.Priority where SetFixed passes 1.
			/// </summary>
			public void SetAuto(int priority) {
				this.dataPriority = Math.Max(this.dataPriority, priority);
				scalar.SetInverted(true, priority);
				scalar.Data.Set(0, true, true, true, priority);
				scalar.Data.SetPriority(FuzzyValue.EmptyData.Priority, priority);
			}
			/// <summary>
			/// Same data write as SetFixed, but it leaves the inverted flag alone and sets the
			/// data's integer to 0.
			/// </summary>
			public void SetExact(double value, int priority) {
				this.dataPriority = Math.Max(this.dataPriority, priority);
				scalar.Data.Set(value, true, true, true, priority);
				scalar.Data.SetPriority(0, priority);
			}
			/// <summary>
			/// Writes only the minimum part of the scalar data through SetMin, and sets the data's
			/// integer to 0.
			/// </summary>
			public void SetWeighted(double value, int priority) {
				this.dataPriority = Math.Max(this.dataPriority, priority);
				scalar.Data.SetMin(value, priority);
				scalar.Data.SetPriority(0, priority);
			}
			/// <summary>
			/// Writes only the middle part of the scalar data through SetMid, and sets the data's
			/// integer to 0.
			/// </summary>
			public void SetProportional(double value, int priority) {
				this.dataPriority = Math.Max(this.dataPriority, priority);
				scalar.Data.SetMid(value, priority);
				scalar.Data.SetPriority(0, priority);
			}
			/// <summary>
			/// Writes only the maximum part of the scalar data through SetMax, and sets the data's
			/// integer to 0.
			/// </summary>
			public void SetRelative(double value, int priority) {
				this.dataPriority = Math.Max(this.dataPriority, priority);
				scalar.Data.SetMax(value, priority);
				scalar.Data.SetPriority(0, priority);
			}
			/// <summary>
			/// Changes only the data's integer. ApplyInteger passes int.MaxValue when the attribute
			/// has type 1.
			/// </summary>
			public void SetInteger(int value, int priority) {
				this.dataPriority = Math.Max(this.dataPriority, priority);
				scalar.Data.SetPriority(value, priority);
			}
			/// <summary>
			/// Sets or clears the scalar's inverted flag at the given priority. OnAttach is its
			/// caller.
			/// </summary>
			public void SetFlag(bool value, int priority) {
				this.dataPriority = Math.Max(this.dataPriority, priority);
				this.scalar.SetInverted(value, priority);
			}
			/// <summary>
			/// Stackable sides always get the whole scalar. Otherwise the plain value wins only if
			/// valuePriority is above dataPriority and is either above 1 or paired with a non-zero
			/// value. For example, SetValue(12,5) with SetExact(3,3) gives FixedLength(12) with
			/// isStar set, while SetValue(0,1) alone falls through to the scalar.
			/// </summary>
			public LengthValue Create(bool stackable) {
				LengthValue result;
				if (stackable) {
					result = new StackableLength(this.scalar.Create());
				} else if (this.valuePriority > this.dataPriority && (this.valuePriority > 1 || this.fixedValue != 0.0)) {
					result = new FixedLength(this.fixedValue, true, false);
				} else {
					FuzzyValue.Scalar info = this.scalar.Create();
					// The length is read from the scalar data with 0.0 as the argument. isAuto
					// follows the scalar's IsEmpty, so an untouched builder gives an auto length.
					result = new FixedLength(info.Data.GetLength(0.0), false, info.IsEmpty);
				}
				// The reset runs on every branch, including the stackable one, so nothing set for
				// this node carries into the next use of the builder.
				this.fixedValue = 0.0;
				this.valuePriority = 0;
				this.dataPriority = 0;
				this.scalar.Reset();
				return result;
			}
		}
		public abstract LengthValue Clone();
		/// <summary>
		/// Only StackableLength supports this property. On FixedLength both accessors throw.
		/// </summary>
		public abstract FuzzyValue Content { get; set; }
		object ICloneable.Clone() {
			return this.Clone();
		}
		protected LengthValue() {
		}
		/// <summary>
		/// Owns four LengthBuilders indexed by side. They stay alive across Parse calls and are
		/// drained by each call.
		/// </summary>
		public class MarginParser {
			private readonly SideSet<LengthBuilder> builders;
			private FormattingNode formattingNode;
			private IXmlNode node;
			public MarginParser(SideSet<LengthBuilder> builders) {
				this.builders = builders;
			}
			public SideSet<LengthBuilder> Builders { get { return this.builders; } }
			/// <summary>
			/// Over and Under are built with overUnderStackable, and Begin and End with
			/// beginEndStackable. Parse reads attributes only when node has an attribute collection
			/// and bit 0x08 of Depth is set.
			/// </summary>
			public SideSet<LengthValue> Parse(IXmlNode node, FormattingNode formattingNode, WritingOrientation orientation, bool overUnderStackable, bool beginEndStackable, bool create) {
				if (node == null || node.Attributes == null || (node.Depth & 0x08) == 0) {
					// With create false, fresh defaults are returned and the builders are not
					// touched. With create true, the builders are drained anyway, so values a
					// caller put in through Builders still come out.
					if (!create) {
						return CreateDefault(overUnderStackable, orientation, beginEndStackable);
					}
					return SideSet<LengthValue>.FromPairs(orientation, this.builders[orientation.Over].Create(overUnderStackable), this.builders[orientation.Under].Create(overUnderStackable),
							this.builders[orientation.Begin].Create(beginEndStackable), this.builders[orientation.End].Create(beginEndStackable));
				}
				// The Apply methods read these fields instead of taking parameters, so they must
				// be set before the loop.
				this.node = node;
				this.formattingNode = formattingNode;
				// Attributes with hashes not listed here are skipped. The last argument of each
				// call is the priority handed to the builder, which decides which attribute wins
				// when several address the same side.
				foreach (var item in (IEnumerable<KeyValuePair<AttributeDefinition, IAttributeValue>>)(node.Attributes)) {
					switch (item.Key.Hash) {
						case 1425:
							ApplyEdge(item, orientation.Bottom, orientation, 0);
							break;
						case 1426:
							ApplyEdge(item, orientation.Top, orientation, 0);
							break;
						case 1822:
							ApplyValue(item, formattingNode.Edges.End, beginEndStackable, 5);
							break;
						case 4997:
							ApplyExact(item, orientation.Over, beginEndStackable, 3);
							break;
						case 5000:
							ApplyWeighted(item, orientation.Over, beginEndStackable, 4);
							break;
						case 5001:
							ApplyProportional(item, orientation.Over, beginEndStackable, 4);
							break;
						case 4999:
							ApplyRelative(item, orientation.Over, beginEndStackable, 4);
							break;
						case 5002:
							ApplyInteger(item, orientation.Over, beginEndStackable, 4);
							break;
						case 4998:
							OnAttach(item, orientation.Over, beginEndStackable, 4);
							break;
						case 4991:
							ApplyExact(item, orientation.Under, beginEndStackable, 3);
							break;
						case 4994:
							ApplyWeighted(item, orientation.Under, beginEndStackable, 4);
							break;
						case 4995:
							ApplyProportional(item, orientation.Under, beginEndStackable, 4);
							break;
						case 4993:
							ApplyRelative(item, orientation.Under, beginEndStackable, 4);
							break;
						case 4996:
							ApplyInteger(item, orientation.Under, beginEndStackable, 4);
							break;
						case 4992:
							OnAttach(item, orientation.Under, beginEndStackable, 4);
							break;
						case 5010:
							ApplyExact(item, orientation.Begin, overUnderStackable, 3);
							break;
						case 5013:
							ApplyWeighted(item, orientation.Begin, overUnderStackable, 4);
							break;
						case 5014:
							ApplyProportional(item, orientation.Begin, overUnderStackable, 4);
							break;
						case 5012:
							ApplyRelative(item, orientation.Begin, overUnderStackable, 4);
							break;
						case 5015:
							ApplyInteger(item, orientation.Begin, overUnderStackable, 4);
							break;
						case 5011:
							OnAttach(item, orientation.Begin, overUnderStackable, 4);
							break;
						case 5003:
							ApplyExact(item, orientation.End, overUnderStackable, 3);
							break;
						case 5006:
							ApplyWeighted(item, orientation.End, overUnderStackable, 4);
							break;
						case 5007:
							ApplyProportional(item, orientation.End, overUnderStackable, 4);
							break;
						case 5005:
							ApplyRelative(item, orientation.End, overUnderStackable, 4);
							break;
						case 5008:
							ApplyInteger(item, orientation.End, overUnderStackable, 4);
							break;
						case 5004:
							OnAttach(item, orientation.End, overUnderStackable, 4);
							break;
						case 3248:
							ApplyEdge(item, orientation.Top, orientation, 6);
							break;
						case 3247:
							ApplyEdge(item, orientation.Right, orientation, 6);
							break;
						case 3244:
							ApplyEdge(item, orientation.Bottom, orientation, 6);
							break;
						case 3246:
							ApplyEdge(item, orientation.Left, orientation, 6);
							break;
						case 3243:
							ApplyShorthand(item, orientation, 2);
							break;
						case 5101:
							ApplyValue(item, formattingNode.Edges.Begin, beginEndStackable, 5);
							break;
					}
				}
				// Cleared so the parser keeps no reference to the node after Parse returns.
				this.node = null;
				this.formattingNode = null;
				return SideSet<LengthValue>.FromPairs(orientation, this.builders[orientation.Over].Create(overUnderStackable), this.builders[orientation.Under].Create(overUnderStackable),
						this.builders[orientation.Begin].Create(beginEndStackable), this.builders[orientation.End].Create(beginEndStackable));
			}
			/// <summary>
			/// When ignore is set, the attribute is passed to ResetAttribute and the side is left
			/// unchanged. A length goes to SetValue. A number attribute equal to zero is also
			/// accepted as 0 when GetLength returns NaN. Any other value goes to ValidateAttribute.
			/// </summary>
			private void ApplyValue(KeyValuePair<AttributeDefinition, IAttributeValue> pair, Side side, bool ignore, int priority) {
				IAttributeValue attr = pair.Key.GetAttribute(this.node, pair.Value);
				if (attr != null) {
					if (ignore) {
						this.formattingNode.ResetAttribute(attr, pair.Key, this.node);
						return;
					}
					if (attr.Type == -1) {
						double length = ((LengthAttribute)attr).GetLength(AttributeKind.Percent, this.formattingNode, 1024 | (int)side);
						if (!double.IsNaN(length)) {
							this.builders[side].SetValue(length, priority);
							return;
						}
						if (attr is NumberAttribute && ((NumberAttribute)attr).Number == 0.0) {
							this.builders[side].SetValue(0.0, priority);
							return;
						}
					}
					this.formattingNode.ValidateAttribute(attr, pair.Key, this.node);
				}
			}
			/// <summary>
			/// Counts the leading non-null children, up to four, and spreads them over the sides.
			/// With three children, for example, top gets child 0, right and left get child 1, and
			/// bottom gets child 2. One child sets all four sides, and two children pair top with
			/// bottom and right with left.
			/// </summary>
			private void ApplyShorthand(KeyValuePair<AttributeDefinition, IAttributeValue> pair, WritingOrientation orientation, int priority) {
				IAttributeValue attr = pair.Key.GetAttribute(this.node, pair.Value);
				if (attr != null) {
					if (attr.Type == -6) {
						ListAttribute list = (ListAttribute)attr;
						int count = 0;
						for (; count < 4 && list.Children[count] != null; count++) {
						}
						this.ApplyEdge(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, list.Children[0]), orientation.Top, orientation, priority);
						this.ApplyEdge(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, list.Children[count > 1 ? 1 : 0]), orientation.Right, orientation, priority);
						this.ApplyEdge(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, list.Children[count > 2 ? 2 : 0]), orientation.Bottom, orientation, priority);
						this.ApplyEdge(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, list.Children[count > 3 ? 3 : (count > 1 ? 1 : 0)]), orientation.Left, orientation, priority);
						return;
					}
					this.formattingNode.ValidateAttribute(attr, pair.Key, this.node);
				}
			}
			/// <summary>
			/// Type 1 makes the side auto through SetAuto. A resolvable length, or a number equal
			/// to zero, goes to SetFixed. Anything else is passed to ValidateAttribute.
			/// </summary>
			public void ApplyEdge(KeyValuePair<AttributeDefinition, IAttributeValue> pair, Side side, WritingOrientation orientation, int priority) {
				IAttributeValue attr = pair.Key.GetAttribute(this.node, pair.Value);
				if (attr != null) {
					switch (attr.Type) {
						case 1:
							this.builders[side].SetAuto(priority);
							return;
						case -1:
							double length = ((LengthAttribute)attr).GetLength(AttributeKind.Percent, this.formattingNode, 256 | (int)side);
							if (!double.IsNaN(length)) {
								this.builders[side].SetFixed(length, priority);
								return;
							}
							if (attr is NumberAttribute && ((NumberAttribute)attr).Number == 0.0) {
								this.builders[side].SetFixed(0.0, priority);
								return;
							}
							break;
					}
					this.formattingNode.ValidateAttribute(attr, pair.Key, this.node);
				}
			}
			/// <summary>
			/// Like ApplyValue, but with 1280 in the flags passed to GetLength and no zero-number
			/// fallback. A NaN length goes to ValidateAttribute.
			/// </summary>
			private void ApplyExact(KeyValuePair<AttributeDefinition, IAttributeValue> pair, Side side, bool ignore, int priority) {
				IAttributeValue attr = pair.Key.GetAttribute(this.node, pair.Value);
				if (attr != null) {
					if (ignore) {
						this.formattingNode.ResetAttribute(attr, pair.Key, this.node);
						return;
					}
					if (attr.Type == -1) {
						double length = ((LengthAttribute)attr).GetLength(AttributeKind.Percent, this.formattingNode, 1280 | (int)side);
						if (!double.IsNaN(length)) {
							this.builders[side].SetExact(length, priority);
							return;
						}
					}
					this.formattingNode.ValidateAttribute(attr, pair.Key, this.node);
				}
			}
			/// <summary>
			/// Same resolution as ApplyExact, but the length only sets the side's minimum.
			/// </summary>
			private void ApplyWeighted(KeyValuePair<AttributeDefinition, IAttributeValue> pair, Side side, bool ignore, int priority) {
				IAttributeValue attr = pair.Key.GetAttribute(this.node, pair.Value);
				if (attr != null) {
					if (ignore) {
						this.formattingNode.ResetAttribute(attr, pair.Key, this.node);
						return;
					}
					if (attr.Type == -1) {
						double length = ((LengthAttribute)attr).GetLength(AttributeKind.Percent, this.formattingNode, 1280 | (int)side);
						if (!double.IsNaN(length)) {
							this.builders[side].SetWeighted(length, priority);
							return;
						}
					}
					this.formattingNode.ValidateAttribute(attr, pair.Key, this.node);
				}
			}
			/// <summary>
			/// Same resolution as ApplyExact, but the length only sets the side's middle value.
			/// </summary>
			private void ApplyProportional(KeyValuePair<AttributeDefinition, IAttributeValue> pair, Side side, bool ignore, int priority) {
				IAttributeValue attr = pair.Key.GetAttribute(this.node, pair.Value);
				if (attr != null) {
					if (ignore) {
						this.formattingNode.ResetAttribute(attr, pair.Key, this.node);
						return;
					}
					if (attr.Type == -1) {
						double length = ((LengthAttribute)attr).GetLength(AttributeKind.Percent, this.formattingNode, 1280 | (int)side);
						if (!double.IsNaN(length)) {
							this.builders[side].SetProportional(length, priority);
							return;
						}
					}
					this.formattingNode.ValidateAttribute(attr, pair.Key, this.node);
				}
			}
			/// <summary>
			/// Same resolution as ApplyExact, but the length only sets the side's maximum.
			/// </summary>
			private void ApplyRelative(KeyValuePair<AttributeDefinition, IAttributeValue> pair, Side side, bool ignore, int priority) {
				IAttributeValue attr = pair.Key.GetAttribute(this.node, pair.Value);
				if (attr != null) {
					if (ignore) {
						this.formattingNode.ResetAttribute(attr, pair.Key, this.node);
						return;
					}
					if (attr.Type == -1) {
						double length = ((LengthAttribute)attr).GetLength(AttributeKind.Percent, this.formattingNode, 1280 | (int)side);
						if (!double.IsNaN(length)) {
							this.builders[side].SetRelative(length, priority);
							return;
						}
					}
					this.formattingNode.ValidateAttribute(attr, pair.Key, this.node);
				}
			}
			/// <summary>
			/// An integer attribute (type -3) passes its value. Type 1 passes int.MaxValue. Other
			/// types go to ValidateAttribute.
			/// </summary>
			private void ApplyInteger(KeyValuePair<AttributeDefinition, IAttributeValue> pair, Side side, bool ignore, int priority) {
				IAttributeValue attr = pair.Key.GetAttribute(this.node, pair.Value);
				if (attr != null) {
					if (ignore) {
						this.formattingNode.ResetAttribute(attr, pair.Key, this.node);
						return;
					}
					switch (attr.Type) {
						case -3:
							this.builders[side].SetInteger(((IntegerAttribute)attr).Value, priority);
							return;
						case 1:
							this.builders[side].SetInteger(int.MaxValue, priority);
							return;
					}
					this.formattingNode.ValidateAttribute(attr, pair.Key, this.node);
				}
			}
			/// <summary>
			/// Type 1 raises the side's inverted flag and type 2 clears it. Other types go to
			/// ValidateAttribute.
			/// </summary>
			private void OnAttach(KeyValuePair<AttributeDefinition, IAttributeValue> pair, Side side, bool ignore, int priority) {
				IAttributeValue attr = pair.Key.GetAttribute(this.node, pair.Value);
				if (attr != null) {
					if (ignore) {
						this.formattingNode.ResetAttribute(attr, pair.Key, this.node);
						return;
					}
					switch (attr.Type) {
						case 1:
							this.builders[side].SetFlag(true, priority);
							return;
						case 2:
							this.builders[side].SetFlag(false, priority);
							return;
					}
					this.formattingNode.ValidateAttribute(attr, pair.Key, this.node);
				}
			}
			/// <summary>
			/// Builds empty lengths without touching the builders. Stackable sides wrap
			/// FuzzyValue.Empty, and the others are zero FixedLengths marked auto.
			/// </summary>
			public SideSet<LengthValue> CreateDefault(bool overUnderStackable, WritingOrientation orientation, bool beginEndStackable) {
				LengthValue over, under, begin, end;
				if (overUnderStackable) {
					over = new StackableLength(FuzzyValue.Empty);
					under = new StackableLength(FuzzyValue.Empty);
				} else {
					over = new FixedLength(0.0, false, true);
					under = new FixedLength(0.0, false, true);
				}
				if (beginEndStackable) {
					begin = new StackableLength(FuzzyValue.Empty);
					end = new StackableLength(FuzzyValue.Empty);
				} else {
					begin = new FixedLength(0.0, false, true);
					end = new FixedLength(0.0, false, true);
				}
				return SideSet<LengthValue>.FromPairs(orientation, over, under, begin, end);
			}
		}
	}
	/// <summary>
	/// Margin side whose value is a whole FuzzyValue instead of a single number. Content can be
	/// replaced after construction.
	/// </summary>
	internal sealed class StackableLength : LengthValue {
		public StackableLength(FuzzyValue content) {
			this.content = content;
		}
		private FuzzyValue content;
		public override FuzzyValue Content {
			get { return this.content; }
			set { this.content = value; }
		}
		public override LengthValue Clone() {
			// Clones the content as well, so the copy and the original hold separate FuzzyValue
			// objects from that point on.
			return new StackableLength(this.content.Clone());
		}
	}
	internal sealed class FixedLength : LengthValue {
		public FixedLength(double length, bool isStar, bool isAuto) {
			this.isStar = isStar;
			this.isAuto = isAuto;
			this.length = length;
		}
		/// <summary>
		/// The three-argument constructor leaves isMeasured at its initial true. Only this overload
		/// can set it to false.
		/// </summary>
		public FixedLength(double length, bool isStar, bool isAuto, bool isMeasured) {
			this.isStar = isStar;
			this.isAuto = isAuto;
			this.length = length;
			this.isMeasured = isMeasured;
		}

		private double length;
		public double Length {
			get { return this.length; }
			set { this.length = value; }
		}
		private bool isStar;
		private bool isAuto;
		public bool IsAuto { get { return this.isAuto; } }
		private bool isMeasured = true;
		public bool IsMeasured {
			get { return this.isMeasured; }
		}
		public bool IsStar {
			get { return this.isStar; }
		}
		/// <summary>
		/// Auto is checked before star. The length goes through CommonUtilities.FormatDouble with 2
		/// as its second argument, followed by "pt*" for star lengths or "pt" otherwise.
		/// </summary>
		public override string ToString() {
			if (this.IsAuto) return "auto";
			if (this.isStar) return CommonUtilities.FormatDouble(this.length, 2) + "pt*"; else return CommonUtilities.FormatDouble(this.length, 2) + "pt";
		}
		/// <summary>
		/// Returns the same instance. Length has a public setter, so setting it on the result also
		/// changes the instance it came from.
		/// </summary>
		public override LengthValue Clone() {
			return this;
		}
		/// <summary>
		/// Fixed lengths carry no FuzzyValue, so both accessors throw.
		/// </summary>
		public override FuzzyValue Content {
			get { throw new InvalidOperationException("This is valid only for stackable margins."); }
			set { throw new InvalidOperationException("This is valid only for stackable margins."); }
		}
	}
	/// <summary>
	/// Border value made of a length and an empty flag, compared by both fields. BorderBuilder
	/// derives from it so that a builder can be looked up in the set directly against the stored
	/// Border2 entries.
	/// </summary>
	internal class Border2 : IEquatable<Border2> {
		public class BorderBuilder : Border2 {
			/// <summary>
			/// When null, Create returns a new Border2 each time and no sharing takes place.
			/// </summary>
			private readonly Dalronia.Collections.Set<Border2> set;
			public BorderBuilder(Dalronia.Collections.Set<Border2> set) {
				this.set = set;
				this.Reset();
			}
			/// <summary>
			/// Each field keeps its own priority, so a side's length and its empty flag are settled
			/// independently.
			/// </summary>
			private int lengthPriority, emptyPriority;
			public void SetLength(double length, int priority) {
				if (priority >= this.lengthPriority) {
					this.length = length;
					this.lengthPriority = priority;
				}
			}
			public void SetEmpty(bool empty, int priority) {
				if (priority >= this.emptyPriority) {
					this.empty = empty;
					this.emptyPriority = priority;
				}
			}
			/// <summary>
			/// Leaves the builder equal to Border2.Empty: zero length with the empty flag set.
			/// </summary>
			public void Reset() {
				this.length = 0.0;
				this.lengthPriority = 0;
				this.empty = true;
				this.emptyPriority = 0;
			}
			/// <summary>
			/// Looks the current values up in the set. On a miss it inserts a new Border2 with a
			/// count of 1. On a hit it returns the stored instance and adds 1 to that entry's
			/// count, so two sides that both end as length 1.5 and not empty share one object with
			/// a count of 2.
			/// </summary>
			public Border2 Create() {
				Border2 result;
				if (this.set != null) {
					int hash = this.set.GetHashCode(this);
					int index = this.set.FindEntry(this, hash);
					if (index == -1) {
						result = new Border2(this.length, this.empty);
						this.set.Insert(hash, result, 1);
					} else {
						result = this.set.Entries[index].Key;
						this.set.Entries[index].value += 1;
					}
				} else {
					result = new Border2(this.length, this.empty);
				}
				// The builder is reset after both branches, ready for the next node.
				this.Reset();
				return result;
			}
		}
		public static readonly Border2 Empty = new Border2(0.0, true);
		private double length;
		private bool empty;
		public Border2(double length, bool empty) {
			this.length = length;
			this.empty = empty;
		}
		/// <summary>
		/// Used only by BorderBuilder, whose constructor fills the fields through Reset.
		/// </summary>
		private Border2() {
		}
		public double Length { get { return this.length; } }
		public bool IsEmpty { get { return this.empty; } }
		public bool HasEffect(bool considerEmpty, bool emptyAllowed) {
			// True for a null border or a zero length. Otherwise it is true only when both
			// arguments are true and the empty flag is set.
			return IsNullOrEmpty(this) || (considerEmpty && emptyAllowed && this.empty);
		}
		public bool Equals(Border2 other) {
			if (ReferenceEquals(null, other)) {
				return false;
			}
			if (ReferenceEquals(this, other)) {
				return true;
			}
			return other.length == this.length && other.empty == this.empty;
		}
		public override bool Equals(object other) {
			if (ReferenceEquals(null, other)) {
				return false;
			}
			if (ReferenceEquals(this, other)) {
				return true;
			}
			return this.Equals(other as Border2);
		}
		public override int GetHashCode() {
			// The multiply binds before the XOR, so this is (length hash × 397) XOR flag hash. It
			// uses the same two fields as Equals, which keeps the set lookup in Create consistent.
			return this.length.GetHashCode() * 397 ^ this.empty.GetHashCode();
		}
		public static bool IsNullOrEmpty(Border2 border) {
			// Checks only the length, so Border2(0.0, false) also counts as empty.
			return border == null || border.length == 0.0;
		}
		/// <summary>
		/// Border counterpart of MarginParser. Sides are resolved through formattingNode.Edges, not
		/// through a writing orientation.
		/// </summary>
		public class BorderParser {
			private IXmlNode node;
			private FormattingNode formattingNode;
			private readonly SideSet<Border2.BorderBuilder> builders;
			public BorderParser(SideSet<Border2.BorderBuilder> builders) {
				this.builders = builders;
			}
			public SideSet<Border2.BorderBuilder> Builders { get { return this.builders; } }
			/// <summary>
			/// Attributes are read only when bit 0x10 of Depth is set. The four builders are
			/// drained in the order Left, Bottom, Right, Top.
			/// </summary>
			public SideMap<Border2> Parse(IXmlNode node, FormattingNode formattingNode, bool create) {
				if (node != null && node.Attributes != null && (node.Depth & 0x10) != 0)
				{
					this.node = node;
					this.formattingNode = formattingNode;
					foreach (var item in (IEnumerable<KeyValuePair<AttributeDefinition, IAttributeValue>>)(node.Attributes)) {
						// Physical sides use priority 5, logical sides 4 or 6, and the shorthand
						// 1. Because builders keep a value only at a priority at or above the
						// stored one, a shorthand that follows a left-border length at 5 cannot
						// change the left side, whichever order the attributes come in.
						switch (item.Key.Hash) {
							case 3887:
								ApplyLength(item, formattingNode.Edges.Left, 5);
								break;
							case 3883:
								ApplyLength(item, formattingNode.Edges.Bottom, 5);
								break;
							case 3888:
								ApplyLength(item, this.formattingNode.Edges.Right, 5);
								break;
							case 3892:
								ApplyLength(item, this.formattingNode.Edges.Top, 5);
								break;
							case 3880:
								ApplyLength(item, this.formattingNode.Edges.Over, 4);
								break;
							case 3882:
								ApplyLength(item, this.formattingNode.Edges.Over, 6);
								break;
							case 3881:
								ApplyEmpty(item, this.formattingNode.Edges.Over, 6);
								break;
							case 3877:
								ApplyLength(item, this.formattingNode.Edges.Under, 4);
								break;
							case 3879:
								ApplyLength(item, this.formattingNode.Edges.Under, 6);
								break;
							case 3878:
								ApplyEmpty(item, this.formattingNode.Edges.Under, 6);
								break;
							case 3889:
								ApplyLength(item, this.formattingNode.Edges.Begin, 4);
								break;
							case 3891:
								ApplyLength(item, this.formattingNode.Edges.Begin, 6);
								break;
							case 3890:
								ApplyEmpty(item, this.formattingNode.Edges.Begin, 6);
								break;
							case 3884:
								ApplyLength(item, this.formattingNode.Edges.End, 4);
								break;
							case 3886:
								ApplyLength(item, this.formattingNode.Edges.End, 6);
								break;
							case 3885:
								ApplyEmpty(item, this.formattingNode.Edges.End, 6);
								break;
							case 3876:
								ApplyShorthand(item, 1);
								break;
						}
					}
					this.node = null;
					this.formattingNode = null;
					return new SideSet<Border2>(this.builders[Side.Left].Create(), this.builders[Side.Bottom].Create(), this.builders[Side.Right].Create(),
							 this.builders[Side.Top].Create());
				}
				// With create false, the shared BoxProperties.EmptyCorners is returned and the
				// builders keep whatever they hold.
				if (create) {
					return new SideSet<Border2>(this.builders[Side.Left].Create(), this.builders[Side.Bottom].Create(),
											this.builders[Side.Right].Create(), this.builders[Side.Top].Create());
				}
				return BoxProperties.EmptyCorners;
			}
			/// <summary>
			/// Type -1 lengths are resolved with 512 in the flags, and a number equal to zero is
			/// taken as 0. Other types go to ValidateAttribute.
			/// </summary>
			private void ApplyLength(KeyValuePair<AttributeDefinition, IAttributeValue> pair, Side side, int priority) {
				IAttributeValue attr = pair.Key.GetAttribute(this.node, pair.Value);
				if (attr != null) {
					switch (attr.Type) {
						case -1:
							double result = ((LengthAttribute)attr).GetLength(AttributeKind.Percent, this.formattingNode, 512 | (int)side);
							if (!double.IsNaN(result)) {
								this.builders[side].SetLength(result, priority);
								return;
							}
							if (attr is NumberAttribute && ((NumberAttribute)attr).Number == 0.0) {
								this.builders[side].SetLength(0.0, priority);
								return;
							}
							break;
						default:
							this.formattingNode.ValidateAttribute(attr, pair.Key, this.node);
							return;
					}
				}
			}
			/// <summary>
			/// Type 1 sets the empty flag and type 2 clears it. Other types go to
			/// ValidateAttribute.
			/// </summary>
			private void ApplyEmpty(KeyValuePair<AttributeDefinition, IAttributeValue> pair, Side side, int priority) {
				IAttributeValue attr = pair.Key.GetAttribute(this.node, pair.Value);
				if (attr != null) {
					switch (attr.Type) {
						case 1:
							this.builders[side].SetEmpty(true, priority);
							break;
						case 2:
							this.builders[side].SetEmpty(false, priority);
							break;
						default:
							this.formattingNode.ValidateAttribute(attr, pair.Key, this.node);
							break;
					}
				}
			}
			/// <summary>
			/// Spreads up to four list children over top, right, bottom and left, using the same
			/// fallbacks as MarginParser.ApplyShorthand, and applies each one as a length.
			/// </summary>
			private void ApplyShorthand(KeyValuePair<AttributeDefinition, IAttributeValue> pair, int priority) {
				IAttributeValue attr = pair.Key.GetAttribute(this.node, pair.Value);
				if (attr != null) {
					switch (attr.Type) {
						case -6:
							ListAttribute list = (ListAttribute)attr;
							int count = 0;
							for (; count < 4 && list.Children[count] != null; count++) {
							}
							this.ApplyLength(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, list.Children[0]), formattingNode.Edges.Top, priority);
							this.ApplyLength(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, list.Children[count > 1 ? 1 : 0]), formattingNode.Edges.Right, priority);
							this.ApplyLength(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, list.Children[count > 2 ? 2 : 0]), formattingNode.Edges.Bottom, priority);
							this.ApplyLength(new KeyValuePair<AttributeDefinition, IAttributeValue>(pair.Key, list.Children[count > 3 ? 3 : (count > 1 ? 1 : 0)]), formattingNode.Edges.Left, priority);
							break;
						default:
							this.formattingNode.ValidateAttribute(attr, pair.Key, this.node);
							break;
					}
				}
			}
		}
	}
}
