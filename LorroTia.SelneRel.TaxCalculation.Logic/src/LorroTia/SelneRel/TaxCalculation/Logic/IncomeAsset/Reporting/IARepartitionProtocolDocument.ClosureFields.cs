// The fields half of the closure classes in IARepartitionProtocolDocument.DelegateCache.cs and .Closures.cs: the
// delegate cache's lazily filled delegates and the domicile result finder's captured values.
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
    public partial class IARepartitionProtocolDocument
    {
        private sealed partial class DelegateCache
        {
            public static Func<IncomeDetailRealEstate, bool> BuyDateFilter;
            public static Func<IncomeDetailRealEstate, bool> SellDateFilter;
            public static Func<IncomeDetailRealEstate, bool> BuyOrSellDateFilter;
            public static Func<CreditPaymentResult, decimal?> TotalPaymentsWithoutFederalSelector;

            internal decimal? GetTotalPaymentsWithoutFederal(CreditPaymentResult payment)
            {
                return payment.TotalPaymentsWithoutFederal;
            }
        }

        private sealed partial class DomicileResultFinder
        {
            public IncomeTaxPayerResult TaxPayerResult;
            public int DomicileId;
        }
    }
}
