namespace Dalronia.Text
{
    /// <summary>
    /// Combined is 30, which is Flag2, Flag4, Flag8 and Flag16 together, without Flag1.
    /// </summary>
    [System.Flags]
    internal enum LineFlags : int
    {
        Flag1 = 1,
        Flag2 = 2,
        Flag4 = 4,
        Flag8 = 8,
        Flag16 = 16,
        Combined = 30,
    }

    internal enum BreakClass : byte
    {
        None = 0,
        Primary = 1,
        Secondary = 2,
        Class3 = 3,
        Class4 = 4,
        Class5 = 5,
    }

    internal enum ScriptClass : byte
    {
        Primary = 0,
        Secondary = 1,
        Mixed = 2,
        Other = 3,
    }

    internal enum CaseMode : byte
    {
        None = 0,
        Uppercase = 1,
        Lowercase = 2,
        Capitalize = 3,
    }
}
