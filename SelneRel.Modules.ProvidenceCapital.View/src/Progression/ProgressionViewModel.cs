using System.Collections.Generic;
using System.Collections.ObjectModel;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.Common;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital;
using OxyPlot;
using Language = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Language;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.Progression
{
    /// <summary>
    /// Progression of the capital withdrawal tax, ordinary or at source; the person values of the selected
    /// domicile (ages, genders) are taken over with the common ones.
    /// </summary>
    public class ProgressionViewModel : ProgressionViewModelBase<ProgressionResult>
    {
        public ProgressionViewModel(ProgressionLogic logic, ProgressionParameter parameter, IList<ToggleTreeVariant> toggleTreeVariants)
            : base(logic, parameter, toggleTreeVariants)
        {
        }

        public override string PlotTitle => Properties.Resources.ProgressionPlotTitle;

        /// <summary>
        /// Gets the parameter the progression is calculated with (for the report).
        /// </summary>
        public ProgressionParameter GetProgressionParameter()
        {
            // This returns the model instance itself, so a report sees the values currently set in
            // the view.
            return model;
        }

        protected override PlotModel GetPlot(ProgressionResult result, Language language)
        {
            return ProvidenceCapitalLogic.CreateProgressionPlot(result, language, ColorPalette);
        }

        protected override void InitializeTaxTypeList()
        {
            var localizer = new ProgressionTaxTypeLocalizer();
            // Only the two capital withdrawal tax types are offered: ordinary and at source.
            TaxTypeList = new ObservableCollection<EnumLocalized<ProgressionTaxType>>
            {
                localizer.GetLocalizedEnum(ProgressionTaxType.ProvidenceCapital),
                localizer.GetLocalizedEnum(ProgressionTaxType.ProvidenceCapitalAtSource)
            };
        }

        protected override void OnSelectedTreeViewItemChanged()
        {
            // A capital withdrawal domicile also brings the persons' ages, genders and at-source
            // flag. Other tree items leave these model values as they are.
            if (SelectedToggleTreeViewItem?.Tag is ToggleTreeDomicileProvidenceCapital domicile)
            {
                // Recalculation is held back while the model values are set, so the assignments do
                // not each trigger one.
                using (RecalcDelayed())
                {
                    model.AgeLeading = domicile.AgeLeading;
                    model.AgeSecond = domicile.AgeSecond;
                    model.GenderLeading = domicile.GenderLeading;
                    model.GenderSecond = domicile.GenderSecond;
                    model.IsAgeAndGenderRelevant = true;
                    model.TaxType = domicile.IsTaxAtSource ? ProgressionTaxType.ProvidenceCapitalAtSource : ProgressionTaxType.ProvidenceCapital;
                    // The base handling runs inside the delayed scope, so its changes are picked
                    // up together with the person values.
                    base.OnSelectedTreeViewItemChanged();
                }

                // Returning here keeps the base handling from running a second time below.
                return;
            }

            base.OnSelectedTreeViewItemChanged();
        }
    }
}
