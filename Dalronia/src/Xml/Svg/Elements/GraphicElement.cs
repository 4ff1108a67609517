/*
 * Base for the elements the renderer visits. Each constructor bumps a counter on the outermost
 * root. Each element's first Normal-mode render advances the progress log by one over that count,
 * so with 4 elements each adds 0.25 and the shares total one. Style is built lazily from the
 * root's shared builder and inherits from the owner's style.
 */
using System;
using Dalronia.Text;

namespace Dalronia.Xml.Svg.Elements
{
	internal class GraphicElement : ElementNode
	{
		#region Fields
		private TextStyle style;

		private Boolean progressReported;
		#endregion

		#region Initialization
		protected GraphicElement(ElementDefinition name, IXmlNode parent, ParseContext parseContext) :
			base(name, parent, parseContext)
		{
			GetRoot(this).depth++;
		}

		public static RootElement GetRoot(ElementNode element)
		{
			IXmlNode node = element;

			// Climbs through parents and stops at a RootElement whose parent is not an
			// ElementNode, so nested roots are passed over; returns null if none is found.
			while((node != null) && (!(node is RootElement) || (node.Parent is ElementNode)))
			{
				node = node.Parent;
			}

			return node as RootElement;
		}

		internal static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext parseContext)
		{
			return new GraphicElement(name, parent, parseContext);
		}
		#endregion

		public TextStyle Style
		{
			get
			{
				if(style == null)
				{
					// The builder is shared, so Parent is set on every build to avoid carrying one
					// over.
					TextStyle.TextStyleBuilder builder = RootElement.FindRootElement(this).TextBuilder;

					if((Owner != null) && (Owner is GraphicElement))
					{
						builder.Parent = ((GraphicElement) Owner).Style;
					}
					else
					{
						builder.Parent = null;
					}

					builder.InheritFrom(this);
					builder.ApplyAttributes(this);

					style = builder.Create();
				}

				return style;
			}
		}

		protected void ReportProgress(SvgRenderer renderer)
		{
			if((renderer.CurrentRenderMode == SvgRenderer.RenderMode.Normal) && !progressReported)
			{
				progressReported = true;
				renderer.Log.AdvanceProgress(1d / GetRoot(this).depth);
			}
		}

		public virtual void Render(SvgRenderer renderer)
		{
			ReportProgress(renderer);
		}
	}
}
