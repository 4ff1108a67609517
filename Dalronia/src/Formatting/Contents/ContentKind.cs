using IXmlNode = Dalronia.Xml.IXmlNode;

namespace Dalronia.Formatting.Contents
{
	/// <summary>
	/// Whether content is block, inline or empty, with an optional source node.
	/// </summary>
	internal sealed class ContentKind
	{
		public static readonly ContentKind Inline = new ContentKind(null, false, true, false);

		public static readonly ContentKind Block = new ContentKind(null, true, false, false);
		
		public static readonly ContentKind Empty = new ContentKind(null, false, false, true);
		
		internal readonly bool IsInline;
		internal readonly bool IsBlock;
		internal readonly bool IsEmpty;
		internal bool IsSealed;
		
		internal IXmlNode source;

		/// <summary>
		/// A wrapper that PlaceNodes sealed when it split it around blocks: the group draws the
		/// borders of its items (IsWrapper, breakable).
		/// </summary>
		internal bool IsWrapper { get { return IsSealed; } }
		internal bool breakable { get { return IsSealed; } }

		/// <summary>An inline container holds no block space of its own, so anchored content passes through it.</summary>
		internal bool PassThrough { get { return IsInline; } }

		/// <summary>The content element this kind's source links to, laid out apart from the flow; null when the source is a plain node.</summary>
		internal object LinkedContent { get { return source as ContentElement; } }

		public ContentKind(IXmlNode source, bool isBlock, bool isInline, bool isEmpty)
		{
			this.source = source;
			this.IsBlock = isBlock;
			this.IsInline = isInline;
			this.IsEmpty = isEmpty;
		}

		/// <summary>
		/// Without a source node the shared Inline or Block instance is returned, so callers must
		/// not change state on the result.
		/// </summary>
		public static ContentKind Create(bool isBlock, IXmlNode source)
		{
			if (source == null)
				return (!isBlock) ? Inline : Block;
			
			return new ContentKind(source, isBlock, !isBlock, false);
		}
	}
}
