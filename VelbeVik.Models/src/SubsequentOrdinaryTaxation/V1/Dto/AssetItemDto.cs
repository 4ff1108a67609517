/*
 * One asset entry with an Id, an asset type and an amount; the maintenance-payments variant has no
 * Id.
 */
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums;

namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto
{
    public class AssetItemDto
    {
        public int Id { get; set; }
        public SubsequentOrdinaryTaxationAssetType AssetType { get; set; }
        public decimal Amount { get; set; }
    }
}
