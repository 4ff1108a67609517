using System;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using Xunit;

namespace LorroTia.SelneRel.TaxCalculation.Logic.Tests
{
    /// <summary>
    /// Income and assets of a taxpayer living in NW (Ennetdorf) who owns a house in LU (Seetalwil),
    /// on the engine's made-up data (VelbeVik/TaxData).
    /// </summary>
    public class IncomeAssetRepartitionTests
    {
        [Fact]
        public void RealEstateInASecondCantonSharesIncomeAndAssetsBetweenBothCantons()
        {
            int year = DateTime.Today.Year;
            var main = new IncomeDomicile
            {
                Id = 1, IsMainTaxDomicile = true, StartDate = new DateTime(year, 1, 1), EndDate = new DateTime(year, 12, 31),
                DomicileData = new DomicileData { Canton = CantonType.NW, Municipality = "Ennetdorf" },
                IncomeDetails = new IncomeDetail()
            };
            main.IncomeDetails.Purchase.EmploymentGrossLeading = 100000m;
            main.IncomeDetails.Assets.Add(new IncomeDetailAsset { AssetType = AssetType.Account, Value = 200000m, IsCH = true });
            var house = new IncomeDomicile
            {
                Id = 2, DomicileType = IncomeDomicileType.RealEstate, StartDate = new DateTime(year, 1, 1), EndDate = new DateTime(year, 12, 31),
                DomicileData = new DomicileData { Canton = CantonType.LU, Municipality = "Seetalwil" },
                IncomeDetails = new IncomeDetail()
            };
            // Only NW is marked as the main tax domicile. LU holds the house alone, with its
            // 400,000 value and 20,000 rent.
            house.IncomeDetails.RealEstates.Add(new IncomeDetailRealEstate { TaxablePropertyValue = 400000m, RentalIncome = 20000m });
            var variant = new IncomeVariant
            {
                Id = 1, Description = "Repartition", Year = year,
                Family = new Family
                {
                    Partnership = PartnershipType.Single, Children = new Collection<Child>(),
                    PersonLeading = new Person { Gender = GenderType.Male, Denomination = DenominationType.Evangelical, DateOfBirth = new DateTime(1980, 1, 1) }
                },
                TaxPayerLeading = new IncomeTaxPayer { Id = 1, AssignedPersons = AssignedPersonsType.Leading, Domiciles = new Collection<IncomeDomicile> { main, house } }
            };

            // The shares are worked out from NW's point of view, and the factor and sums asserted
            // below are taken from that view.
            variant.TaxPayerLeading.IncomeTaxPayerRepartitionAssets.PerspectiveOfCanton = CantonType.NW;

            var result = IACalculator.Calculate(variant);

            var domiciles = result.TaxPayerResults.Single().DomicileResults;
            var home = domiciles.Single(d => d.DomicileId == 1);
            var second = domiciles.Single(d => d.DomicileId == 2);
            // Both cantons tax their share; LU's repartition factor (0.9) applies to the house.
            Assert.True(home.TaxesTotal > 0m);
            Assert.True(second.TaxesTotal > 0m);
            Assert.Equal(0.9m, second.DetailResult.RepartitionAssets.RepartitionFactor);
            // LU counts 90 % of the house's 400,000, that is 360,000, against NW's account of
            // 200,000.
            Assert.True(second.TaxableValueResult.TaxableAssets > home.TaxableValueResult.TaxableAssets);
            // The income is split between the two cantons without a part lost or counted twice.
            Assert.Equal(111600m, Math.Round(home.TaxableValueResult.TaxableIncomeCanton + second.TaxableValueResult.TaxableIncomeCanton, 2));
        }
    }
}
