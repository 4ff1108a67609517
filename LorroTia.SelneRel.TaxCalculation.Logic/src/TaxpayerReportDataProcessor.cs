/*
 * Records the report parameters and definition where subclass hooks can read them, then delegates
 * data building and taxpayer list options to those hooks. BuildDataContainer validates its inputs,
 * stores the parameters in CurrentParameterContainer, and then calls ApplyReportParameters and
 * CreateDataContainer in that order. PrepareReportParameter stores the definition in the static
 * CurrentReportDefinition. It then replaces the options of each module-prepared Taxpayer parameter
 * with the output of CreateListObjects.
 */
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using System;
using System.Collections.Generic;
using System.Linq;

internal abstract class TaxpayerReportDataProcessor<TItem, TKey>
   : IReportDataProcessor<IList<TItem>>,
     IReportDataProcessorDescriptor
   where TItem : class, IBusinessObject
{
   private static readonly ILogger
      Logger = LogManager.GetLogger(typeof(TaxpayerReportDataProcessor<TItem, TKey>));
   protected const string TaxpayerKey = "Taxpayer";
   /// <summary>
   /// Returned by GetValidModulePreparedParameterKeys alongside TaxpayerKey; protected so
   /// subclasses can match on it.
   /// </summary>
   protected const string CantonKey = "Canton";

   public abstract System.Guid DataProcessorId { get; }
   protected abstract ReportDataContainer
      CreateDataContainer(

      IList<TItem> data);
   protected abstract void
      ApplyReportParameters(

      ReportParameterContainer p0);
   protected abstract
      IEnumerable<KeyValuePair<string, object>>
      CreateListObjects(

      IList<TItem> p0);
   public abstract string DataProcessorName { get; }

   /// <summary>
   /// Null until the first BuildDataContainer call, then overwritten on each call before the hooks
   /// run.
   /// </summary>
   public ReportParameterContainer CurrentParameterContainer { get; private set; }
   /// <summary>
   /// Static, so a single value exists per closed generic type, overwritten by the latest
   /// PrepareReportParameter call on any instance.
   /// </summary>
   public static ReportDefinition CurrentReportDefinition { get; private set; }

   public IList<string> GetValidModulePreparedParameterKeys()
   {
      return new List<string>
      {
         TaxpayerKey,
         CantonKey,
      };
   }

   public ReportDataContainer
      BuildDataContainer(
      ReportParameterContainer parameter,
      IList<TItem> data)
   {
      Logger.Debug("Build data container");
      if (parameter == null)
      {
         Logger.Error("No report parameters provided");
         throw new ArgumentNullException(nameof(parameter));
      }
      if (data == null)
      {
         Logger.Error("No data parameters provided");
         throw new ArgumentNullException(nameof(data));
      }
      // Stored before ApplyReportParameters so that hook and CreateDataContainer can both read it
      // through the property.
      CurrentParameterContainer = parameter;
      ApplyReportParameters(parameter);
      return CreateDataContainer(data);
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
      // Set before the loop so that CreateListObjects can read it.
      CurrentReportDefinition = reportDefinition;
      foreach (var reportParameterDefinition in
         reportDefinition.ReportParameter.Where(rp =>
            rp.PreparingType == ReportParameterPreparingType.ModulePrepared))
      {
         // Ordinal, case-sensitive match. Other module-prepared keys, including Canton, are
         // skipped here without any warning.
         if (reportParameterDefinition.ParameterKey
            .Equals(TaxpayerKey, StringComparison.Ordinal))
         {
            var listObjects = CreateListObjects(data);
            // Cleared first so that preparing twice does not duplicate the options.
            reportParameterDefinition.AvailableListObjects.Clear();
            reportParameterDefinition
               .AvailableListObjects.AddRange(
                  listObjects);
         }
      }
   }
}
