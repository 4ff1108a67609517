/*
 * Data-free method marker, allowed once per method and inherited by overrides.
 */
using System;

namespace Dalronia.Annotations
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	class AddFoAttributesAttribute : Attribute
	{
		public AddFoAttributesAttribute()
		{
		}
	}
}
