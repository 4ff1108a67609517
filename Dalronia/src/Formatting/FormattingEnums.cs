namespace Dalronia.Formatting
{
    internal enum AlignKind : int
    {
        Start = 0,
        Center = 1,
        End = 2,
        Left = 3,
        Right = 4,
        Justify = 5,
        // Where a line puts the space its line height leaves over its content (InlineBox.Container,
        // read when an area's layout is finished): Start, Center and End put it before, on both
        // sides of or after the line; None adds none; Proportional shares it between the two sides
        // by their extents (all after the line when the height exceeds the content); PreferAfter
        // puts it after the line and never below zero.
        None = 6,
        Proportional = 7,
        PreferAfter = 8,
    }

    /// <summary>
    /// As an inline box's Mode it is the line-height shift adjustment: Consider (HTML's Visible,
    /// and what the Word layout uses) lets a child's baseline shift move the line's extents, Disregard
    /// (HTML's Hidden) ignores it.
    /// </summary>
    internal enum OverflowKind : int
    {
        Visible = 0,
        Hidden = 1,
        Consider = Visible,
        Disregard = Hidden,
    }

    [System.Flags]
    internal enum BoxFlags : int
    {
        None = 0,
        Flag1 = 1,
        Flag2 = 2,
        Flag4 = 4,
        Flag8 = 8,
        Flag16 = 16,
        Flag32 = 32,
        /// <summary>
        /// Flag44 is Flag4, Flag8 and Flag32 combined.
        /// </summary>
        Flag44 = 44,
    }
}
