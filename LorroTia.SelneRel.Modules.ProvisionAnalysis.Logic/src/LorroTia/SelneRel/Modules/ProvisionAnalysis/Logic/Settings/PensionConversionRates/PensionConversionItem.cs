namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings.PensionConversionRates
{
    using System;

    using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

    /// <summary>
    /// Provision Analysis version of <see cref="LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common.PensionConversionRates.PensionConversionItem"/>.
    /// </summary>
    [Serializable]
    [DataModelClass]
    public class PensionConversionItem
    {
        /// <summary>
        /// Age
        /// </summary>
        public int Age { get; set; }

        /// <summary>
        /// Male rate
        /// </summary>
        public decimal RateMale { get; set; }

        /// <summary>
        /// Female rate
        /// </summary>
        public decimal RateFemale { get; set; }
    }
}
