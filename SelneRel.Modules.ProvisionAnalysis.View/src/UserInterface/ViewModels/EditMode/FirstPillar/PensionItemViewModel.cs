/*
 * Describes one due date of first-pillar pension payments, built from the benefit results that
 * fall on that date. It shows the date as month and year, the total base amount, and the part paid
 * for children. It also gives the ages of both persons at the end of that year and a text that
 * lists each person's benefits. All values are computed on each read from data fixed in the
 * constructor.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.FirstPillar
{
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

    public class PensionItemViewModel : ViewModelBase
    {
        private readonly DateTime currentDate;
        private readonly List<BenefitDefinitionResult> benefitDefinitionResults;
        private readonly BenefitTypeLocalizer benefitDesriptionTypeLocalizer = new BenefitTypeLocalizer();
        private readonly DateTime dateOfBirthLeading;
        private readonly DateTime? dateOfBirthSecond;
        private readonly ProvisionVariant variant;

        /// <summary>
        /// Stores its inputs unchanged; the list is kept by reference, so later changes to it show
        /// up in the computed values.
        /// </summary>
        public PensionItemViewModel(DateTime currentDate, ProvisionVariant variant, List<BenefitDefinitionResult> benefitDefinitionResults, DateTime dateOfBirthLeading, DateTime? dateOfBirthSecond)
        {
            this.currentDate = currentDate;
            this.benefitDefinitionResults = benefitDefinitionResults;
            this.dateOfBirthLeading = dateOfBirthLeading;
            this.dateOfBirthSecond = dateOfBirthSecond;
            this.variant = variant;
        }

        /// <summary>
        /// Datum Fälligkeit
        /// </summary>
        public string DueDate
        {
            get
            {
                // The format gives month and year with a dot, for example March 2031 becomes
                // "03.2031".
                return currentDate.ToString("MM.yyyy");
            }
        }

        /// <summary>
        /// Total Rente
        /// </summary>
        public decimal PensionTotal
        {
            get
            {
                // Adds the base amounts of every result, children's benefits included; an empty
                // list gives 0.
                return benefitDefinitionResults.Sum(item => item.BaseAmount);
            }
        }

        /// <summary>
        /// Davon für Kinder
        /// </summary>
        public decimal ThereofChildren
        {
            get
            {
                // Counts only disability children, retirement children and orphan pensions; if
                // none match, the sum is 0.
                return benefitDefinitionResults
                    .Where(item =>
                        item.BenefitType == BenefitType.DisabilityChildrenPension
                        || item.BenefitType == BenefitType.RetirementChildrenPension
                        || item.BenefitType == BenefitType.OrphanPension
                    )
                    .Sum(item => item.BaseAmount);
            }
        }

        /// <summary>
        /// Alter Person 1
        /// </summary>
        public int? AgePersonLeading
        {
            // The age is taken at 31 December of the due year, so every row in one calendar year
            // shows the same age.
            get { return ProvisionAnalysisCalculator.GetAge(new DateTime(currentDate.Year, 12, 31), dateOfBirthLeading); }
        }


        /// <summary>
        /// Alter Person 2
        /// </summary>
        public int? AgePersonSecond
        {
            get
            {
                // Without a second birth date no age is shown, rather than computing one.
                if (!dateOfBirthSecond.HasValue)
                {
                    return null;
                }
                return ProvisionAnalysisCalculator.GetAge(new DateTime(currentDate.Year, 12, 31), dateOfBirthSecond.Value);
            }
        }

        /// <summary>
        /// Hauptperson / Zweitperson
        /// </summary>
        public string Description
        {
            get
            {
                var idLeading = variant.Family.PersonLeading.Id;
                // Falls back to the resource name when the first name is null.
                var nameLeading = variant.Family.PersonLeading.FirstName ?? Resources.PersonLeadingName;

                // Results whose OwnerId matches neither person still count in PensionTotal but do
                // not appear in this text.
                var filteredListLeading = benefitDefinitionResults.Where(i => i.OwnerId == idLeading).ToList();

                var contentBuilder = new StringBuilder();

                if (filteredListLeading.Any())
                {
                    contentBuilder.AppendLine(nameLeading);
                    // Each entry is the localized benefit type and the amount with group
                    // separators and two decimals; in en-US, 1234.5 becomes 1,234.50. Entries are
                    // joined with ", ".
                    contentBuilder.Append(string.Join(", ",
                        filteredListLeading.Select(i => string.Format(CultureInfo.CurrentCulture, "{0} {1}",
                                benefitDesriptionTypeLocalizer.GetLocalizedString(i.BenefitType),
                                i.BaseAmount.ToString("N", CultureInfo.CurrentCulture)))));
                }

                var idSecond = variant.Family.PersonSecond?.Id;
                if (idSecond.HasValue)
                {
                    var filteredListSecond = benefitDefinitionResults.Where(i => i.OwnerId == idSecond).ToList();
                    if (filteredListSecond.Any())
                    {
                        // Ends the leading person's amount line so the second name starts on a new
                        // line; this is skipped when the leading person had no entries.
                        if (contentBuilder.Length > 0)
                        {
                            contentBuilder.AppendLine();
                        }
                        var nameSecond = variant.Family.PersonSecond.FirstName ?? Resources.PersonSecondName;
                        contentBuilder.AppendLine(nameSecond);
                        contentBuilder.Append(string.Join(", ",
                            filteredListSecond.Select(i => string.Format(CultureInfo.CurrentCulture, "{0} {1}",
                                    benefitDesriptionTypeLocalizer.GetLocalizedString(i.BenefitType),
                                    i.BaseAmount.ToString("N", CultureInfo.CurrentCulture)))));
                    }
                }
                // Returns an empty string when neither person has a matching result.
                return contentBuilder.ToString();
            }
        }
    }
}
