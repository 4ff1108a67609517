namespace Dalronia.Formatting {
	using Dalronia.Formatting.Contents;
	using Dalronia.Formatting.Layout;
	using Dalronia.Xml;

	/// <summary>
	/// Auto is zero, so it is the value an uninitialized field takes by default. As an inline
	/// box's Frame it is the line-stacking strategy: MaxHeight (the FO formatter's font-height)
	/// adds nothing to the parent line, which keeps its line height; FontHeight (the FO
	/// formatter's max-height, HTML's Normal, and what the Word layout uses) adds the child's extents as
	/// they are, so the line is as tall as its tallest content; LineHeight (HTML's Centered)
	/// centres the child within its line height first.
	/// </summary>
	internal enum BreakKind {
		Auto = 0x0000,
		Page = 0x0001,
		Column = 0x0002,
		MaxHeight = 0x0003,
		FontHeight = 0x0004,
		LineHeight = 0x0005,
		Normal = FontHeight,
		Centered = LineHeight
	}
}
