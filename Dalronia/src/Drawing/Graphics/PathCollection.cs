/*
 * Holds an ordered list of PathBuilder<double> and treats null as the empty collection: Empty
 * returns null, IsNullOrEmpty accepts both, and the Append helpers create or combine collections
 * around that rule. Cloning is shallow, so a clone shares its builder objects with the original.
 */
using System;
using System.Collections.Generic;

using Dalronia.Drawing;

namespace Dalronia.Drawing.Graphics
{
	class PathCollection : ICloneable<PathCollection>, ICloneable
	{
		private List<PathBuilder<double>> segments = new List<PathBuilder<double>>();
		public List<PathBuilder<double>> Paths
		{
			get
			{
				return segments;
			}
		}


		/// <summary>
		/// A null region returns false and leaves current untouched; a null current is replaced by
		/// a new collection holding just region.
		/// </summary>
		public static bool Append(ref PathCollection current, PathBuilder<double> region)
		{
			if (region == null)
			{
				return false;
			}

			if (current == null)
			{
				current = new PathCollection();
				current.segments.Add(region);
				return true;
			}


			current.segments.Add(region);
			return true;
		}
		/// <summary>
		/// If either side is null or empty, the other argument itself is returned, not a copy;
		/// otherwise a new collection holds a's builders followed by regionB's.
		/// </summary>
		public static PathCollection Append(PathCollection a, PathCollection regionB)
		{
			if (PathCollection.IsNullOrEmpty(a))
			{
				return regionB;
			}
			if (PathCollection.IsNullOrEmpty(regionB))
			{
				return a;
			}
			PathCollection r = a.Clone();
			r.segments.AddRange(regionB.segments);
			return r;
		}

		public static PathCollection Empty()
		{
			return null;
		}

		/// <summary>
		/// Needs a non-null region; use IsNullOrEmpty when null is possible.
		/// </summary>
		public static bool IsEmpty(PathCollection region)
		{
			return region.segments.Count == 0;
		}
		public static bool IsNullOrEmpty(PathCollection region)
		{
			return region == null || region.segments.Count == 0;
		}
		/// <summary>
		/// AddRange copies references, so the clone has its own list but the same PathBuilder
		/// objects.
		/// </summary>
		public PathCollection Clone()
		{
			PathCollection r = new PathCollection();
			r.segments.AddRange(segments);
			return r;
		}
		object ICloneable.Clone()
		{
			return this.Clone();
		}
	}
}
