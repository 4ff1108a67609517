/*
 * Class attribute that may be applied several times, each instance recording a list of types (one
 * type, or any number passed as params) exposed through Types.
 */
using System;

namespace Dalronia.Annotations
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	class RefractionalClassAttribute : Attribute
	{
		private readonly Type[] types; 
		public RefractionalClassAttribute(Type type)
		{
			this.types = new Type[] { type };
		}

		public RefractionalClassAttribute(params Type[] types)
		{
			this.types = types;
		}

		public Type[] Types
		{
			get { return this.types; }
		}
	}
}
