/*
 * Describes one outline entry: its title, text style, colour, source document, parent holder and
 * whether it starts expanded, plus a collection of child entries. The collection is built on the
 * same output context that supplies the entry's identity number. Equality and hashing use only
 * that number, so two entries with the same title and settings stay distinct.
 */
using System;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;
using Dalronia.Publisher.Output.Collections;

namespace Dalronia.Drawing.Links
{
	internal class Bookmark : IEquatable<Bookmark>
	{
		private readonly IElementHolder parent;
		private readonly AnnotationCollection children;
		private readonly bool isOpen;
		private readonly string title;
		private readonly ColorValue color;
		private readonly TextStyle style;
		private readonly InputDocument source;
		private readonly int id;

		public Bookmark(string title, TextStyle style, ColorValue color, InputDocument source, IElementHolder parent, bool isOpen, OutputContext context)
		{
			this.title = title;
			this.color = color;
			this.style = style;
			this.source = source;
			this.parent = parent;
			this.isOpen = isOpen;

			// Takes the context's current revision and then increments it, so each bookmark built
			// on one context gets its own id. Equals and GetHashCode compare nothing else.
			id = context.revision++;
			children = new AnnotationCollection(context);
		}

		public string Title
		{
			get { return title; }
		}

		public ColorValue Color
		{
			get { return color; }
		}

		public TextStyle Style
		{
			get { return style; }
		}

		public bool IsOpen
		{
			get { return isOpen; }
		}

		public IElementHolder Parent
		{
			get { return parent; }
		}

		public AnnotationCollection Children
		{
			get { return children; }
		}

		public InputDocument Source
		{
			get { return source; }
		}

		public bool Equals(Bookmark other)
		{
			if (object.ReferenceEquals(other, null)) return false;
			return id == other.id;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as Bookmark);
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			return title;
		}
	}
}
