/*
 * Describes one saving-contribution step with an optional end age and a flag that marks it as the
 * last step before regular retirement.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob
{
    [Serializable]
    public class SavingContributionResult : IBusinessResultObject
    {
        [ExportableValuePrimaryKey]
        public Int32 Id { get; set; }

        /// <summary>
        /// Nullable, so a step can be stored without an end age.
        /// </summary>
        [ExportableValue("toAge")]
        public Int32? ToAge { get; set; }

        [ExportableValue("isLastBeforeRegularRetirement")]
        public Boolean IsLastBeforeRegularRetirement { get; set; }
    }
}
