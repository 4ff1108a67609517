namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Ranking.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;

    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.Properties;
    using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;

    using global::SelneRel.Modules.Utilities.Calculation;

    using OxyPlot;

    using SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking;
    using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
    using LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital;


    using SelneRel.TaxCalculation.BusinessObjects.Ranking;

    /// <summary>
    ///   The <b>ViewModel</b> for the <see cref="PCMapToolTipView" />.
    /// </summary>
    public class PCMapToolTipViewModel
        : RankingMapToolTipTaxHistoryGraphViewModel<PCRankingParameter, PCRankingResult, PCRankingRowResult>
    {
        #region Constants and Fields

        /// <summary>
        ///   The plot model loaded flag.
        /// </summary>
        private bool plotModelLoaded;

        /// <summary>
        ///   The ranking row result.
        /// </summary>
        private PCRankingRowResult rowResult;

        /// <summary>
        ///   The ranking reference row result.
        /// </summary>
        private PCRankingRowResult referenceResult;

        /// <summary>
        ///   The parameter.
        /// </summary>
        private PCRankingParameter parameter;

        /// <summary>
        ///   The result.
        /// </summary>
        private PCRankingResult result;

        /// <summary>
        /// The plot model.
        /// </summary>
        private PlotModel plotModel;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The set data prevent property changed.
        /// </summary>
        /// <param name="newParameter">
        /// The parameter.
        /// </param>
        /// <param name="newResult">
        /// The result.
        /// </param>
        /// <param name="newRowResult">
        /// The row result.
        /// </param>
        /// <param name="newReferenceResult">
        /// The reference result.
        /// </param>
        public override void SetDataPreventPropertyChanged(
            PCRankingParameter newParameter,
            PCRankingResult newResult,
            PCRankingRowResult newRowResult,
            PCRankingRowResult newReferenceResult)
        {
            // The tool tip instance is reused for each hovered row, so all four inputs are
            // replaced together and no property change is raised here; the view must re-read the
            // properties after this call.
            this.parameter = newParameter;
            this.result = newResult;
            this.rowResult = newRowResult;
            this.referenceResult = newReferenceResult;
            // Clearing the cached chart and its loaded flag makes the next PlotModel read rebuild
            // the history chart from the new row instead of showing the previous one.
            this.PlotModel = null;
            this.plotModelLoaded = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Canton.
        /// </summary>
        public CantonType? Canton
        {
            get => this.rowResult?.CantonType;
        }

        /// <summary>
        /// Gets the domicile description.
        /// </summary>
        public string DomicileDescription
        {
            get
            {
                if (this.rowResult == null)
                {
                    return null;
                }

                // The resource format receives the municipality as argument 0 and the canton as
                // argument 1.
                return string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.RankingMapToolTipDescription,
                    this.rowResult.Municipality,
                    this.rowResult.CantonType);
            }
        }

        /// <summary>
        /// Gets the profit federal tax.
        /// </summary>
        public decimal? ProfitFederalTax
        {
            get => this.rowResult?.ProfitFederalTax;
        }

        /// <summary>
        /// Gets the profit canton tax.
        /// </summary>
        public decimal? ProfitCantonTax
        {
            get => this.rowResult?.ProfitCantonTax;
        }

        /// <summary>
        /// Gets the capital canton tax.
        /// </summary>
        public decimal? CapitalCantonTax
        {
            get => this.rowResult?.CapitalCantonTax;
        }

        /// <summary>
        /// Gets the profit municipality tax.
        /// </summary>
        public decimal? ProfitMunicipalityTax
        {
            get => this.rowResult?.ProfitMunicipalityTax;
        }

        /// <summary>
        /// Gets the capital municipality tax.
        /// </summary>
        public decimal? CapitalMunicipalityTax
        {
            get => this.rowResult?.CapitalMunicipalityTax;
        }

        /// <summary>
        /// Gets the profit parish tax.
        /// </summary>
        public decimal? ProfitParishTax
        {
            get => this.rowResult?.ProfitParishTax;
        }

        /// <summary>
        /// Gets the capital parish tax.
        /// </summary>
        public decimal? CapitalParishTax
        {
            get => this.rowResult?.CapitalParishTax;
        }

        /// <summary>
        /// Gets the tax total.
        /// </summary>
        public decimal? TaxTotal
        {
            get => this.rowResult?.TotalTax;
        }

        /// <summary>
        /// Gets the tax total difference.
        /// </summary>
        public decimal? TaxTotalDifference
        {
            get
            {
                // A difference is only shown when both the hovered row and the reference row are
                // set; a missing side yields null rather than zero.
                if (this.rowResult == null || this.referenceResult == null)
                {
                    return null;
                }

                // Positive means the hovered place costs more tax than the reference place,
                // negative means it costs less.
                return this.rowResult.TotalTax - this.referenceResult.TotalTax;
            }
        }

        /// <summary>
        /// Gets the tax total difference description.
        /// </summary>
        public string TaxTotalDifferenceDescription
        {
            get
            {
                if (this.referenceResult == null)
                {
                    return null;
                }

                return string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.RankingMapToolTipDifference,
                    this.referenceResult.Municipality,
                    this.referenceResult.CantonType);
            }
        }

        /// <summary>
        /// Gets the difference color.
        /// </summary>
        public System.Windows.Media.Brush DifferenceColor
        {
            get
            {
                // Three cases map to colours: null or zero gives the neutral brush, more tax than
                // the reference gives the "more" brush, and less tax gives the "less" brush.
                if (!this.TaxTotalDifference.HasValue)
                {
                    return NeutralTaxColorBrush;
                }

                if (this.TaxTotalDifference.Value > 0m)
                {
                    return MoreTaxColorBrush;
                }

                return this.TaxTotalDifference.Value < 0m ? LessTaxColorBrush : NeutralTaxColorBrush;
            }
        }

        /// <summary>
        /// Gets the plot model.
        /// </summary>
        public PlotModel PlotModel
        {
            get
            {
                // The chart is built lazily on first read and cached, because building it queries
                // coefficients for every history year.
                if (!this.plotModelLoaded)
                {
                    // The flag is set before building, so a null result, with no row or no
                    // parameter, is cached too and is not retried on every read.
                    this.plotModelLoaded = true;

                    this.plotModel = this.CreateModel();
                }

                return this.plotModel;
            }
            private set => this.plotModel = value;
        }

        /// <summary>
        /// Gets a value indicating whether this instance has history info.
        /// </summary>
        public bool HasHistoryInfo
        {
            // Reading this property triggers the lazy chart build, so the chart is shown only when
            // a model could be created.
            get { return this.PlotModel != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has empty data context.
        /// </summary>
        public bool HasEmptyDataContext
        {
            get { return this.rowResult == null || this.referenceResult == null; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Creates the plot model containing the calculation results for different years
        /// </summary>
        /// <returns>
        /// The <see cref="PlotModel"/>.
        /// </returns>
        private PlotModel CreateModel()
        {
            // Without a row or a parameter there is nothing to chart, and HasHistoryInfo then
            // reports false.
            if (this.rowResult == null || this.parameter == null)
            {
                return null;
            }

            var variantYear = this.parameter.Variant.Year;

            var data = new Collection<DateValue>();

            // Years later than the current calendar year are dropped, so the chart never shows
            // future fiscal years even when rates for them exist.
            var historyYears = DomicileLogic.Instance.GetFiscalYearsLegalBodies().ToList();

            historyYears.RemoveAll(item => item > DateTime.Today.Year);

            foreach (var historyYear in historyYears)
            {
                // The row's municipality is mapped to the matching municipality for each history
                // year relative to the variant year before its coefficients are looked up.
                var targetMunicipality = CommonLogic.GetTargetMunicipality(
                    variantYear,
                    this.rowResult.CantonType,
                    this.rowResult.Municipality,
                    historyYear);

                var taxCoefficientsProfitCapital =
                    PCLogic.GetTaxCoefficientsProfitCapital(
                        historyYear,
                        this.rowResult.CantonType,
                        targetMunicipality,
                        this.result.LegalFormType);

                // Years without coefficients are skipped, which leaves a gap in the series rather
                // than a zero point.
                if (taxCoefficientsProfitCapital == null)
                {
                    continue;
                }

                // A missing factor counts as zero. Percent-style factors are scaled by 100 so all
                // three parts share one scale before they are summed; for example, a factor of 0.5
                // marked as percent becomes 50.
                var municipalityValue = taxCoefficientsProfitCapital.MunicipalityProfit.Factor ?? 0.0m;

                if (taxCoefficientsProfitCapital.MunicipalityProfit.IsPercent)
                {
                    municipalityValue *= 100;
                }

                var cantonValue = taxCoefficientsProfitCapital.CantonProfit.Factor ?? 0.0m;

                if (taxCoefficientsProfitCapital.CantonProfit.IsPercent)
                {
                    cantonValue *= 100;
                }

                var parishValue = taxCoefficientsProfitCapital.ParishProfit.Factor ?? 0.0m;

                if (taxCoefficientsProfitCapital.ParishProfit.IsPercent)
                {
                    parishValue *= 100;
                }

                var totalPercent = municipalityValue + cantonValue + parishValue;

                // Each point is dated January 1 of its fiscal year, and decimal is converted to
                // double because the chart uses double values.
                data.Add(new DateValue { Date = new DateTime(historyYear, 1, 1), Value = (double)totalPercent });
            }

            return this.CreatePlotModel(data);
        }
        #endregion
    }
}
