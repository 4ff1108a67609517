/*
 * Parameter attribute, allowed once per parameter, that keeps the ImageFormat2 value given to its
 * constructor and exposes it read-only as Role.
 */
using System;

namespace Dalronia.Annotations
{
	[AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
	class AddFoAttributesMethodParamAttribute : Attribute
	{
		private readonly ImageFormat2 role;
		public AddFoAttributesMethodParamAttribute(ImageFormat2 role)
		{
			this.role = role;
		}
		public ImageFormat2 Role
		{
			get { return this.role; }
		}
	}
}
