/*
 * Pairs an XML node with the rectangle it occupies; the box is fixed at construction while the
 * node can be replaced.
 */
namespace Dalronia.Publisher.Input
{
	using Dalronia.Publisher.Output;
	using Dalronia.Xml;

	internal class PositionedItem
	{
		BoundingRect bounds;
		IXmlNode item;

		public PositionedItem(BoundingRect bounds, IXmlNode item)
		{
			this.bounds = bounds;
			this.item = item;
		}

		public BoundingRect BBox
		{
			get { return this.bounds; }
		}

		public IXmlNode Item
		{
			get { return this.item; }
			set { this.item = value; }
		}
	}
}
