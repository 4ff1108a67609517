/*
 * Turns a payment into payment data and its result. A payment flagged OnlyRatedefining keeps its
 * amount in Tax and Balance but gives zero for Amount and Interest, and so for AmountCanton and
 * AmountFederal. For example, a flagged 1000 yields 0, 1000, 0, 1000.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;

internal class PaymentResultFactory
{
    public ProvidenceCapitalPaymentData CreatePaymentResult(ProvidenceCapitalPayment item)
    {
        var result = new ProvidenceCapitalPaymentData
        {
            Amount = item.OnlyRatedefining ? 0 : item.Amount,
            Tax = item.Amount,
            Interest = item.OnlyRatedefining ? 0 : item.Amount,
            Balance = item.Amount,
        };

        result.Result = new ProvidenceCapitalPaymentResult
        {
            PaymentId = item.Id,
            AmountCanton = result.Amount,
            AmountFederal = result.Interest,
        };
        return result;
    }
}
