/*
 * Supplies the keyword strings that tie template fields to tax data, chosen first by tax kind and
 * then by field. GetKeyword routes each of the five tax kinds to a private helper. Each helper
 * switches on the field and passes a typed property selector to that kind's own logic class, whose
 * GetExportKeyword returns the keyword. No state is kept, so calls can come in any order. Unknown
 * combinations return null rather than throwing, and the language keyword is a fixed constant
 * outside this routing.
 */
using System;
using System.Linq.Expressions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic
{
    /// <summary>
    /// Class to get the keyword which is used at template.
    /// for excel.
    /// </summary>
    public static class KeywordFactory
    {
        /// <summary>
        /// Returned unchanged by GetLanguageKeyword; no logic class is asked for it.
        /// </summary>
        private const string LANGUAGE_KEYWORD = "tw_language";

        /// <summary>
        /// The lookup has two steps: the tax kind picks one of the helpers below, and that helper
        /// resolves the field. Each helper supports its own subset of fields, so the same
        /// KeywordFieldType can give a keyword for one kind and null for another.
        /// </summary>
        public static string GetKeyword(KeywordTaxKindType taxKind, KeywordFieldType fieldType)
        {
            switch (taxKind)
            {
                case KeywordTaxKindType.IncomeAsset:
                    return GetIncomeAssetKeyword(fieldType);
                case KeywordTaxKindType.InheritanceGift:
                    return GetInheritanceGiftKeyword(fieldType);
                case KeywordTaxKindType.ProfitCapital:
                    return GetProfitCapitalKeyword(fieldType);
                case KeywordTaxKindType.ProvidenceCapital:
                    return GetProvidenceCaptial(fieldType);
                case KeywordTaxKindType.RealestateGain:
                    return GetRealestateGainKeyword(fieldType);

            }
            // Reached for any tax kind not listed, for example a KeywordTaxKindType cast from an
            // unknown integer; callers get null, not an exception.
            return null;
        }
        
        public static string GetLanguageKeyword()
        {
            return LANGUAGE_KEYWORD;
        }

        /// <summary>
        /// Income and asset keywords for ten fields. In each call the type arguments give the class
        /// that declares the selected property and the property's type.
        /// </summary>
        private static string GetIncomeAssetKeyword(KeywordFieldType fieldType)
        {
            switch (fieldType)
            {
                case KeywordFieldType.Year:
                    // Year is read from IncomeVariant, while the location fields below come from
                    // DomicileData and the person fields come from the result classes.
                    return IALogic.GetExportKeyword<IncomeVariant, int>(p => p.Year);
                case KeywordFieldType.Canton:
                    return IALogic.GetExportKeyword<DomicileData, CantonType>(p => p.Canton);
                case KeywordFieldType.Municipality:
                    return IALogic.GetExportKeyword<DomicileData, string>(p => p.Municipality);
                case KeywordFieldType.PartnershipType:
                    return IALogic.GetExportKeyword<IncomeVariantResult, PartnershipType>(p => p.Partnership);
                case KeywordFieldType.DenominationLeading:
                    return IALogic.GetExportKeyword<IncomeTaxPayerResult, DenominationType>(p => p.DenominationLeading);
                case KeywordFieldType.DenominationSecond:
                    return IALogic.GetExportKeyword<IncomeTaxPayerResult, DenominationType>(p => p.DenominationSecond);
                case KeywordFieldType.ParishLeading:
                    return IALogic.GetExportKeyword<DomicileData, string>(p => p.ParishLeading);
                case KeywordFieldType.ParishSecond:
                    return IALogic.GetExportKeyword<DomicileData, string>(p => p.ParishSecond);
                case KeywordFieldType.ChildrenCount:
                    return IALogic.GetExportKeyword<IncomeTaxPayerResult, int>(p => p.ChildrenCount);
                case KeywordFieldType.WithSecondPillar:
                    // WithSecondPillar is answered with the decimal PaymentLobLeading property of
                    // IncomeDetailVarious, not with a property of that name.
                    return IALogic.GetExportKeyword<IncomeDetailVarious, decimal>(p => p.PaymentLobLeading);
            }
            // Fields this tax kind does not cover, such as GenderLeading or LegalForm, return
            // null.
            return null;
        }


        /// <summary>
        /// Inheritance and gift keywords for four fields: Year, Canton, Municipality and
        /// DegreeOfRelationship. For example, GetKeyword(InheritanceGift, ChildrenCount) falls
        /// through this switch and returns null.
        /// </summary>
        private static string GetInheritanceGiftKeyword(KeywordFieldType fieldType)
        {
            switch (fieldType)
            {
                case KeywordFieldType.Year:
                    return IGLogic.GetExportKeyword<InheritanceGiftVariant, int>(p => p.Year);
                case KeywordFieldType.Canton:
                    return IGLogic.GetExportKeyword<DomicileData, CantonType>(p => p.Canton);
                case KeywordFieldType.Municipality:
                    return IGLogic.GetExportKeyword<DomicileData, string>(p => p.Municipality);
                case KeywordFieldType.DegreeOfRelationship:
                    // DegreeOfRelationship reads RelationshipType, a BeneficiaryType, which
                    // ConverterFactory maps with BeneficiaryTypeConverter.
                    return IGLogic.GetExportKeyword<InheritanceGiftTaxPayer, BeneficiaryType>(p => p.RelationshipType);
            }
            return null;
        }


        /// <summary>
        /// Real-estate gain keywords for six fields. Unlike income asset and providence capital
        /// there is no DenominationSecond case, so that field returns null here.
        /// </summary>
        private static string GetRealestateGainKeyword(KeywordFieldType fieldType)
        {
            switch (fieldType)
            {
                case KeywordFieldType.Year:
                    // Year comes from the DateTime SaleDate of RealestateSaleDomicile rather than
                    // from an int Year property.
                    return RGLogic.GetExportKeyword<RealestateSaleDomicile, DateTime>(p => p.SaleDate);
                case KeywordFieldType.Canton:
                    return RGLogic.GetExportKeyword<DomicileData, CantonType>(p => p.Canton);
                case KeywordFieldType.Municipality:
                    return RGLogic.GetExportKeyword<DomicileData, string>(p => p.Municipality);
                case KeywordFieldType.DenominationLeading:
                    return RGLogic.GetExportKeyword<RealestateSaleTaxPayerResult, DenominationType>(p => p.DenominationLeading);
                case KeywordFieldType.ParishLeading:
                    return RGLogic.GetExportKeyword<DomicileData, string>(p => p.ParishLeading);
                case KeywordFieldType.ParishSecond:
                    return RGLogic.GetExportKeyword<DomicileData, string>(p => p.ParishSecond);

            }
            return null;
        }

        /// <summary>
        /// Providence capital keywords, the widest set with eleven fields, and the only helper here
        /// that handles GenderLeading and GenderSecond.
        /// </summary>
        private static string GetProvidenceCaptial(KeywordFieldType fieldType)
        {
            switch (fieldType)
            {
                case KeywordFieldType.Year:
                    // Year is taken from ProvidenceCapitalDomicile, and ChildrenCount below from
                    // ProvidenceCapitalDomicileResult, whereas income asset reads children from
                    // IncomeTaxPayerResult.
                    return ProvidenceCapitalLogic.GetExportKeyword<ProvidenceCapitalDomicile, int>(p => p.Year);
                case KeywordFieldType.Canton:
                    return ProvidenceCapitalLogic.GetExportKeyword<DomicileData, CantonType>(p => p.Canton);
                case KeywordFieldType.Municipality:
                    return ProvidenceCapitalLogic.GetExportKeyword<DomicileData, string>(p => p.Municipality);
                case KeywordFieldType.PartnershipType:
                    return ProvidenceCapitalLogic.GetExportKeyword<ProvidenceCapitalVariantResult, PartnershipType>(p => p.Partnership);
                case KeywordFieldType.DenominationLeading:
                    return ProvidenceCapitalLogic.GetExportKeyword<ProvidenceCapitalTaxPayerResult, DenominationType>(p => p.DenominationLeading);
                case KeywordFieldType.DenominationSecond:
                    return ProvidenceCapitalLogic.GetExportKeyword<ProvidenceCapitalTaxPayerResult, DenominationType>(p => p.DenominationSecond);
                case KeywordFieldType.ParishLeading:
                    return ProvidenceCapitalLogic.GetExportKeyword<DomicileData, string>(p => p.ParishLeading);
                case KeywordFieldType.ParishSecond:
                    return ProvidenceCapitalLogic.GetExportKeyword<DomicileData, string>(p => p.ParishSecond);
                case KeywordFieldType.GenderLeading:
                    return ProvidenceCapitalLogic.GetExportKeyword<ProvidenceCapitalTaxPayerResult, GenderType>(p => p.GenderLeading);
                case KeywordFieldType.GenderSecond:
                    return ProvidenceCapitalLogic.GetExportKeyword<ProvidenceCapitalTaxPayerResult, GenderType>(p => p.GenderSecond);
                case KeywordFieldType.ChildrenCount:
                    return ProvidenceCapitalLogic.GetExportKeyword<ProvidenceCapitalDomicileResult, int>(p => p.ChildrenCount);
            }
            return null;
        }

        /// <summary>
        /// Profit and capital keywords for four fields, with LegalForm read from the LegalFormType
        /// property of ProfitCapitalTaxPayerResult.
        /// </summary>
        private static string GetProfitCapitalKeyword(KeywordFieldType fieldType)
        {
            switch (fieldType)
            {
                case KeywordFieldType.Year:
                    return PCLogic.GetExportKeyword<ProfitCapitalVariant, int>(p => p.Year);
                case KeywordFieldType.Canton:
                    return PCLogic.GetExportKeyword<DomicileData, CantonType>(p => p.Canton);
                case KeywordFieldType.Municipality:
                    return PCLogic.GetExportKeyword<DomicileData, string>(p => p.Municipality);
                case KeywordFieldType.LegalForm:
                    return PCLogic.GetExportKeyword<ProfitCapitalTaxPayerResult, LegalFormType>(p => p.LegalFormType);
            }
            return null;
        }
    }
}
