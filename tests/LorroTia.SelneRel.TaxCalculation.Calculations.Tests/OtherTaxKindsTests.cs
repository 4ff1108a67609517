using System;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Calculations.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.RealestateGain;
using Xunit;

namespace LorroTia.SelneRel.TaxCalculation.Calculations.Tests
{
    /// <summary>
    /// Profit/capital, real-estate gain, inheritance/gift and pension capital taxes through 060's
    /// calculators on the engine's made-up data (VelbeVik/TaxData, canton NW 2024, Ennetdorf).
    /// </summary>
    public class OtherTaxKindsTests
    {
        [Fact]
        public void CompanyPaysTheMadeUpProfitAndCapitalTariff()
        {
            var domicile = new ProfitCapitalDomicile
            {
                Id = 1,
                IsMainTaxDomicile = true,
                StartDate = new DateTime(2024, 1, 1),
                EndDate = new DateTime(2024, 12, 31),
                DomicileData = new DomicileData { Canton = CantonType.NW, Municipality = "Ennetdorf" }
            };
            // The same profit is taxed by canton and federation.
            domicile.ProfitCapitalTaxableValues.TaxableProfitFederation = 100000m;
            domicile.ProfitCapitalTaxableValues.TaxableProfitCanton = 100000m;
            domicile.ProfitCapitalTaxableValues.CapitalTaxable = 1000000m;
            var taxPayer = new ProfitCapitalTaxPayer { Id = 1, LegalForm = LegalFormType.CorporateEntity };
            taxPayer.Domiciles.Add(domicile);
            var variant = new ProfitCapitalVariant { Year = 2024 };
            variant.TaxPayers.Add(taxPayer);

            var taxes = PCCalculator.Calculate(variant).TaxPayerResults.Single().DomicileResults.Single().TaxesResult;

            // Profit 100,000 x 6 % = 6,000 simple tax; municipality 120 % = 7,200; church 10 % = 600;
            // federal 8.5 % = 8,500. Capital 1,000,000 x 1 per mille = 1,000; church 10 % = 100;
            // no municipal capital tax in NW.
            Assert.Equal(6000m, taxes.ProfitCantonTax);
            Assert.Equal(7200m, taxes.ProfitMunicipalityTax);
            Assert.Equal(600m, taxes.ProfitParishTax);
            Assert.Equal(8500m, taxes.ProfitFederalTax);
            Assert.Equal(1000m, taxes.CapitalCantonTax);
            // Zero, and not missing: the church still takes 10 % of the canton's 1,000.
            Assert.Equal(0m, taxes.CapitalMunicipalityTax);
            Assert.Equal(100m, taxes.CapitalParishTax);
            // 6,000 + 7,200 + 600 + 8,500 + 1,000 + 0 + 100 = 23,400.
            Assert.Equal(23400m, taxes.TotalTaxes);
        }

        [Fact]
        public void AnEnteredRateDefiningProfitOfAHalfYearDomicileIsTakenAsEntered()
        {
            var domicile = new ProfitCapitalDomicile
            {
                Id = 1,
                IsMainTaxDomicile = true,
                StartDate = new DateTime(2024, 7, 1),
                EndDate = new DateTime(2024, 12, 31),
                DomicileData = new DomicileData { Canton = CantonType.NW, Municipality = "Ennetdorf" }
            };
            domicile.ProfitCapitalTaxableValues.TaxableProfitFederation = 50000m;
            domicile.ProfitCapitalTaxableValues.TaxableProfitCanton = 50000m;
            // The rate-defining profit is entered at twice the half-year taxable 50,000, as for a
            // whole year.
            domicile.ProfitCapitalTaxableValues.RatedefProfitCanton = 100000m;
            var taxPayer = new ProfitCapitalTaxPayer { Id = 1, LegalForm = LegalFormType.CorporateEntity };
            taxPayer.Domiciles.Add(domicile);
            var variant = new ProfitCapitalVariant { Year = 2024 };
            variant.TaxPayers.Add(taxPayer);

            var taxableValues = PCCalculator.Calculate(variant).TaxPayerResults.Single().DomicileResults.Single().TaxableValueResult;

            // The entered figure already is rate-defining and is not scaled to the whole year again.
            Assert.Equal(100000m, taxableValues.RatedefProfitCanton);
        }

