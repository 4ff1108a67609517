using System;
using Dalronia.Text;
namespace Dalronia.Formatting.Contents.Positions
{
	/// <summary>
	/// Represents position of text content.
	/// </summary>
	internal class TextPosition : ContentPosition
	{
		[Annotations.Inject] internal readonly TextCursor StartText;
		[Annotations.Inject] internal readonly TextCursor EndText;
		[Annotations.Inject] internal readonly TextNavigator Cursor;

		/// <summary>
		/// Initializes a new instance of the <see cref="TextPosition"/> class.
		/// </summary>
		/// <param name="element">Element used for creating text content position. It mustn't be null.</param>
		/// <param name="start">Text content where start position has to be.</param>
		/// <param name="end">Text content where end position has to be.</param>
		/// <param name="source">Source text content for this position. It can be null.</param>
		public TextPosition([Annotations.Inject] ContentElement element, [Annotations.Inject] TextCursor start, 
                       [Annotations.Inject] TextCursor end, [Annotations.Children] TextCursor source)
			: base(element)
		{
			StartText = start;
			EndText = end;

			Cursor = new TextNavigator(((source == null) ? start : source));
		}

		/// <inheritdoc />
		public override bool IsAtEnd
		{
			// At end means some text was consumed: the cursor has left the start.
			get { return StartText.Index != Cursor.Index; }
		}

		/// <inheritdoc />
		public override bool IsEmpty
		{
			// Empty when the cursor reached the end cursor, so nothing remains to place.
			get { return EndText.Index == Cursor.Index; }
		}

		/// <inheritdoc />
		public override void AdvanceTo(ContentPosition limit)
		{
			throw new InvalidOperationException();
		}

		/// <inheritdoc />
		public override void RetreatTo(ContentPosition source)
		{
			if (source != null)
				Cursor.CopyFrom(((TextPosition)source).Cursor);
			else
				Cursor.CopyFrom(EndText);
		}

		/// <inheritdoc />
		public override ContentPosition Clone()
		{
			// The current cursor becomes the source, so the clone starts where this position
			// stands.
			return new TextPosition(element, StartText, EndText, Cursor);
		}

		/// <inheritdoc />
		public override bool IsBefore(ContentPosition limit)
		{
			// The limit is ignored; any remaining text counts as before it.
			return !IsEmpty;
		}

		/// <inheritdoc />
		public override ContentPosition Next(ContentPosition limit, out ContentPosition childLimit, CellState context)
		{
			throw new InvalidOperationException();
		}

		/// <inheritdoc />
		public override string ToString()
		{
			return string.Format("TextCP: '{0}' : '{1}'", element, Cursor.Entry);
		}
	}
}
