/*
 * Pairs a set of content groups, empty at first and replaceable, with the view object given at
 * construction.
 */
using Dalronia.Collections;

namespace Dalronia.Drawing.OptionalContent
{
	class GroupSetHolder
	{
		private Set<ContentGroup> m_Groups;
		private object m_ViewObject;

		public GroupSetHolder(object viewObject)
		{
			m_Groups = new Set<ContentGroup>();
			this.m_ViewObject = viewObject;
		}

		public Set<ContentGroup> Groups
		{
			get { return m_Groups; }
			set { m_Groups = value; }
		}
	}
}
