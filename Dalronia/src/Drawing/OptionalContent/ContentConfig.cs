/*
 * Holds the settings one optional-content configuration applies: identity strings, intent, the
 * default visibility, per-group on/off overrides, per-group usage states, locked groups, group
 * sets and the display order tree. ContentGroup.IsVisible reads defaultVisibility, groupOverrides
 * and groupStates directly through a ViewContext.
 */
using Dalronia.Collections;
using Dalronia.Publisher.Output.Collections;

namespace Dalronia.Drawing.OptionalContent
{
	class ContentConfig
	{
		private string m_Creator;
		private string m_ContentType;
		private string m_Name;
		private readonly Set<OptionalContentSelection> m_ContentItems = new Set<OptionalContentSelection>();
		private UsageFlags m_Intent = UsageFlags.View;
		/// <summary>
		/// True by default, so groups show unless a state or override says otherwise; null makes
		/// IsVisible fall back to each group's own per-mode flag.
		/// </summary>
		internal bool? defaultVisibility = true;
		internal ChainedDictionary<ContentGroup, bool> groupOverrides = new ChainedDictionary<ContentGroup, bool>();
		internal ChainedDictionary<ContentGroup, UsageSet> groupStates = new ChainedDictionary<ContentGroup, UsageSet>();
		/// <summary>
		/// Null until assigned.
		/// </summary>
		private Set<ContentGroup> m_Locked;
		private Set<GroupSetHolder> m_GroupSets = new Set<GroupSetHolder>();
		/// <summary>
		/// Root of the order tree, a label node whose label is empty.
		/// </summary>
		private ContentOrderNode m_Order = new ContentOrderNode("", null);

		public Set<OptionalContentSelection> ContentItems
		{
			get { return m_ContentItems; }
		}

		public string Creator
		{
			get { return m_Creator; }
			set { m_Creator = value; }
		}

		public string ContentType
		{
			get { return m_ContentType; }
			set { m_ContentType = value; }
		}

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public UsageFlags Intent
		{
			get { return m_Intent; }
			set { m_Intent = value; }
		}

		public bool? DefaultVisibility
		{
			get { return defaultVisibility; }
			set { defaultVisibility = value; }
		}

		public Set<ContentGroup> Locked
		{
			get { return m_Locked; }
			set { m_Locked = value; }
		}

		public Set<GroupSetHolder> GroupSets
		{
			get { return m_GroupSets; }
			set { m_GroupSets = value; }
		}

		public ContentOrderNode Order
		{
			get { return this.m_Order; }
			set { this.m_Order = value; }
		}
	}
}
