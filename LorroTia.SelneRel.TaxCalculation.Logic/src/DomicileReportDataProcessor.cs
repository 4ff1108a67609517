/*
 * Builds a report data container for one item picked by an integer "Domicile" custom parameter,
 * and fills the "Domicile" list-box parameter with its choices. Subclasses supply the hooks for
 * item selection, keying, preparation and container and graphic creation. BuildDataContainer
 * chains those hooks: select by the parameter value, clone, filter through IsItemIncluded, key,
 * prepare, build the container, then optionally add graphics. PrepareReportParameter fills the
 * list options for module-prepared definitions and logs a warning for each one that
 * IsParameterPrepared does not handle.
 */
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using System;
using System.Collections.Generic;
using System.Linq;

internal abstract class DomicileReportDataProcessor<TItem, TKey> :
   IReportDataProcessor<IList<TItem>>,
   IReportDataProcessorDescriptor
   where TItem : class
{
   /// <summary>
   /// Compared against parameter keys both in report definitions and in the custom parameter values
   /// passed to BuildDataContainer.
   /// </summary>
   private const string DomicileKey = "Domicile";
   private static readonly ILogger Logger =
      LogManager.GetLogger(typeof(DomicileReportDataProcessor<IList<TItem>, TKey>));

   public abstract System.Guid DataProcessorId { get; }
   public abstract string DataProcessorName { get; }

   protected abstract TItem SelectDataItem(

      IList<TItem> p0, int p1);

   protected abstract TKey CreateItemKey(

      TItem p0);

   protected abstract ReportDataContainer
      CreateItemDataContainer(

      TItem p0,
      TKey p1,
      int p2);

   protected abstract IEnumerable<ReportGraphicData>
      CreateGraphicData(

      TItem p0,
      TKey p1,
      int p2);

   protected abstract IEnumerable<KeyValuePair<string, object>>
      CreateAvailableObjects(

      ReportDefinition p0,
      IList<TItem> p1);

   protected abstract void PrepareItem(

      TItem p0);

   public virtual IList<string>
      GetValidModulePreparedParameterKeys()
   {
      return new List<string>
      {
         DomicileKey,
      };
   }

   public ReportDataContainer
      BuildDataContainer(
      ReportParameterContainer parameter,
      IList<TItem> data)
   {
      // Stays null when no Domicile parameter yields an included item, so callers can receive
      // null.
      ReportDataContainer reportDataContainer = null;
      if (parameter == null)
         throw new ArgumentNullException(nameof(parameter));
      if (data == null)
         throw new ArgumentNullException(nameof(data));
      // Deferred query; the ToList inside the loop enumerates it again, so IsItemIncluded sees
      // every default-step parameter, not only Domicile.
      var stepParameters =
         parameter.CustomParameters
            .Where(p => p.ProcessingStep == ReportParameterProcessingStepType.Default);
      var source =
         stepParameters
            .Where(d => d.ParameterKey == DomicileKey).ToList();
      foreach (var customParameter in source)
      {
         TItem dataItem;
         // Only exactly one Domicile parameter can produce a result. With two, Count is 2, every
         // pass continues and null is returned. A non-int value, or SelectDataItem returning null,
         // also skips the item.
         if (
            source.Count != 1 ||
            !(customParameter.ParameterValue is int parameterValue) ||
            (dataItem = SelectDataItem(data, parameterValue)) ==
            null)
            continue;
         // The key, the preparation and the container all come from this clone rather than from
         // the element held in data.
         var reportData1 = dataItem.Clone();
         if (!
               IsItemIncluded(stepParameters.ToList(), reportData1))
            continue;
         // The key is taken before PrepareItem runs, so it reflects the item as it was selected.
         var itemKey = CreateItemKey(reportData1);
         PrepareItem(reportData1);
         reportDataContainer =
            CreateItemDataContainer(reportData1, itemKey, parameterValue);
         // Graphics are built from a fresh clone of the selected item, not the prepared one, but
         // use the same key and parameter value.
         if (parameter.GeneralParameters.ShowGraphics)
            reportDataContainer
               .GraphicData.AddRange(
                  CreateGraphicData(dataItem.Clone(), itemKey, parameterValue));
      }
      return reportDataContainer;
   }

   /// <summary>
   /// Includes every item by default; overrides can filter on the default-step parameters they are
   /// given.
   /// </summary>
   protected virtual bool
      IsItemIncluded(
      IList<CustomReportParameterValue> p0,
      TItem p1)
   {
      return true;
   }

   public void
      PrepareReportParameter(
      ReportDefinition reportDefinition,
      IList<TItem> data)
   {
      if (reportDefinition == null)
         throw new ArgumentNullException(nameof(reportDefinition));
      if (data == null)
         throw new ArgumentNullException(nameof(data));
      // Only ModulePrepared definitions are visited; other definitions are left untouched.
      foreach (var pDefinition in
         reportDefinition.ReportParameter
            .Where(p => p.PreparingType ==
               ReportParameterPreparingType.ModulePrepared))
      {
         if (!IsParameterPrepared(reportDefinition, pDefinition, data))
            Logger.WarnFormat("Unknown module prepared parameter definition with parameter name '{0}'. The parameter cannot be prepared.", pDefinition.ParameterKey);
      }
   }

   protected virtual bool
      IsParameterPrepared(

      ReportDefinition p0,
      CustomReportParameterDefinition p1,
      IList<TItem> p2)
   {
      // Matches Domicile only when it is shown as a ListBox. A Domicile definition with any other
      // display type returns false and is logged as unknown.
      if (string.Equals(p1.ParameterKey, DomicileKey, StringComparison.Ordinal) &&
         p1.DisplayType == ReportParameterDisplayType.ListBox)
      {
         // Cleared first so that preparing again replaces the options instead of appending to
         // them.
         p1.AvailableListObjects.Clear();
         p1.AvailableListObjects.AddRange(
            CreateAvailableObjects(p0, p2));
         return true;
      }
      return false;
   }
}
