namespace TaxService.Core.Model.Enums
{
    // The status of a result (ResultBase.StatusCode): Ok, or Error with ErrorCode and ErrorMessage set.

    public enum BatchStatusCode { Ok, Error }

    /// <summary>
    /// Ok comes first and is therefore 0, the default of the enum, so a result whose status is
    /// never set reads as Ok. Every status enum here keeps that order.
    /// </summary>
    public enum CantonStatusCode { Ok, Error }

    public enum MunicipalityStatusCode { Ok, Error }

    public enum ZipCityStatusCode { Ok, Error }

    public enum IncomeTaxStatusCode { Ok, Error }

    public enum IncomeAssetTaxStatusCode { Ok, Error }

    public enum IncomeAssetTaxDetailedStatusCode { Ok, Error }

    public enum IncomeAssetComparisonStatusCode { Ok, Error }

    public enum IncomeTaxAtSourceStatusCode { Ok, Error }

    public enum ProfitCapitalTaxStatusCode { Ok, Error }

    public enum ProfitCapitalComparisonStatusCode { Ok, Error }

    public enum ProvidenceCapitalTaxStatusCode { Ok, Error }

    public enum ProvidenceCapitalTaxAtSourceStatusCode { Ok, Error }

    public enum RealEstateTaxStatusCode { Ok, Error }

    public enum RealEstateTransferTaxStatusCode { Ok, Error }

    public enum RealEstateTransferTaxComparisonStatusCode { Ok, Error }
}

namespace TaxService.Core.Model.Enums.InheritanceGift
{
    /// <summary>
    /// As in the other status enums, Ok is 0 and the default, so an unset status counts as Ok; keep
    /// it the first member.
    /// </summary>
    public enum InheritanceGiftTaxStatusCode { Ok, Error }

    /// <summary>Whether an inheritance or a gift is taxed.</summary>
    public enum InheritanceGiftTaxType { Inheritance, Gift }

    /// <summary>Relationship of the beneficiary to the deceased or donor (as 018's EnmDegreeOfRelationship).</summary>
    public enum DegreeOfRelationship
    {
        Spouse = 1, ParentInLaw = 2, SiblingInLaw = 3, ChildInLaw = 4, RegisteredPartner = 8, LifePartner = 9,
        Child = 11, Grandchild = 12, GreatGrandchild = 13,
        Parent = 21, Sibling = 22, Nephew = 23, Grandnephew = 24, GreatGrandnephew = 25,
        Grandparent = 31, Uncle = 32, Cousin = 33, SmallCousin = 34,
        GreatGrandparent = 41, GrandUncle = 42, SecondCousin = 43,
        Stepchild = 61, Stepparent = 62, Stepsibling = 63, StepUncle = 64, StepNephew = 65, StepGrandchild = 66, HalfSibling = 69,
        FosterChild = 71, FosterParent = 72, Employee = 91, Godchild = 92, Unrelated = 99
    }
}
