using System;

namespace Dalronia.n1AAF
{
	/// <summary>
	/// Marker with no data; one per method, inherited by overrides.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	class AddFoAttributesAttribute : Attribute
	{
		public AddFoAttributesAttribute()
		{
		}
	}
}
