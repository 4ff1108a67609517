using System;
using LorroTia.EvriVia.Utilities;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.CoefficientTax;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

namespace LorroTia.SelneRel.TaxCalculation.Logic.TaxCoefficient
{
    /// <summary>
    /// Provides methods for working with coefficients for calculating taxes
    /// </summary>
    public static class TaxCoefficientLogic
    {
        /// <summary>
        /// Gets the coefficients for calculating tax for a specified year and canton
        /// </summary>
        /// <param name="year">The year. The coefficients valid for the specified year are returned</param>
        /// <param name="canton">The canton. The coefficients for the specified canton type are returned</param>
        /// <returns>Object containing the coefficients for the specified year and canton</returns>
        public static CoefficientCanton GetTaxCoefficient(int year, CantonType canton)
        {
            // The lookup goes through the shared TaxWrapper instance, so results for a given year
            // and canton come from whatever data that wrapper has loaded.
            return TaxWrapper.Instance.GetCantonMunicipalityParishCoefficient(year, canton);
        }
    }
}
