/*
 * Abstract cursor into a content element: subclasses define how it moves, compares and splits,
 * while the base keeps the element and an offset. ApplyFormat lets the element's context resolve a
 * box for the current position.
 */
using System;
using Dalronia.Formatting.Contents;
using Dalronia.Publisher;
using Dalronia.Formatting.Layout;

namespace Dalronia.Formatting.Contents.Positions
{
	internal abstract class ContentPosition : ICloneable<ContentPosition>, System.ICloneable
	{
		#region Constructors
		protected ContentPosition(ContentElement element) {
			this.element = element;
		}
		#endregion

		#region Func

		public abstract void AdvanceTo(ContentPosition other);

		public abstract void RetreatTo(ContentPosition target);
		
		public abstract ContentPosition Clone();

		public abstract bool IsBefore(ContentPosition other);

		object System.ICloneable.Clone()
		{
			return Clone();
		}

		public virtual Area ApplyFormat(Area parent, CellState context)
		{
			// Passes this position and the element's kind with the parent area and cell state, so
			// the box can depend on where the cursor stands.
			return element.Context.ResolveBox(element, parent, context, this, element.Kind);
		}

		public abstract ContentPosition Next(ContentPosition other, out ContentPosition remainder, CellState context);
		#endregion
		#region Properties
		public double Offset
		{
			get { return offset; }
			set { offset = value; }
		}

		public ContentElement Element
		{
			get { return element; }
		}

		public abstract bool IsAtEnd { get; }

		public abstract bool IsEmpty { get; }
		#endregion
		#region Fields

		protected readonly ContentElement element;
		/// <summary>
		/// Starts at 0; the base class only stores it.
		/// </summary>
		protected double offset = 0;
		#endregion
	}
}
