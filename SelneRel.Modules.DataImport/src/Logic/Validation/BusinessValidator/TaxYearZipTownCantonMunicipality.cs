/*
 * Wraps an income variant and a domicile as one flat model, so that a validator can read and set
 * tax year, canton, municipality, zip code and city. Each property reads and writes straight
 * through to the wrapped objects, so changes land in the imported dossier. UserGuidedValidator
 * builds one per Swiss domicile.
 */
namespace LorroTia.SelneRel.Modules.DataImport.Logic.Validation.BusinessValidator
{
    using LorroTia.SelneRel.Modules.DataImport.DataModel;

    public class TaxYearZipTownCantonMunicipality
    {
        private readonly IncomeVariant incomeVariant;
        private readonly IncomeDomicile incomeDomicile;

        public TaxYearZipTownCantonMunicipality(IncomeVariant incomeVariant, IncomeDomicile incomeDomicile)
        {
            this.incomeVariant = incomeVariant;
            this.incomeDomicile = incomeDomicile;
        }

        public int TaxYear
        {
            // The year belongs to the variant, so setting it here changes it for every domicile
            // wrapped with the same variant.
            get => this.incomeVariant.Year;
            set => this.incomeVariant.Year = value;
        }

        public CantonType? Canton
        {
            get => this.incomeDomicile.DomicileData.Canton;
            set => this.incomeDomicile.DomicileData.Canton = value;
        }

        public string Municipality
        {
            get => this.incomeDomicile.DomicileData.Municipality;
            set => this.incomeDomicile.DomicileData.Municipality = value;
        }

        public int? ZipCode
        {
            get => this.incomeDomicile.DomicileData.ZipCode;
            set => this.incomeDomicile.DomicileData.ZipCode = value;
        }

        public string City
        {
            get => this.incomeDomicile.DomicileData.City;
            set => this.incomeDomicile.DomicileData.City = value;
        }
    }
}
