/*
 * Describes one real-estate tax request: canton, municipality, postal code, city and FSO number of
 * the property, the taxable entity type, the tax year, the taxable values at the start and end of
 * the year, and the usage type. The only constructor requires all ten values and copies each into
 * its settable property without validation.
 */
using System;
using VelbeVik.Interface.Enum;

namespace VelbeVik.Interface
{
    [Serializable]
    public class TaxesRealEstateParams
    {
        public TaxesRealEstateParams(String shortnameCanton, String municipality, Int16 zip, String city, Int32 fso, TaxableEntityType taxableEntity, Int32 year, Decimal taxableValueBeginOfYear, Decimal taxableValueEndOfYear, RealEstateUsageType realEstateUsage)
        {
            this.ShortnameCanton = shortnameCanton;
            this.Municipality = municipality;
            // The zip argument is an Int16, so the postal code must lie between -32768 and 32767.
            this.ZipCode = zip;
            this.City = city;
            this.Fso = fso;
            this.TaxableEntity = taxableEntity;
            this.Year = year;
            this.TaxableValueBeginOfYear = taxableValueBeginOfYear;
            this.TaxableValueEndOfYear = taxableValueEndOfYear;
            this.RealEstateUsage = realEstateUsage;
        }

        public String ShortnameCanton { get; set; }

        public String Municipality { get; set; }

        public Int16 ZipCode { get; set; }

        public String City { get; set; }

        public Int32 Fso { get; set; }

        public TaxableEntityType TaxableEntity { get; set; }

        public Int32 Year { get; set; }

        public Decimal TaxableValueBeginOfYear { get; set; }

        public Decimal TaxableValueEndOfYear { get; set; }

        public RealEstateUsageType RealEstateUsage { get; set; }
    }
}
