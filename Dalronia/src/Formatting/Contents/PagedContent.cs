/*
 * Drawing context for one page, holding its page number, layout and index, plus a format area and
 * page-stage, flush and payload fields that other code sets directly.
 */
using Dalronia.Publisher;
using Dalronia.Publisher.Input;
using Dalronia.Formatting.Layout;
using Dalronia.Annotations;

namespace Dalronia.Formatting.Contents
{
	internal class PagedContent : DrawingContext
	{
		#region Fields

		private int pageIndex;
		private Number pageNumber;
		internal BorderKind pageStage;
		internal bool pendingFlush;
		internal object payload;
		private ContentLayout layout;

		internal Area format;

		#endregion
		#region Ctor

		internal PagedContent([Inject] FlowContentBuilder builder, [Inject] BoundingRect bounds, [Inject] Number pageNumber, ContentLayout layout, int pageIndex)
			: base(builder, bounds)
		{
			this.pageNumber = pageNumber;
			this.layout = layout;
			this.pageIndex = pageIndex;
		}

		/// <summary>
		/// Builds a page from an input document with no number or layout and page index 0.
		/// </summary>
		public PagedContent (InputDocument document, BoundingRect bounds) :
			base (document, bounds)
		{}
		#endregion

		#region Func

		public void ClearFormat()
		{
			format = null;
		}
		/// <summary>
		/// Layout then returns null until it is set again.
		/// </summary>
		public void ClearLayout()
		{
			layout = null;
		}
		/// <summary>
		/// Ignores allowBreak and returns true.
		/// </summary>
		public bool AllowsBreak(bool allowBreak)
		{
			return true;
		}
		#endregion
		#region Properties

		public Number NumberFormat
		{
			get { return pageNumber; }
			set { pageNumber = value; }
		}

		public int PageIndex
		{
			get { return pageIndex; }
		}

		public ContentLayout Layout
		{
			get { return layout; }
			set { layout = value; }
		}
		
		public void Reset()
		{
			
		}
		#endregion
	}
}
