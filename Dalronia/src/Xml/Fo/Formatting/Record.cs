/*
 * Records marker references as layout places elements, and answers retrieve requests against them.
 * RegisterReference files each marker under the current page number and under every table row
 * among its ancestors, keyed by the element's OrderIndex. FindReference chooses the page or table
 * search by the requesting node's name code, collects candidates by class name and boundary, and
 * picks one by position. A marker can be found only after it has been registered.
 */
using System;
using System.Collections.Generic;

using Dalronia.Collections;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Layout;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.FoInput;
using Dalronia.Xml.Formatting.Elements;

namespace Dalronia.Xml.Fo.Formatting
{
	/// <summary>
	/// Keeps the markers placed on each page and in each table row, and finds them for retrieval.
	/// </summary>
	class PageReferenceRegistry
	{
		/// <summary>
		/// Maps a page number to the markers placed on that page.
		/// </summary>
		private IntDictionary<IntDictionary<PageReference>> pageEntries = new IntDictionary<IntDictionary<PageReference>>();

		/// <summary>
		/// Maps a table row to the markers placed inside that row.
		/// </summary>
		private IntDictionary<IntDictionary<PageReference>> rowEntries = new IntDictionary<IntDictionary<PageReference>>();

		public void RegisterReference(FormattingElement element, FoLayoutBuilder builder, XslFoSchema schema, FormatNode node, bool hasPrevious, bool hasNext)
		{
			// Elements without a marker class name are not recorded at all.
			IAttributeValue className = schema.MarkerClassName.GetAttribute(element);
			if (className == null)
				return;

			Int32 pageNumber = builder.CurrentPage.NumberFormat.Value;
			IntDictionary<PageReference> pageEntry;
			if (!pageEntries.TryGetValue(pageNumber, out pageEntry))
				pageEntries.Add(pageNumber, pageEntry = new IntDictionary<PageReference>());

			// isFirst is the negation of hasPrevious and isLast the negation of hasNext. For
			// example, hasPrevious false and hasNext true give a reference that is first but not
			// last.
			PageReference reference = new PageReference(className.ToString(), !hasPrevious, !hasNext, element);
			// OrderIndex is the key, so registering the same element again on one page overwrites
			// its earlier reference.
			pageEntry[element.OrderIndex] = reference;

			// The loop walks every ancestor, so a marker inside nested rows is filed under each
			// enclosing row with the same reference object.
			while (node != null)
			{
				if (node.Definition.type == ElementKind.Row)
				{
					Int32 rowId = node.Content.Id;
					IntDictionary<PageReference> rowEntry;
					if (!rowEntries.TryGetValue(rowId, out rowEntry))
						rowEntries.Add(rowId, rowEntry = new IntDictionary<PageReference>());

					rowEntry[element.OrderIndex] = reference;
				}
				node = (FormatNode)node.Parent;
			}
		}

		public PageReference FindReference(IXmlNode node, XslFoSchema schema, Int32 pageNumber, Int32 rowId)
		{
			// Two local-name codes select the page search and the table search. Any other node
			// yields null.
			switch (node.Name.LocalName.Code)
			{
				case 4427:
					return FindMarker(node, schema, pageNumber);
				case 4430:
					return FindTableMarker(node, schema, pageNumber, rowId);
				default:
					return null;
			}
		}

		private PageReference FindMarker(IXmlNode node, XslFoSchema schema, Int32 pageNumber)
		{
			IAttributeValue className = schema.RetrieveClassName.GetAttribute(node);
			if (className == null)
				return null;

			string name = className.ToString();
			IAttributeValue boundary = schema.RetrieveBoundary.GetAttribute(node);
			List<PageReference> candidates = new List<PageReference>();

			// Boundary code 1 limits candidates to the given page. Codes 2 and 3 both gather every
			// page. Any other code leaves the list empty, so the result is null.
			switch (boundary.Type)
			{
				case 1:
					IntDictionary<PageReference> pageEntry = pageEntries.Get(pageNumber);
					if (pageEntry != null)
					{
						foreach (PageReference reference in pageEntry.Values)
							if (string.Equals(reference.Name, name))
								candidates.Add(reference);
					}
					break;
				case 2:
				case 3:
					foreach (IntDictionary<PageReference> entry in pageEntries.Values)
						foreach (PageReference reference in entry.Values)
							if (string.Equals(reference.Name, name))
								candidates.Add(reference);
					break;
			}

			PageReference result = null;
			// Position 1 takes the first candidate marked first, and 3 takes the last candidate
			// marked first. Position 2 takes the first candidate regardless of flags, and 4 takes
			// the last candidate marked last. Candidate order follows dictionary enumeration.
			switch (schema.RetrievePosition.GetAttribute(node).Type)
			{
				case 1:
					foreach (PageReference reference in candidates)
					{
						if (reference.IsFirst)
						{
							result = reference;
							break;
						}
					}
					break;
				case 3:
					foreach (PageReference reference in candidates)
						if (reference.IsFirst)
							result = reference;
					break;
				case 2:
					if (candidates.Count > 0)
						result = candidates[0];
					break;
				case 4:
					foreach (PageReference reference in candidates)
						if (reference.IsLast)
							result = reference;
					break;
			}
			return result;
		}

