/*
 * Describes a layout as named regions plus an ordered list of flow entries, each sending a flow
 * tag into one region, and picks among layouts by cell position through Reference. Reference tries
 * its alternatives in the order they were added and returns the first whose conditions fit. The
 * copy constructor re-links the cloned regions to each other and to new flow entries, so a clone
 * shares no region objects with its source. Normalize then reorders the flow list once, moving
 * entries whose regions name alternatives ahead of entries already placed for those alternatives.
 */
using System;
using System.Collections.Generic;
using Side = Dalronia.Side;
using Dalronia.Collections;

namespace Dalronia.Formatting.Contents
{
	internal class ContentLayout
	{
		#region Nested type: Reference

		/// <summary>
		/// Holds the candidate layouts for one reference; the order of Add calls decides which
		/// candidate wins when several fit.
		/// </summary>
		public class Reference
		{
			#region Nested type: ReferenceAlternative

			internal class ReferenceAlternative
			{
				#region Constructors

				/// <summary>
				/// With every condition null the alternative is marked unconditional and the
				/// condition fields stay null; otherwise all six are stored, a null one meaning
				/// that condition is not checked.
				/// </summary>
				public ReferenceAlternative(bool? evenRow, bool? evenColumn, bool? firstColumn, bool? firstRow, bool? requiresOdd, bool? requiresBool, ContentLayout layout)
				{
					if (evenRow != null || evenColumn != null || firstColumn != null || firstRow != null || requiresOdd != null || requiresBool != null)
					{
						isUnconditional = false;
					}
					else
					{
						isUnconditional = true;
						this.layout = layout;
						return;
					}
					this.evenRow = evenRow;
					this.evenColumn = evenColumn;
					this.firstColumn = firstColumn;
					this.firstRow = firstRow;
					this.requiresOdd = requiresOdd;
					this.requiresBool = requiresBool;
					this.layout = layout;
				}
				public ReferenceAlternative(ContentLayout layout)
				{
					this.layout = layout;
					isUnconditional = true;
				}
				public ReferenceAlternative(ReferenceAlternative src)
				{
					evenRow = src.evenRow;
					evenColumn = src.evenColumn;
					firstColumn = src.firstColumn;
					firstRow = src.firstRow;
					requiresOdd = src.requiresOdd;
					requiresBool = src.requiresBool;
					isUnconditional = src.isUnconditional;
					layout = src.layout;
				}

				#endregion

				#region Fields

				public bool? evenRow;
				public bool? evenColumn;
				public bool? firstColumn;
				public bool? firstRow;
				public bool? requiresOdd;
				public bool? requiresBool;

				/// <summary>
				/// Unconditional alternatives skip every check in the indexer, so one added early
				/// hides all that follow it.
				/// </summary>
				public readonly bool isUnconditional;
				public ContentLayout layout;

				#endregion
			}

			#endregion

			#region Constructors

			public Reference() 
			{
				alternatives = new List<ReferenceAlternative>();
			}

			public Reference(ContentLayout layout)
			{
				alternatives = new List<ReferenceAlternative>();
				Add(layout);
			}

			#endregion

			#region Properties

