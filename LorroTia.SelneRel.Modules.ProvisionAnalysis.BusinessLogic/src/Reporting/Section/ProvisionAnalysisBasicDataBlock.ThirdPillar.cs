/*
 * Builds the report table block for the third-pillar accounts and policies of the leading and, if
 * present, the second provision of a variant, limited to either the existing or the offered
 * contracts according to the existing flag. It filters the input contracts, matches their computed
 * results by Id, and hands both sets together with the total results to ReportHelper.GetData,
 * along with the person selection and partnership. Each table row is then filled by one Extract
 * call over the returned entries. If no contract matches at all, nothing is built and null is
 * returned.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Capital;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ThirdPillar;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Section
{
   internal static partial class ProvisionAnalysisBasicDataBlock
   {
      /// <summary>
      /// Returns null when neither provision has an account or policy whose IsExisting equals
      /// existing, so callers must handle a missing block. Otherwise it returns the block that was
      /// passed to CreateProtocolBlockTable. Which rows are written depends on the per-entry flag
      /// in the GetData result and on variant.GeneralSettings.InclusiveTaxes.
      /// </summary>
      public static ProtocolBlock CreateThirdPillarBlock(
         string blockname,
         ProvisionVariant variant,
         ProvisionVariantResult result,
         ICollection<string> personNames,
         PersonSelectionType personSelection,
         PartnershipType partnership,
         bool existing)
      {
         // ProvisionLeading is dereferenced without a null check and must be set. A missing
         // ThirdPillarDetails or account list falls back to an empty list, so the later Any and
         // Sum calls never see null.
         var accountsLeading = variant.ProvisionLeading.ThirdPillarDetails?.ThirdPillarAccounts?.Where(a => a.IsExisting == existing).ToList()
                               ?? new List<ThirdPillarAccount>();

         var policiesLeading = variant.ProvisionLeading.ThirdPillarDetails?.ThirdPillarPolicies?.Where(a => a.IsExisting == existing).ToList()
                               ?? new List<ThirdPillarPolicy>();

         // ProvisionSecond is optional. A variant without a second provision yields empty lists
         // here and below.
         var accountsSecond = variant.ProvisionSecond?.ThirdPillarDetails?.ThirdPillarAccounts?.Where(a => a.IsExisting == existing).ToList()
                              ?? new List<ThirdPillarAccount>();

         var policiesSecond = variant.ProvisionSecond?.ThirdPillarDetails?.ThirdPillarPolicies?.Where(a => a.IsExisting == existing).ToList()
                              ?? new List<ThirdPillarPolicy>();

         // All four lists must be empty for the early exit. A single existing policy on the second
         // provision is enough to build the block.
         if (!accountsLeading.Any() &&
             !policiesLeading.Any() &&
             !accountsSecond.Any() &&
             !policiesSecond.Any())
         {
            return null;
         }


         var block = new ProtocolBlock(blockname, TableStyleType.Main);
         // The same method produces both the existing and the offered block. Only the header text
         // and the filter on IsExisting differ between them.
         var blockHeader = existing ? ReportStrings.ProvisionAnalysisBasicDataThirdPillarExisting : ReportStrings.ProvisionAnalysisBasicDataThirdPillarOffered;

         // The block is passed in to create the table, and the block, not the table, is returned
         // at the end.
         var table = CreateProtocolBlockTable(block, blockname, blockHeader, personNames, ContentAlignmentType.Right);

         // Only results whose Id belongs to one of the accounts filtered above are kept. Results
         // for offered accounts therefore never enter an existing block, and results for existing
         // accounts never enter an offered one.
         var thirdPillarResultsLeading = result.ProvisionLeadingResult.ThirdPillarDetailResult?.ThirdPillarAccountResults?.Where(item => accountsLeading.Select(a => a.Id).Contains(item.Id)).ToList() ??
                                         new List<ThirdPillarAccountResult>();

         var thirdPillarPolicyResultsLeading = result.ProvisionLeadingResult.ThirdPillarDetailResult?.ThirdPillarPolicyResults?.Where(item =>
                                                   policiesLeading.Select(a => a.Id).Contains(item.Id)).ToList() ??
                                               new List<ThirdPillarPolicyResult>();

         // ProvisionSecondResult may be null. In that case the chain yields an empty list, just as
         // it does for a missing second provision.
         var thirdPillarResultsSecond = result.ProvisionSecondResult?.ThirdPillarDetailResult?.ThirdPillarAccountResults
                                           ?.Where(item => accountsSecond.Select(a => a.Id).Contains(item.Id)).ToList() ??
                                        new List<ThirdPillarAccountResult>();

         var thirdPillarPolicyResultsSecond = result.ProvisionSecondResult?.ThirdPillarDetailResult?.ThirdPillarPolicyResults?.Where(item =>
                                                 policiesSecond.Select(a => a.Id).Contains(item.Id))
                                                 .ToList() ??
                                              new List<ThirdPillarPolicyResult>();

         // Waiver summary for the leading policies. No policies, or none with PremiumWaiver, gives
         // No. All with it gives Yes. For example, flags [true, false] give Mixed and [true, true]
         // give Yes.
         var premiumWaiverLeading = ReportStrings.ValueNo;

         var existsPremiumWaiverLeading = policiesLeading.Any(policy => policy.PremiumWaiver);
         var existsNoPremiumWaiverLeading = policiesLeading.Any(policy => !policy.PremiumWaiver);

         if (existsPremiumWaiverLeading)
         {
            premiumWaiverLeading = existsNoPremiumWaiverLeading ? ReportStrings.ValueMixed : ReportStrings.ValueYes;
         }

         // Same three-way rule, applied to the second provision's filtered policies.
         var premiumWaiverSecond = ReportStrings.ValueNo;
         var existsPremiumWaiverSecond = policiesSecond.Any(policy => policy.PremiumWaiver);
         var existsNoPremiumWaiverSecond = policiesSecond.Any(policy => !policy.PremiumWaiver);

         if (existsPremiumWaiverSecond)
         {
            premiumWaiverSecond = existsNoPremiumWaiverSecond ? ReportStrings.ValueMixed : ReportStrings.ValueYes;
         }

         // Each tuple passes a flag (whether ThirdPillarDetails exists), the filtered inputs, the
         // matched results and the provision's ThirdPillarTotalResult. The entries used below are
         // read by position: Item2 and Item5 are input lists, Item3 and Item6 are result lists,
         // and Item4 holds totals.
         var summedResults = ReportHelper.GetData((
               variant.ProvisionLeading.ThirdPillarDetails != null,
               accountsLeading,
               thirdPillarResultsLeading,
               result.ProvisionLeadingResult.ThirdPillarTotalResult,
               policiesLeading,
               thirdPillarPolicyResultsLeading),
            (
               variant.ProvisionSecond?.ThirdPillarDetails != null,
               accountsSecond,
               thirdPillarResultsSecond,
               result.ProvisionSecondResult?.ThirdPillarTotalResult,
               policiesSecond,
               thirdPillarPolicyResultsSecond),
            personSelection,
            partnership);

         // When no entry has its Item1 flag set, only the five total rows from Item4 are written.
         // The detailed section below is skipped.
         var notVisible = summedResults.All(item => !item.Item1);

         if (notVisible)
         {
            // Totals-only layout: every value comes from Item4, with no per-contract sums and no
            // tax rows.
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarAnnualPremium,
               summedResults.Extract(items => items.Item4.ThirdPillarAnnualPremiumTotal));

            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarExistingCapital,
               summedResults.Extract(items => items.Item4.ThirdPillarExistingCapitalTotal));

            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarExpectedRetirementCapital,
               summedResults.Extract(items => items.Item4.ThirdPillarRetirementCapitalTotal));


            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarDisabilityPension,
               summedResults.Extract(items => items.Item4.ThirdPillarDisabilityPensionTotal));

            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarDeathCapital,
               summedResults.Extract(items => items.Item4.ThirdPillarDeathCapitalTotal));
         }
         else
         {
            // Entries without the Item1 flag show an empty description instead of calling
            // GetThirdPillarExpirationAgeDescription.
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarExpirationAgeDescription,
               summedResults.Extract(item => item.Item1
                  ? GetThirdPillarExpirationAgeDescription(item.Item2, item.Item3, item.Item5, item.Item6)
                  : string.Empty));

            // Missing policy premiums count as zero. For example, account contributions 1000 and
            // 2000 plus policy premiums null and 500 give 3500.
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarAnnualPremium,
               summedResults.Extract(item => item.Item1
                  ? item.Item2.Sum(account => account.AnnualContribution) +
                    item.Item5.Sum(policy => policy.AnnualPremium ?? 0)
                  : item.Item4.ThirdPillarAnnualPremiumTotal));

            // Flagged entries add account capital to policy surrender values. Unflagged entries
            // use the total only in the existing block. In the offered block they get null.
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarExistingCapital,
               summedResults.Extract(item => item.Item1
                  ? item.Item2.Sum(account => account.ExistingCapital) +
                    item.Item5.Sum(policy => policy.SurrenderValue ?? 0)
                  : existing ? item.Item4.ThirdPillarExistingCapitalTotal : default(decimal?)));

            // Unlike the two rows above, this sums the computed results (Item3, Item6) rather than
            // the input contracts.
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarExpectedRetirementCapital,
               summedResults.Extract(item => item.Item1
                  ? item.Item3.Sum(account => account.RetirementCapital.Capital) +
                    item.Item6.Sum(policy => policy.RetirementCapital.Capital)
                  : existing ? item.Item4.ThirdPillarRetirementCapitalTotal : default(decimal?)));

            // Tax rows exist only when InclusiveTaxes is set, so the row count of the block varies
            // with that setting.
            if (variant.GeneralSettings.InclusiveTaxes)
            {
               table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataTaxesOnThirdPillarExpectedRetirementCapital.Indent(2),
                  summedResults.Extract(item => item.Item1
                     ? item.Item3.Sum(account => account.RetirementCapital.Taxes ?? 0) + item.Item6.Sum(policy => policy.RetirementCapital.Taxes ?? 0) : default(decimal?)));
            }

            // This row sums guaranteed and surplus pension per policy without checking Item1, with
            // nulls counted as zero. For example, 1200 and null give 1200, and 1200 and 300 give
            // 1500.
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarRetirementPension,
               summedResults.Extract(item => item.Item5.Sum(policy => (policy.RetirementPensionGuaranteed ?? 0) + (policy.RetirementPensionSurplus ?? 0))));

            // A separator row separates the capital and pension rows from the illness section.
            table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Separator);

            // Heading row for the illness section: bold, with an empty value for every entry.
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarIllness, summedResults.Extract( item => string.Empty)).AppendFontStyle(FontStyleType.Bold);

            // Only policies contribute a disability pension. Accounts have no pension amount here.
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarDisabilityPension.Indent(2),
               summedResults.Extract(item => item.Item1
                  ? item.Item5.Sum(policy => (policy.DisabilityPensionYearlyAmountIllness ?? 0)) : default(decimal?)));

            // DisabilityCapitalIllness is cast to CapitalResult to read Capital. A value of any
            // other runtime type would throw InvalidCastException.
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarDisabilityCapital.Indent(2),
               summedResults.Extract(item => item.Item1
                  ? item.Item3.Sum(account => ((CapitalResult) account.DisabilityCapitalIllness).Capital) +
                    item.Item6.Sum(policy => ((CapitalResult) policy.DisabilityCapitalIllness).Capital)
                  : default(decimal?)));

            // Tax rows use Indent(4), which places them under the capital row at Indent(2).
            if (variant.GeneralSettings.InclusiveTaxes)
            {
               table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarTaxesOnDisabilityCapital.Indent(4),
                  summedResults.Extract(item => item.Item1
                     ? item.Item3.Sum(account => account.DisabilityCapitalIllness.Taxes ?? 0) +
                       item.Item6.Sum(policy => policy.DisabilityCapitalIllness.Taxes ?? 0)
                     : default(decimal?)));
            }

            // Survivor pension comes from policies only, with missing amounts counted as zero.
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarSurvivorsPension.Indent(2),
               summedResults.Extract(item => item.Item1
                  ? item.Item5.Sum(policy => (policy.SurvivorPensionIllness ?? 0)) : default(decimal?)));

            // Death capital adds account results and policy results from the illness case.
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarDeathCapital.Indent(2),
               summedResults.Extract(item => item.Item1
                  ? item.Item3.Sum(account => (account.DeathCapitalIllness.Capital)) +
                    item.Item6.Sum(policy => (policy.DeathCapitalIllness.Capital))
                  : default(decimal?)));

            // Taxes on the illness death capital, shown only with InclusiveTaxes.
            if (variant.GeneralSettings.InclusiveTaxes)
            {
               table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarTaxesOnDeathCapital.Indent(4),
                  summedResults.Extract(item => item.Item1
                     ? item.Item3.Sum(account => account.DeathCapitalIllness.Taxes ?? 0) +
                       item.Item6.Sum(policy => policy.DeathCapitalIllness.Taxes ?? 0)
                     : default(decimal?)));
            }



            // The accident section mirrors the illness section row for row, reading the Accident
            // members instead of the Illness ones.
            table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Separator);

            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarAccident, summedResults.Extract(item => string.Empty)).AppendFontStyle(FontStyleType.Bold);

            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarDisabilityPension.Indent(2),
               summedResults.Extract(item => item.Item1
                  ? item.Item5.Sum(policy => (policy.DisabilityPensionYearlyAmountAccident ?? 0)) : default(decimal?)));

            // Same cast as in the illness section, applied to DisabilityCapitalAccident.
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarDisabilityCapital.Indent(2),
               summedResults.Extract(item => item.Item1
                  ? item.Item3.Sum(account => ((CapitalResult) account.DisabilityCapitalAccident).Capital) +
                    item.Item6.Sum(policy => ((CapitalResult) policy.DisabilityCapitalAccident).Capital)
                  : default(decimal?)));

            if (variant.GeneralSettings.InclusiveTaxes)
            {
               table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarTaxesOnDisabilityCapital.Indent(4),
                  summedResults.Extract(item => item.Item1
                     ? item.Item3.Sum(account => account.DisabilityCapitalAccident.Taxes ?? 0) +
                       item.Item6.Sum(policy => policy.DisabilityCapitalAccident.Taxes ?? 0)
                     : default(decimal?)));
            }

            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarSurvivorsPension.Indent(2),
               summedResults.Extract(item => item.Item1
                  ? item.Item5.Sum(policy => (policy.SurvivorPensionAccident ?? 0)) : default(decimal?)));

            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarDeathCapital.Indent(2),
               summedResults.Extract(item => item.Item1
                  ? item.Item3.Sum(account => (account.DeathCapitalAccident.Capital)) +
                    item.Item6.Sum(policy => (policy.DeathCapitalAccident.Capital))
                  : default(decimal?)));

            if (variant.GeneralSettings.InclusiveTaxes)
            {
               table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarTaxesOnDeathCapital.Indent(4),
                  summedResults.Extract(item => item.Item1
                     ? item.Item3.Sum(account => account.DeathCapitalAccident.Taxes ?? 0) +
                       item.Item6.Sum(policy => policy.DeathCapitalAccident.Taxes ?? 0)
                     : default(decimal?)));

            }

            // A separator row ends the accident section before the premium-waiver row.
            table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Separator);

            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarPremiumWaiver,
               summedResults.Extract(item => item.Item2 == accountsLeading ? premiumWaiverLeading : premiumWaiverSecond));
         }


         // The null return above is the only other exit. Both the totals-only layout and the
         // detailed layout reach this line.
         return block;
      }
   }
}
