/*
 * Plot side of the income ranking map. It hands the tax year, the plot construction and the
 * reference municipality to IALogic. It supplies the plot title from the resources, and a color
 * palette that is built on first use and passed into every plot.
 */
using System.Runtime.CompilerServices;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Properties;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset;
using OxyPlot;
using SelneRel.Modules.Utilities.Ranking;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.RankingList.ViewModels
{
    using Language = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Language;

    public class IARankingPlotViewModel :
        RankingPlotViewModelBaseMunicipalityMap<
            IARankingParameter, IARankingResult, IARankingRowResult,
            IARankingToolTipViewModel, 
            Views.IARankingToolTip>
    {
        /// <summary>
        /// Stays null until the ColorPalette getter first runs, and is never replaced after that.
        /// </summary>
        private IARankingColorPalette colorPalette;

        protected override int GetTaxYear(IARankingParameter parameter)
        {
            return IALogic.GetTaxYear(parameter);
        }

        /// <summary>
        /// ColorPalette is read here, so the first plot creates the palette.
        /// </summary>
        protected override PlotModel GetPlot(IARankingResult result, Language language)
        {
            return IALogic.CreateRankingPlot(result, language, ColorPalette);
        }

        protected override string GetPlotTitle()
        {
            return Resources.RankingPlotTitle;
        }

        protected override ReferenceCantonMunicipality GetReferenceMunicipality(IARankingParameter parameter)
        {
            return IALogic.GetReferenceMunicipality(parameter);
        }

        /// <summary>
        /// Built once from DefaultPlotColors, one color per tax level: federal, canton,
        /// municipality and parish. Later reads return the same instance.
        /// </summary>
        public IARankingColorPalette ColorPalette
        {
            get
            {
                if (null == colorPalette)
                {
                    colorPalette = new IARankingColorPalette()
                    {
                        TaxFederal = DefaultPlotColors.TaxFederal,
                        TaxCanton = DefaultPlotColors.Canton,
                        TaxMunicipality = DefaultPlotColors.Municipality,
                        TaxParish = DefaultPlotColors.Parish
                    };
                }

                return colorPalette;
            }
        }
    }
}
