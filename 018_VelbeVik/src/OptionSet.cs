/// <summary>
/// Values are fixed, so renumbering changes any stored or compared option.
/// </summary>
internal enum OptionSet
{
    Zero = 0,
    One = 1,
    Two = 2
}
