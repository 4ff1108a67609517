/*
 * Two read-only link targets: a jump to an element of a source document, and a reference to a path
 * outside it, optionally to an element there. Each has value equality over all of its fields, with
 * hash codes built from the same fields, so equal targets match and hash alike; ToString gives a
 * short tagged form of each.
 */
using System;

using Dalronia.Drawing.Links;

namespace Dalronia.Drawing.Links.Targets
{
	internal class GotoStatement : IElementHolder
	{
		/// <summary>
		/// bkg holds the target element and font the document it belongs to; both are exposed
		/// read-only.
		/// </summary>
		private readonly NavigationItem bkg;
		private readonly Dalronia.Publisher.Input.InputDocument font;

		public GotoStatement(NavigationItem bkg, Dalronia.Publisher.Input.InputDocument font)
		{
			this.bkg = bkg;
			this.font = font;
		}

		public NavigationItem Element
		{
			get
			{
				return bkg;
			}
		}

		public Dalronia.Publisher.Input.InputDocument Source
		{
			get
			{
				return font;
			}
		}

		/// <summary>
		/// Null gives false and the same reference gives true before the fields are compared, so
		/// two separately built statements for the same element and document are equal.
		/// </summary>
		public bool Equals(GotoStatement other)
		{
			if (object.ReferenceEquals(other, null))
			{
				return false;
			}
			if (object.ReferenceEquals(other, this))
			{
				return true;
			}
			return object.Equals(font, other.font) && object.Equals(bkg, other.bkg);
		}


		public override bool Equals(object obj)
		{
			// The as cast yields null for objects of any other type, and the typed overload turns
			// that into false.
			return Equals(obj as GotoStatement);
		}

		public override int GetHashCode()
		{
			// Combines the same two fields Equals compares; bkg.GetHashCode is called directly, so
			// hashing needs a non-null element.
			return CommonUtilities.GetHashCode(font) ^ bkg.GetHashCode();
		}
		public override string ToString()
		{
			return string.Format("goto:{0}", bkg);
		}

	}
	internal class ExternalReference : IElementHolder
	{
		private readonly NavigationItem element;
		private readonly bool isAbsolute;
		private readonly string path;
		private readonly Dalronia.Publisher.Input.InputDocument font;

		public ExternalReference(NavigationItem element, bool isAbsolute, string path, Dalronia.Publisher.Input.InputDocument font)
		{
			this.element = element;
			this.isAbsolute = isAbsolute;
			this.path = path;
			this.font = font;
		}

		public NavigationItem Element
		{
			get
			{
				return element;
			}
		}

		public bool IsAbsolute
		{
			get
			{
				return isAbsolute;
			}
		}

		public string Path
		{
			get
			{
				return path;
			}
		}

		public Dalronia.Publisher.Input.InputDocument Source
		{
			get
			{
				return font;
			}
		}

		public bool Equals(ExternalReference other)
		{
			if (object.ReferenceEquals(other, null))
			{
				return false;
			}
			if (object.ReferenceEquals(other, this))
			{
				return true;
			}
			// path is compared with string ==, which is ordinal and case-sensitive, so paths
			// differing only in letter case are not equal.
			return object.Equals(font, other.font) && isAbsolute == other.isAbsolute && path == other.path && object.Equals(element, other.element);
		}


		public override bool Equals(object obj)
		{
			return Equals(obj as ExternalReference);
		}

		public override int GetHashCode()
		{
			// Hashes all four fields that equality compares; path is hashed directly and so must
			// be non-null, while element goes through CommonUtilities.
			return CommonUtilities.GetHashCode(font) ^ path.GetHashCode() ^ CommonUtilities.GetHashCode(element) ^ isAbsolute.GetHashCode();
		}
		public override string ToString()
		{
			// A path doc with an element that prints as p2 gives external:doc#p2; without an
			// element it gives external:doc.
			if (!object.ReferenceEquals(element, null))
			{
				return string.Format("external:{0}#{1}", path, element);
			}
			else
			{
				return string.Format("external:{0}", path);
			}
		}
	}
}
