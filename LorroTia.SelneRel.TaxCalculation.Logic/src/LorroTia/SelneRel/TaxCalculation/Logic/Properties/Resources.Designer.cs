using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace LorroTia.SelneRel.TaxCalculation.Logic.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode]
    public class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("LorroTia.SelneRel.TaxCalculation.Logic.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string DomicileShortNameText
        {
            get { return ResourceManager.GetString("DomicileShortNameText", resourceCulture); }
        }

        public static string ExceptinoTextMissingPrimaryKeyInClass
        {
            get { return ResourceManager.GetString("ExceptinoTextMissingPrimaryKeyInClass", resourceCulture); }
        }

        public static string ExceptionTextCalculateIncomeTaxesNotCalculated
        {
            get { return ResourceManager.GetString("ExceptionTextCalculateIncomeTaxesNotCalculated", resourceCulture); }
        }

        public static string ExceptionTextCalculateProfitCapitalTaxesNotCalculated
        {
            get { return ResourceManager.GetString("ExceptionTextCalculateProfitCapitalTaxesNotCalculated", resourceCulture); }
        }

        public static string ExceptionTextCalculateProvidenceCapitalPaymentNotCalculated
        {
            get { return ResourceManager.GetString("ExceptionTextCalculateProvidenceCapitalPaymentNotCalculated", resourceCulture); }
        }

        public static string ExceptionTextCalculateRankingFailed
        {
            get { return ResourceManager.GetString("ExceptionTextCalculateRankingFailed", resourceCulture); }
        }

        public static string ExceptionTextDonatorPaysTaxesInheritedAmountSet
        {
            get { return ResourceManager.GetString("ExceptionTextDonatorPaysTaxesInheritedAmountSet", resourceCulture); }
        }

        public static string ExceptionTextDonatorPaysTaxesNetAmountSet
        {
            get { return ResourceManager.GetString("ExceptionTextDonatorPaysTaxesNetAmountSet", resourceCulture); }
        }

        public static string ExceptionTextDonatorPaysTaxesNotSupportedForMultipleDomiciles
        {
            get { return ResourceManager.GetString("ExceptionTextDonatorPaysTaxesNotSupportedForMultipleDomiciles", resourceCulture); }
        }

        public static string ExceptionTextEmptyDataForXDoc
        {
            get { return ResourceManager.GetString("ExceptionTextEmptyDataForXDoc", resourceCulture); }
        }

        public static string ExceptionTextExportEntryAlreadyContained
        {
            get { return ResourceManager.GetString("ExceptionTextExportEntryAlreadyContained", resourceCulture); }
        }

        public static string ExceptionTextFieldNotAListInClass
        {
            get { return ResourceManager.GetString("ExceptionTextFieldNotAListInClass", resourceCulture); }
        }

        public static string ExceptionTextGetMatchingObjectsInvalidResults
        {
            get { return ResourceManager.GetString("ExceptionTextGetMatchingObjectsInvalidResults", resourceCulture); }
        }

        public static string ExceptionTextGetProgressionListNotCalculated
        {
            get { return ResourceManager.GetString("ExceptionTextGetProgressionListNotCalculated", resourceCulture); }
        }

        public static string ExceptionTextIgRankingArgumentDomcileNotInParameter
        {
            get { return ResourceManager.GetString("ExceptionTextIgRankingArgumentDomcileNotInParameter", resourceCulture); }
        }

        public static string ExceptionTextInheritanceGiftVariantNotCalculated
        {
            get { return ResourceManager.GetString("ExceptionTextInheritanceGiftVariantNotCalculated", resourceCulture); }
        }

        public static string ExceptionTextInvalidAttributeForListProperty
        {
            get { return ResourceManager.GetString("ExceptionTextInvalidAttributeForListProperty", resourceCulture); }
        }

        public static string ExceptionTextInvalidPerspectiveCantonArgument
        {
            get { return ResourceManager.GetString("ExceptionTextInvalidPerspectiveCantonArgument", resourceCulture); }
        }

        public static string ExceptionTextNoMatchingObjectFound
        {
            get { return ResourceManager.GetString("ExceptionTextNoMatchingObjectFound", resourceCulture); }
        }

        public static string ExceptionTextNotValidDomicilePeriodEnd
        {
            get { return ResourceManager.GetString("ExceptionTextNotValidDomicilePeriodEnd", resourceCulture); }
        }

        public static string ExceptionTextOnlyOneDomicilePerYearForPaidTaxes
        {
            get { return ResourceManager.GetString("ExceptionTextOnlyOneDomicilePerYearForPaidTaxes", resourceCulture); }
        }

        public static string ExceptionTextProgressionMinValueHigherMax
        {
            get { return ResourceManager.GetString("ExceptionTextProgressionMinValueHigherMax", resourceCulture); }
        }

        public static string ExceptionTextProgressionStepsLimit
        {
            get { return ResourceManager.GetString("ExceptionTextProgressionStepsLimit", resourceCulture); }
        }

        public static string ExceptionTextProgressionStepsTooLow
        {
            get { return ResourceManager.GetString("ExceptionTextProgressionStepsTooLow", resourceCulture); }
        }

        public static string ExceptionTextRealestateSaleVariantNotCalculated
        {
            get { return ResourceManager.GetString("ExceptionTextRealestateSaleVariantNotCalculated", resourceCulture); }
        }

        public static string ExceptionTextRepartitionNotAllDomicilesHaveDetails
        {
            get { return ResourceManager.GetString("ExceptionTextRepartitionNotAllDomicilesHaveDetails", resourceCulture); }
        }

        public static string ExceptionTextRepartitionPerspectiveCantonNotAvailable
        {
            get { return ResourceManager.GetString("ExceptionTextRepartitionPerspectiveCantonNotAvailable", resourceCulture); }
        }

        public static string ExceptionTextRepartitionTaxPayerAssetsDataMissing
        {
            get { return ResourceManager.GetString("ExceptionTextRepartitionTaxPayerAssetsDataMissing", resourceCulture); }
        }

        public static string ExceptionTextRepartitionTaxPayerIncomeDataMissing
        {
            get { return ResourceManager.GetString("ExceptionTextRepartitionTaxPayerIncomeDataMissing", resourceCulture); }
        }

        public static string ExceptionTextTaxTypeNotValidForProgression
        {
            get { return ResourceManager.GetString("ExceptionTextTaxTypeNotValidForProgression", resourceCulture); }
        }

        public static string ExceptionTextValueOutOfRange
        {
            get { return ResourceManager.GetString("ExceptionTextValueOutOfRange", resourceCulture); }
        }

        public static string IAProgressionReportProcessorName
        {
            get { return ResourceManager.GetString("IAProgressionReportProcessorName", resourceCulture); }
        }

        public static string IARankingReportProcessorName
        {
            get { return ResourceManager.GetString("IARankingReportProcessorName", resourceCulture); }
        }

        public static string IARepartitionDataProcessorName
        {
            get { return ResourceManager.GetString("IARepartitionDataProcessorName", resourceCulture); }
        }

        public static string IAReportingLogicName
        {
            get { return ResourceManager.GetString("IAReportingLogicName", resourceCulture); }
        }

        public static string IAReportingProgressionLogicName
        {
            get { return ResourceManager.GetString("IAReportingProgressionLogicName", resourceCulture); }
        }

        public static string IAReportingRankingLogicName
        {
            get { return ResourceManager.GetString("IAReportingRankingLogicName", resourceCulture); }
        }

        public static string IAReportingRepartitionLogicName
        {
            get { return ResourceManager.GetString("IAReportingRepartitionLogicName", resourceCulture); }
        }

        public static string IASingleDomicileDataProcessorName
        {
            get { return ResourceManager.GetString("IASingleDomicileDataProcessorName", resourceCulture); }
        }

        public static string IAVariantCompareDataProcessorName
        {
            get { return ResourceManager.GetString("IAVariantCompareDataProcessorName", resourceCulture); }
        }

        public static string IGRankingPlotSeriesCantonInheritance
        {
            get { return ResourceManager.GetString("IGRankingPlotSeriesCantonInheritance", resourceCulture); }
        }

        public static string IGRankingPlotSeriesCantonSuccession
        {
            get { return ResourceManager.GetString("IGRankingPlotSeriesCantonSuccession", resourceCulture); }
        }

        public static string IGRankingPlotSeriesCantonTransfer
        {
            get { return ResourceManager.GetString("IGRankingPlotSeriesCantonTransfer", resourceCulture); }
        }

        public static string IGRankingPlotSeriesMunicipalityInheritance
        {
            get { return ResourceManager.GetString("IGRankingPlotSeriesMunicipalityInheritance", resourceCulture); }
        }

        public static string IGRankingPlotSeriesMunicipalityTransfer
        {
            get { return ResourceManager.GetString("IGRankingPlotSeriesMunicipalityTransfer", resourceCulture); }
        }

        public static string IGRankingReportProcessorName
        {
            get { return ResourceManager.GetString("IGRankingReportProcessorName", resourceCulture); }
        }

        public static string IGReportingLogicName
        {
            get { return ResourceManager.GetString("IGReportingLogicName", resourceCulture); }
        }

        public static string IGReportingRankingLogicName
        {
            get { return ResourceManager.GetString("IGReportingRankingLogicName", resourceCulture); }
        }

        public static string IGSingleDomicileDataProcessorName
        {
            get { return ResourceManager.GetString("IGSingleDomicileDataProcessorName", resourceCulture); }
        }

        public static string IGVariantCompareDataProcessorName
        {
            get { return ResourceManager.GetString("IGVariantCompareDataProcessorName", resourceCulture); }
        }

        public static string MinusTwentyFivePercent
        {
            get { return ResourceManager.GetString("MinusTwentyFivePercent", resourceCulture); }
        }

        public static string PCRankingReportLogicName
        {
            get { return ResourceManager.GetString("PCRankingReportLogicName", resourceCulture); }
        }

        public static string PCRankingReportProcessorName
        {
            get { return ResourceManager.GetString("PCRankingReportProcessorName", resourceCulture); }
        }

        public static string PCReportingLogicName
        {
            get { return ResourceManager.GetString("PCReportingLogicName", resourceCulture); }
        }

        public static string PCSingleDomicileDataProcessorName
        {
            get { return ResourceManager.GetString("PCSingleDomicileDataProcessorName", resourceCulture); }
        }

        public static string PCVariantCompareDataProcessorName
        {
            get { return ResourceManager.GetString("PCVariantCompareDataProcessorName", resourceCulture); }
        }

        public static string PlusTwentyFivePercent
        {
            get { return ResourceManager.GetString("PlusTwentyFivePercent", resourceCulture); }
        }

        public static string PrCProgressionReportProcessorName
        {
            get { return ResourceManager.GetString("PrCProgressionReportProcessorName", resourceCulture); }
        }

        public static string PrCRankingReportProcessorName
        {
            get { return ResourceManager.GetString("PrCRankingReportProcessorName", resourceCulture); }
        }

        public static string PrCReportingLogicName
        {
            get { return ResourceManager.GetString("PrCReportingLogicName", resourceCulture); }
        }

        public static string PrCReportingProgressionLogicName
        {
            get { return ResourceManager.GetString("PrCReportingProgressionLogicName", resourceCulture); }
        }

        public static string PrCSingleDomicileDataProcessorName
        {
            get { return ResourceManager.GetString("PrCSingleDomicileDataProcessorName", resourceCulture); }
        }

        public static string PrCVariantCompareDataProcessorName
        {
            get { return ResourceManager.GetString("PrCVariantCompareDataProcessorName", resourceCulture); }
        }

        public static string ProgressionPlotIAPlotName
        {
            get { return ResourceManager.GetString("ProgressionPlotIAPlotName", resourceCulture); }
        }

        public static string ProgressionPlotIATitleAssets
        {
            get { return ResourceManager.GetString("ProgressionPlotIATitleAssets", resourceCulture); }
        }

        public static string ProgressionPlotIATitleIncome
        {
            get { return ResourceManager.GetString("ProgressionPlotIATitleIncome", resourceCulture); }
        }

        public static string ProgressionPlotIAXAxisTitleAssets
        {
            get { return ResourceManager.GetString("ProgressionPlotIAXAxisTitleAssets", resourceCulture); }
        }

        public static string ProgressionPlotIAXAxisTitleIncome
        {
            get { return ResourceManager.GetString("ProgressionPlotIAXAxisTitleIncome", resourceCulture); }
        }

        public static string ProgressionPlotIAXAxisTitleProvidenceCapital
        {
            get { return ResourceManager.GetString("ProgressionPlotIAXAxisTitleProvidenceCapital", resourceCulture); }
        }

        public static string ProgressionPlotSeriesAverageTaxRate
        {
            get { return ResourceManager.GetString("ProgressionPlotSeriesAverageTaxRate", resourceCulture); }
        }

        public static string ProgressionPlotSeriesCanton
        {
            get { return ResourceManager.GetString("ProgressionPlotSeriesCanton", resourceCulture); }
        }

        public static string ProgressionPlotSeriesFederal
        {
            get { return ResourceManager.GetString("ProgressionPlotSeriesFederal", resourceCulture); }
        }

        public static string ProgressionPlotSeriesMarginalTaxRate
        {
            get { return ResourceManager.GetString("ProgressionPlotSeriesMarginalTaxRate", resourceCulture); }
        }

        public static string ProgressionPlotSeriesMunicipality
        {
            get { return ResourceManager.GetString("ProgressionPlotSeriesMunicipality", resourceCulture); }
        }

        public static string ProgressionPlotSeriesParish
        {
            get { return ResourceManager.GetString("ProgressionPlotSeriesParish", resourceCulture); }
        }

        public static string ProgressionPlotStringFormatPercent
        {
            get { return ResourceManager.GetString("ProgressionPlotStringFormatPercent", resourceCulture); }
        }

        public static string ProgressionPlotStringFormatThousands
        {
            get { return ResourceManager.GetString("ProgressionPlotStringFormatThousands", resourceCulture); }
        }

        public static string ProgressionPlotTitleProvidenceCapital
        {
            get { return ResourceManager.GetString("ProgressionPlotTitleProvidenceCapital", resourceCulture); }
        }

        public static string ProgressionPlotYAxisTaxes
        {
            get { return ResourceManager.GetString("ProgressionPlotYAxisTaxes", resourceCulture); }
        }

        public static string ProgressionPlotYAxisTaxRate
        {
            get { return ResourceManager.GetString("ProgressionPlotYAxisTaxRate", resourceCulture); }
        }

        public static string IxsaNiaCalculationExceptionText
        {
            get { return ResourceManager.GetString("IxsaNiaCalculationExceptionText", resourceCulture); }
        }

        public static string ProvidenceCapitalReportingRankingLogicName
        {
            get { return ResourceManager.GetString("ProvidenceCapitalReportingRankingLogicName", resourceCulture); }
        }

        public static string RankingPlotSeriesCanton
        {
            get { return ResourceManager.GetString("RankingPlotSeriesCanton", resourceCulture); }
        }

        public static string RankingPlotSeriesFederal
        {
            get { return ResourceManager.GetString("RankingPlotSeriesFederal", resourceCulture); }
        }

        public static string RankingPlotSeriesMunicipality
        {
            get { return ResourceManager.GetString("RankingPlotSeriesMunicipality", resourceCulture); }
        }

        public static string RankingPlotSeriesParish
        {
            get { return ResourceManager.GetString("RankingPlotSeriesParish", resourceCulture); }
        }

        public static string RankingPlotYAxisTaxes
        {
            get { return ResourceManager.GetString("RankingPlotYAxisTaxes", resourceCulture); }
        }

        public static string RankingXAxisLabel
        {
            get { return ResourceManager.GetString("RankingXAxisLabel", resourceCulture); }
        }

        public static string RGReportingLogicName
        {
            get { return ResourceManager.GetString("RGReportingLogicName", resourceCulture); }
        }

        public static string RGSingleDomicileDataProcessorName
        {
            get { return ResourceManager.GetString("RGSingleDomicileDataProcessorName", resourceCulture); }
        }

        public static string RGVariantCompareDataProcessorName
        {
            get { return ResourceManager.GetString("RGVariantCompareDataProcessorName", resourceCulture); }
        }

        public static string ROIPlotYAxisAmount
        {
            get { return ResourceManager.GetString("ROIPlotYAxisAmount", resourceCulture); }
        }

        public static string TaxPayerDescription
        {
            get { return ResourceManager.GetString("TaxPayerDescription", resourceCulture); }
        }

        public static string TaxPayerEnterpriseDescriptionText
        {
            get { return ResourceManager.GetString("TaxPayerEnterpriseDescriptionText", resourceCulture); }
        }

        public static string TaxPayerLeadingDefaultName
        {
            get { return ResourceManager.GetString("TaxPayerLeadingDefaultName", resourceCulture); }
        }

        public static string TaxPayerSecondDefaultName
        {
            get { return ResourceManager.GetString("TaxPayerSecondDefaultName", resourceCulture); }
        }

        public static string TaxPayerUnion2TaxPayerDescriptionText
        {
            get { return ResourceManager.GetString("TaxPayerUnion2TaxPayerDescriptionText", resourceCulture); }
        }

        public static string TaxPayerUnionDescriptionText
        {
            get { return ResourceManager.GetString("TaxPayerUnionDescriptionText", resourceCulture); }
        }
    }
}
