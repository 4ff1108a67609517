/// <summary>
/// What the OASI pension formula returns: the yearly pension or the scale (1 to 44).
/// </summary>
internal enum OasiPensionValueType
{
    Pension,
    Scale
}
