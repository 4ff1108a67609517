using System.Collections.Generic;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Properties;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.Common;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset;
using OxyPlot;
using Language = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Language;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.Progression
{
    /// <summary>
    /// The progression of income or asset tax over the taxable value, for a domicile chosen in the
    /// toggle tree.
    /// </summary>
    public class ProgressionViewModel : ProgressionViewModelBase<ProgressionResult>
    {
        internal ProgressionViewModel(ProgressionLogic logic, ProgressionParameter progressionParameter, IList<ToggleTreeVariant> toggleTreeVariants)
            : base(logic, progressionParameter, toggleTreeVariants)
        {
        }

        /// <summary>
        /// The parameter the progression is calculated with (for the report).
        /// </summary>
        public ProgressionParameter ProgressionParameter => model;

        public override string PlotTitle => SelectedTaxType == ProgressionTaxType.Asset
            ? Resources.ProgressionPlotTaxableAssets
            : Resources.ProgressionPlotTaxableIncome;

        protected override PlotModel GetPlot(ProgressionResult result, Language language)
        {
            return IALogic.CreateProgressionPlot(result, language, ColorPalette);
        }

        /// <summary>
        /// Income and asset tax are offered.
        /// </summary>
        protected override void InitializeTaxTypeList()
        {
            var localizer = new ProgressionTaxTypeLocalizer();
            TaxTypeList.Clear();
            TaxTypeList.Add(localizer.GetLocalizedEnum(ProgressionTaxType.Income));
            TaxTypeList.Add(localizer.GetLocalizedEnum(ProgressionTaxType.Asset));
        }
    }
}
