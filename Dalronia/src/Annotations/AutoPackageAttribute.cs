/*
 * Data-free marker for classes, structs and interfaces, allowed once per type and inherited.
 */
using System;

namespace Dalronia.Annotations
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
	class AutoPackageAttribute : Attribute
	{
		public AutoPackageAttribute()
		{
		}
	}
}
