/// <summary>
/// Completes the description of a second-pillar disability pension with the part it stands for,
/// since each pension is split into a mandatory (BVG) and a supplementary entry.
/// </summary>
internal static class SecondPillarDisabilityAccidentIllnessDescriptionGenerator
{
    public static string CompleteDescription(string description, bool mandatory)
    {
        return $"{description} ({(mandatory ? "obligatorisch" : "überobligatorisch")})";
    }
}
