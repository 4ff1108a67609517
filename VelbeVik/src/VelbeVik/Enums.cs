/*
 * Enumerations whose members all carry explicit numbers. Casts and comparisons therefore depend on
 * the numbers rather than on the declaration order, and casting an unlisted integer yields an
 * unnamed value instead of an error.
 */
namespace VelbeVik
{
    /// <summary>
    /// Actual is zero, so it is the value an unassigned field of this type holds.
    /// </summary>
    public enum EnmCoefficientStatus
    {
        Actual = 0,
        Provisional = 1,
        PreviousYear = 2
    }

    public enum EnmCrossBorderCummuterOrigin
    {
        NotDefined = 0,
        Germany = 1,
        Italy = 2,
        France = 3,
        Austria = 4,
        Liechtenstein = 5
    }

    public enum EnmCumulationPeriod
    {
        None = 0,
        Year = 1,
        CalendarYear = 2
    }

    /// <summary>
    /// Numbering starts at one, so the default value zero matches no member.
    /// </summary>
    public enum EnmDataRange
    {
        Canton = 1,
        TaxParams = 2,
        Url = 3,
        Deductions = 4,
        Participations = 5,
        Texts = 6,
        Municipality = 7,
        Parish = 8,
        General = 9
    }

    /// <summary>
    /// No member has the value six: ThirdPillar3a is five and Assets jumps to seven.
    /// </summary>
    public enum EnmDeductionKind
    {
        InsurancePrimes = 0,
        OccupationsExpenses = 1,
        SecondEarner = 2,
        Children = 3,
        Personal = 4,
        ThirdPillar3a = 5,
        Assets = 7
    }

    /// <summary>
    /// Codes fall in groups by tens, and codes without a descriptive name keep their number as the
    /// name, such as Relationship14.
    /// </summary>
    public enum EnmDegreeOfRelationship
    {
        Spouse = 1,
        ParentInLaw = 2,
        SiblingInLaw = 3,
        ChildInLaw = 4,
        RegisteredPartner = 8,
        LifePartner = 9,
        Child = 11,
        Grandchild = 12,
        GreatGrandchild = 13,
        Relationship14 = 14,
        Relationship15 = 15,
        Relationship16 = 16,
        Relationship17 = 17,
        Relationship18 = 18,
        Parent = 21,
        Sibling = 22,
        Nephew = 23,
        Grandnephew = 24,
        GreatGrandnephew = 25,
        Relationship26 = 26,
        Relationship27 = 27,
        Relationship28 = 28,
        Grandparent = 31,
        Uncle = 32,
        Cousin = 33,
        SmallCousin = 34,
        Relationship35 = 35,
        Relationship36 = 36,
        Relationship37 = 37,
        Relationship38 = 38,
        GreatGrandparent = 41,
        GrandUncle = 42,
        SecondCousin = 43,
        Relationship44 = 44,
        Relationship45 = 45,
        Relationship46 = 46,
        Relationship47 = 47,
        Relationship48 = 48,
        Stepchild = 61,
        Stepparent = 62,
        Stepsibling = 63,
        StepUncle = 64,
        StepNephew = 65,
        StepGrandchild = 66,
        HalfSibling = 69,
        FosterChild = 71,
        FosterParent = 72,
        Employee = 91,
        Godchild = 92,
        Unrelated = 99
    }
}