			/// <summary>
			/// Returns the first alternative whose non-null conditions all accept the given values;
			/// firstColumn true, for example, rejects any column but 0, and firstColumn false
			/// rejects column 0.
			/// </summary>
			public ContentLayout this[int column, int row, bool odd, bool flag]
			{
				get
				{
					foreach (ReferenceAlternative alternative in alternatives)
					{
						if (!alternative.isUnconditional)
						{
							if (alternative.requiresBool != null && alternative.requiresBool != flag)
							{
								continue;
							}
							if (alternative.evenRow != null &&
								!((row % 2 == 0) ^ alternative.evenRow.Value))
							{
								continue;
							}
							if (alternative.evenColumn != null &&
								!((column % 2 == 0) ^ alternative.evenColumn.Value))
							{
								continue;
							}
							if (alternative.firstColumn != null &&
								((column == 0) ^ alternative.firstColumn.Value))
							{
								continue;
							}
							if (alternative.firstRow != null &&
								((row == 0) ^ alternative.firstRow.Value))
							{
								continue;
							}
							if (alternative.requiresOdd != null && alternative.requiresOdd != odd)
							{
								continue;
							}
							if (alternative.requiresBool != null && alternative.requiresBool != flag)
							{
								continue;
							}
						}
						// A layout whose regions carry alternatives is cloned, so changes on the
						// returned copy, such as Normalize reordering flows or clearing a region's
						// alternatives, stay off the stored layout; other layouts are shared.
						return alternative.layout.HasAlternatives
							? alternative.layout.Clone()
							: alternative.layout;
					}

					// Reached when no alternative fits, including when none was ever added.
					throw new InvalidOperationException("Invalid conditional reference - no satisfied alternatives");
				}
			}

			#endregion
			#region Methods

			public void Add(bool? evenRow, bool? evenColumn, bool? firstColumn, bool? firstRow, bool? requiresOdd, bool? requiresBool, ContentLayout layout)
			{
				alternatives.Add(new ReferenceAlternative(evenRow, evenColumn, firstColumn, firstRow, requiresOdd, requiresBool, layout));
			}

			public void Add(ContentLayout layout)
			{
				alternatives.Add(new ReferenceAlternative(layout));
			}
			
			#endregion

			internal readonly List<ReferenceAlternative> alternatives;
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Each copied region's Alternatives set is rebuilt by looking up the copied region with
		/// the same Name, which relies on every region being stored under its own Name; flow
		/// entries are rebuilt the same way. normalized and XmlSource are not copied, so a clone
		/// starts un-normalized.
		/// </summary>
		protected ContentLayout(ContentLayout src)
		{
			startOffsets = src.startOffsets.Clone();
			endOffsets = src.endOffsets.Clone();
			regions = CommonUtilities.Clone<Tag, ContentRegion>(src.regions);
			flows = new List<FlowEntry>(src.flows.Count);
			span = src.span;
			
			foreach (ContentRegion region in src.regions.Values)
			{
				ContentRegion copy = regions[region.Name];
				if (region.Alternatives != null)
				{
					copy.Alternatives = new Set<ContentRegion>();
					foreach (ContentRegion alternative in region.Alternatives)
					{
						copy.Alternatives.Add(regions[alternative.Name]);
					}
				}
			}
			
			foreach (FlowEntry entry in src.flows)
			{
				flows.Add(new FlowEntry(entry.FlowTag, regions[entry.Region.Name]));
			}
		}
		
		public ContentLayout(Thickness startOffsets, Thickness endOffsets, Dalronia.Collections.ChainedDictionary<Tag, ContentRegion> regions,
		             List<FlowEntry> flows)
		{
			this.startOffsets = startOffsets;
			this.endOffsets = endOffsets;
			this.regions = regions;
			this.flows = flows;
		}

		public ContentLayout(Thickness startOffsets, Thickness endOffsets)
		{
			this.startOffsets = startOffsets;
			this.endOffsets = endOffsets;
			regions = new Dalronia.Collections.ChainedDictionary<Tag, ContentRegion>();
			flows = new List<FlowEntry>();
		}

		#endregion

		#region Fields

		private readonly Thickness startOffsets;
		private readonly Thickness endOffsets;
		private readonly Dalronia.Collections.ChainedDictionary<Tag, ContentRegion> regions;
		private List<FlowEntry> flows;
		private bool normalized;
		private WritingOrientation span = WritingOrientation.Default;
		public Dalronia.Xml.IXmlNode XmlSource;

		#endregion

		#region Func

