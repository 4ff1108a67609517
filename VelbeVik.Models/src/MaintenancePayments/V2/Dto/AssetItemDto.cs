/*
 * One asset entry in maintenance-payment input: an asset category and its amount.
 */
using VelbeVik.Models.MaintenancePayments.V2.Enums;

namespace VelbeVik.Models.MaintenancePayments.V2.Dto
{
    public class AssetItemDto
    {
        public MaintenancePaymentAssetType AssetType { get; set; }
        public decimal Amount { get; set; }
    }
}
