/*
 * Data-free marker for methods, properties, fields, parameters or delegates; it has only the
 * default constructor.
 */
using System;

namespace Dalronia.Annotations
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = false, Inherited = true)]
	class InjectAttribute : Attribute
	{
	}
}
