using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.CoefficientTax
{
    /// <summary>
    /// Tax coefficients of a canton, for individuals and for legal bodies, with those of its
    /// municipalities; the coefficients are kept as the texts the tax data holds.
    /// </summary>
    public class CoefficientCanton
    {
        public string CantonName { get; set; }

        public string Coefficient { get; set; }

        public string CoefficientLegalBody { get; set; }

        public Collection<CoefficientMunicipality> CoefficientsMunicipalities { get; } = new Collection<CoefficientMunicipality>();
    }
}