		/// <summary>
		/// Subtracts endOffsets side by side: offsets with top 10 and endOffsets with top 4 give
		/// top 6.
		/// </summary>
		public Thickness ComputeEndDelta(Thickness offsets)
		{
			Thickness result = offsets.Clone();
			foreach (Side r in DockingHelper.ClockwiseSides)
			{
				result[r] -= endOffsets[r];
			}
			return result;
		}
		
		#endregion

		public Thickness StartOffsets
		{
			get { return startOffsets; }
		}

		public Thickness EndOffsets
		{
			get { return endOffsets; }
		}

		public Dalronia.Collections.ChainedDictionary<Tag, ContentRegion> Regions
		{
			get { return regions; }
		}
		
		public  WritingOrientation Span
		{
			get { return span; }
			set { span = value; }
		}

		public List<FlowEntry> Flow
		{
			get { return flows; }
		}

		/// <summary>
		/// Builds a new list and swaps it in at the end. Entries whose region has no alternatives,
		/// or whose alternatives match nothing placed so far, are appended. Otherwise the entry and
		/// later entries of the same region go in as a block before the first placed entry whose
		/// region is an alternative, and are nulled in flows. Example: A(R1), B(R2), C(R1) with
		/// R2's alternatives {R1}: A is appended, B is inserted before A, C is appended, giving B,
		/// A, C.
		/// </summary>
		public void Normalize()
		{
			if (normalized)
				return;
			normalized = true;
			
			List<FlowEntry> result = new List<FlowEntry>(flows.Count);
			List<int>   indices = new List<int>();
			Set<Tag>    otherTags = new Set<Tag>();

			for (int i = 0; i < flows.Count; i++)
			{
				// Null slots hold entries already moved by an earlier Replace.
				if (flows[i] == null) continue;
				ContentRegion region = flows[i].Region;
				if (region == null) continue;
				indices.Clear();
				otherTags.Clear();

				if (region.Alternatives == null)
				{
					Replace(flows, i, indices, result);
					continue;
				}

				int insertAt = -1;
				for (int j = 0; j < result.Count; j++)
				{
					if (!region.Alternatives.ContainsKey(result[j].Region)) continue;
					insertAt = j;
					break;
				}

				if (insertAt == - 1)
				{
					Replace(flows, i, indices, result);
					continue;
				}
				
				indices.Add(i);
				int k;
				
				// Once an entry of this region uses a tag seen on another region's entry in
				// between, the region loses its alternatives and that entry stays put, to be
				// appended when the outer loop reaches it.
				for (k = i+1; k < flows.Count; k++)
				{
					if (Flow[k] == null)
						continue;
					if (Flow[k].Region != region)
					{
						otherTags.Add(Flow[k].FlowTag);
						continue;
					}
					if (otherTags.ContainsKey(Flow[k].FlowTag))
					{
						region.Alternatives = null;
						continue;
					}
					indices.Add(k);
				}
				
				Replace(flows, insertAt, indices, result);
			}
			flows = result;

		}

		/// <summary>
		/// With indices given, moves those entries in order as one block to index in target and
		/// nulls their source slots; with none, appends source[index].
		/// </summary>
		private static void Replace(IList<FlowEntry> source, int index, ICollection<int> indices, List<FlowEntry> target)
		{
			if (indices.Count > 0)
			{
				List<FlowEntry> moved = new List<FlowEntry>(indices.Count);
				foreach (int position in indices)
				{
					moved.Add(source[position]);
					source[position] = null;
				}

				target.InsertRange(index, moved);
			}
			else
			{
				target.Add(source[index]);
			}
		}

		/// <summary>
		/// True if any region has a non-null Alternatives set, even an empty one from
		/// CreateAlternatives.
		/// </summary>
		public bool HasAlternatives
		{
			get
			{
				foreach (var a in regions)
				{
					if (a.Value.Alternatives != null)
					{
						return true;
					}
				}
				return false;
			}
		}

		public ContentLayout Clone()
		{
			return new ContentLayout(this);
		}
	}
}
