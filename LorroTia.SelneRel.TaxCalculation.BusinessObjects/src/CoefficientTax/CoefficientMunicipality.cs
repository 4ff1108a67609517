using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.CoefficientTax
{
    /// <summary>
    /// Tax coefficients of one municipality and of its parishes.
    /// </summary>
    public class CoefficientMunicipality
    {
        public string MunicipalityName { get; set; }

        public string Coefficient { get; set; }

        public string CoefficientLegalBody { get; set; }

        public string CoefficientParishLegalBody { get; set; }

        public Collection<CoefficientParish> CoefficientParishes { get; } = new Collection<CoefficientParish>();
    }
}
