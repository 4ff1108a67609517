/*
 * Holds one page's input-side state: the owning document, its bounding box, an optional render box
 * with opaque state, the graphics context an output assigns through Dest, and a list of positioned
 * items. Output contexts set Dest in BeginElement, and the image and placeholder formats then add
 * the context to their document's pages.
 */
namespace Dalronia.Publisher.Input
{
	using System.Collections.Generic;

	using Dalronia.Publisher.Output;

	internal class DrawingContext : IInputTarget
	{
		GraphicsContext target;

		InputDocument document;
		BoundingRect bounds;

		BoundingRect renderBounds;
		object state;

		BoundingRect outputBounds;

		public List<PositionedItem> Items = new List<PositionedItem>();

		#region DrawingContext Members

		public DrawingContext(InputDocument document, BoundingRect bounds)
		{
			this.document = document;
			this.bounds = bounds;
		}

		public DrawingContext(InputDocument document, BoundingRect bounds, BoundingRect renderBounds, object state)
		{
			this.document = document;
			this.bounds = bounds;
			this.renderBounds = renderBounds;
			this.state = state;
		}

		public BoundingRect RenderBounds
		{
			set { this.renderBounds = value; }
			// Falls back to BBox when no render box was given, as with the two-argument
			// constructor.
			get { return this.renderBounds ?? this.bounds; }
		}

		public BoundingRect OutputBounds
		{
			get { return outputBounds; }
			set { outputBounds = value; }
		}
		#endregion

		#region IInputTarget Members

		public GraphicsContext Dest
		{
			get { return target; }
			set { target = value; }
		}

		public BoundingRect BBox
		{
			get { return bounds; }
			set { bounds = value; }
		}

		#endregion
	}
}
