/*
 * Holds a target view on a page: a fit mode, a rectangle given as left, bottom, right and top, and
 * a zoom. Equality compares every field by value, and ToString lists them in one line.
 */
using System;
using Dalronia.Publisher.Output;

namespace Dalronia.Drawing.Links
{
	///<summary>
	/// Destination view.
	///</summary>
	internal class Destination : NavigationItem, IEquatable<Destination>
	{
		public enum FitMode
		{
			XYZ,
			Fit,
			FitH,
			FitV,
			FitR,
			FitB,
			FitBH,
			FitBV
		}

		private readonly PageView page;
		private readonly double left;
		private readonly double top;
		private readonly double bottom;
		private readonly double right;
		private readonly double zoom;
		private readonly FitMode pageMode;

		/// <summary>
		/// The parameters run left, bottom, right, top, which is not the order the properties are
		/// declared in. Callers passing top before bottom would swap them silently.
		/// </summary>
		internal Destination(FitMode pageMode, PageView page, double left, double bottom, double right, double top, double zoom)
		{
			this.pageMode = pageMode;
			this.page = page;
			this.left = left;
			this.bottom = bottom;
			this.right = right;
			this.top = top;
			this.zoom = zoom;
		}

		public PageView Page
		{
			get { return page; }
		}

		public double Left
		{
			get { return left; }
		}

		public double Top
		{
			get { return top; }
		}

		public double Bottom
		{
			get { return bottom; }
		}

		public double Right
		{
			get { return right; }
		}
	
		public double Zoom
		{
			get { return zoom; }
		}

		public FitMode PageMode
		{
			get { return pageMode; }
		}

		/// <summary>
		/// double.Equals treats NaN as equal to NaN, so two destinations that both leave a
		/// coordinate or the zoom unset as NaN still compare equal.
		/// </summary>
		public bool Equals(Destination other)
		{
			if (object.ReferenceEquals(other, null)) return false;

			if (object.ReferenceEquals(other, this)) return true;

			return Equals(page, other.page)
					 && left.Equals(other.left)
					 && right.Equals(other.right)
					 && top.Equals(other.top)
					 && bottom.Equals(other.bottom)
					 && zoom.Equals(other.zoom)
					 && pageMode.Equals(other.pageMode);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as Destination);
		}

		/// <summary>
		/// Zoom is left out of the hash. This stays consistent with Equals, because destinations
		/// that differ only in zoom merely share a hash value.
		/// </summary>
		public override int GetHashCode()
		{
			return page.GetHashCode()
				^ left.GetHashCode() ^ right.GetHashCode()
				^ top.GetHashCode() ^ bottom.GetHashCode()
				^ pageMode.GetHashCode();
		}

		public override string ToString()
		{
			return string.Format("{0} {1} {2} {3} {4} {5} {6}", page, pageMode, ToString(left), ToString(bottom), ToString(right), ToString(top), ToString(zoom));
		}

		/// <summary>
		/// An unset (NaN) coordinate gives an empty string, so only the values that are set appear
		/// in ToString. Each value that is set is written with a leading space.
		/// </summary>
		private static string ToString(double x)
		{
			if (double.IsNaN(x)) return string.Empty;
			return TextFormatter.Format(" {0}", x);
		}
	}
}
