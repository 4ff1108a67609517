using System.Collections.ObjectModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;
using TaxPayer = LorroTia.SelneRel.BusinessObjects.IncomeTaxPayer;

namespace LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset.DetailCalculation.IntermediateResults
{
    /// <summary>
    /// Carries one taxpayer's intermediate state between detail calculation steps, pairing the
    /// input taxpayer with its result and child parameters.
    /// </summary>
    public class IntermediateIncomeTaxPayerResult
    {
        public IncomeTaxPayerResult TaxPayerResult { get; set; }
        public TaxPayer TaxPayer { get; set; }
        /// <summary>
        /// Holds the child parameters gathered for this taxpayer; the class itself neither fills
        /// nor checks it.
        /// </summary>
        public Collection<ChildParameter> ChildParameters { get; set; }

        /// <summary>
        /// Zeigt auf, ob das Kind für die Ermittlung des Kindschaftsverhältnis für den zweiten Steuerpflichtigen nur zur Hälfte angerechnet wird.
        /// </summary>
        public bool ChildrenHalf { get; set; }

        /// <summary>
        /// Anzahl der Personen, die bei Mehrkindererhöhung zu berücksichtigen sind.
        /// </summary>
        public int NumPersons { get; set; }
    }
}
