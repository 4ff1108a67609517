using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Progression;
using OxyPlot;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Extensions;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using ExportData = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common.ExportData;
using ILogger = LorroTia.EvriVia.Logging.ILogger;
using LogManager = LorroTia.EvriVia.Logging.LogManager;


namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset
{
   /// <summary>
   /// Static entry point for income and asset tax: coefficients, progression, ranking, plots,
   /// export and report helpers. Most members forward to shared singletons.
   /// </summary>
   public static class IALogic
   {
      #region Fields

      private static readonly ILogger _log = LogManager.GetLogger(typeof(IALogic));

      #endregion Fields

      #region Methods

      #region GetTaxCoefficientsIncomeAsset method

      /// <summary>
      /// Gets an <see cref="TaxCoefficientsIncomeAsset"/> instance for specified tax year, canton and municipality.
      /// The IA tax to be calculated is further specified by the denominations and the church if selected.
      /// </summary>
      /// <param name="year">The tax year.</param>
      /// <param name="canton">The canton.</param>
      /// <param name="nameMunicipality">The name of the municipality.</param>
      /// <param name="nameParishLeading">The name of church for leading person.</param>
      /// <param name="nameParishSecond">The name of church for second person, if existing.</param>
      /// <param name="denominationLeading">The leading person's <see cref="DenominationType"/>.</param>
      /// <param name="denominationSecond">The second person's <see cref="DenominationType"/>(if there is one).</param>
      /// <returns>
      /// Returns the calculated tax coefficients in an <see cref="TaxCoefficientsIncomeAsset"/> instance.
      /// </returns>
      public static TaxCoefficientsIncomeAsset GetTaxCoefficientsIncomeAsset(
         int year,
         CantonType canton,
         string nameMunicipality,
         DenominationType? denominationLeading = null,
         DenominationType? denominationSecond = null,
         string nameParishLeading = "",
         string nameParishSecond = "")
      {
         // Optional parish names default to empty strings and denominations to null when no church
         // or second person applies.
         return TaxWrapper.Instance.GetTaxCoefficientsIncomeAsset(year, canton, nameMunicipality, denominationLeading,
                                                     denominationSecond, nameParishLeading,
                                                     nameParishSecond);
      }

      #endregion GetTaxCoefficientsIncomeAsset method

      #region CalculateProgression method
      /// <summary>
      /// Calculates the progression.
      /// </summary>
      /// <param name="parameter">The IA progression parameter.</param>
      /// <returns>Returns all progression values as an <see cref="ProgressionResult"/> collection object.</returns>
      /// <exception cref="ArgumentNullException">
      /// If a null value is specified for the <paramref name="parameter"/>
      /// </exception>
      /// <exception cref="GeneralLogicException">
      /// If any error occured during the progression calculation.
      /// </exception>
      public static ProgressionResult CalculateProgression(ProgressionParameter parameter)
      {
         // Checked before the try block so a missing parameter surfaces as ArgumentNullException
         // rather than being wrapped.
         if (parameter == null)
            throw new ArgumentNullException(nameof(parameter));

         try
         {
            // A new calculator is created per call, so no state is shared between progression
            // calculations.
            var iaProgressionCalculator = new ProgressionCalculator();
            return iaProgressionCalculator.Calculate(parameter);
         }
         catch (Exception ex)
         {
            // The message names tax year, tax type, municipality and canton so the failing
            // progression can be identified; it is formatted with the current culture.
            string exceptionMessage = string.Format(CultureInfo.CurrentCulture,
                                                    Resources.ExceptionTextGetProgressionListNotCalculated, parameter.TaxYear, parameter.TaxType,
                                                    parameter.Municipality, parameter.Canton);

            // Every calculation failure is logged and rethrown as GeneralLogicException with the
            // original exception kept as inner exception.
            _log.Error(exceptionMessage, ex);
            throw new GeneralLogicException(exceptionMessage, ex);
         }
      }
      #endregion CalculateProgression method

      #region CreateProgressionPlot method
      /// <summary>
      /// Creates the OxyPlot model containing the progression graphics.
      /// </summary>
      /// <param name="progressionResult">The IA progression result used for the graphics.</param>
      /// <param name="language">Used to create the graphics localized.</param>
      /// <param name="colorPalette">
      /// The color palette for the used IA tax types.
      /// Maps the already exiting color palette from the TaxCalculator web application
      /// </param>
      /// <returns>The OxyPlot model containing the progression graphics.</returns>
      public static PlotModel CreateProgressionPlot(ProgressionResult progressionResult, Language language, ProgressionColorPalette colorPalette)
      {
         var model = new ProgressionLabels();
         return model.CreatePlotModel(progressionResult, language, colorPalette);
      }
      #endregion CreateProgressionPlot method

      #region HasSpecialField method
      /// <summary>
      /// Checks the availability of the specified <see cref="SpecialFieldType"/> income and asset tax field for the specified tax year and canton.
      /// </summary>
      /// <param name="year">The tax year.</param>
      /// <param name="canton">The canton.</param>
      /// <param name="specialField">Type of the special field.</param>
      /// <returns>Returns a boolean value whether the specified <see cref="SpecialFieldType"/> income and asset tax field is available for the specified tax year and canton.</returns>
      public static bool HasSpecialField(int year, CantonType canton, SpecialFieldType specialField)
      {
         return TaxWrapper.Instance.HasSpecialField(year, canton, specialField);
      }
      #endregion HasSpecialField method

      #region GetQualifiedParticipationsConditionsTooltipText method
      /// <summary>
      /// Get condition tooltip text of a qualified capital contribution for the specified tax year and canton.
      /// </summary>
      /// <param name="year">The tax year.</param>
      /// <param name="canton">The canton.</param>
      /// <returns>
      /// Returns the condition tooltip text of a qualified capital contribution for the specified tax year and canton.
      /// </returns>
      public static string GetQualifiedParticipationsConditionsTooltipText(int year, CantonType canton)
      {
         return TaxWrapper.Instance.GetQualifiedParticipationsConditionsTooltipText(year, canton);
      }
      #endregion GetQualifiedParticipationsConditionsTooltipText method

      #region GetSpecialFieldTooltipText method
      /// <summary>
      /// Get special field tooltip text the for the specified tax year, the canton and the requested special field type.
      /// </summary>
      /// <param name="year">The tax year.</param>
      /// <param name="canton">The canton.</param>
      /// <param name="specialField">Type of the special field.</param>
      /// <param name="language">The language.</param>
      /// <returns>
      /// Returns the special field tooltip text the for the specified tax year, the canton and the requested special field type.
      /// </returns>
      public static string GetSpecialFieldTooltipText(int year, CantonType canton, SpecialFieldType specialField, Language language)
      {
         return TaxWrapper.Instance.GetSpecialFieldTooltipText(year, canton, specialField, language);
      }
      #endregion GetSpecialFieldTooltipText method

      #region CalculateRanking method (Calculations)
      /// <summary>
      /// Calculates the IA tax and related results of the ranking for the income and asset specific <see cref="IARankingParameter"/> variant parameters.
      /// This function is used for external direct calculation by API methods.
      /// </summary>
      /// <param name="parameter">The income and asset tax ranking parameter.</param>
      /// <returns>Returns a <see cref="IARankingResult" /> IA ranking object containing the IA tax results from calculation based on the given parameter.</returns>
      /// <exception cref="System.ArgumentNullException">If the specified parameter is null.</exception>
      public static IARankingResult CalculateRanking(IARankingParameter parameter)
      {
         // Checked before the try block so a null parameter is not turned into a
         // GeneralLogicException.
         if (parameter == null)
            throw new ArgumentNullException(nameof(parameter));
         try
         {
            // The ranking is built from a clone of the parameter, so the caller's parameter object
            // is passed to the builder only as a copy.
            var rankingResult = RankingBuilder.BuildRanking(parameter.Clone());
            return rankingResult;
         }
         catch (Exception ex)
         {
            // Only the variant year goes into the message; the full parameter is dumped to the log
            // next to it for diagnosis.
            string exceptionMessage = string.Format(CultureInfo.CurrentCulture,
                     Resources.ExceptionTextCalculateRankingFailed, parameter.Variant.Year);
            _log.ErrorDumpObject(exceptionMessage, parameter, ex);
            throw new GeneralLogicException(exceptionMessage, ex);
         }
      }
      #endregion CalculateRanking method

      #region CreateRankingPlot method (Plot)

      /// <summary>
      /// Creates the OxyPlot model containing the income and asset ranking graphics.
      /// </summary>
      /// <param name="result">The income and asset tax ranking result used for the graphics.</param>
      /// <param name="language">Used to create the graphics localized.</param>
      /// <param name="colorPalette">
      /// The color palette for the used IA tax types.
      /// Maps the already exiting color palette from the TaxCalculator web application
      /// </param>
      /// <returns>The OxyPlot model containing the income and asset ranking graphics.</returns>
      public static PlotModel CreateRankingPlot(IARankingResult result, Language language, IARankingColorPalette colorPalette)
      {
         // A new builder is created per call; the plot is localized through the given language.
         var model = new RankingSeriesBuilder();
         return model.BuildRankingPlot(result, language, colorPalette);
      }

      #endregion

      #region GetExportData method
      /// <summary>
      /// Converts a given collection of income and asset tax variants into export data object.
      /// </summary>
      /// <param name="variants">The tax variants.</param>
      /// <returns>The converted export data object with a standardized data format.</returns>
      /// <exception cref="System.ArgumentNullException">If a null value is specified for the variants.</exception>
      public static ExportData GetExportData(ICollection<IncomeVariant> variants)
      {
         // An empty collection is accepted and leads to export data without any variant rows.
         if (variants == null)
            throw new ArgumentNullException(nameof(variants));

         var variantResults = new List<VariantResultWrapper<IncomeVariantResult>>();

         // Each variant is calculated in turn; an exception from the calculator is not caught here
         // and ends the whole export.
         foreach (var variant in variants)
         {
            var variantResult = IACalculator.Calculate(variant);
            variantResults.Add(new VariantResultWrapper<IncomeVariantResult>() { Variant = variantResult });
         }

         // Clones are passed to the export table, so it receives copies of the variants rather
         // than the caller's objects; the order matches the results list.
         var clonedVariants = new List<WrappedBusinessObject<IncomeVariant>>();
         clonedVariants.AddRange(variants.Select(variant => new WrappedBusinessObject<IncomeVariant> { Variant = variant.Clone() }));

         return IncomeVariantTable.Instance.GetExportData(clonedVariants, variantResults);
      }
      #endregion GetExportData method

      #region GetExportKeyword method
      /// <summary>
      /// Gets the export keyword for one of the properties specified by the given lambda expression.
      /// This method is used to get a keyword for any properties which should be exported.
      /// </summary>
      /// <typeparam name="T">the type of input and result.</typeparam>
      /// <param name="selector">The selector.</param>
      /// <returns>The xml tag name.</returns>
      /// <exception cref="System.ArgumentException">If a the specified selector points to a method instead of a property.</exception>
      public static string GetExportKeyword<T, TValue>(
         System.Linq.Expressions.Expression<Func<T, TValue>> selector)
      {

         // Keywords are resolved against both the variant type and the result type, so selectors
         // on either can be used.
         var exportHandler =
                   IncomeVariantTable.Instance;
         return exportHandler.GetExportKeyword<T, TValue>(selector, typeof(IncomeVariant),
                                   typeof(IncomeVariantResult));
      }
      #endregion GetExportKeyword method

      #region GetAvailableExportKeywords method
      /// <summary>
      /// Gets a list of all available export keywords for income and asset tax.
      /// </summary>
      /// <returns>List of all available export keywords</returns>
      public static ICollection<string> GetAvailableExportKeywords()
      {
         return IncomeVariantTable.Instance.GetAvailableExportKeywords();
      }
      #endregion GetAvailableExportKeywords method

      #region Report methods

      #region GetReportDefinition method
      /// <summary>
      /// Gets the report definition for the specified archive identifier. This method is used
      /// for reporting with this assembly only by the web interface integration.
      /// </summary>
      /// <param name="archiveId">The archive identifier.</param>
      /// <returns>
      /// Returns the report definition used for reports with this logic.
      /// </returns>
      public static ReportDefinition GetReportDefinition(Guid archiveId)
      {
         return ReportManager.GetReportDefintion(archiveId);
      }
      #endregion GetReportDefinition method

      #region GetTaxpayerDescriptionFromFamily method
      /// <summary>
      /// Gets the taxpayer description from family.
      /// </summary>
      /// <param name="family">The family.</param>
      /// <param name="partnership">Type of the partnership.</param>
      /// <param name="taxpayerDescription">The taxpayer description.</param>
      /// <param name="assignedPerson">The assigned person of the family to be used in the description.</param>
      /// <returns>The taxpayer description.</returns>
      public static string GetTaxpayerDescriptionFromFamily(Family family, PartnershipType? partnership, string taxpayerDescription, AssignedPersonsType assignedPerson)
      {
         return PersonNameFormatter.GetPartnershipDisplayName(family, partnership, taxpayerDescription, assignedPerson, false);
      }
      #endregion GetTaxpayerDescriptionFromFamily method

      #region GetReferenceMunicipality method

      /// <summary>
      /// Gets the reference municipality from the selected parameters.
      /// </summary>
      /// <param name="parameter">The parameter.</param>
      /// <returns>Returns the reference municipality.</returns>
      public static ReferenceCantonMunicipality GetReferenceMunicipality(IARankingParameter parameter)
      {
         // The domicile is searched first on the leading taxpayer, then on the second one.
         // SingleOrDefault throws if one taxpayer has several domiciles with the same id.
         var dependenceData = parameter.Variant.TaxPayerLeading.Domiciles.SingleOrDefault(domicile => domicile.Id == parameter.DomicileId);
         // A null result here means the id was not found on the leading taxpayer.
         if (dependenceData == null)
            dependenceData = parameter.Variant.TaxPayerSecond.Domiciles.SingleOrDefault(domicile => domicile.Id == parameter.DomicileId);

         // Null is returned when neither taxpayer has a domicile with the given id.
         return dependenceData == null ? null : ReferenceCantonMunicipality.FromDomicileData(dependenceData.DomicileData);
      }
      #endregion

      #region GetTaxYear method
      /// <summary>
      /// Gets the tax year of income and asset ranking.
      /// </summary>
      /// <param name="parameter">The parameter.</param>
      /// <returns>Returns the tax year of the ranking.</returns>
      public static int GetTaxYear(IARankingParameter parameter)
      {
         return parameter.Variant.Year;
      }
      #endregion

      #endregion Report methods

      #endregion Methods
   }

   public class IAReportingLogic : ReportingLogic<IList<IncomeVariant>>
   {
      #region Fields

      /// <summary>
      /// Fixed identifier of this reporting logic; reports find it by this value, so it must stay
      /// stable.
      /// </summary>
      private readonly Guid _reportingLogicId = new Guid("{C60395C0-A49F-4090-8CD7-81E01862E7EF}");

      #endregion Fields

      #region Properties

      /// <summary>
      /// Gets the reporting logic identifier.
      /// </summary>
      /// <value>
      /// The reporting logic identifier.
      /// </value>
      public override Guid ReportingLogicId => _reportingLogicId;

      /// <summary>
      /// Gets the reporting logic name.
      /// </summary>
      /// <value>
      /// The reporting logic name.
      /// </value>
      public override string ReportingLogicName => Resources.IAReportingLogicName;
      #endregion Properties

      #region Methods
      /// <summary>
      /// Gets the collection of available report data processors.
      /// </summary>
      /// <returns>
      /// Returns the list of the available data processors.
      /// </returns>
      protected override IList<IReportDataProcessor<IList<IncomeVariant>>> GetAvailableDataProcessors()
      {
         // Offers single domicile reports and variant comparison reports.
         return new List<IReportDataProcessor<IList<IncomeVariant>>>
                    {
                       new SingleDomicileDataProcessor(),
                       new IncomeVariantCompareDataProcessor()
                    };
      }

      /// <summary>
      /// Loads all data referenced by the specified dossier id and saves loaded data to CurrentDataContext. Use this
      /// method instead setting the CurrentDataContext property only if loading a dossier is to be performed by the extended
      /// reporting engine. The method will be called by the method InitializeComplete(CurrentDossierData).
      /// </summary>
      /// <param name="dossierId">The dossier identifier.</param>
      /// <returns>
      /// Returns the loaded list of dossier variants for the given dossier identifier.
      /// </returns>
      protected override IList<IncomeVariant> LoadData(int dossierId)
      {
         // Loading by dossier id is not supported by this logic; callers must provide the data
         // context themselves.
         throw new NotImplementedException("TODO: implement for service use");
      }
      #endregion Methods
   }

   public class IAReportingProgressionLogic : ReportingLogic<IList<IncomeVariant>>
   {
      #region Fields

      /// <summary>
      /// Fixed identifier of the progression reporting logic; it must differ from the income and
      /// asset reporting logic id.
      /// </summary>
      private readonly Guid _reportingLogicId = new Guid("{EBAF0DD9-5256-4FC5-9EA6-D5298A319743}");

      #endregion Fields

      #region Properties
      /// <summary>
      /// Gets the reporting logic identifier.
      /// </summary>
      /// <value>
      /// The reporting logic identifier.
      /// </value>
      public override Guid ReportingLogicId => _reportingLogicId;

      /// <summary>
      /// Gets the reporting logic name.
      /// </summary>
      /// <value>
      /// The reporting logic name.
      /// </value>
      public override string ReportingLogicName => Resources.IAReportingProgressionLogicName;
      #endregion Properties

      #region Methods

      /// <summary>
      /// Loads all data referenced by the specified dossier id and saves loaded data to CurrentDataContext. Use this
      /// method instead setting the CurrentDataContext property only if loading a dossier is to be performed by the extended
      /// reporting engine. The method will be called by the method InitializeComplete(CurrentDossierData).
      /// </summary>
      /// <param name="dossierId">The dossier identifier.</param>
      /// <returns>
      /// Returns the loaded list of dossier variants for the given dossier identifier.
      /// </returns>
      protected override IList<IncomeVariant> LoadData(int dossierId)
      {
         // Loading by dossier id is not supported; the data context has to be set directly.
         throw new NotImplementedException("TODO: implement for service use");
      }

      /// <summary>
      /// Gets the collection of available report data processors.
      /// </summary>
      /// <returns>
      /// Returns the list of the available data processors.
      /// </returns>
      protected override IList<IReportDataProcessor<IList<IncomeVariant>>> GetAvailableDataProcessors()
      {
         // Only the progression processor is offered for this logic.
         return new List<IReportDataProcessor<IList<IncomeVariant>>>
                    {
                       new IncomeAssetProgressionProcessor(),
                    };
      }
      #endregion Methods
   }
}
