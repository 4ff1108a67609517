/*
 * Builds a report block that tabulates first-pillar (OASI) income data, with one column per report
 * model that ReportHelper.GetData derives from the leading provision and the optional second
 * provision. The set of rows depends on the leading provision's OASI calculation method.
 * Individual-account rows read the individual-account result, any other method reads the
 * simplified data and result, and average income adds income rows from the total result.
 * Educational credit rows appear only when some model holds a nonzero amount. The pension row uses
 * the detail result if any model has one, and otherwise the personal settings' retirement age. The
 * table comes from CreateProtocolBlockTable with the main block passed in, and only the main block
 * is returned.
 */
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Helper;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Settings;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Section
{
    internal static partial class ProvisionAnalysisBasicDataBlock
    {
        public static ProtocolBlock CreateOasiIncomeBlock(string blockname,
                                                          ProvisionVariant variant,
                                                          ProvisionVariantResult result,
                                                          IEnumerable<string> headerDescriptions,
                                                          PersonSelectionType personSelectionType)
        {
            var mainBlock = new ProtocolBlock(blockname, TableStyleType.Main);
            var table = CreateProtocolBlockTable(mainBlock, blockname, ReportStrings.ProvisionAnalysisBasicDataFirstPillarIncome, headerDescriptions, ContentAlignmentType.Right);

            // Each model is a tuple: Item1 is the provision, Item2 its simplified first-pillar
            // data, Item3 the detail result, Item4 the total result and Item5 the personal
            // settings result. The leading result is dereferenced directly, so
            // ProvisionLeadingResult must not be null. The second person's parts use
            // null-conditional access, so all of them can be null when there is no second
            // provision. GetData receives the person selection and partnership along with both
            // tuples.
            var reportModels = ReportHelper.GetData((variant.ProvisionLeading,
                                                     variant.ProvisionLeading.FirstPillarDetails?.SimplifiedData,
                                                     result.ProvisionLeadingResult.FirstPillarDetailResult,
                                                     result.ProvisionLeadingResult.FirstPillarTotalResult,
                                                     result.ProvisionLeadingResult.ProvisionPersonalSettingsResult),
                                                    (variant.ProvisionSecond,
                                                     variant.ProvisionSecond?.FirstPillarDetails?.SimplifiedData,
                                                     result.ProvisionSecondResult?.FirstPillarDetailResult,
                                                     result.ProvisionSecondResult?.FirstPillarTotalResult,
                                                     result.ProvisionSecondResult?.ProvisionPersonalSettingsResult),
                                                    personSelectionType,
                                                    variant.Family.Partnership);

            // The method is read from the leading provision only, so it fixes the row layout for
            // every column. The calculation method row below still shows each model's own method.
            var oasiCalculationMethodType = variant.ProvisionLeading.OasiCalculationMethodType;

            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataCalculationMethod,
                                             reportModels.Extract(item => OasiCalculationMethodTypeLocalizer.GetLocalizedString(item.Item1.OasiCalculationMethodType)));

            if (oasiCalculationMethodType == ProvisionOasiCalculationMethodType.IndividualAccount)
            {
                // The effective admission year entered on the individual account data wins, and
                // the year computed in the individual-account result is the fallback. The year
                // rows also get a custom converter.
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataOasiEntryYear,
                                                 reportModels.Extract(item => item.Item1.FirstPillarDetails?.IndividualAccountData?.AdmissionYearEffective ?? item.Item3?.OasiIndividualAccountResult?.AdmissionYear)).SetCustomConverter(ObjectConverter.Default, 1);

                // Missing years fall back to 0, so a model without a result shows zero here
                // instead of an empty cell.
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataMissingContributionYears,
                                                 reportModels.Extract(item => item.Item3?.OasiIndividualAccountResult?.MissingYears ?? 0));

                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisOasiIndividualAccountRiskRelevantIncome,
                                                 reportModels.Extract(item => item.Item3?.OasiIndividualAccountResult?.RiskRelevantIncome));

                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisOasiIndividualAccountRetirementRelevantIncome,
                                                 reportModels.Extract(item => item.Item3?.OasiIndividualAccountResult?.RetirementRelevantIncome));
            }
            else
            {
                // This branch covers every method other than IndividualAccount. The entry year
                // comes from the simplified data first and then from the simplified result.
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataOasiEntryYear,
                                                 reportModels.Extract(item => item.Item2?.AdmissionYearEffective ?? item.Item3?.OasiSimplifiedResult?.AdmissionYear)).SetCustomConverter(ObjectConverter.Default, 1);

                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataMissingContributionYears,
                                                 reportModels.Extract(item => item.Item3?.OasiSimplifiedResult?.MissingYears ?? 0));

                // Only the average income method adds the income rows, which are taken from the
                // total result.
                if (oasiCalculationMethodType == ProvisionOasiCalculationMethodType.AverageIncome)
                {
                    table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataOasiIncomeBeforeMarriage,
                                                     reportModels.Extract(item => item.Item4?.OasiIncomeBeforeMarriage));

                    // The during-marriage income row is added only when IsSecondPersonRequired
                    // holds for the family's partnership.
                    if (ProvisionAnalysisCalculator.IsSecondPersonRequired(variant.Family.Partnership))
                    {
                        table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataOasiIncomeDuringMarriage,
                                                         reportModels.Extract(item => item.Item4?.OasiIncomeDuringMarriage));
                    }

                    table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataOasiIncomeUntilPension,
                                                     reportModels.Extract(item => item.Item4?.OasiIncomeUntilRetirement));
                }
            }

            // A null correction counts as 0, so the row is skipped unless at least one model has a
            // nonzero correction.
            if (reportModels.Any(item => (item.Item2?.CorrectionEducationalCredits ?? 0m) != 0m))
            {
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataEducationalCredits,
                                                 reportModels.Extract(item => item.Item2?.CorrectionEducationalCredits));
            }

            // These flags are computed once so the until-retirement check further down can reuse
            // them.
            var educationalCreditsUntilToday = reportModels.Any(item => (item.Item3?.OasiIndividualAccountResult?.EducationalCreditsUntilTodayTotal ?? 0m) != 0m);
            var correctionEducationalCreditsUntilToday = reportModels.Any(item => (item.Item3?.OasiIndividualAccountResult?.EducationalCreditsCorrectionUntilTodayTotal ?? 0m) != 0m);

            if (educationalCreditsUntilToday || correctionEducationalCreditsUntilToday)
            {
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataEducationalCreditsUntilToday,
                                                 reportModels.Extract(item =>
                                                 {
                                                     var otherPillarDetails = item.Item3?.OasiIndividualAccountResult;
                                                     // The until-today value is the correction plus the
                                                     // credits, each with null read as 0. For example, a
                                                     // correction of 500 and credits of 1200 show 1700.
                                                     return (otherPillarDetails?.EducationalCreditsCorrectionUntilTodayTotal ?? 0m) + (otherPillarDetails?.EducationalCreditsUntilTodayTotal ?? 0m);
                                                 }));
            }

            var educationalCreditsUntilRetirement = reportModels.Any(item => (item.Item3?.OasiIndividualAccountResult?.EducationalCreditsFromTodayUntilRetirementTotal ?? 0m) != 0m);
            var correctionEducationalCreditsUntilRetirement = reportModels.Any(item => (item.Item3?.OasiIndividualAccountResult?.EducationalCreditsCorrectionFromTodayUntilRetirementTotal ?? 0m) != 0m);
            // The until-retirement value is cumulative because it includes the until-today
            // amounts. For that reason the row is also shown when only until-today credits are
            // nonzero.
            if (correctionEducationalCreditsUntilRetirement || educationalCreditsUntilRetirement || correctionEducationalCreditsUntilToday || educationalCreditsUntilToday)
            {
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataEducationalCreditsUntilRetirement,
                                                 reportModels.Extract(item =>
                                                 {
                                                     var otherPillarDetails = item.Item3?.OasiIndividualAccountResult;
                                                     // The until-today correction and credits are added
                                                     // to the correction and credits from today until
                                                     // retirement. For example, 500 + 1200 + 300 + 2000
                                                     // gives 4000.
                                                     return (otherPillarDetails?.EducationalCreditsCorrectionUntilTodayTotal ?? 0m)
                                                          + (otherPillarDetails?.EducationalCreditsUntilTodayTotal ?? 0m)
                                                          + (otherPillarDetails?.EducationalCreditsCorrectionFromTodayUntilRetirementTotal ?? 0m)
                                                          + (otherPillarDetails?.EducationalCreditsFromTodayUntilRetirementTotal ?? 0m);
                                                 }));
            }

            // If any model has a detail result, every column uses RetirementAgeAndMonth, and a
            // model without a detail result shows null.
            if (reportModels.Any(item => item.Item3 != null))
            {
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataOasiPension,
                                                 reportModels.Extract(item => item.Item3?.RetirementAgeAndMonth()));
            }
            else
            {
                // Item5 is dereferenced without a null check here, so on this path every model
                // must carry a personal settings result.
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataOasiPension,
                                                 reportModels.Extract(item => item.Item5.RetirementAge));
            }

            return mainBlock;
        }
    }
}
