/*
 * Defines two link types. A placed clickable area pairs a quadrilateral with an input target, its
 * parent holder and optional-content visibility. A named anchor, keyed by source document and tag,
 * collects the rectangles where the tag landed on each output page. The anchor can then report the
 * first page and the highest rectangle on it.
 */
using System;
using System.Collections.Generic;
using Dalronia.Collections;
using Dalronia.Drawing.OptionalContent;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;

namespace Dalronia.Drawing.Links
{
	/// <summary>
	/// Only carries the four values given to its constructor. Nothing here checks or changes them.
	/// </summary>
	internal class Link : IPlacedContent
	{
		private readonly IElementHolder parent;
		private readonly IQuadrilateral position;
		private readonly IContentVisibility optionalContent;
		private readonly IInputTarget target;

		public Link(IQuadrilateral position, IInputTarget target, IElementHolder parent, IContentVisibility optionalContent)
		{
			this.position = position;
			this.target = target;
			this.parent = parent;
			this.optionalContent = optionalContent;
		}

		public IElementHolder Parent
		{
			get { return parent; }
		}

		public IQuadrilateral Position
		{
			get { return position; }
		}

		public IContentVisibility OptionalContent
		{
			get { return optionalContent; }
		}

		public IInputTarget Target
		{
			get { return target; }
		}
	}

	/// <summary>
	/// Two anchors are equal when their source and marker match. The recorded positions play no
	/// part in equality or the hash, so an anchor can gain positions while it is a dictionary key.
	/// </summary>
	internal class OutlineAnchor : NavigationItem, IEquatable<OutlineAnchor>
	{
		private readonly InputDocument source;
		private readonly Tag marker;
		/// <summary>
		/// Maps each page to every rectangle recorded for the marker on it. AddPosition creates a
		/// list only together with its first rectangle.
		/// </summary>
		private readonly ChainedDictionary<PageView, List<BoundingRect>> positions = new ChainedDictionary<PageView, List<BoundingRect>>();

		public OutlineAnchor(InputDocument source, Tag marker)
		{
			this.source = source;
			this.marker = marker;
		}

		public InputDocument Source { get { return source; } }

		public ChainedDictionary<PageView, List<BoundingRect>> Positions
		{
			get { return positions; }
		}

		public Tag Marker
		{
			get { return marker; }
		}

		/// <summary>
		/// Returns the page with the lowest index and the highest position on it.
		/// </summary>
		public bool TryGetTopmost(out PageView page, out BoundingRect position)
		{
			page = null;
			position = null;

			foreach (var entry in positions)
			{
				// Takes the entry if its page index is lower than or equal to the best so far, so
				// on equal indexes the later entry wins. For example, page 3 [top 100] and page 1
				// [tops 50, 200] give page 1 with top 200.
				if (page == null || page.PageIndex >= entry.Key.PageIndex)
				{
					// A new page discards the rectangle chosen on the old one, so the result
					// always comes from the chosen page's own list.
					if (page != null) position = null;
					page = entry.Key;
					foreach (BoundingRect point in entry.Value)
					{
						if (position == null || position.Top < point.Top)
						{
							position = point;
						}
					}
				}
			}
			return !(page == null);
		}

		/// <summary>
		/// Rectangles are appended in call order. Duplicates are kept.
		/// </summary>
		public void AddPosition(PageView page, BoundingRect position)
		{
			List<BoundingRect> list;
			if (!positions.TryGetValue(page, out list)) positions.Add(page, list = new List<BoundingRect>());
			list.Add(position);
		}

		public bool Equals(OutlineAnchor other)
		{
			if (object.ReferenceEquals(other, null)) return false;

			if (object.ReferenceEquals(other, this)) return true;

			return
				Equals(source, other.source)
				&& marker.Equals(other.marker);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as OutlineAnchor);
		}

		public override int GetHashCode()
		{
			return CommonUtilities.GetHashCode(source)
				^ marker.GetHashCode();
		}

		public override string ToString()
		{
			return marker.Name;
		}
	}
}
