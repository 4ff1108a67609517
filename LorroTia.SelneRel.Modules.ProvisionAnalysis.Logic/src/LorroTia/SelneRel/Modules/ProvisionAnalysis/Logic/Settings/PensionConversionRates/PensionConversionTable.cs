namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings.PensionConversionRates
{
    using System;
    using System.Collections.ObjectModel;

    using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

    /// <summary>
    /// Provision Analysis version of <see cref="LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common.PensionConversionRates.PensionConversionTable"/>
    /// </summary>
    [Serializable]
    [DataModelClass]
    public class PensionConversionTable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PensionConversionTable"/> class.
        /// </summary>
        public PensionConversionTable()
        {
            // PensionConversionItems has only a getter, so this is the only place the collection
            // is created. Callers add age rows to the existing instance.
            this.PensionConversionItems = new Collection<PensionConversionItem>();
        }

        /// <summary>
        /// Items
        /// </summary>
        public Collection<PensionConversionItem> PensionConversionItems { get; }

        /// <summary>
        /// First year when table is valid
        /// </summary>
        public int YearValidFrom { get; set; }
    }
}
