/*
 * Creates and keeps the pages of one output context, each with a fresh default style, and gives
 * access by zero-based index or by enumeration in creation order.
 */
using System.Collections;
using System.Collections.Generic;

namespace Dalronia.Publisher.Output.Collections
{
	internal class PageCollection : IEnumerable<PageView>
	{
		private readonly List<PageView> pages;
		private readonly OutputContext owner;
		internal PageCollection(OutputContext owner)
		{
			this.owner=owner;
			pages=new List<PageView>();
		}

		public PageView Add(BoundingRect bounds)
		{
			// The current count becomes the new page's number, so the first page gets 0, which
			// matches its index in the list.
			var page=new PageView(owner,bounds,owner.CreateGraphicsState(),pages.Count);
			pages.Add(page);
			return page;
		}
		public PageView Add(double width,double height)
		{
			return Add(new BoundingRect(0,0,width,height));
		}
	    public PageView this[int pageNr]
	    {
	        get { return pages[pageNr]; }
	    }

	    public IEnumerator<PageView> GetEnumerator()
		{
			return pages.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return pages.GetEnumerator();
		}

		public int Count
		{
			get {return pages.Count;}
		}
	}
}
