/*
 * Carries the state of formatting one content element: the page number style, which starts as a
 * decimal style, layout references by range, a registry of elements by tag, and depth and closed
 * markers that callers set. CreateCursor gives this state to a new MultiPartPosition.
 */
using IXmlNode = Dalronia.Xml.IXmlNode;
using Dalronia.Annotations;
using Dalronia.Collections;
using Dalronia.Formatting.Contents.Positions;
using Dalronia.Publisher;

namespace Dalronia.Formatting.Contents
{
	internal class ContentState
	{
		internal Number.NumberStyle pageNumberStyle = new Number.DecimalStyle(0, null, null);
		internal RangeMap<ContentLayout.Reference> references;
		internal ChainedDictionary<Tag, ContentElement> elementsByTag = new ChainedDictionary<Tag, ContentElement>();
		internal ContentElement element;
		private IXmlNode xmlSource;
		private int depth;
		[Inject]
		internal FlowContentBuilder document;
		private bool closed;

		public ContentState(FlowContentBuilder document, ContentElement element, RangeMap<ContentLayout.Reference> references)
		{
			this.document = document;
			this.element = element;
			this.references = references;
			depth = 0;
		}

		public void RegisterElement(ContentElement element, Tag name)
		{
			elementsByTag.Add(name, element);
		}

		public MultiPartPosition CreateCursor()
		{
			return new MultiPartPosition(this);
		}

		public IXmlNode XmlSourceProperty
		{
			get { return xmlSource; }
			set { xmlSource = value; }
		}

		public bool IsClosed
		{
			get { return closed; }
			set { closed = value; }
		}

		public int Depth
		{
			get { return depth; }
			set { depth = value; }
		}

		public ContentElement Element
		{
			get { return element; }
		}
	}
}
