using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
using Xunit;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Tests
{
    public class ProvidenceCapitalResultSerializationTests
    {
        /// <summary>
        /// A serializable taxpayer result holding a domicile result with one payment survives a
        /// binary round trip.
        /// </summary>
        [Fact]
        public void ATaxpayerResultWithADomicileAndAPaymentIsBinarySerializable()
        {
            var domicile = new ProvidenceCapitalDomicileResult { DomicileId = 3 };
            domicile.PaymentLeadingResults.Add(new ProvidenceCapitalPaymentResult { PaymentId = 7, AmountFederal = 1200m });
            var taxpayer = new ProvidenceCapitalTaxPayerResult { TaxPayerId = 1 };
            taxpayer.CapitalDomicileResults.Add(domicile);

            // BinaryFormatter needs every type in the graph marked serializable; one nested type
            // without it makes Serialize throw.
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, taxpayer);
                // The stream is rewound before reading back, or Deserialize starts at its end.
                stream.Position = 0;
                var copy = (ProvidenceCapitalTaxPayerResult)formatter.Deserialize(stream);

                // Single fails on an empty list and on duplicates, so each nested list must come
                // back with exactly one item.
                ProvidenceCapitalPaymentResult payment = Assert.Single(Assert.Single(copy.CapitalDomicileResults).PaymentLeadingResults);
                Assert.Equal(1200m, payment.AmountFederal);
            }
        }
    }
}
