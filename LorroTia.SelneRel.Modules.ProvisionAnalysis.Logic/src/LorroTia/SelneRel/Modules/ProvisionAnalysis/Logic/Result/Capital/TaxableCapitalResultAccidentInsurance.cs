/*
 * Extends a taxable capital with net capital and taxes split into an accident and an illness part;
 * the inherited NetCapital and Taxes remain separate properties.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Capital
{
    [Serializable]
    public class TaxableCapitalResultAccidentInsurance : TaxableCapitalResult
    {
        [ExportableValue("netCapitalAccident")]
        public decimal NetCapitalAccident { get; set; }

        [ExportableValue("taxesAccident")]
        public decimal? TaxesAccident { get; set; }

        [ExportableValue("netCapitalIllness")]
        public decimal NetCapitalIllness { get; set; }

        [ExportableValue("taxesIllness")]
        public decimal? TaxesIllness { get; set; }
    }
}
