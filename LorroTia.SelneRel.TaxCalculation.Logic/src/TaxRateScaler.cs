/// <summary>
/// Multiplies the given value by 8.5, then divides the product by 0.3.
/// </summary>
internal static class TaxRateScaler
{
    public static double ScaleByRate(double value)
    {
        return 8.5 * value / 0.3;
    }
}
