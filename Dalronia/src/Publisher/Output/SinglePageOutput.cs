/*
 * Output context that creates a form in the shared OutputContext on the first BeginElement and
 * binds the target to it; later calls clear the form, so Dest returns null for them. Discard does
 * nothing, so the form stays in the resources.
 */
namespace Dalronia.Publisher.Output
{
	using Dalronia.Publisher.Input;

	internal class SinglePageOutput : IOutputContext
	{
		BoundingRect defaultBounds;
		OutputContext context;
		GraphicsContext form;

		/// <summary>
		/// -1 means no element has begun; Dest returns null until BeginElement moves it to 0.
		/// </summary>
		int current = -1;

		Log log;

		InputDocument parent;

		public SinglePageOutput(BoundingRect defaultBounds, OutputContext context, Log log)
		{
			this.defaultBounds = defaultBounds;
			this.context = context;
			this.log = log;
		}

		#region IOutputContext Members

		int IOutputContext.BeginElement(BoundingRect bounds, IInputTarget target)
		{
			if (current == -1)
			{
				if (bounds == null)
				{
					bounds = this.defaultBounds;
				}

				this.form = this.context.Forms.Add(bounds);
				if (target != null)
				{
					target.Dest = this.form;
				}
			}
			else
			{
				this.form = null;
			}

			current++;

			return this.current;
		}

		void IOutputContext.EndElement(int index, IInputTarget target)
		{
			current = index;
		}

		void IOutputContext.Discard(int index)
		{
		}

		GraphicsContext IOutputContext.Dest
		{
			get
			{
				if (this.current < 0)
				{
					return null;
				}
				else
				{
					return this.form;
				}
			}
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
