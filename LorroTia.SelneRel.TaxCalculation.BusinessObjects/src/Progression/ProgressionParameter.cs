/*
 * Describes the inputs for a tax progression run. These are the tax type and a range of taxable
 * values from MinTaxableValue to MaxTaxableValue split into NumSteps steps. They also cover the
 * taxpayer's tariffs, denominations, partnership, children, canton, municipality and parishes,
 * optional age and gender, and which taxes and rates to include. The constructor sets defaults, so
 * a new instance starts with a range, a step count and a tax selection already set.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression
{
    [Serializable]
    public class ProgressionParameter
    {
        /// <summary>
        /// With these defaults, MinTaxableValue stays 0, so a new parameter covers 0 to 100000 in
        /// 20 steps. IncludedTaxesType is combined with bitwise OR and selects federal, canton,
        /// municipality and parish taxes, plus both the marginal and average tax rate.
        /// </summary>
        public ProgressionParameter()
        {
            MaxTaxableValue = 100000;
            NumSteps = 20;
            IncludedTaxesType =
                IncludedTaxesType.Federal |
                IncludedTaxesType.Canton |
                IncludedTaxesType.Municipality |
                IncludedTaxesType.Parish |
                IncludedTaxesType.MarginalTaxRate |
                IncludedTaxesType.AverageTaxRate;
        }

        /// <summary>
        /// TaxType, the value range and IncludedTaxesType carry no export attribute here;
        /// ProgressionResult exports them instead.
        /// </summary>
        public ProgressionTaxType TaxType { get; set; }

        public int MinTaxableValue { get; set; }

        public int MaxTaxableValue { get; set; }

        [ExportableValue("numSteps")]
        public int NumSteps { get; set; }
        
        [ExportableValue("taxyear")]
        public int TaxYear { get; set; }

        /// <summary>
        /// Two tariffs are kept, a general one and a federal one, each exported with its own enum
        /// key.
        /// </summary>
        [ExportableValue("tariff", ExportableEnumKey = "tariffTypeCode")]
        public TariffType Tariff { get; set; }
        
        [ExportableValue("tariffFederation", ExportableEnumKey = "tariffFederationTypeCode")]
        public TariffType TariffFederation { get; set; }

        [ExportableValue("denominationLeading", ExportableEnumKey = "denominationLeadingTypeCode")]
        public DenominationType DenominationLeading { get; set; }

        [ExportableValue("denominationSecond", ExportableEnumKey = "denominationSecondTypeCode")]
        public DenominationType DenominationSecond { get; set; }

        [ExportableValue("partnership", ExportableEnumKey = "partnershipTypeCode")]
        public PartnershipType Partnership { get; set; }

        [ExportableValue("childrenCount")]
        public int ChildrenCount { get; set; }

        [ExportableValue("canton", ExportableEnumKey = "cantonTypeCode")]
        public CantonType Canton { get; set; }

        /// <summary>
        /// Exported as municipalityProgression, not municipality, so the export name differs from
        /// the property name.
        /// </summary>
        [ExportableValue("municipalityProgression")]
        public string Municipality { get; set; }

        [ExportableValue("parishLeading")]
        public string ParishLeading { get; set; }

        [ExportableValue("parishSecond")]
        public string ParishSecond { get; set; }

        public IncludedTaxesType IncludedTaxesType { get; set; }

        /// <summary>
        /// Nullable, so a missing age is null rather than 0. IsAgeAndGenderRelevant is a separate
        /// flag and is not derived from whether these values are set.
        /// </summary>
        [ExportableValue("ageLeading")]
        public int? AgeLeading { get; set; }

        [ExportableValue("ageSecond")]
        public int? AgeSecond { get; set; }

        [ExportableValue("genderLeading", ExportableEnumKey = "genderLeadingTypeCode")]
        public GenderType GenderLeading { get; set; }

        [ExportableValue("genderSecond", ExportableEnumKey = "genderSecondTypeCode")]
        public GenderType GenderSecond { get; set; }

        [ExportableValue("isAgeAndGenderRelevant")]
        public bool IsAgeAndGenderRelevant { get; set; }
    }
}
