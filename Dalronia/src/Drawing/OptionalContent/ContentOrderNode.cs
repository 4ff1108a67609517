/*
 * Builds the tree that orders optional-content groups for display. Each node is either a group
 * node or a text label. Children live in one dictionary keyed by view object, group or label text,
 * and the add methods return an existing child rather than adding a duplicate.
 */
using System.Collections.Generic;
using Dalronia.Collections;

namespace Dalronia.Drawing.OptionalContent
{
	class ContentOrderNode
	{
		private readonly object m_ViewObject;
		private readonly ContentGroup m_ContentGroup;
		private readonly string m_Label;
		/// <summary>
		/// Null until the first child is added, so Children returns null for a leaf.
		/// </summary>
		private ChainedDictionary<object, ContentOrderNode> m_Children;

		public ContentOrderNode(ContentGroup contentGroup, object viewObject)
		{
			m_ContentGroup = contentGroup;
			m_ViewObject = viewObject ?? contentGroup;
		}
		public ContentOrderNode(string label, object viewObject)
		{
			this.m_Label = label;
			m_ViewObject = viewObject ?? label;
		}

		public ContentOrderNode Add(ContentGroup contentGroup)
		{
			return Add(contentGroup, null);
		}

		public string Label
		{
			get { return this.m_Label; }
		}

		public ContentGroup Group
		{
			get { return m_ContentGroup; }
		}

		public ContentOrderNode Add(ContentGroup contentGroup, object viewObject)
		{
			if (m_Children == null)
			{
				m_Children = new ChainedDictionary<object, ContentOrderNode>();
			}
			if (viewObject == null)
			{
				viewObject = contentGroup;
			}
			ContentOrderNode child;
			// An existing key returns the earlier node, even if it holds another group.
			if (!m_Children.TryGetValue(viewObject, out child))
			{
				m_Children.Add(viewObject, child = new ContentOrderNode(contentGroup, viewObject));
			}
			return child;
		}
		public ContentOrderNode GetOrAddLabel(string name)
		{
			if (m_Children == null)
			{
				m_Children = new ChainedDictionary<object, ContentOrderNode>();
			}
			ContentOrderNode child;
			// Labels share keys with view objects, so a string view object equal to name returns
			// that node.
			if (!m_Children.TryGetValue(name, out child))
			{
				m_Children.Add(name, child = new ContentOrderNode(name, null));
			}
			return child;
		}

		public ICollection<ContentOrderNode> Children
		{
			get
			{
				return m_Children == null ? null : m_Children.Values;
			}
		}

		public string Name
		{
			get
			{
				return m_Label ?? m_ContentGroup.Name;
			}
		}
	}
}