        [Fact]
        public void SaleAfterFourYearsPaysTheShortHoldingGainRateAndTransferTax()
        {
            var variant = new RealestateSaleVariant
            {
                Family = new Family { Partnership = PartnershipType.Single, PersonLeading = new Person { Gender = GenderType.Male, Denomination = DenominationType.Evangelical, DateOfBirth = new DateTime(1970, 1, 1) } }
            };
            variant.TaxPayerLeading.Id = 1;
            variant.TaxPayerLeading.AssignedPersons = AssignedPersonsType.Leading;
            var domicile = new RealestateSaleDomicile { Id = 1, SaleDate = new DateTime(2024, 6, 30), DomicileData = new DomicileData { Canton = CantonType.NW, Municipality = "Ennetdorf" } };
            // Held from March 2020 to June 2024, four years and three months, which counts as 4
            // years and falls under the up-to-5-years rate.
            domicile.TaxableValue.AcquisitionDate = new DateTime(2020, 3, 31);
            domicile.TaxableValue.AcquisitionPrice = 500000m;
            domicile.TaxableValue.SalePrice = 700000m;
            variant.TaxPayerLeading.Domiciles.Add(domicile);

            var result = RGCalculator.Calculate(variant).TaxPayerResults.Single().DomicileResults.Single();

            // Gain 700,000 - 500,000 = 200,000, held 4 years (up to 5): 20 % = 40,000, canton only.
            // Transfer tax 1 % of the sale price 700,000 = 7,000.
            Assert.Equal(200000m, result.TaxableValueResult.NetGain);
            Assert.Equal(40000m, result.TaxesGain.CantonTax);
            Assert.Equal(0m, result.TaxesGain.MunicipalityTax);
            Assert.Equal(7000m, result.TaxesTransfer.CantonTax);
            // 40,000 gain tax + 7,000 transfer tax.
            Assert.Equal(47000m, result.TotalTax);
        }

        /// <summary>
        /// Gift and inheritance must give the same figures here.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void GiftOrInheritanceToASiblingPaysTheSiblingRateAboveTheAllowance(bool isGift)
        {
            var variant = new InheritanceGiftVariant { Year = 2024, IsGift = isGift, Canton = CantonType.NW, Municipality = "Ennetdorf" };
            var taxPayer = new InheritanceGiftTaxPayer { Id = 1, RelationshipType = BeneficiaryType.Sibling };
            // 60,000 less the 10,000 allowance gives 50,000.
            taxPayer.Domiciles.Add(new InheritanceGiftDomicile { Id = 1, TaxableValue = new InheritanceGiftTaxableValue { InheritedAmount = 60000m } });
            variant.TaxPayers.Add(taxPayer);

            var domicile = IGCalculator.Calculate(variant).TaxPayerResults.Single().DomicileResults.Single();

            // 60,000 less the 10,000 allowance = 50,000 at NW's sibling rate of 5 % = 2,500; NW has no
            // estate tax, so an inheritance pays the same once.
            Assert.Equal(50000m, domicile.TaxableValueResult.TaxableValue);
            Assert.Equal(2500m, domicile.InheritanceGiftTaxes.InheritanceTaxCanton);
            // The total is the cantonal tax alone, with no estate tax added.
            Assert.Equal(2500m, domicile.TotalTax);
        }

        [Fact]
        public void PensionCapitalOfASinglePersonPaysFederalFifthAndCantonalQuarterRate()
        {
            var variant = new ProvidenceCapitalVariant
            {
                Family = new Family { Partnership = PartnershipType.Single, PersonLeading = new Person { Gender = GenderType.Male, Denomination = DenominationType.Evangelical, DateOfBirth = new DateTime(1959, 1, 1) } }
            };
            // A new taxpayer object replaces the variant's own one, unlike the real-estate test,
            // which fills the existing one.
            variant.TaxPayerLeading = new ProvidenceCapitalTaxPayer { Id = 1, AssignedPersons = AssignedPersonsType.Leading };
            var domicile = new ProvidenceCapitalDomicile { Id = 1, Year = 2024, TaxableValue = new ProvidenceCapitalTaxableValue(), DomicileData = new DomicileData { Canton = CantonType.NW, Municipality = "Ennetdorf" } };
            // The payment goes to the leading person, the only one assigned.
            domicile.PaymentsLeading.Add(new ProvidenceCapitalPayment { Id = 1, ProvidencecapitalType = ProvidenceCapitalType.Retirement, Amount = 200000m, ForLeading = true });
            variant.TaxPayerLeading.Domiciles.Add(domicile);

            var taxes = ProvidenceCapitalCalculator.Calculate(variant).TaxPayerResults.Single().CapitalDomicileResults.Single().TaxesTotalResult;

            // Federal: (200,000 - 50,000) x 10 % = 15,000, a fifth = 3,000. NW: income tax on 200,000 by
            // the income scale = 400 + 1,200 + 8,400 = 10,000 (5 %), a quarter of it = 1.25 % = 2,500;
            // municipality 120 % = 3,000, church 10 % = 250.
            Assert.Equal(3000m, taxes.FederalTax);
            Assert.Equal(2500m, taxes.CantonTax);
            Assert.Equal(3000m, taxes.MunicipalityTax);
            Assert.Equal(250m, taxes.ParishTaxTotal);
            // 3,000 + 2,500 + 3,000 + 250 = 8,750.
            Assert.Equal(8750m, taxes.TotalTax);
        }
    }
}
