/*
 * Shared machinery for text elements that cover a run of characters in a common text store.
 * BindText records start and end cursors around each element's characters. ApplyPositions then
 * writes that element's x, y, dx, dy and rotate lists into a CharacterLayout, parent first and
 * children after. Text length fitting works through MeasureSize, FitTextLength and ApplyScale,
 * which sum what is fixed and what can stretch, derive glyph and spacing scale factors, and push
 * them down the tree.
 */
using System;
using Dalronia.Drawing;
using Dalronia.Text;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Svg.Elements
{
	#region TextBaseElement
	internal abstract class TextBaseElement : GraphicElement
	{
		/// <summary>
		/// Set by BindText; the character walks here and in rendering run from start up to end.
		/// </summary>
		protected internal TextCursor start;

		protected internal TextCursor end;

		/// <summary>
		/// Set by a parent's MeasureSize when this element has its own TextLength.
		/// </summary>
		protected Boolean hasTextLength;

		#region Fields
		/// <summary>
		/// Both factors stay at 1 until FitTextLength or ApplyScale sets them.
		/// </summary>
		protected Double spacingScale = 1;

		protected Double glyphScale = 1;
		#endregion

		#region Initialization
		protected TextBaseElement(ElementDefinition name, IXmlNode parent, ParseContext parseContext) :
			base(name, parent, parseContext)
		{
		}
		#endregion

		#region Attributes
		public static Double Get(IAttributeValue value, SvgRenderer renderer, Object axis)
		{
			return ((LengthAttribute) value).GetLength(AttributeKind.Percent, renderer, axis);
		}
		#endregion

		public void ApplyPositions(CharacterLayout layout, SvgRenderer renderer)
		{
			TextNavigator navigator = new TextNavigator(start);

			MultipleAttribute ln1 = Attributes[Schema.XList] as MultipleAttribute;

			Int32 index = 0;

			// Each list is applied the same way. Plain entries between start and end take
			// successive list items until the text or the list runs out, and other entries use no
			// item. Setting X also marks the character Hidden.
			if(ln1 != null)
			{
				while(navigator.MoveNext(end, 65535) && (index < ln1.Children.Count))
				{
					TextData.CharEntry entry = navigator.Entry;

					if(entry.IsPlain)
					{
						layout[navigator.Index].X = Get(ln1.Children[index], renderer, LengthConverter.ShapeAxis.X);
						layout[navigator.Index].Hidden = true;
						index++;
					}
				}
			}

			ln1 = Attributes[Schema.YList] as MultipleAttribute;

			if(ln1 != null)
			{
				index = 0;

				navigator.CopyFrom(start);

				while(navigator.MoveNext(end, 65535) && (index < ln1.Children.Count))
				{
					TextData.CharEntry entry = navigator.Entry;

					if(entry.IsPlain)
					{
						layout[navigator.Index].Y = Get(ln1.Children[index], renderer, LengthConverter.ShapeAxis.Y);
						index++;
					}
				}
			}

			ln1 = Attributes[Schema.Dx] as MultipleAttribute;

			if(ln1 != null)
			{
				index = 0;

				navigator.CopyFrom(start);

				while(navigator.MoveNext(end, 65535) && (index < ln1.Children.Count))
				{
					TextData.CharEntry entry = navigator.Entry;

					if(entry.IsPlain)
					{
						layout[navigator.Index].DeltaX = Get(ln1.Children[index], renderer, LengthConverter.ShapeAxis.Width);
						index++;
					}
				}
			}

			ln1 = Attributes[Schema.Dy] as MultipleAttribute;

			if(ln1 != null)
			{
				index = 0;

				navigator.CopyFrom(start);

				while(navigator.MoveNext(end, 65535) && (index < ln1.Children.Count))
				{
					TextData.CharEntry entry = navigator.Entry;

					if(entry.IsPlain)
					{
						layout[navigator.Index].DeltaY = Get(ln1.Children[index], renderer, LengthConverter.ShapeAxis.Height);
						index++;
					}
				}
			}

			ln1 = Attributes[Schema.Rotate] as MultipleAttribute;

			// Rotate differs: a single value is reused for every plain character, because index
			// advances only when the list has more than one item. With two values, only the first
			// two plain characters get a rotation from this element.
			if(ln1 != null)
			{
				index = 0;

				navigator.CopyFrom(start);

				while(navigator.MoveNext(end, 65535) && (index < ln1.Children.Count))
				{
					TextData.CharEntry entry = navigator.Entry;

					if(entry.IsPlain)
					{
						layout[navigator.Index].Rotate = ((LengthAttribute) ln1.Children[index]).GetLength(AttributeKind.Radian, renderer, LengthConverter.ShapeAxis.FullTurn);

						if(ln1.Children.Count > 1)
						{
							index++;
						}
					}
				}
			}

			TextBaseElement textChild;

			// Children are applied after this element, so for any character both cover, the
			// child's value is the one left in the layout.
			foreach (ElementNode ln2  in Children3)
			{
				textChild = ln2 as TextBaseElement;

				if(textChild != null)
				{
					textChild.ApplyPositions(layout, renderer);
				}
			}
		}

		/// <summary>
		/// Missing spacing, or spacing of Type 1, counts as 0; otherwise it is resolved as a
		/// percent of the width axis.
		/// </summary>
		protected Double GetWordSpacing(SvgRenderer renderer)
		{
			IAttributeValue value = Attributes[Schema.WordSpacing];

			if((value == null) || (value.Type == 1))
			{
				return 0;
			}

			return ((LengthAttribute) value).GetLength(AttributeKind.Percent, renderer, LengthConverter.ShapeAxis.Width);
		}

		/// <summary>
		/// Same rule as GetWordSpacing, applied to letter spacing.
		/// </summary>
		protected Double GetLetterSpacing(SvgRenderer renderer)
		{
			IAttributeValue value = Attributes[Schema.LetterSpacing];

			if((value == null) || (value.Type == 1))
			{
				return 0;
			}

			return ((LengthAttribute) value).GetLength(AttributeKind.Percent, renderer, LengthConverter.ShapeAxis.Width);
		}

		/// <summary>
		/// Adds every dx value to fixedLength, then recurses into text children. A child with its
		/// own TextLength adds that length as fixed and is flagged instead of measured. This base
		/// version never changes spacing or glyphs.
		/// </summary>
		protected virtual void MeasureSize(ref Double spacing, ref Double glyphs, ref Double fixedLength, SvgRenderer renderer)
		{
			MultipleAttribute offsets = Attributes[Schema.Dx] as MultipleAttribute;

			if(offsets != null)
			{
				for(Int32 i = 0; i < offsets.Children.Count; i++)
				{
					fixedLength += ((LengthAttribute) offsets.Children[i]).GetLength(AttributeKind.Percent, renderer, LengthConverter.ShapeAxis.Width);
				}
			}

			if(Children3 != null)
			{
				foreach (ElementNode child in Children3)
				{
					TextBaseElement textChild = child as TextBaseElement;

					if(textChild != null)
					{
						LengthAttribute textLength = child.Attributes[Schema.TextLength] as LengthAttribute;

						if(textLength == null)
						{
							textChild.MeasureSize(ref spacing, ref glyphs, ref fixedLength, renderer);
						}
						else
						{
							fixedLength += textLength.GetLength(AttributeKind.Percent, renderer, LengthConverter.ShapeAxis.Width);
							textChild.hasTextLength = true;
						}
					}
				}
			}
		}

		protected void FitTextLength(Double spacing, Double glyphs, Double fixedLength, Double targetLength, SvgRenderer renderer)
		{
			// A LengthAdjust of Type 1 leaves glyphs unscaled and scales only spacing. Target 100,
			// fixed 10, spacing 20 and glyphs 35 give 70 / 35 = 2, so spacingScale is 0.5. With no
			// glyphs the factor stays 1.
			if(Attributes[Schema.LengthAdjust].Type == 1)
			{
				glyphScale = 1;

				if(glyphs == 0)
				{
					spacingScale = 1;
				}
				else
				{
					spacingScale = 1 / ((targetLength - fixedLength - spacing) / glyphs);
				}
			}
			else
			{
				// Otherwise both factors are equal: target 120, fixed 20, glyphs 40 and spacing 10
				// give 100 / 50 = 2, so both become 0.5.
				glyphScale = spacingScale = 1 / ((targetLength - fixedLength) / (glyphs + spacing));
			}

			TextBaseElement textChild;

			if(Children3 != null)
			{
				foreach (ElementNode child in Children3)
				{
					textChild = child as TextBaseElement;

					if(textChild != null)
					{
						textChild.ApplyScale(glyphScale, spacingScale, renderer);
					}
				}
			}
		}

		/// <summary>
		/// A child without its own TextLength takes the given factors and passes them on. A child
		/// with its own TextLength ignores them, measures its subtree from zero and fits to its own
		/// length, which in turn reaches its children.
		/// </summary>
		protected virtual void ApplyScale(Double glyphFactor, Double spacingFactor, SvgRenderer renderer)
		{
			LengthAttribute textLength = Attributes[Schema.TextLength] as LengthAttribute;

			if(textLength == null)
			{
				glyphScale = glyphFactor;
				spacingScale = spacingFactor;

				foreach (ElementNode child in Children3)
				{
					if(child is TextBaseElement)
					{
						(child as TextBaseElement).ApplyScale(glyphScale, spacingScale, renderer);
					}
				}
			}
			else
			{
				Double spacing = 0;
				Double glyphs = 0;
				Double fixedLength = 0;

				MeasureSize(ref spacing, ref glyphs, ref fixedLength, renderer);

				FitTextLength(spacing, glyphs, fixedLength, textLength.GetLength(AttributeKind.Percent, renderer, LengthConverter.ShapeAxis.Width), renderer);
			}
		}

		public abstract void BindText(TextShaper shaper);

		public abstract void ArrangeText(SvgRenderer renderer, TextAlignment alignment, ref Double x, ref Double y, CharacterLayout layout);
	}
	#endregion
}
