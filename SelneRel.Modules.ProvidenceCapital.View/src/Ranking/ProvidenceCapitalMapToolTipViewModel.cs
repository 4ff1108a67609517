using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.ProvidenceCapital.View.Properties;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital;
using SelneRel.Modules.Utilities.Calculation;
using OxyPlot;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.Ranking
{
    using Resources = LorroTia.SelneRel.Modules.ProvidenceCapital.View.Properties.Resources;

    /// <summary>
    /// Contains the information for the data which has to be shown in the providence capital tooltip.
    /// Also contains the <see cref="PlotModel"/> with the historical multiplier factors.
    /// </summary>
    /// <seealso cref="GUI.Addons.Ranking.RankingMapToolTipViewModel"/>
    public class ProvidenceCapitalMapToolTipViewModel : RankingMapToolTipTaxHistoryGraphViewModel<ProvidenceCapitalRankingParameter, ProvidenceCapitalRankingResult, ProvidenceCapitalRankingRowResult>
    {
        #region Fields

        private bool plotModelLoaded;
        private ProvidenceCapitalRankingRowResult rowResult; 
            
        private ProvidenceCapitalRankingRowResult referenceRowResult;

        private ProvidenceCapitalRankingParameter parameter;

        private PlotModel plotModel;

        #endregion        

        #region Public Properties

        /// <summary>
        /// Sets the data, prevents PropertyChanged-Event.
        /// </summary>
        /// <param name="result">The new ranking result.</param>
        /// <param name="newRowResult">The new row result.</param>
        /// <param name="newReferenceRowResult">The new reference row result.</param>
        /// <param name="newParameter">The new rxperience ranking parameter</param>
        public override void SetDataPreventPropertyChanged(ProvidenceCapitalRankingParameter newParameter, ProvidenceCapitalRankingResult result, ProvidenceCapitalRankingRowResult newRowResult, ProvidenceCapitalRankingRowResult newReferenceRowResult)
        {
            // Fields are set directly, so no change notification is raised; the plot is reset and
            // rebuilt lazily on the next read of PlotModel.
            this.parameter = newParameter;
            this.rowResult = newRowResult;
            this.referenceRowResult = newReferenceRowResult;
            this.PlotModel = null;
            this.plotModelLoaded = false;
        }

        /// <summary>
        /// Gets the canton type.
        /// </summary>
        public CantonType? Canton
        {
            get { return this.rowResult?.CantonType; }
        }

        /// <summary>
        /// Gets the tooltip header.
        /// </summary>
        public string DomicileDescription
        {
            get
            {
                if (this.rowResult == null)
                {
                    return null;
                }

                return string.Format(CultureInfo.CurrentCulture, Resources.RankingMapToolTipDescription, this.rowResult.Municipality, this.rowResult.CantonType);
            }
        }

        /// <summary>
        /// Gets the federation tax.
        /// </summary>
        public decimal? TaxFederation
        {
            get { return this.rowResult?.TaxFederation; }
        }

        /// <summary>
        /// Gets the canton tax.
        /// </summary>
        public decimal? TaxCanton
        {
            get { return this.rowResult?.TaxCanton; }
        }

        /// <summary>
        /// Gets the municipality tax.
        /// </summary>
        public decimal? TaxMunicipality
        {
            get { return this.rowResult?.TaxCantonMunicipality; }
        }

        /// <summary>
        /// Gets the total tax.
        /// </summary>
        public decimal? TaxTotal
        {
            get { return this.rowResult?.TotalTax; }
        }

        /// <summary>
        /// Gets the parish tax.
        /// </summary>
        public decimal? TaxParish
        {
            get { return this.rowResult?.TaxCantonParish; }
        }

        /// <summary>
        /// Gets the tax difference.
        /// </summary>
        public decimal? TaxTotalDifference
        {
            get
            {
                if (this.rowResult == null || this.referenceRowResult == null)
                {
                    return null;
                }

                // Positive means this place taxes more than the reference; for example 12000
                // against 10000 gives 2000.
                return this.rowResult.TotalTax - this.referenceRowResult.TotalTax;
            }
        }

        /// <summary>
        /// Gets the tax difference tooltip header.
        /// </summary>
        public string TaxTotalDifferenceDescription
        {
            get
            {
                if (this.referenceRowResult == null)
                {
                    return null;
                }

                return string.Format(CultureInfo.CurrentCulture, Resources.RankingMapToolTipDifference, this.referenceRowResult.Municipality, this.referenceRowResult.CantonType);
            }
        }

        /// <summary>
        /// Gets the net capital.
        /// </summary>
        public decimal? NetCapital
        {
            get { return this.rowResult?.NetCapital; }
        }

        /// <summary>
        /// Gets the difference color.
        /// </summary>
        public Brush DifferenceColor
        {
            get
            {
                // A missing difference and a zero difference both show the neutral colour.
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

        /// <summary>
        /// Gets the plot model, null if there is no data
        /// </summary>
        public PlotModel PlotModel
        {
            get
            {
                // The model is built once per data set; a null result is cached too, so a place
                // without history is not queried again until new data is set.
                if (!this.plotModelLoaded)
                {
                    this.plotModelLoaded = true;
                    this.plotModel = this.CreateModel();
                }

                return this.plotModel;
            }

            private set
            {
                this.plotModel = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has history info.
        /// </summary>
        public bool HasHistoryInfo
        {
            // Reading this property triggers building the plot if it has not been built yet.
            get { return this.PlotModel != null; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has empty data context.
        /// </summary>
        public bool HasEmptyDataContext
        {
            get { return this.rowResult == null || this.referenceRowResult == null; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the multiplier factors history <see cref="PlotModel"/>.
        /// </summary>
        /// <returns>Instance of <see cref="PlotModel"/></returns>
        private PlotModel CreateModel()
        {
            if (this.rowResult == null || this.parameter == null)
            {
                return null;
            }

            // The domicile is looked for first under the leading tax payer, then under the second;
            // SingleOrDefault throws if an id occurs twice in one list.
            var domicile = this.parameter.Variant.TaxPayerLeading.Domiciles.SingleOrDefault(a => a.Id == this.parameter.DomicileId) ?? this.parameter.Variant.TaxPayerSecond.Domiciles.SingleOrDefault(a => a.Id == this.parameter.DomicileId);
            if (domicile == null)
            {
                return null;
            }

            // Municipalities can change over the years, so each year's municipality is mapped from
            // the one valid in the domicile's year.
            int baseYear = domicile.Year;
            var dataList = new Collection<DateValue>();

            var yearList = DomicileLogic.Instance.GetFiscalYearsIndividuals().ToList();

            // Years after the current calendar year are left out of the history.
            yearList.RemoveAll(item => item > DateTime.Today.Year);

            foreach (var iterationYear in yearList)
            {
                var municipality = CommonLogic.GetTargetMunicipality(baseYear, this.rowResult.CantonType, this.rowResult.Municipality, iterationYear);
                var tcStrip = ProvidenceCapitalLogic.GetTaxCoefficientsProvidenceCapital(iterationYear, this.rowResult.CantonType, municipality, null, null, "", "");
                if (tcStrip == null)
                {
                    // Years without tax coefficients or without a municipal income factor are
                    // skipped, leaving gaps rather than zero points.
                    continue;
                }

                if (tcStrip.MunicipalityIncome.Factor.HasValue)
                {
                    dataList.Add(new DateValue { Date = new DateTime(iterationYear, 1, 1), Value = (double)tcStrip.MunicipalityIncome.Factor.Value });
                }
            }


            // The base class turns the dated factors into the chart.
            return this.CreatePlotModel(dataList);
        }

        #endregion
    }
}
