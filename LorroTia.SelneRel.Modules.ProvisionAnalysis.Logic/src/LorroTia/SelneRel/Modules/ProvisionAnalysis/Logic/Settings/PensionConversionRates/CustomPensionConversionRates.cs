namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings.PensionConversionRates
{
    using System;
    using System.Collections.ObjectModel;

    using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

    /// <summary>
    /// Provision Analysis version of <see cref="LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common.PensionConversionRates.CustomPensionConversionRates"/>
    /// </summary>
    [Serializable]
    [DataModelClass]
    public class CustomPensionConversionRates
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomPensionConversionRates"/> class.
        /// </summary>
        public CustomPensionConversionRates()
        {
            // PensionConversionTables has only a getter, so this is the only place the collection
            // is created. Callers can fill it, but they can never replace it.
            this.PensionConversionTables = new Collection<PensionConversionTable>();
        }

        /// <summary>
        /// Pension conversion tables
        /// </summary>
        public Collection<PensionConversionTable> PensionConversionTables { get; }
    }
}
