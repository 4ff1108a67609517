/*
 * Output context that draws elements into shared forms and stamps them onto a range of existing
 * pages. With singleForm, one form repeats on every page from firstPage to lastPage; otherwise
 * each page in the range gets its own form, in order. BeginElement creates forms, each targeting
 * the layer at zIndex, until formCount is reached. Discard appends the current form to its pages.
 */
namespace Dalronia.Publisher.Output
{
	using System.Collections.Generic;

	using Dalronia.Publisher.Input;

	internal class PageRangeOutput : IOutputContext
	{
		BoundingRect defaultBounds;
		OutputContext context;
		List<GraphicsContext> forms;

		int formCount;
		int firstPage;
		int lastPage;
		int current = -1;

		Log log;

		InputDocument parent;

		double zIndex;

		public PageRangeOutput(BoundingRect defaultBounds, OutputContext context, Log log, int firstPage, int lastPage, bool singleForm, double zIndex)
		{
			if (singleForm)
			{
				this.formCount = 1;
			}
			else
			{
				// Example: pages 2 to 5 without singleForm give four forms.
				this.formCount = lastPage - firstPage + 1;
			}

			this.firstPage = firstPage;
			this.zIndex = zIndex;
			this.lastPage = lastPage;
			this.defaultBounds = defaultBounds;
			this.context = context;
			this.log = log;

			this.forms = new List<GraphicsContext>();
		}

		#region IOutputContext.BeginElement(BoundingBox, IInputTarget)
		int IOutputContext.BeginElement(BoundingRect bounds, IInputTarget target)
		{
			// Once formCount forms exist, further calls only advance current, and Dest then
			// returns null.
			if (current < formCount - 1)
			{
				if (bounds == null)
				{
					bounds = this.defaultBounds;
				}

				GraphicsContext form = this.context.Forms.Add(bounds);
				form.ActiveTarget = form.StateCache[new LayerPath(zIndex)];

				this.forms.Add(form);
				if (target != null)
				{
					target.Dest = form;
				}
			}

			this.current++;

			return this.current;
		}
		#endregion

		#region IOutputContext.EndElement(Int32, IInputTarget)
		void IOutputContext.EndElement(int index, IInputTarget target)
		{
			current = index;
		}
		#endregion

		void IOutputContext.Discard(int index)
		{
			// Acts only for the element just begun; form k lands on pages firstPage+k,
			// firstPage+k+formCount and so on up to lastPage, so with one form, pages 2 to 5 all
			// receive form 0.
			if (current < formCount && current == index)
			{
				int page = firstPage + current;
				while (page <= this.lastPage)
				{
					this.context.Pages[page].AppendContext(this.forms[current], this.context.Pages[page].BBox);

					page += formCount;
				}
			}
		}

		#region IOutputContext.Dest
		GraphicsContext IOutputContext.Dest
		{
			get
			{
				if (current < formCount)
				{
					return this.forms[current];
				}
				else
				{
					return null;
				}
			}
		}
		#endregion

		#region IOutputContext.IsActive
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
