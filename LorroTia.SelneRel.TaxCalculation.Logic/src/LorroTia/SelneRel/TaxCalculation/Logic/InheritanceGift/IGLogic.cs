using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

using OxyPlot;

using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Calculations.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;
using LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift.Ranking;
using LorroTia.SelneRel.TaxCalculation.Wrapper;


namespace LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift
{
	/// <summary>
	/// Business logic for CalculationIG.
	/// </summary>
	public static class IGLogic
	{
		/// <summary>
		/// The logger
		/// </summary>
		private static readonly ILogger _log = LogManager.GetLogger(typeof(IGLogic));

		/// <summary>
		/// Creates the ranking.
		/// </summary>
		/// <param name="parameter">The parameter.</param>
		/// <returns>
		/// Result of ranking.
		/// </returns>
		public static IGRankingResult CalculateRanking(IGRankingParameter parameter)
		{
			// The parameter is checked here because the catch block below reads
			// parameter.Variant.Year for its message.
			if (parameter == null) { throw new ArgumentNullException("parameter"); }

			// Any failure is logged with a dump of the parameter and rethrown as
			// GeneralLogicException, with the original exception kept as inner exception.
			try
			{
				return IGRankingCalculator.CalculateRanking(parameter);
			}
			catch (Exception ex)
			{
				string message = String.Format(
					CultureInfo.CurrentCulture, 
					Properties.Resources.ExceptionTextCalculateRankingFailed, 
					parameter.Variant.Year);
				_log.ErrorDumpObject(message, parameter, ex);
				throw new GeneralLogicException(message, ex);
			}
		}

		/// <summary>
		/// Creates the ranking plot.
		/// </summary>
		/// <param name="result">The ranking result.</param>
		/// <param name="language">The language to create the plot in.</param>
		/// <param name="colorPalette">The color palette. If null, a default color palette is loaded from the resources.</param>
		/// <returns>PlotModel containing plot data.</returns>
		public static PlotModel CreateRankingPlot(
			IGRankingResult result, 
			Language language, 
			IGRankingColorPalette colorPalette)
		{
			// A new builder is created on each call.
			InheritanceGiftRankingPlotBuilder builder = new InheritanceGiftRankingPlotBuilder();

			return builder.BuildRankingPlot(result, language, colorPalette);
		}
		
		/// <summary>
		/// Gets the inheitance gift relationship tooltip text.
		/// </summary>
		/// <param name="relationshipType">Type of the relationship.</param>
		/// <param name="canton">The canton.</param>
		/// <param name="year">The year.</param>
		/// <param name="forGift">if set to <c>true</c> [for gift].</param>
		/// <param name="language">The language.</param>
		/// <returns>Text tooltip text</returns>
		public static string GetInheitanceGiftRelationshipTooltipText(BeneficiaryType relationshipType, CantonType canton, int year, bool forGift, Language language)
		{
			return 
				TaxWrapper.Instance.GetInheitanceGiftRelationshipTooltipText(
					relationshipType,
					canton,
					year,
					forGift,
					language);
		}

		/// <summary>
		/// Gets the export data.
		/// </summary>
		/// <param name="variants">The inheritance gift variants.</param>
		/// <returns>Export data containing the result and a collection of keywords with associated data.</returns>
		public static ExportData GetExportData(ICollection<InheritanceGiftVariant> variants)
		{
			if (variants == null) { throw new ArgumentNullException("variants"); }

			// calculate InheritanceGiftVariantResults
			List<VariantResultWrapper<InheritanceGiftVariantResult>> resultData = new List<VariantResultWrapper<InheritanceGiftVariantResult>>();
			// Results are calculated in the order of the variants, so result n belongs to variant
			// n; an empty collection gives empty lists.
			foreach (InheritanceGiftVariant inheritanceGiftVariant in variants)
			{
				// An exception here is not caught and leaves this method unchanged.
				InheritanceGiftVariantResult result = IGCalculator.Calculate(inheritanceGiftVariant);
				resultData.Add(new VariantResultWrapper<InheritanceGiftVariantResult> { Variant = result });
			}

			// clone
			List<WrappedBusinessObject<InheritanceGiftVariant>> inputClones = new List<WrappedBusinessObject<InheritanceGiftVariant>>();
			// Clones of the inputs are passed on, so the export logic does not work on the
			// caller's variant objects.
			inputClones.AddRange(variants.Select(v => new WrappedBusinessObject<InheritanceGiftVariant> { Variant = v.Clone() }));

			return InheritanceGiftVariantLogic.Instance.GetExportData(inputClones, resultData);
		}

		/// <summary>
		/// Gets the export keyword.
		/// </summary>
		/// <typeparam name="T">Generic type of the expression.</typeparam>
		/// <typeparam name="TValue">Generic type of the value.</typeparam>
		/// <param name="selector">Expression to get the property name.</param>
		/// <returns>Export keyword.</returns>
		public static string GetExportKeyword<T, TValue>(Expression<Func<T, TValue>> selector)
		{
			return InheritanceGiftVariantLogic.Instance.GetExportKeyword(
				selector,
				typeof(InheritanceGiftVariant),
				typeof(InheritanceGiftVariantResult));
		}

		/// <summary>
		/// Gets the available export keywords.
		/// </summary>
		/// <returns>List of available export keywords.</returns>
		public static ICollection<string> GetAvailableExportKeywords()
		{
			return InheritanceGiftVariantLogic.Instance.GetAvailableExportKeywords();
		}

		/// <summary>
		/// Gets report definition for the given parentId.
		/// </summary>
		/// <param name="archiveId">The archive ID.</param>
		/// <returns>Report definition</returns>
		public static ReportDefinition GetReportDefinition(Guid archiveId)
		{
			return ReportManager.GetReportDefintion(archiveId);
		}

		/// <summary>
		/// Uses the variant's municipality, or the principal city of the canton for that year when
		/// it is null, empty or whitespace. The parameter is not checked for null.
		/// </summary>
		public static ReferenceCantonMunicipality GetReferenceMunicipality(IGRankingParameter parameter)
		{
			var municipality = parameter.Variant.Municipality;

			if (String.IsNullOrWhiteSpace(municipality))
				municipality = CommonLogic.GetPrincipalCity(parameter.Variant.Canton, parameter.Variant.Year);

			return new ReferenceCantonMunicipality(municipality, parameter.Variant.Canton);
		}

		/// <summary>
		/// The tax year is the year of the variant; a null parameter throws NullReferenceException.
		/// </summary>
		public static int GetTaxYear(IGRankingParameter parameter)
		{
			return parameter.Variant.Year;
		}
	}
}
