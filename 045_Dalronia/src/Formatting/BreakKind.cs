namespace Dalronia.Formatting {
	using Dalronia.Formatting.Contents;
	using Dalronia.Formatting.Layout;
	using Dalronia.Xml;

	/// <summary>
	/// Auto is zero, so it is the value an uninitialized field takes by default.
	/// </summary>
	internal enum BreakKind {
		Auto = 0x0000,
		Page = 0x0001,
		Column = 0x0002
	}
}
