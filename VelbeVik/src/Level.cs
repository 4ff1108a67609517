/// <summary>
/// Three levels valued one to three; the default, zero, is unnamed.
/// </summary>
internal enum Level
{
    One = 1,
    Two = 2,
    Three = 3
}
