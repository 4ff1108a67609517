/*
 * Output context that creates a new page in the shared OutputContext for every element begun, so
 * each input element becomes its own page. The current page lives in one field. BeginElement sets
 * it and hands it to the target, and EndElement reselects a page by index. Discard gives the page
 * to the writer for options, disposes it when a writer exists, and clears the field.
 */
namespace Dalronia.Publisher.Input
{
	using Dalronia.Publisher.Output;

	internal class PagesOutput : IOutputContext
	{
		BoundingRect defaultBounds;
		OutputContext context;
		PageView page;

		Log log;

		InputDocument parent;

		public PagesOutput(BoundingRect defaultBounds, OutputContext context, Log log)
		{
			this.defaultBounds = defaultBounds;
			this.context = context;
			this.log = log;
		}

		#region IOutputContext Members

		int IOutputContext.BeginElement(BoundingRect bounds, IInputTarget target)
		{
			if (bounds == null)
			{
				bounds = this.defaultBounds;
			}

			this.page = context.Pages.Add(bounds);
			if (target != null)
			{
				target.Dest = this.page;
			}

			// Returns the new page's index, which callers pass back to EndElement and Discard.
			return this.context.Pages.Count - 1;
		}

		void IOutputContext.EndElement(int index, IInputTarget target)
		{
			page = context.Pages[index];
		}

		void IOutputContext.Discard(int index)
		{
			if (context.Writer != null)
			{
				context.Writer.SetOptions(page);

				page.Dispose();
			}

			page = null;
		}

		GraphicsContext IOutputContext.Dest
		{
			get { return this.page; }
		}

		public bool IsActive
		{
			get { return true; }
		}

		#endregion

		public OutputContext Resources
		{
			get { return this.context; }
		}

		public Log Log
		{
			get { return this.log; }
		}

		public InputDocument Parent
		{
			get { return this.parent; }
			set { this.parent = value; }
		}
	}
}
