using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;

namespace SelneRel.Modules.Utilities.Calculation
{
    /// <summary>
    /// The tax data's years, cantons, municipalities, parishes and postcodes as the calculators' views
    /// offer them.
    /// </summary>
    public class DomicileLogic
    {
        private static DomicileLogic instance;

        private DomicileLogic()
        {
        }

        /// <summary>
        /// Created on first use; it keeps no state of its own and only forwards to CommonLogic.
        /// </summary>
        public static DomicileLogic Instance => instance ??= new DomicileLogic();

        /// <summary>
        /// Individuals and legal bodies have separate year lists.
        /// </summary>
        public IEnumerable<int> GetFiscalYearsIndividuals() => CommonLogic.GetFiscalYearsIndividuals();

        public IEnumerable<int> GetFiscalYearsLegalBodies() => CommonLogic.GetFiscalYearsLegalBodies();

        public IEnumerable<CantonType> GetAvailableCantons() => CommonLogic.GetAvailableCantons();

        public IList<string> GetAvailableMunicipalitiesInCanton(CantonType canton, int year) => CommonLogic.GetAvailableMunicipalitiesInCanton(canton, year);

        public string GetPrincipalCity(CantonType canton, int year) => CommonLogic.GetPrincipalCity(canton, year);

        public string GetTargetMunicipality(int sourceYear, CantonType sourceCanton, string sourceMunicipality, int targetYear)
            => CommonLogic.GetTargetMunicipality(sourceYear, sourceCanton, sourceMunicipality, targetYear);

        /// <summary>
        /// Never empty: "-" stands for no parish.
        /// </summary>
        public IEnumerable<string> GetAvailableParishs(CantonType canton, int year, string municipality, DenominationType denomination)
            => CommonLogic.GetAvailableParishs(canton, year, municipality, denomination);

        public bool HasSpecialField(int year, CantonType canton, SpecialFieldType specialField) => CommonLogic.HasSpecialField(year, canton, specialField);

        public decimal GetFixValue(FixValueType fixValueType, int year) => CommonLogic.GetFixValue(fixValueType, year);

        /// <summary>
        /// The postcodes and places of the year, read anew from the tax data.
        /// </summary>
        public IEnumerable<ZipCityBfsCanton> ReloadZipCityList(int year) => CommonLogic.GetAvailaibleZipAndCities(year);

        /// <summary>
        /// The postcode is narrowed to short without a range check; four-digit postcodes fit,
        /// values above 32767 do not keep their value.
        /// </summary>
        public CantonType GetCantonFromZip(int zip, int year, string city) => CommonLogic.GetCantonFromZip((short)zip, year, city);

        /// <summary>
        /// Same narrowing of the postcode to short as in GetCantonFromZip.
        /// </summary>
        public string GetMunicipalFromZip(int zip, int year, string city) => CommonLogic.GetMunicipalFromZip((short)zip, year, city);

        public string CantonCoefficientText(CantonType canton, int year, bool forLegalBodies) => CommonLogic.GetCantonCoefficientText(canton, year, forLegalBodies);

        public string MunicipalityCoefficientText(CantonType canton, int year, string municipality, bool forLegalBodies)
            => CommonLogic.GetMunicipalityCoefficientText(canton, year, municipality, forLegalBodies);

        public string ParishCoefficientTextForLegalBodies(CantonType canton, int year, string municipality)
            => CommonLogic.GetParishCoefficientTextForLegalBodies(canton, year, municipality);

        /// <summary>
        /// Year and canton reach CommonLogic in the opposite order, canton first.
        /// </summary>
        public bool IsMunicipalityRelevantForInheritanceTax(int year, CantonType canton) => CommonLogic.IsMunicipalityRelevantForInheritanceTax(canton, year);

        /// <summary>
        /// Likewise canton first for CommonLogic.
        /// </summary>
        public bool IsMunicipalityRelevantForTransferTax(int year, CantonType canton) => CommonLogic.IsMunicipalityRelevantForTransferTaxes(canton, year);

        public IList<string> GetInheitanceGiftRelevantMunicipalities(CantonType canton, int year) => CommonLogic.GetInheitanceGiftRelevantMunicipalities(canton, year);
    }
}
