namespace TaxService.Core.Model.Enums
{
    // Members and numbers follow the program's own enums of the same meaning (043, 007, 018) where
    // there is one, else the DTOs' documentation.

    /// <summary>Language of texts (as 007's Language).</summary>
    public enum Language { NotSet = 0, German = 1, French = 2, Italian = 3, English = 4 }

    /// <summary>Religious denomination; None pays no church tax (numbers as 043's DenominationType).</summary>
    public enum Denomination { None = 0, Evangelical = 1, RomanCatholic = 2, ChristianCatholic = 3, Jewish = 4 }

    /// <summary>Single or double (married) taxation.</summary>
    public enum Partnership { Single, Married }

    /// <summary>Tariff applied for the tax calculation.</summary>
    public enum Tariff { Normal, Reduced, Married }

    public enum Gender { Male, Female }

    public enum LegalFormType { CorporateEntity = 0, Cooperative = 1, InvestmentCompany = 2, HoldingCompany = 3, DomiciliaryCompany = 4, ManagementCompany = 5, Association = 6, Foundation = 7, OtherLegalEntity = 8, CollectiveCapitalInvestments = 9 }

    public enum TaxableEntityType { NaturalPerson, CorporateEntity, Association }

    public enum RealEstateUsageType { ForOwnUse, InvestmentProperty, CommercialProperty, ProductionProperty }

    /// <summary>Country a cross-border commuter comes from (as 018's EnmCrossBorderCummuterOrigin).</summary>
    public enum CrossBorderCommuterOrigin { NotDefined = 0, Germany = 1, Italy = 2, France = 3, Austria = 4, Liechtenstein = 5 }

    /// <summary>Filter of a canton-wide comparison; null means AllMunicipalities.</summary>
    public enum IncomeAssetTaxCantonComparisonFilterType { AllMunicipalities }
}
