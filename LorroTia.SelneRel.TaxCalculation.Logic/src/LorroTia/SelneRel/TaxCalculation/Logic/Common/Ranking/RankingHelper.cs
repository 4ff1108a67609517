namespace LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using OxyPlot;

    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

    /// <summary>
    /// The ranking helper.
    /// </summary>
    public static class RankingHelper
    {
        /// <summary>
        /// Set rank per Municipality and set the cost fact to lowest/highest
        /// </summary>
        /// <param name="stepResults">The stepResults.</param>
        /// <typeparam name="TStepResult">type of step result</typeparam>
        public static void SetLowestAndMostExpensiveMunicipality<TStepResult>(this ICollection<TStepResult> stepResults)
            where TStepResult : RankingRowResult
        {
            // Ranks start at 1 and are unique. OrderBy is a stable sort, so rows with equal
            // TotalTax keep their input order and still get consecutive ranks.
            var rank = 1;
            foreach (var step in stepResults.OrderBy(s => s.TotalTax))
            {
                step.Rank = rank++;
            }

            // Flags are only ever set to true, never cleared. Calling this again on rows flagged
            // by an earlier run keeps the old flags.
            foreach (var orderStepResults in GroupByCantonAndOrderByCapitalTotalTax(stepResults))
            {
                // When several rows tie for the minimum, only the first in group order is flagged.
                // A canton with one row gets both the lowest and the most expensive flag.
                var firstStep = orderStepResults.First(x => x.TotalTax == orderStepResults.Min(s => s.TotalTax));
                firstStep.IsLowestPriceMunicipalityInCanton = true;

                // Ties for the maximum are handled the same way: only the first matching row is
                // flagged.
                var lastSteps = orderStepResults.First(x => x.TotalTax == orderStepResults.Max(s => s.TotalTax));
                lastSteps.IsMostExpensiveMunicipalityInCanton = true;
            }
        }

        /// <summary>
        /// GroupByCantonAndOrderByCapitalTotalTax 
        /// </summary>
        /// <param name="stepResults">The stepResults.</param>
        /// <typeparam name="TStepResult">type of step result</typeparam>
        /// <returns> List</returns>
        public static List<List<TStepResult>> GroupByCantonAndOrderByCapitalTotalTax<TStepResult>(
            this IEnumerable<TStepResult> stepResults) where TStepResult : RankingRowResult
        {
            // A canton with a capital is ordered by the capital's TotalTax; without one, its first
            // row's TotalTax is used. Cantons with equal keys keep the order in which each canton
            // first appears in the input.
            return stepResults.GroupBy(s => s.CantonType, (key, g) => new { CantonType = key, Items = g.ToList() })
                .Select(x => x.Items).ToList().OrderBy(x =>
                    x.Any(y => y.IsCapital) ? x.Find(y => y.IsCapital).TotalTax : x.First().TotalTax).ToList();
        }

        /// <summary>
        /// Order rankign collection by TotalTax
        /// </summary>
        /// <param name="stepResults">rankign sollection</param>
        /// <typeparam name="TStepResult">type of step result</typeparam>
        /// <returns>order by tax collection</returns>
        public static List<TStepResult> OrderByTotalTax<TStepResult>(this IEnumerable<TStepResult> stepResults)
            where TStepResult : RankingRowResult
        {
            // Stable sort, so rows with equal TotalTax stay in input order.
            return stepResults.OrderBy(s => s.TotalTax).ToList();
        }

        /// <summary>
        /// Filter rankign items
        /// </summary>
        /// <param name="item">item for filtering</param>
        /// <param name="rankingShowType">show type</param>
        /// <typeparam name="TRankingRowResult">type of Rankign row result</typeparam>
        /// <returns>True means accept</returns>
        public static bool FilterItem<TRankingRowResult>(
            TRankingRowResult item,
            RankingShowType rankingShowType)
            where TRankingRowResult : RankingRowResult
        {
            // Any show type other than the two handled below accepts every row.
            bool show = true;
            switch (rankingShowType)
            {
                // Capitals are always shown. Other rows are shown only if
                // SetLowestAndMostExpensiveMunicipality has already flagged them, so that must run
                // first.
                case RankingShowType.BenchmarkData:
                    if (!item.IsCapital)
                    {
                        show = item.IsLowestPriceMunicipalityInCanton || item.IsMostExpensiveMunicipalityInCanton;
                    }

                    break;
                // Shows capitals only; the cheapest and most expensive flags are ignored here.
                case RankingShowType.MainLocations:
                    show = item.IsCapital;
                    break;
            }

            return show;
        }

        /// <summary>
        /// GetMinMaxDeltaTaxValue
        /// </summary>
        /// <param name="stepResults">The stepResults.</param>
        /// <param name="referenceBfs">The referenceBfs.</param>
        /// <param name="referencTotalTax">The referencTotalTax.</param>
        /// <typeparam name="TStepResult">type of step result</typeparam>
        /// <returns>Value tuple</returns>
        public static (decimal, decimal, decimal, decimal) GetMinMaxDeltaTaxValue<TStepResult>(
            this IEnumerable<TStepResult> stepResults,
            int? referenceBfs,
            decimal? referencTotalTax = null) where TStepResult : RankingRowResult
        {
            // Min and Max over non-nullable values throw on an empty sequence, so the caller must
            // pass at least one row.
            var min = stepResults.Min(s => s.TotalTax);
            var max = stepResults.Max(s => s.TotalTax);
            // If several rows share the BFS number, the first one is used. A null referenceBfs
            // matches no row unless a row's Bfs compares equal to null.
            var referenceMunicipality =
                stepResults.FirstOrDefault(
                    x => x.Bfs == referenceBfs);
            // The reference is taken in this order: the matched row's TotalTax, then
            // referencTotalTax, then 0.
            var taxValuePerInhabitantRoundedReference = referenceMunicipality?.TotalTax ?? referencTotalTax ?? 0;
            // The largest distance from the reference to either end of the range. Example: min
            // 100, max 180, reference 150 gives max(50, 30) = 50.
            var referenceCalculated = Math.Max(
                Math.Abs(min - taxValuePerInhabitantRoundedReference),
                Math.Abs(max - taxValuePerInhabitantRoundedReference));
            // The tuple is (min, max, largest distance from the reference, reference value).
            return (min, max, referenceCalculated, taxValuePerInhabitantRoundedReference);
        }
    }

    /// <summary>
    /// The bar plot item.
    /// </summary>
    public class RankingPlotBarItem
    {
        /// <summary>
        /// Backing field for <see cref="Value"/>.
        /// </summary>
        private decimal value;

        /// <summary>
        /// Initializes a new instance of the <see cref="RankingPlotBarItem"/> class.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        public RankingPlotBarItem(decimal value)
        {
            // The value can only be set here, so an item never changes after construction.
            this.Value = value;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public decimal Value
        {
            get
            {
                return this.value;
            }

            private set
            {
                this.value = value;
            }
        }
    }

    /// <summary>
    /// The bar plot series.
    /// </summary>
    public class RankingPlotBarSeries
    {
        /// <summary>
        /// Backing field for <see cref="RankingPlotTaxTypeSeries"/>.
        /// </summary>
        private Collection<RankingPlotTaxTypeSeries> rankingPlotTaxTypeSeries;

        /// <summary>
        /// Backing field for <see cref="Index"/>.
        /// </summary>
        private int index;

        /// <summary>
        /// Initializes a new instance of the <see cref="RankingPlotBarSeries"/> class.
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        public RankingPlotBarSeries(int index)
        {
            // The index and collection are fixed at construction. The collection is never null,
            // but its contents can still be changed by callers.
            this.Index = index;

            // The collection is created empty; callers add one series per tax type.
            this.RankingPlotTaxTypeSeries = new Collection<RankingPlotTaxTypeSeries>();
        }

        /// <summary>
        /// Gets the bar plot bar series.
        /// </summary>
        public Collection<RankingPlotTaxTypeSeries> RankingPlotTaxTypeSeries
        {
            get
            {
                return this.rankingPlotTaxTypeSeries;
            }

            private set
            {
                this.rankingPlotTaxTypeSeries = value;
            }
        }

        /// <summary>
        /// Gets the index.
        /// </summary>
        public int Index
        {
            get
            {
                return this.index;
            }

            private set
            {
                this.index = value;
            }
        }
    }

    /// <summary>
    /// The series.
    /// </summary>
    public class RankingPlotTaxTypeSeries
    {
        /// <summary>
        /// Backing field for <see cref="RankingPlotBarItems"/>.
        /// </summary>
        private Collection<RankingPlotBarItem> rankingPlotBarItems;
        
        /// <summary>
        /// Backing field for <see cref="Index"/>.
        /// </summary>
        private int index;

        /// <summary>
        /// Backing field for <see cref="Color"/>.
        /// </summary>
        private OxyColor color;

        /// <summary>
        /// Backing field for <see cref="Title"/>.
        /// </summary>
        private string title;

        /// <summary>
        /// Initializes a new instance of the <see cref="RankingPlotTaxTypeSeries"/> class.
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        /// <param name="color">
        /// The color.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        public RankingPlotTaxTypeSeries(int index, OxyColor color, string title)
        {
            // Index, color and title are fixed here. Bar items start empty and are added through
            // the collection.
            this.Index = index;
            this.RankingPlotBarItems = new Collection<RankingPlotBarItem>();

            this.Color = color;
            this.Title = title;
        }

        /// <summary>
        /// Gets the bar plot items of the series.
        /// </summary>
        public Collection<RankingPlotBarItem> RankingPlotBarItems
        {
            get
            {
                return this.rankingPlotBarItems;
            }

            private set
            {
                this.rankingPlotBarItems = value;
            }
        }

        /// <summary>
        /// Gets the index of this series.
        /// </summary>
        public int Index
        {
            get
            {
                return this.index;
            }

            private set
            {
                this.index = value;
            }
        }

        /// <summary>
        /// Gets the color for the series. Normally, one color is assigned to one tax type.
        /// </summary>
        public OxyColor Color
        {
            get
            {
                return this.color;
            }

            private set
            {
                this.color = value;
            }
        }

        /// <summary>
        /// Gets the title of the series. Normally, the title is equal to the tax type.
        /// </summary>
        public string Title
        {
            get
            {
                return this.title;
            }

            private set
            {
                this.title = value;
            }
        }
    }
}
