using System;

namespace VelbeVik
{
    public enum EnmGender
    {
        Male = 0,
        Female = 1
    }

    /// <summary>
    /// Income and asset tariff: Normal is the single persons' tariff, Reduced the married couples' one.
    /// </summary>
    public enum EnmTariffIncomeAssets
    {
        Normal = 0,
        Reduced = 1
    }

    /// <summary>
    /// Who receives a tax; combined as flags.
    /// </summary>
    [Flags]
    public enum EnmTaxPayee
    {
        Federal = 1,
        Canton = 2,
        Municipality = 4,
        Church = 8,
        All = Federal | Canton | Municipality | Church
    }

    /// <summary>
    /// Kind of tax of natural persons, and modifiers of the result; combined as flags.
    /// </summary>
    [Flags]
    public enum EnmTaxKind
    {
        Income = 1,
        Asset = 2,
        Providence = 4,
        LiquidationBenefit = 8,
        Gift = 16,
        Heritage = 32,
        EstateOfInheritance = 64,
        MarginalTaxRate = 128,
        UnitaryRate = 256,
        TaxDifference = 512
    }

    /// <summary>
    /// Kind of tax of legal bodies; combined as flags.
    /// </summary>
    [Flags]
    public enum EnmTaxKindLegal
    {
        Profits = 1,
        Capital = 2,
        TaxFixedRate = 4,
        ProfitRecapture = 8,
        LandValueIncrement = 16,
        TaxCantonMunCurPeriod = 32,
        TaxDifference = 64,
        MarginalTaxRate = 128
    }

    public enum EnmLegalBodyType
    {
        CorporateEntity,
        Cooperative,
        Association,
        Foundation,
        OtherLegalBody,
        HoldingCompany,
        HoldingRegular,
        DomiciliaryCompany,
        ManagementCompany,
        InvestmentCompany,
        CollectiveCapitalInvestments,
        LegalBodyAtSpecialRate
    }

    /// <summary>
    /// Kind of a tariff scale, as the tax data names it.
    /// </summary>
    public enum EnmScaleType
    {
        Income,
        Assets,
        AssetsAdditional,
        Profit,
        ProfitAssociation,
        Capital,
        CapitalHolding,
        CapitalAssociation,
        PensionCapital,
        PensionCapitalSource,
        Inheritance,
        PropertyGain,
        PropertyGainIncrement,
        PropertyGainReduction,
        PropertyGainIndex,
        RealestateTransfer,
        DeductionLowIncomes,
        MonthlyIncomeSmallFarmer,
        TaxAtSourceArtists
    }

    /// <summary>
    /// Whom a scale applies to, as the tax data names it.
    /// </summary>
    public enum EnmScaleMaritalStatus
    {
        All,
        Married,
        Unmarried
    }

    public enum EnmWithSecondPillar
    {
        None,
        OnePartnerOrSingle,
        TwoPartners
    }

    public enum EnmSecondEarner
    {
        No,
        YesUnder50K,
        YesOver50K
    }

    public enum EnmTargetPerson
    {
        BothPersons,
        Person1,
        Person2
    }

    /// <summary>
    /// Cantonal info texts; the text selectors of the tax data name them (attribute "TextType").
    /// </summary>
    public enum EnmTextType
    {
        AssetIncomeTariffTooltip,
        GiftTaxLine2,
        InheritanceTaxLine2,
        InfoAllowance,
        InfoDeductionSecondEarner,
        InfoCantonoalTaxbillsAllowance,
        InfoCantonoalTaxbillsAssessmentBasisProfession,
        InfoCantonoalTaxbillsCostInsurancesAndOccupationalExpenses,
        InfoCantonoalTaxbillsDeductionAssets,
        InfoCantonoalTaxbillsDeductionChildren,
        InfoCantonoalTaxbillsDeductionInstruction,
        InfoCantonoalTaxbillsMinParticipation,
        InfoCantonoalTaxbillsTargetedDeduction,
        RealEstateGainSurcharge
    }

    /// <summary>
    /// Extra input fields a canton's calculation asks for.
    /// </summary>
    public enum EnmSpecialField
    {
        DividendNextYear,
        InvestmentIncome,
        MovablePropertyIncome,
        NetIncomeDeducted,
        PrivilegedDividend,
        ProportionalCapital,
        PureIncome,
        RealestateValue,
        SecondaryIncome,
        SocialDeductions,
        TaxRebateGe
    }

    /// <summary>
    /// Wage a deduction is based on (attribute "basislohn").
    /// </summary>
    public enum enmAbzugBasislohn
    {
        Brutto
    }

    /// <summary>
    /// Wage the second-earner deduction is based on (attribute "basis").
    /// </summary>
    public enum enmAbzugBasisZweitverdiener
    {
        Brutto2
    }

    /// <summary>
    /// Rate of the withholding tax on pension capital.
    /// </summary>
    public enum TaxPcDataTaxType
    {
        Full,
        Reduced
    }

    /// <summary>
    /// Figure of the OASI calculation for non-gainfully employed persons, in the order of the wrapper's
    /// OasiNonGainfulCalculationType: net contribution, mandatory contribution, eligible contribution,
    /// relevant amount.
    /// </summary>
    public enum EnmOasiNonGainfulCalculationTarget
    {
        ENM_OASI_CALC_AHV_BEITRAG_NETTO,
        ENM_OASI_CALC_AHV_PFLICHTBEITRAG,
        ENM_OASI_CALC_BEITRAGSPFLICHT,
        ENM_OASI_CALC_BETRAGSPFLICHT
    }
}

namespace VelbeVik.TextLookup
{
    /// <summary>
    /// Language of a text template (attribute "lang").
    /// </summary>
    public enum EnmLanguage
    {
        NotSet = 0,
        German = 1,
        French = 2,
        Italian = 3,
        English = 4
    }
}

namespace VelbeVik.BusinessLogic
{
    /// <summary>
    /// Social insurance contributions deducted from a wage; combined as flags.
    /// </summary>
    [Flags]
    public enum ContributionType
    {
        NotSet = 0,
        AHV = 1,
        IV = 2,
        EO = 4,
        ALV = 8
    }

    public enum ContributorType
    {
        NotSet,
        Employee,
        Employer,
        Other
    }
}

namespace VelbeVik.TaxAtSource
{
    /// <summary>
    /// Gender a withholding tariff applies to.
    /// </summary>
    public enum enmTasGenderType
    {
        all,
        male,
        female
    }
}

namespace VelbeVik.Calculations
{
    /// <summary>
    /// One calculation step: parameters in, result out.
    /// </summary>
    public interface ICalculator<TParameter, TResult>
    {
        TResult Calculate(TParameter parameter);
    }
}
