using System;

namespace Dalronia.Fonts
{
	/// <summary>
	/// Marker on a font-table member: the table version from which the member is present.
	/// Without a number the member is present in every version.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	class SinceVersionAttribute : Attribute
	{
		public SinceVersionAttribute()
		{
		}

		public SinceVersionAttribute(double version)
		{
		}
	}

	/// <summary>
	/// Marker on a CFF font member: the table of the font it is read from.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	class CategoryAttribute : Attribute
	{
		public CategoryAttribute(TableKind table)
		{
		}
	}
}
