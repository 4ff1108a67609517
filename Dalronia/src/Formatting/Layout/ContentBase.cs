namespace Dalronia.Formatting.Layout
{
	internal abstract partial class ContentBase
	{
		protected internal bool breakable;
		protected internal bool collapsible;
		protected internal bool Nested;
		protected internal bool Transparent;
		protected internal ElementKind type;

		protected internal ContentBase(bool breakable, bool collapsible, ElementKind type)
		{
			this.breakable = breakable;
			this.collapsible = collapsible;
			this.type = type;
		}

		/// <summary>
		/// Builds the box properties (edges and decorations) an area of this kind lays out with.
		/// </summary>
		protected internal abstract BoxProperties CreateLayout(Area area, CellState state);

		/// <summary>
		/// Text and image content gets the shared empty list, Page a tag collection and Row null.
		/// Any other kind throws, so a new ElementKind needs a case here.
		/// </summary>
		[Dalronia.Annotations.Inject]
		protected internal virtual EmptyEnumerable CreateContent([Dalronia.Annotations.Inject] Area area)
		{
			switch (type)
			{
				case ElementKind.Text:
				case ElementKind.Image:
					return EmptyEnumerable.Empty;
				case ElementKind.Root2:
				case ElementKind.Frame:
				case ElementKind.Body:
				case ElementKind.Group:
				case ElementKind.Marker:
				case ElementKind.Field2:
				case ElementKind.FieldEnd:
				case ElementKind.Break:
					return new ItemList();
				case ElementKind.Page:
					return new TagFormatCollection();
				case ElementKind.Row:
					return null;
				default:
					throw new System.InvalidOperationException("Invalid type.");
			}
		}

		public bool Breakable
		{
			get { return breakable; }
		}

		public bool Collapsible
		{
			get { return collapsible; }
		}

		public ElementKind Type
		{
			get { return type; }
		}

		/// <summary>Neither breakable nor collapsible: the box takes zero on every side and no alignment.</summary>
		public bool IsAbsolute
		{
			get { return !breakable && !collapsible; }
		}

		/// <summary>A transparent definition is taken out of the flow and placed by its anchor.</summary>
		public bool IsAnchored
		{
			get { return Transparent; }
		}

		/// <summary>A nested box is placed from its owner, so it does not move with the page's split.</summary>
		public bool IsFixed
		{
			get { return Nested; }
		}

		/// <summary>A nested item is drawn inside its owner and takes no item borders from its group.</summary>
		public bool SuppressItemBorders
		{
			get { return Nested; }
		}
	}
}
