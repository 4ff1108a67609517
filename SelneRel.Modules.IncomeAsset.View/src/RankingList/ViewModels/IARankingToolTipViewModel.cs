/*
 * Tooltip for one municipality on the ranking map. It exposes that row's taxes, the total
 * difference to a reference row, a brush chosen by the sign of that difference, and a history
 * plot. SetDataPreventPropertyChanged swaps in the parameter and both rows and clears the plot.
 * The plot is built lazily on the next PlotModel read: it shows the municipal income factor for
 * each fiscal year up to the current calendar year.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using DevExpress.Mvvm;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Properties;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset;
using OxyPlot;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.RankingList.ViewModels
{
    public class IARankingToolTipViewModel : RankingMapToolTipTaxHistoryGraphViewModel<IARankingParameter, IARankingResult, IARankingRowResult>
    {
        private IARankingRowResult rowResult;
        private IARankingRowResult referenceRowResult;
        private IARankingParameter parameter;

        private bool plotModelLoaded;
        private PlotModel _plotModel;

        /// <summary>
        /// Clearing the field and resetting the flag together make the next PlotModel read build a
        /// new plot for the new row. The private setter only assigns the field and does not trigger
        /// a build.
        /// </summary>
        public override void SetDataPreventPropertyChanged(
            IARankingParameter newParameter,
            IARankingResult result,
            IARankingRowResult newRowResult, IARankingRowResult newReferenceRowResult)
        {
            this.parameter = newParameter;
            this.rowResult = newRowResult;
            this.referenceRowResult = newReferenceRowResult;
            this.PlotModel = null;

            this.plotModelLoaded = false;
        }

        public string DomicileDescription
        {
            get
            {
                // Null without a row. Otherwise the resource format is filled with the
                // municipality and the canton type.
                if (null == this.rowResult)
                {
                    return null;
                }

                return string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.RankingMapToolTipDescription,
                    this.rowResult.Municipality,
                    this.rowResult.CantonType);
            }
        }

        public string Municipality => this.rowResult?.Municipality;

        public CantonType? Canton => this.rowResult?.CantonType;

        public decimal? TaxIncomeFederation => this.rowResult?.TaxIncomeFederation;

        public decimal? TaxIncomeCanton => this.rowResult?.TaxIncomeCanton;

        public decimal? TaxIncomeMunicipality => this.rowResult?.TaxIncomeMunicipality;

        public decimal? TaxIncomeChurch => this.rowResult?.TaxIncomeChurch;

        public decimal? TaxAssetsCanton => this.rowResult?.TaxAssetsCanton;

        public decimal? TaxAssetsMunicipality => this.rowResult?.TaxAssetsMunicipality;

        public decimal? TaxAssetsChurch => this.rowResult?.TaxAssetsChurch;

        public decimal? TaxTotal => this.rowResult?.TotalTax;

        /// <summary>
        /// Null unless both rows are set. Example: a row total of 5200 against a reference total of
        /// 5000 gives 200.
        /// </summary>
        public decimal? TaxTotalDifference
        {
            get
            {
                if (null == this.rowResult || null == this.referenceRowResult)
                {
                    return null;
                }

                return this.rowResult.TotalTax - this.referenceRowResult.TotalTax;
            }
        }

        /// <summary>
        /// Depends only on the reference row, so it can be set while the row itself is null.
        /// </summary>
        public string TaxTotalDifferenceDescription
        {
            get
            {
                if (null == this.referenceRowResult)
                {
                    return null;
                }

                return string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.RankingMapToolTipDifference,
                    this.referenceRowResult.Municipality,
                    this.referenceRowResult.CantonType);
            }
        }

        /// <summary>
        /// With the 200 example, the brush is MoreTaxColorBrush, and -200 gives LessTaxColorBrush.
        /// Zero and a missing difference both give the neutral brush.
        /// </summary>
        public Brush DifferenceColor
        {
            get
            {
                if (!this.TaxTotalDifference.HasValue)
                {
                    return this.NeutralTaxColorBrush;
                }

                if (this.TaxTotalDifference.Value > 0)
                {
                    return this.MoreTaxColorBrush;
                }

                if (this.TaxTotalDifference.Value < 0)
                {
                    return this.LessTaxColorBrush;
                }

                return this.NeutralTaxColorBrush;
            }
        }

        public PlotModel PlotModel
        {
            get
            {
                // The flag is set before building, so a null result is cached too and is not
                // retried until SetDataPreventPropertyChanged resets it.
                if (!plotModelLoaded)
                {
                    plotModelLoaded = true;
                    _plotModel = this.CreateModel();
                }
                return this._plotModel;
            }
            private set { this._plotModel = value; }
        }

        /// <summary>
        /// Reading PlotModel here triggers the lazy build when it has not run yet.
        /// </summary>
        public bool HasHistoryInfo
        {
            get
            {
                return this.PlotModel != null;
            }
        }

        public bool HasEmptyDataContext
        {
            get { return null == this.rowResult || null == this.referenceRowResult; }
        }

        public IARankingToolTipViewModel()
        {
           
        }

        /// <summary>
        /// Returns null without a parameter or row. Years with no coefficients, or with no
        /// municipal income factor, produce no point, so the plot can have gaps or no points at
        /// all.
        /// </summary>
        private PlotModel CreateModel()
        {
            if (null == parameter || null == rowResult)
            {
                return null;
            }

            // The row's municipality name is read as valid for this year, and it is mapped from
            // here into each plotted year.
            int referenceTaxyear = this.parameter.Variant.Year;
            Collection<SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel.DateValue> data = new Collection<SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel.DateValue>();

            var fiscalyears = DomicileLogic.Instance.GetFiscalYearsIndividuals().ToList();

            // do not calculate for future
            fiscalyears.RemoveAll(item => item > DateTime.Today.Year);

            // The current calendar year stays in the list, because only years greater than it were
            // removed.
            foreach (int taxyear in fiscalyears)
            {
                string targetMunicipality = CommonLogic.GetTargetMunicipality(
                    referenceTaxyear, this.rowResult.CantonType, this.Municipality, taxyear);

                // The lookup uses the mapped name, so each year queries that year's municipality
                // under the row's canton.
                TaxCoefficientsIncomeAsset tax = IALogic.GetTaxCoefficientsIncomeAsset(
                        taxyear,
                        this.rowResult.CantonType,
                        targetMunicipality);

                if (null != tax)
                {
                    decimal? taxValue = tax.MunicipalityIncome.Factor ?? null;

                    if (taxValue.HasValue)
                    {
                        decimal value = taxValue.Value;
                        // Percent factors are scaled by 100 so that they plot on a percent axis.
                        // Example: 0.85 becomes 85.
                        if (tax.MunicipalityIncome.IsPercent)
                        {
                            value = value * 100;

                        }
                        // Each point is dated 1 January of its fiscal year.
                        data.Add(new SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel.DateValue()
                            { 
                                Date = new DateTime(taxyear, 1, 1),
                                Value = (double)value
                            });
                    }
                }
            }

            return this.CreatePlotModel(data);
        }
    }
}
