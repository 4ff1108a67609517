using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using LorroTia.EvriVia.Utilities;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Calculations.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;

namespace LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain
{
    /// <summary>
    /// Class providing services for real estate calculation
    /// </summary>
    public static class RGLogic
    {
        /// <summary>
        /// Gets the coefficients for calculating tax for a real estate gain
        /// </summary>
        /// <param name="year">The year. The coefficients valid for the specified year are returned</param>
        /// <param name="canton">The canton. The coefficients for the specified canton type are returned</param>
        /// <param name="nameMunicipality">The name of the municipality. The coefficients for the specified municipality are returned</param>
        /// <param name="nameParish">  The parish. The coefficients for the specified parish are returned</param>
        /// <param name="denomination">The denomination. The coefficients for the specified denomination type are returned</param>
        /// <returns>The coefficients for the real estate gain</returns>
        public static TaxCoefficientsRealestateGain GetTaxCoefficientsRealestateGain(int year, CantonType canton, string nameMunicipality, DenominationType denomination, string nameParish = "")
        {
            // The parish is optional and defaults to an empty string when only the municipality is
            // given.
            return TaxWrapper.Instance.GetTaxCoefficientsRealestateGain(year, canton, nameMunicipality, denomination, nameParish);
        }

        /// <summary>
        /// Gets the text of the special tax which is active for the specified date
        /// </summary>
        /// <param name="saleDate">The sale date</param>
        /// <param name="canton">The canton. The coefficients for the specified canton type are returned</param>
        /// <param name="language">The language to return the text.</param>
        /// <returns>
        /// The tooltip text
        /// </returns>
        public static string GetSurchargeTootipText(DateTime saleDate, CantonType canton, Language language)
        {
            // Only the year of the sale date is passed on, so any two dates in the same year give
            // the same tooltip text.
            return TaxWrapper.Instance.GetRealestateGainSurchargeTooltipText(saleDate.Year, canton, language);
        }

        /// <summary>
        /// Gets the export data.
        /// </summary>
        /// <param name="variants">The variants.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">variants</exception>
        public static ExportData GetExportData(ICollection<RealestateSaleVariant> variants)
        {
            // A null collection is rejected up front, while an empty one yields an export
            // candidate with no variants and no results.
            if (variants == null)
            {
                throw new ArgumentNullException("variants");
            }
            Collection<VariantResultWrapper<RealestateSaleVariantResult>> results = new Collection<VariantResultWrapper<RealestateSaleVariantResult>>();
            // Results are added in the enumeration order of the collection, which keeps them
            // aligned position by position with the variants passed to CreateCsvCandidate below.
            foreach (RealestateSaleVariant variant in variants)
            {
                // Every variant is recalculated here rather than taking any stored result, so the
                // export reflects the current input values.
                RealestateSaleVariantResult result = RGCalculator.Calculate(variant);
                results.Add(new VariantResultWrapper<RealestateSaleVariantResult> { Variant = result });
            }
            // Each export row pairs a clone of the input variant with its computed result, so the
            // export holds a snapshot that later edits to the variant objects do not change.
            return RGVariantContainerHandler.Instance.GetExportData(variants.Select(variant => new WrappedBusinessObject<RealestateSaleVariant> { Variant = Cloneable.Clone(variant) }).ToList(),
                                                 results);
        }

        /// <summary>
        /// Gets the export keyword for the selector.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="selector">The selector.</param>
        public static string GetExportKeyword<T, TValue>(Expression<Func<T, TValue>> selector)
        {
            // Both the variant type and the result type are passed, so the selector may point at
            // properties of either one.
            return RGVariantContainerHandler.Instance.GetExportKeyword(selector, typeof(RealestateSaleVariant), typeof(RealestateSaleVariantResult));
        }

        /// <summary>
        /// Gets the available export keywords.
        /// </summary>
        public static ICollection<string> GetAvailableExportKeywords()
        {
            return RGVariantContainerHandler.Instance.GetAvailableExportKeywords();
        }

        /// <summary>
        /// Get the preferred AssignedPersons for a tax payer calculated from the family state. 
        /// </summary>
        /// <returns>The AssignedPersonsType to be used for the main tax payer of a real estate gain tax calc.</returns>
        public static AssignedPersonsType GetAssignedPersonForLeadingTaxPayer()
        {
            // The leading taxpayer is always given Leading here, whatever the family state.
            return AssignedPersonsType.Leading;
        }

        /// <summary>
        /// Gets the report definition for the release of tax to land registry.
        /// </summary>
        /// <param name="archiveId">The id of the report.</param>
        /// <returns></returns>
        public static ReportDefinition GetReportDefinition(Guid archiveId)
        {
            return ReportManager.GetReportDefintion(archiveId);
        }


        /// <summary>
        /// Get the taxpayer description from the given family, the partnership of the first sale variant and the eventually assigned persons (from assigned benefit tax).
        /// </summary>
        /// <param name="family">The family.</param>
        /// <param name="partnership">The partnership.</param>
        /// <param name="taxpayerDescription">The description of the first taxpayer.</param>
        /// <param name="assignedPerson">The description of the second taxpayer.</param>
        /// <returns>
        /// A string containing the taxpayer description
        /// </returns>
        public static string GetTaxpayerDescriptionFromFamily(Family family, RealEstatePartnershipType? partnership, string taxpayerDescription, AssignedPersonsType assignedPerson)
        {
            // MarriageSeparate is mapped to Marriage before the cast to
            // PartnershipType, which has no separate-property marriage, so the formatter
            // receives a marriage.
            if (partnership == RealEstatePartnershipType.MarriageSeparate)
                partnership = RealEstatePartnershipType.Marriage;

            // The cast keeps the numeric value of the enum, so it relies on the two partnership
            // enums sharing values for the members that are passed through; a null partnership
            // stays null.
            return PersonNameFormatter.GetPartnershipDisplayName(family, (PartnershipType?)partnership, taxpayerDescription, assignedPerson, true);
        }

        /// <summary>
        /// Cenvert a BusinessObjects.PartnershipType to BusinessObjects.RealEstatePartnershipType
        /// </summary>
        /// <param name="partnership"></param>
        /// <returns>The value</returns>
        public static RealEstatePartnershipType ConvertPartnership(PartnershipType partnership)
        {
            return RealEstatePartnershipTypeConverter.Instance.Convert(partnership);
        }

        /// <summary>
        /// Cenvert a BusinessObjects.RealEstatePartnershipType to BusinessObjects.PartnershipType
        /// </summary>
        /// <param name="partnership"></param>
        /// <returns>The value</returns>
        public static PartnershipType ConvertRealEstatePartnership(RealEstatePartnershipType partnership)
        {
            return RealEstatePartnershipTypeConverter.Instance.Convert(partnership);
        }

        /// <summary>
        /// Returns the flag from the wrapper for the given year and canton.
        /// </summary>
        public static bool IsYearOfSelfHabitationActiv(int year, CantonType canton)
        {
            return TaxWrapper.Instance.GetYearOfSelfHabitation(year, canton);
        }
    }
}
