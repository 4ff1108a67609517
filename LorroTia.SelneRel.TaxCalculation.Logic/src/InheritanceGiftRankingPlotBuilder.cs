/*
 * Turns ranking rows into one bar series model for the inheritance and gift ranking plot. For each
 * inner list of rows, it builds four tax type series: canton inheritance, municipality
 * inheritance, canton transfer and municipality transfer. Each series gets a palette color and a
 * title localized for the given culture. Only the first row marked as capital supplies the bar
 * values. All the groups' series are gathered into a single model, which is returned inside a
 * collection.
 */
#region Usings

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using OxyPlot;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Extensions;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

#endregion

/// <summary>
/// Builds the bar series of the inheritance and gift ranking graphics.
/// </summary>
internal class InheritanceGiftRankingPlotBuilder : RankingPlotBuilder<IGRankingRowResult, IGRankingResult, IGRankingColorPalette>
{
   #region Methods

   #region CreateBarSeries method

   /// <summary>
   /// Creates the bar series containing the inheritance and gift ranking graphics.
   /// </summary>
   /// <param name="results">The inheritance and gift tax ranking rows used for the graphics.</param>
   /// <param name="cultureInfo">Used to create the graphics localized.</param>
   /// <param name="plotModel">The OxyPlot model.</param>
   /// <param name="colorPalette">
   /// The color palette for the used IG tax types.
   /// Maps the already exiting color palette from the TaxCalculator web application
   /// </param>
   /// <returns>The bar series containing the inheritance and gift ranking graphics.</returns>
   protected override Collection<RankingPlotBarSeries> CreateBarSeries(
      IEnumerable<List<IGRankingRowResult>> results, 
      System.Globalization.CultureInfo cultureInfo, 
      PlotModel plotModel, 
      IGRankingColorPalette colorPalette)
   {
      RankingPlotTaxTypeSeries cantonInheritanceSeries = null;
      RankingPlotTaxTypeSeries municipalityInheritanceSeries = null;
      RankingPlotTaxTypeSeries cantonTransferSeries = null;
      RankingPlotTaxTypeSeries municipalityTransferSeries = null;
      RankingPlotBarItem dataCantonInheritance;
      RankingPlotBarItem dataCantonTransfer;
      RankingPlotBarItem dataMunicipalityInheritance;
      RankingPlotBarItem dataMunicipalityTransfer;

      var barSeriesModels = new Collection<RankingPlotBarSeries>();
      // One model with id 0 collects the series of every group, so the returned collection holds
      // exactly one element, even when results is empty.
      var barSeriesModel = new RankingPlotBarSeries(0);

      foreach (var result in results)
      {
         // Only the first capital row counts, and any further capital rows in the same list are
         // ignored. If the list has no capital row, this is null.
         var ppResult = result.FirstOrDefault(item => item.IsCapital);

         // Ids 1 to 4 follow the order in which the series are added below. Titles are looked up
         // by resource name in the given culture instead of the current UI culture.
         cantonInheritanceSeries = new RankingPlotTaxTypeSeries(
            1, 
            colorPalette.InheritanceTaxCanton.ToOxyColor(), 
            Resources.ResourceManager.GetString(PropertyHelper<Resources>.GetPropertyName(() => Resources.IGRankingPlotSeriesCantonInheritance), cultureInfo));

         municipalityInheritanceSeries = new RankingPlotTaxTypeSeries(
            2,
            colorPalette.InheritancTaxMunicipality.ToOxyColor(),
            Resources.ResourceManager.GetString(PropertyHelper<Resources>.GetPropertyName(() => Resources.IGRankingPlotSeriesMunicipalityInheritance), cultureInfo));

         cantonTransferSeries = new RankingPlotTaxTypeSeries(
            3, 
            colorPalette.TransferTaxCanton.ToOxyColor(), 
            Resources.ResourceManager.GetString(PropertyHelper<Resources>.GetPropertyName(() => Resources.IGRankingPlotSeriesCantonTransfer), cultureInfo));

         municipalityTransferSeries = new RankingPlotTaxTypeSeries(
            4, 
            colorPalette.TransferTaxMunicipality.ToOxyColor(), 
            Resources.ResourceManager.GetString(PropertyHelper<Resources>.GetPropertyName(() => Resources.IGRankingPlotSeriesMunicipalityTransfer), cultureInfo));

         // With no capital row, the four series stay without bar items but are still added, so
         // every group always adds four series.
         if (ppResult != null)
         {
            // The canton inheritance bar combines two amounts. For example, a succession tax of
            // 1200 plus a canton inheritance tax of 300 gives one bar of 1500.
            dataCantonInheritance
               = new RankingPlotBarItem(ppResult.SuccessionTax + ppResult.InheritanceTaxCanton);

            dataCantonTransfer
               = new RankingPlotBarItem(ppResult.TransferTaxCanton);

            dataMunicipalityInheritance
               = new RankingPlotBarItem(ppResult.InheritanceTaxMunicipality);

            dataMunicipalityTransfer
               = new RankingPlotBarItem(ppResult.TransferTaxMunicipality);

            // Items are created in a different order from the series, so each is added to its
            // matching series by name, not by position.
            cantonInheritanceSeries.RankingPlotBarItems.Add(dataCantonInheritance);
            municipalityInheritanceSeries.RankingPlotBarItems.Add(dataMunicipalityInheritance);
            cantonTransferSeries.RankingPlotBarItems.Add(dataCantonTransfer);
            municipalityTransferSeries.RankingPlotBarItems.Add(dataMunicipalityTransfer);
         }

         // New series objects are made on each pass, so each group appends its own four series to
         // the shared model.
         barSeriesModel.RankingPlotTaxTypeSeries.Add(cantonInheritanceSeries);
         barSeriesModel.RankingPlotTaxTypeSeries.Add(municipalityInheritanceSeries);
         barSeriesModel.RankingPlotTaxTypeSeries.Add(cantonTransferSeries);
         barSeriesModel.RankingPlotTaxTypeSeries.Add(municipalityTransferSeries);
      }

      barSeriesModels.Add(barSeriesModel);

      return barSeriesModels;
   }
   #endregion

   #endregion
}
