/// <summary>
/// Holds one integer constant, AdultAge, which is set to eighteen.
/// </summary>
internal static class TaxConstants
{
    public const int AdultAge = 18;
}
