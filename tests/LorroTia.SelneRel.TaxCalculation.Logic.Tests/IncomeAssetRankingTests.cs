using System;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset;
using Xunit;

namespace LorroTia.SelneRel.TaxCalculation.Logic.Tests
{
    /// <summary>
    /// The income and asset ranking over all of Switzerland on the engine's made-up data
    /// (VelbeVik/TaxData), 26 cantons with two municipalities each.
    /// </summary>
    public class IncomeAssetRankingTests
    {
        [Fact]
        public void RankingOverSwitzerlandRanksTheMunicipalitiesOfEveryCantonForTheCurrentYear()
        {
            int year = DateTime.Today.Year;
            // DomicileId 1 names the domicile with Id 1 in CreateVariant, which is Seewil, so
            // Seewil is the reference row with a difference of 0. Every CantonType value is asked
            // for. The 52 rows below hold only while the enum has the 26 cantons and each has two
            // made-up municipalities.
            var parameter = new IARankingParameter
            {
                Cantons = new Collection<CantonType>(Enum.GetValues(typeof(CantonType)).Cast<CantonType>().ToList()),
                DomicileId = 1,
                Variant = CreateVariant(year)
            };

            var result = IALogic.CalculateRanking(parameter);

            Assert.Equal(year, result.TaxYear);
            // Every made-up municipality of every canton is ranked, the principal town marked.
            Assert.Equal(52, result.StepResults.Count);
            Assert.All(result.StepResults.GroupBy(r => r.CantonType), canton => Assert.Equal(2, canton.Count()));
            Assert.All(result.StepResults, row => Assert.True(row.TotalTax > 0m, row.CantonType + " " + row.Municipality));
            Assert.Equal(26, result.StepResults.Count(r => r.IsCapital));
            Assert.Equal("Limmatstadt", result.StepResults.Single(r => r.CantonType == CantonType.ZH && r.IsCapital).Municipality);
            Assert.Equal("Rhôneville", result.StepResults.Single(r => r.CantonType == CantonType.GE && r.IsCapital).Municipality);
            // Seewil, the taxpayer's own municipality, is the reference: canton 3,100, municipality
            // 90 % = 2,790, church 8 % = 248, federal 1,250; assets 300,000 x 2.5 per mille = 750,
            // 675 and 60. Ennetdorf (120 %, church 10 %) costs 1,232 more.
            var seewil = result.StepResults.Single(r => r.Municipality == "Seewil");
            // 3,100 + 2,790 + 248 + 1,250 + 750 + 675 + 60 = 8,873.
            Assert.Equal(8873m, seewil.TotalTax);
            Assert.Equal(0m, seewil.Difference);
            // Ennetdorf's municipality tax is 3,720 against 2,790 (+930) and its church tax 310
            // against 248 (+62). On assets it is 900 against 675 (+225) and 75 against 60 (+15).
            // 930 + 62 + 225 + 15 = 1,232.
            Assert.Equal(1232m, result.StepResults.Single(r => r.Municipality == "Ennetdorf").Difference);
        }

        /// <summary>
        /// A single evangelical taxpayer, so church tax is charged, with one main domicile covering
        /// the whole year.
        /// </summary>
        private static IncomeVariant CreateVariant(int year)
        {
            return new IncomeVariant
            {
                Id = 1,
                Description = "Ranking",
                Year = year,
                Family = new Family
                {
                    Partnership = PartnershipType.Single,
                    Children = new Collection<Child>(),
                    PersonLeading = new Person { Gender = GenderType.Male, Denomination = DenominationType.Evangelical, DateOfBirth = new DateTime(1980, 1, 1) }
                },
                TaxPayerLeading = new IncomeTaxPayer
                {
                    Id = 1,
                    AssignedPersons = AssignedPersonsType.Leading,
                    Domiciles = new Collection<IncomeDomicile>
                    {
                        new IncomeDomicile
                        {
                            Id = 1,
                            IsMainTaxDomicile = true,
                            StartDate = new DateTime(year, 1, 1),
                            EndDate = new DateTime(year, 12, 31),
                            DomicileData = new DomicileData { Canton = CantonType.NW, Municipality = "Seewil" },
                            TaxableValues = new IncomeTaxableValue { TaxableIncomeCanton = 85000m, TaxableIncomeFederation = 85000m, TaxableAssets = 300000m }
                        }
                    }
                }
            };
        }
    }
}