		private PageReference FindTableMarker(IXmlNode node, XslFoSchema schema, Int32 pageNumber, Int32 rowId)
		{
			IAttributeValue className = schema.RetrieveClassName.GetAttribute(node);
			// Only a StringAttribute class name is accepted, and its Value is compared rather than
			// ToString as in FindMarker.
			if (className == null || !(className is StringAttribute))
				return null;

			string name = ((StringAttribute)className).Value;
			IAttributeValue boundaryValue = schema.RetrieveBoundaryWithinTable.GetAttribute(node);
			IAttributeValue positionValue = schema.RetrievePositionWithinTable.GetAttribute(node);
			// A missing boundary or position attribute defaults to code 1.
			Int32 boundary = boundaryValue != null ? boundaryValue.Type : 1;
			Int32 position = positionValue != null ? positionValue.Type : 1;

			IntDictionary<PageReference> rowEntry = null;
			IntDictionary<PageReference> scopeEntry = null;
			rowEntries.TryGetValue(rowId, out rowEntry);

			switch (boundary)
			{
				case 1:
				case 3:
					// Gathers references from every row in scope. They are keyed by OrderIndex, so
					// a reference filed under several nested rows appears once.
					scopeEntry = new IntDictionary<PageReference>();
					foreach (KeyValuePair<Int32, IntDictionary<PageReference>> row in rowEntries)
						foreach (KeyValuePair<Int32, PageReference> entry in row.Value)
							if (IsInScope(entry.Key, pageNumber, row.Key, rowId, boundary))
								scopeEntry[entry.Key] = entry.Value;
					break;
				case 2:
					rowEntries.TryGetValue(rowId, out scopeEntry);
					break;
			}

			// If the current row holds no markers, positions 1 and 2 yield null; positions 3 and 4
			// still search the wider scope.
			if (rowEntry == null && (position == 1 || position == 2))
				return null;

			// Positions 1 and 2 look only at the current row, and positions 3 and 4 look at the
			// wider scope.
			List<PageReference> rowCandidates = FilterByName(rowEntry, name);
			List<PageReference> scopeCandidates = FilterByName(scopeEntry, name);

			PageReference result = null;
			switch (position)
			{
				case 2:
					if (rowCandidates.Count > 0)
						result = rowCandidates[0];
					break;
				case 1:
					foreach (PageReference reference in rowCandidates)
					{
						if (reference.IsFirst)
						{
							result = reference;
							break;
						}
					}
					break;
				case 4:
					foreach (PageReference reference in scopeCandidates)
						if (reference.IsLast)
							result = reference;
					break;
				case 3:
					foreach (PageReference reference in scopeCandidates)
						if (reference.IsFirst)
							result = reference;
					break;
			}
			return result;
		}

		private bool IsInScope(Int32 elementKey, Int32 pageNumber, Int32 rowKey, Int32 currentRowId, Int32 boundary)
		{
			// Example: with rowKey 4 and currentRowId 6, the row precedes the current one, so the
			// entry is in scope for boundary 1. With boundary 3, the same element key must also be
			// registered on the current page. A row id above the current one is never in scope.
			bool precedes = rowKey <= currentRowId;
			bool onPage = true;
			if (boundary == 3)
				onPage = pageEntries.ContainsKey(pageNumber) && pageEntries[pageNumber].ContainsKey(elementKey);

			if (precedes)
				return onPage;
			return false;
		}

		private static List<PageReference> FilterByName(IntDictionary<PageReference> entries, string name)
		{
			List<PageReference> result = new List<PageReference>();
			// A missing dictionary gives an empty list, so callers can count and iterate it
			// without a null check.
			if (entries == null)
				return result;

			foreach (KeyValuePair<Int32, PageReference> entry in entries)
				if (entry.Value.Name == name)
					result.Add(entry.Value);

			return result;
		}

		public static Int32 FindPageNumber(ContentElement content)
		{
			// Climbs ParentElement2 until it reaches an element whose local name hash is 5310, and
			// returns that element's Id. If the root is passed without a match, the result is -1.
			for (ContentElement current = content; current != null; current = current.ParentElement2)
			{
				if (current.source.Name.LocalNameHash == 5310)
					return current.Id;
			}
			return -1;
		}
	}

	/// <summary>
	/// A marker registered on a page.
	/// </summary>
	class PageReference
	{
		/// <summary>
		/// All four fields are set once in the constructor and never change afterwards.
		/// </summary>
		private readonly string name;
		private readonly bool isFirst;
		private readonly bool isLast;
		private readonly FormattingElement element;

		public PageReference(string name, bool isFirst, bool isLast, FormattingElement element)
		{
			this.name = name;
			this.element = element;
			this.isFirst = isFirst;
			this.isLast = isLast;
		}

		public string Name { get { return name; } }
		public bool IsFirst { get { return isFirst; } }
		public bool IsLast { get { return isLast; } }
		public FormattingElement Element { get { return element; } }
	}
}
