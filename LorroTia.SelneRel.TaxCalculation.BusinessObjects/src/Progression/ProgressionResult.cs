/*
 * Holds the output of a progression run. ProgressionResult carries the tax type, the included
 * taxes, the value range and two lists of ProgressionStepResult rows. Each row gives the taxes by
 * level, the marginal rates and the total rate at one taxable value.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression
{
    [Serializable]
    public class ProgressionResult
    {
        /// <summary>
        /// Only the table data is exported; ProgressionPlotData has no export attribute. Both lists
        /// have public setters and no constructor creates them, so they are null until assigned.
        /// </summary>
        public Collection<ProgressionStepResult> ProgressionPlotData { get; set; }
        
        [ExportableChildList("tableSteps", "tableStep")]
        public Collection<ProgressionStepResult> ProgressionTableData { get; set; }
        
        [ExportableValue("taxType", ExportableEnumKey = "taxTypeCode")]
        public ProgressionTaxType TaxType { get; set; }

        [ExportableValue("includedTaxesType", ExportableEnumKey = "includedTaxesTypeCode")]
        public IncludedTaxesType IncludedTaxesType { get; set; }

        [ExportableValue("minTaxableValue")]
        public int MinTaxableValue { get; set; }

        [ExportableValue("maxTaxableValue")]
        public int MaxTaxableValue { get; set; }
    }

    [Serializable]
    public class ProgressionStepResult
    {
        /// <summary>
        /// One row per taxable value. TaxTotal and TotalTaxRate are stored values, not computed
        /// from the per-level taxes or rates.
        /// </summary>
        [ExportableValue("taxableValue")]
        public decimal TaxableValue { get; set; }

        /// <summary>
        /// Property and export names differ here: TaxFederation is exported as taxFederal. The
        /// marginal rates below also reverse word order, for example FederalMarginalRate is
        /// exported as marginalRateFederal.
        /// </summary>
        [ExportableValue("taxFederal")]
        public decimal TaxFederation { get; set; }

        [ExportableValue("taxCanton")]
        public decimal TaxCanton { get; set; }

        [ExportableValue("taxFixCanton")]
        public decimal TaxFixCanton { get; set; }

        [ExportableValue("taxMunicipality")]
        public decimal TaxMunicipality { get; set; }

        [ExportableValue("taxParish")]
        public decimal TaxParish { get; set; }
        
        [ExportableValue("taxTotal")]
        public decimal TaxTotal { get; set; }

        [ExportableValue("marginalTaxRate")]
        public decimal MarginalTaxRate { get; set; }

        [ExportableValue("marginalRateFederal")]
        public decimal FederalMarginalRate { get; set; }

        [ExportableValue("marginalRateMunicipality")]
        public decimal MunicipalityMarginalRate { get; set; }

        [ExportableValue("marginalRateCanton")]
        public decimal CantonMarginalRate { get; set; }

        [ExportableValue("marginalRateParish")]
        public decimal ParishMarginalRate { get; set; }

        [ExportableValue("totalTaxRate")]
        public decimal TotalTaxRate { get; set; }
    }
}
