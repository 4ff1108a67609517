/// <summary>
/// Three states valued zero to two; toearly, being zero, is the default.
/// </summary>
internal enum OptionSet
{
    toearly = 0,
    toolate = 1,
    accepted = 2
}
