namespace Dalronia.Formatting.Contents
{
    internal enum ContentKind2 : int
    {
        Body = 0,
        Header = 1,
        Footer = 2,
        /// <summary>
        /// None is 3 here rather than zero, so a default value is Body and not None.
        /// </summary>
        None = 3,
        n5DC5 = 4,
        n7931 = 5,
    }

    internal enum VerticalAlign : int
    {
        Baseline = 0,
        Top = 1,
        Middle = 2,
        Bottom = 3,
    }

    internal enum BorderKind : int
    {
        Start = 0,
        Inner = 1,
        Outer = 2,
        Both = 3,
        All = 4,
        // A page's stage under the names the page builder uses: waiting to be resolved,
        // resolved, queued behind an emitted page, printed.
        Pending = Inner,
        Resolved = Outer,
        Queued = Both,
        Printed = All,
    }

    internal enum SpacingKind : int
    {
        Normal = 0,
        Before = 1,
        After = 2,
        /// <summary>White space kept as written (a preformatted paragraph).</summary>
        Fixed = 3,
    }

    internal enum LengthMode : int
    {
        /// <summary>A new table's mode before a reader sets Auto or Fixed; the column layout rejects it.</summary>
        Undefined = -1,
        Auto = 0,
        Fixed = 1,
    }
}
