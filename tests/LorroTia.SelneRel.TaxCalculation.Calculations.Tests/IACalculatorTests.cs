using System;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using Xunit;

namespace LorroTia.SelneRel.TaxCalculation.Calculations.Tests
{
    /// <summary>
    /// Income and asset taxes through IACalculator, as the income and asset module calls it, on the
    /// engine's made-up data (VelbeVik/TaxData): canton NW 2024, municipality Ennetdorf
    /// (municipal multiplier 120 %, Protestant church 10 %); NW income scale 0 % up to 10,000, 2 % on
    /// the next 20,000, 4 % on the next 30,000, 6 % above, married couples at the rate of half their
    /// income; assets 2.5 per mille; federal scales for single and married persons, 250 off per child.
    /// </summary>
    public class IACalculatorTests
    {
        [Fact]
        public void SinglePersonPaysTheMadeUpTariff()
        {
            var variant = CreateVariant(PartnershipType.Single, 85000m, 300000m, AssignedPersonsType.Leading);

            // One taxpayer with one domicile is expected; Single fails on any other count.
            var domicile = IACalculator.Calculate(variant).TaxPayerResults.Single().DomicileResults.Single();

            // Simple tax 3,100; municipality 120 %, church 10 %; federal 1,250.
            Assert.Equal(3100m, domicile.IncomeTaxesResult.CantonTax);
            // 3,100 x 120 % = 3,720.
            Assert.Equal(3720m, domicile.IncomeTaxesResult.MunicipalityTax);
            // 3,100 x 10 % = 310.
            Assert.Equal(310m, domicile.IncomeTaxesResult.ParishTaxTotal);
            Assert.Equal(1250m, domicile.IncomeTaxesResult.FederalTax);
            // Assets 300,000 x 2.5 per mille = 750, municipality 900, church 75.
            Assert.Equal(750m, domicile.AssetTaxesResult.CantonTax);
            Assert.Equal(900m, domicile.AssetTaxesResult.MunicipalityTax);
            Assert.Equal(75m, domicile.AssetTaxesResult.ParishTaxTotal);
            // 3,100 + 3,720 + 310 + 1,250 + 750 + 900 + 75 = 10,105.
            Assert.Equal(10105m, domicile.TaxesTotal);
        }

        [Fact]
        public void MarriedCoupleWithTheFamilysTwoChildrenGetsTheReducedTariffAndChildReduction()
        {
            // Both persons are assigned to the taxpayer, so the second person's church tax is
            // counted too.
            var variant = CreateVariant(PartnershipType.Marriage, 120000m, 500000m, AssignedPersonsType.Both);
            variant.Family.PersonSecond = new Person { Gender = GenderType.Female, Denomination = DenominationType.Evangelical, DateOfBirth = new DateTime(1982, 5, 1) };
            // Born in 2014 and 2017 with education until 18, so both children are under that age
            // in 2024 and count.
            variant.Family.Children.Add(new Child { Id = 1, DateOfBirth = new DateTime(2014, 3, 1), EducationUntilAge = 18, ParentLeadingPart = ChildrenResponsibilityType.Full, ParentSecondPart = ChildrenResponsibilityType.Full });
            variant.Family.Children.Add(new Child { Id = 2, DateOfBirth = new DateTime(2017, 9, 1), EducationUntilAge = 18, ParentLeadingPart = ChildrenResponsibilityType.Full, ParentSecondPart = ChildrenResponsibilityType.Full });

            var taxPayer = IACalculator.Calculate(variant).TaxPayerResults.Single();
            var domicile = taxPayer.DomicileResults.Single();

            Assert.Equal(2, taxPayer.ChildrenCount);
            Assert.Equal(TariffType.Reduced, domicile.TariffCanton);
            // Rate of 60,000 (1,600 = 2.667 %) on 120,000 = 3,200; municipality 3,840; both persons
            // Protestant, church 320. Federal married 1,650 less 2 x 250.
            Assert.Equal(3200m, domicile.IncomeTaxesResult.CantonTax);
            Assert.Equal(3840m, domicile.IncomeTaxesResult.MunicipalityTax);
            Assert.Equal(320m, domicile.IncomeTaxesResult.ParishTaxTotal);
            Assert.Equal(1150m, domicile.IncomeTaxesResult.FederalTax);
            // 500,000 x 2.5 per mille = 1,250; the asset scale is not split for the couple.
            Assert.Equal(1250m, domicile.AssetTaxesResult.CantonTax);
        }

        /// <summary>
        /// One main domicile in Ennetdorf for all of 2024, with the same income for canton and
        /// federation. The leading person is a Protestant man born 1980; there is no second person
        /// and no child.
        /// </summary>
        private static IncomeVariant CreateVariant(PartnershipType partnership, decimal taxableIncome, decimal taxableAssets, AssignedPersonsType assignedPersons)
        {
            return new IncomeVariant
            {
                Year = 2024,
                Family = new Family
                {
                    Partnership = partnership,
                    Children = new Collection<Child>(),
                    PersonLeading = new Person { Gender = GenderType.Male, Denomination = DenominationType.Evangelical, DateOfBirth = new DateTime(1980, 1, 1) }
                },
                TaxPayerLeading = new IncomeTaxPayer
                {
                    Id = 1,
                    AssignedPersons = assignedPersons,
                    Domiciles = new Collection<IncomeDomicile>
                    {
                        new IncomeDomicile
                        {
                            // The domicile spans all of 2024.
                            Id = 1,
                            IsMainTaxDomicile = true,
                            StartDate = new DateTime(2024, 1, 1),
                            EndDate = new DateTime(2024, 12, 31),
                            DomicileData = new DomicileData { Canton = CantonType.NW, Municipality = "Ennetdorf" },
                            TaxableValues = new IncomeTaxableValue { TaxableIncomeCanton = taxableIncome, TaxableIncomeFederation = taxableIncome, TaxableAssets = taxableAssets }
                        }
                    }
                }
            };
        }
    }
}
