namespace Dalronia.Formatting.Layout
{
    /// <summary>
    /// The numbers are fixed positions; keep each value when adding kinds, since code may compare
    /// or store them.
    /// </summary>
    internal enum ElementKind : int
    {
        Text = 0,
        Image = 1,
        Root2 = 2,
        Frame = 3,
        Body = 4,
        Group = 5,
        Shapes2 = 6,
        Row = 7,
        Section = 8,
        Page = 9,
        Marker = 10,
        Field2 = 11,
        FieldEnd = 12,
        Break = 13,
        /// <summary>
        /// An element with no kind of its own (the builder's default, and the transparent
        /// wrappers the formatters pass through); callers write it as None or Unknown.
        /// </summary>
        None = 14,
        Unknown = None,
        /// <summary>A leader (fill between text, such as dots before a page number); the content tree treats it like a break.</summary>
        Leader = 15,
    }

    internal enum BorderSide : int
    {
        Start = 0,
        End = 1,
        Both = 2,
    }

    internal enum PropertyId : int
    {
        Background = 0,
        Style = 1,
        TextFormat = 2,
        Anchor = 3,
        IsVisible = 4,
        IsDirty = 5,
        Margin = 6,
        Padding = 7,
        Borders = 8,
        Gutters = 9,
        Rows = 10,
        Heights = 11,
        Sizes = 12,
        ColumnIndexes = 13,
        Shadows = 14,
        Outlines = 15,
        IsBreakable = 16,
        Origin = 17,
        Children = 18,
        Placement = 19,
        Layout = 20,
        IsHidden = 21,
        Decoration = 22,
        IsKeepTogether = 23,
        LeftEdge = 24,
        RightEdge = 25,
        Justification = 26,
        Selection = 27,
        Tooltip = 28,
        Measure = 29,
        Translation = 30,
        Frame = 31,
        Corner = 32,
        Priority = 33,
        Numbering = 34,
        Alignment = 35,
        Owner = 36,
        Weight = 37,
        Scale = 38,
        Property39 = 39,
        Property40 = 40,
        Property41 = 41,
        Property42 = 42,
        Property43 = 43,
        /// <summary>
        /// Clear sits at 44, directly after the last numbered property, so a new property placed
        /// before it would shift nothing only if it takes a new value.
        /// </summary>
        Clear = 44,
    }
}
