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
    }

    internal enum OverflowKind : int
    {
        Visible = 0,
        Hidden = 1,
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
