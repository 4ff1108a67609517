/*
 * Inherits the Id, reporting date and regular, disability and death capitals of
 * CapitalBenefitResult, and adds one optional capital exported as
 * expirationCapitalAtRetirementAfterDeathOrDisability.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Capital;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Assets
{
    [Serializable]
    public class AssetSecurityResult : CapitalBenefitResult
    {
        [ExportableValue("expirationCapitalAtRetirementAfterDeathOrDisability")]
        public decimal? ExpirationCapitalAtRetirementAfterDeathOrDisability { get; set; }
    }
}
