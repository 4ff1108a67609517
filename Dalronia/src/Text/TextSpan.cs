/*
 * Represents a range between two cursors of the same owner, from StartNode to EndNode by entry
 * index. Elements positions the owner's Range cursor at the start and wraps it in a bounded
 * enumerator. On each step, that enumerator advances its own index with TryAdvance and stops once
 * the index reaches EndNode, before it moves the cursor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace Dalronia.Text
{
	internal struct TextSpan
	{
		/// <summary>
		/// Yields the same cursor object on every step, moved forward each time. The unbounded form
		/// runs until the cursor itself stops.
		/// </summary>
		public struct SpanEnumerator : IEnumerator<TextCursorWrapper>, IDisposable, IEnumerator
		{
			private readonly TextCursorWrapper cursor;

			private readonly TextSpan span;

			private readonly bool bounded;

			private int index;

			public TextCursorWrapper Current => cursor;

			object IEnumerator.Current => cursor;

			internal SpanEnumerator(TextCursorWrapper cursor)
			{
				this.cursor = cursor;
				this.span = default(TextSpan);
				this.bounded = false;
				this.index = 0;
			}

			internal SpanEnumerator(TextCursorWrapper cursor, TextSpan span)
			{
				this.cursor = cursor;
				this.span = span;
				this.bounded = true;
				this.index = span.StartNode.Index;
			}

			void IDisposable.Dispose()
			{
			}

			public bool MoveNext()
			{
				if (bounded && !span.TryAdvance(ref index))
				{
					return false;
				}
				return cursor.MoveNext();
			}

			public void Reset()
			{
				cursor.SetPosition(cursor.Source.StartNode);
				if (bounded)
				{
					index = cursor.Source.StartNode.Index;
				}
			}
		}

		internal TextCursor StartNode;

		internal TextCursor EndNode;

		public IEnumerable<TextCursorWrapper> Elements
		{
			get
			{
				StartNode.Owner.Range.SetPosition(StartNode);
				return new Dalronia.Collections.ResettableEnumerable<TextCursorWrapper>(new SpanEnumerator(StartNode.Owner.Range, this));
			}
		}

		public TextCursor Start
		{
			get
			{
				return StartNode;
			}
			set
			{
				StartNode = value;
			}
		}

		public TextCursor End
		{
			get
			{
				return EndNode;
			}
			set
			{
				EndNode = value;
			}
		}

		/// <summary>
		/// Compares only indexes, so two distinct cursors at the same position count as empty.
		/// </summary>
		public bool IsEmpty => StartNode.Index == EndNode.Index;

		public TextSpan(TextCursor startNode, TextCursor endNode)
		{
			this.StartNode = startNode;
			this.EndNode = endNode;
		}

		/// <summary>
		/// Returns false for an empty span or when index already equals EndNode's index, and
		/// otherwise steps index to the next entry. A gapless span from entry 4 to entry 6
		/// therefore allows two advances, 4→5 and 5→6.
		/// </summary>
		public bool TryAdvance(ref int index)
		{
			if (IsEmpty)
			{
				return false;
			}
			if (index == EndNode.Index)
			{
				return false;
			}
			index = StartNode.Owner.Entries.NextIndex(index);
			return true;
		}

		public override string ToString()
		{
			return StartNode.Owner.ToString(StartNode.Index, EndNode.Index);
		}
	}
}
