/*
 * Pairs a flow tag with its target region; entries are immutable, so ContentLayout reorders or
 * rebuilds them rather than editing them.
 */
namespace Dalronia.Formatting.Contents
{
	internal class FlowEntry
	{
		private readonly Tag tag;
		private readonly ContentRegion region;

		public FlowEntry(Tag tag, ContentRegion region)
		{
			this.tag = tag;
			this.region = region;
		}

		public Tag FlowTag
		{
			get { return tag; }
		}

		public ContentRegion Region
		{
			get { return region; }
		}

		public override string ToString()
		{
			return string.Format("Flow:'{0}'; {1}", tag, region);
		}
	}
}
