/*
 * Mutable holder for a usage event, a set of content groups and a usage filter. Values pass
 * through unchecked, and each field starts at its type's default until set.
 */
using Dalronia.Collections;
using Dalronia.Drawing.OptionalContent;

namespace Dalronia.Publisher.Output.Collections
{
	internal class OptionalContentSelection
	{
		private UsageKind usageEvent;

		private Set<ContentGroup> categories;

		private ContentUsage filter;

		public UsageKind Event
		{
			get
			{
				return usageEvent;
			}
			set
			{
				usageEvent = value;
			}
		}

		public Set<ContentGroup> Categories
		{
			get
			{
				return categories;
			}
			set
			{
				categories = value;
			}
		}

		public ContentUsage Filter
		{
			get
			{
				return filter;
			}
			set
			{
				filter = value;
			}
		}
	}
}
