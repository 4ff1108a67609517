using System;

namespace Dalronia.Annotations
{
	/// <summary>
	/// Marker with no data for the methods that write to the log (written from its use on
	/// FoLayoutBuilder.Error).
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	class LogWriterMethodAttribute : Attribute
	{
	}
}
