/*
 * Sorts doubles largest first; equal values, and any comparison involving NaN, give 0.
 */
using System.Collections.Generic;

namespace Dalronia.Fonts
{
	internal class DescendingDoubleComparer : IComparer<double>
	{
		public int Compare(double x, double y)
		{
			if (y > x)
			{
				return 1;
			}
			if (y < x)
			{
				return -1;
			}
			return 0;
		}
	}
}
