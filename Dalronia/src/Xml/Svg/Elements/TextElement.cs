/*
 * Top-level text element. On first render it binds its subtree's characters into a new shaper and
 * builds the layout. Each render then hides leading spaces, applies scaling and positions,
 * arranges the text and draws the children between Begin and End. In Normal mode an Href becomes a
 * link exposed through Link.
 */
using System;
using Dalronia.Drawing;
using Dalronia.Drawing.Links;
using Dalronia.IO;
using Dalronia.Text;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Svg.Elements
{
	#region TextElement
	internal class TextElement : TextBaseElement
	{
		#region Fields
		private IElementHolder link;
		private Boolean arranging;
		#endregion

		#region Initialization
		private TextElement(ElementDefinition name, IXmlNode parent, ParseContext parseContext) :
			base(name, parent, parseContext)
		{
		}

		internal new static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext parseContext)
		{
			return new TextElement(name, parent, parseContext);
		}
		#endregion

		public IElementHolder Link
		{
			get
			{
				return link;
			}
		}

		public override void Render(SvgRenderer renderer)
		{
			// A null start marks text that is not yet bound; if BuildLayout returns null, this
			// render draws nothing and reports no progress.
			if(start == null)
			{
				TextShaper shaper = new TextShaper();

				BindText(shaper);

				if(shaper.BuildLayout(0, false, renderer.Output.Document.Resources.FontManager) == null)
				{
					return;
				}
			}

			TextData data = start.Owner;
			// Walks the entries from the beginning up to the first visible one and hides each
			// space (code point 32) before it.
			Int32 index = -2;

			while((index = data.Entries.StepForward(index)) != -1)
			{
				TextData.CharEntry entry = data.Entries[index];

				if(entry.IsVisible)
				{
					break;
				}

				if(data.Entries[index].CodePoint == 32)
				{
					data.HideEntry(index);
				}
			}

			// Factors of 1 start the scale pass; only elements with their own TextLength change
			// them.
			ApplyScale(1d, 1d, renderer);

			CharacterLayout layout = new CharacterLayout();

			TextNavigator navigator = new TextNavigator(start);

			// Stops at the first entry that has a font and is not deleted; that character is then
			// marked Hidden.
			while(navigator.MoveNext(end, 65535))
			{
				if(navigator.Entry.Font != null)
				{
					if(!navigator.Entry.IsDeleted)
					{
						break;
					}
				}
			}

			layout[navigator.Index].Hidden = true;
			// Begin is called just below, so ArrangeText must not call it again for this element.
			arranging = true;

			renderer.Begin(this);

			ApplyPositions(layout, renderer);

			Double x = 0, y = 0;

			// x and y start at 0 and pass by ref through every child, so each child continues from
			// where the one before it stopped.
			ArrangeText(renderer, TextAlignment.n1953, ref x, ref y, layout);

			renderer.ApplyTransform();

			LineOptions options = LineOptions.NoPaint;

			renderer.ApplyFill(ref options);
			renderer.ApplyStroke(ref options);

			renderer.ApplyMask();
			renderer.ApplyClipPath();

			if(renderer.CurrentRenderMode == SvgRenderer.RenderMode.Normal)
			{
				String lnHRef = null;
				IAttributeValue ln = Attributes.Get(renderer.attributeNames.Href);

				if(ln != null)
				{
					lnHRef = ln.ToString();

					// mailto addresses are kept as written; any other Href is resolved against
					// this document's source location.
					if(!lnHRef.StartsWith("mailto:"))
					{
						lnHRef = InputSource.ResolveUri(lnHRef, Info.Source.Location).OriginalString;
					}

					if(!String.IsNullOrEmpty(lnHRef))
					{
						link = renderer.Output.Document.Registry.AddTextStyle(lnHRef, null, true, renderer.Input);
					}
				}
			}

			renderer.RenderChildren();

			renderer.End(this);

			ReportProgress(renderer);
		}

		public override void BindText(TextShaper shaper)
		{
			start = shaper.LastNode;

			if(Children3 != null)
			{
				foreach (ElementNode child in Children3)
				{
					if(child is TextBaseElement)
					{
						((TextBaseElement) child).BindText(shaper);
					}
				}
			}

			end = shaper.LastNode;
		}

		public override void ArrangeText(SvgRenderer renderer, TextAlignment alignment, ref Double x, ref Double y, CharacterLayout layout)
		{
			// Outside Render, arranging is false, so the element wraps its children's arranging in
			// its own Begin and End.
			if(!arranging)
			{
				renderer.Begin(this);
			}

			if(Children3 != null)
			{
				foreach (ElementNode child in Children3)
				{
					if(child is TextBaseElement)
					{
						((TextBaseElement) child).ArrangeText(renderer, alignment, ref x, ref y, layout);
					}
				}
			}

			if(!arranging)
			{
				renderer.End(this);
			}
		}
	}
	#endregion
}
