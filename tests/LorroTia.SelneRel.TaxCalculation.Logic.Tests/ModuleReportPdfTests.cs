using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.Reporting.Tests;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.Logic.Providence3aRoi;
using LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital;
using UglyToad.PdfPig;
using Xunit;

namespace LorroTia.SelneRel.TaxCalculation.Logic.Tests
{
    /// <summary>
    /// One report kind of each module whose reports 002 builds, from its archive's definition with
    /// the screen's default choices to PDF, on the made-up NW 2024 data.
    /// </summary>
    public class ModuleReportPdfTests
    {
        /// <summary>
        /// As in IncomeAssetReportPdfTests, the archives are copied before each test and the report
        /// pool's list starts in a fresh folder.
        /// </summary>
        public ModuleReportPdfTests()
        {
            IncomeAssetReportPdfTests.CopyArchives();
        }

        [Fact]
        public void Pillar3aContractsReportComparesTheScreensTwoVariantsOnA4Pages()
        {
            var logic = new Providence3ARoiReportingLogic();
            // A 3a variant over the 85,000 NW income variant, with one bank contract yielding 1 %
            // for men and for women alike.
            Providence3ARoiVariant Variant(int id, string description, decimal payment)
            {
                var income = IncomeAssetReportPdfTests.CreateVariant(id, 85000m);
                // Born 1960, the contract ends at 64 in 2024, the only year of the made-up tax data.
                income.Family.PersonLeading.DateOfBirth = new DateTime(1960, 6, 1);
                return new Providence3ARoiVariant
                {
                    Id = id, Description = description, IncomeVariant = income, IncomeTaxPayer = income.TaxPayerLeading,
                    PersonLeading = new Providence3ARoiPerson
                    {
                        Id = id, PersonDescription = "Max", DateOfBirth = new DateTime(1960, 6, 1), Gender = GenderType.Male,
                        Providence3AContracts = new Collection<Providence3ARoiContract>
                        {
                            new Providence3ARoiContract
                            {
                                // Born 1960 with an expiration age of 64, the contract ends in
                                // 2024, the expiration year the report prints.
                                Id = id, Description = "Sparkonto", ExpirationAge = 64, YearlyPayment = payment, StartingCapital = 10000m,
                                ProductA = new ThirdPillarProduct { ProductType = ThirdPillarProductType.Bank, PillarType = ThirdPillarType.ThirdPillarA, YieldMan = 0.01m, YieldWomen = 0.01m,
                                    LocalizedDescriptions = Names("Bankkonto") }
                            }
                        }
                    }
                };
            }

            // The first variant is the main one. The two differ only in the yearly payment, 7,056
            // against 3,000.
            var variants = new List<Providence3ARoiVariant> { Variant(1, "Variante 3a", 7056m), Variant(2, "Variante klein", 3000m) };

            var text = Render(logic.GetReportDefinition(variants, new Guid("4C0CF92F-15AE-438C-9CC7-BB823108112D")), d => logic.BuildReport(Screen(d), d, variants));

            // The block's number cell keeps to its column instead of running over the block title;
            // by default the screen compares the main variant with the next one.
            Assert.Contains("Kantons: Berechnungsgrundlagen Variante 3a Variante klein", text);
            // The payments are expected with a comma between thousands, not with the apostrophe of
            // the tax amounts in the other reports.
            Assert.Contains("Ansparzahlung 7,056 3,000", text);
            Assert.Contains("Vertrag 3b Sparkonto", text);
            Assert.Contains("Geburtsdatum (Person 1)", text);
            Assert.Contains("Ablaufjahr 3b 2024", text);
        }

        [Fact]
        public void ProfitCapitalSingleDomicileReportPrintsTheDomicileChosenByDefault()
        {
            var logic = new PCReportingLogic();
            var variants = new List<ProfitCapitalVariant>
            {
                new ProfitCapitalVariant
                {
                    Id = 1, Description = "AG 2024", Year = 2024,
                    TaxPayers = new Collection<ProfitCapitalTaxPayer>
                    {
                        new ProfitCapitalTaxPayer
                        {
                            Id = 1, Description = "Muster AG", LegalForm = LegalFormType.CorporateEntity,
                            Domiciles = new Collection<ProfitCapitalDomicile>
                            {
                                new ProfitCapitalDomicile
                                {
                                    // The domicile's Id is 7, not the 1 of the variant and the
                                    // taxpayer. It is still printed because the screen's default
                                    // takes the first domicile in the tree.
                                    Id = 7, IsMainTaxDomicile = true, DomicileType = LegalBodyDomicileType.Main, StartDate = new DateTime(2024, 1, 1), EndDate = new DateTime(2024, 12, 31),
                                    DomicileData = new DomicileData { Canton = CantonType.NW, Municipality = "Ennetdorf" },
                                    ProfitCapitalTaxableValues = new ProfitCapitalTaxableValue { TaxableProfitCanton = 100000m, TaxableProfitFederation = 100000m, CapitalTaxable = 1000000m }
                                }
                            }
                        }
                    }
                }
            };

            var text = Render(logic.GetReportDefinition(variants, new Guid("79F6629E-C8EB-4D17-8FD5-13FE6527FC55")), d => logic.BuildReport(Screen(d), d, variants));

            // The screen's tree offers variant, taxpayer and domicile; its first domicile is taken.
            Assert.Contains("AG 2024 - Muster AG - Ennetdorf (NW)", text);
            // 8,500 is 8.5 % of the federal taxable profit of 100,000.
            Assert.Contains("Gewinnsteuer Bund 8'500.00", text);
        }

        [Fact]
        public void RealestateGainSingleDomicileReportPrintsTheDomicileChosenByDefault()
        {
            var logic = new RGReportingLogic();
            var variants = new List<RealestateSaleVariant>
            {
                new RealestateSaleVariant
                {
                    Id = 1, Description = "Verkauf", Family = Family(),
                    TaxPayerLeading = new RealestateSaleTaxPayer
                    {
                        Id = 1, Description = "Max", IsLeading = true, AssignedPersons = AssignedPersonsType.Leading,
                        Domiciles = new Collection<RealestateSaleDomicile>
                        {
                            new RealestateSaleDomicile
                            {
                                // Bought for 500,000 and sold for 800,000 twenty years later with
                                // no investments, which gives a gain of 300,000.
                                Id = 7, SaleDate = new DateTime(2024, 6, 30), DomicileData = new DomicileData { Canton = CantonType.NW, Municipality = "Ennetdorf" },
                                TaxableValue = new RealestateSaleTaxableValue { AcquisitionPrice = 500000m, AcquisitionDate = new DateTime(2004, 6, 30), SalePrice = 800000m, Investments = new Collection<RealestateInvestment>() }
                            }
                        }
                    }
                }
            };

            var text = Render(logic.GetReportDefinition(variants, new Guid("E1113E8B-799E-40BD-BE2F-D2F2A122F1D9")), d => logic.BuildReport(Screen(d), d, variants));
            // A fresh definition is fetched because Screen with a choice writes CurrentValue into
            // the definition's parameter. In this rendering the seller pays the transfer tax.
            var seller = Render(logic.GetReportDefinition(variants, new Guid("E1113E8B-799E-40BD-BE2F-D2F2A122F1D9")), d => logic.BuildReport(Screen(d, "TransferTaxPayer", RealestateTransferTaxPayerType.Seller), d, variants));

            // The transfer tax is paid as the variant says (default: half each) and printed.
            Assert.Contains("Verkauf - Max - Ennetdorf (NW)", text);
            Assert.Contains("Steuerbarer Gewinn 300'000.00", text);
            Assert.Contains("Handänderungssteuer 8'000.00", text);
            // Who pays the transfer tax decides what the taxpayer bears.
            Assert.Contains("Steuern total 38'000.00 Steuern des Steuerpflichtigen 38'000.00", text);
            // 30,000 is the total of 38,000 less the 8,000 transfer tax.
            Assert.Contains("Steuern total 38'000.00 Steuern des Steuerpflichtigen 30'000.00", seller);
        }

        [Fact]
        public void InheritanceGiftSingleDomicileReportPrintsTheDomicileChosenByDefault()
        {
            var logic = new IGReportingLogic();
            var variants = new List<InheritanceGiftVariant>
            {
                new InheritanceGiftVariant
                {
                    Id = 1, Description = "Erbschaft", Year = 2024, Canton = CantonType.NW, Municipality = "Ennetdorf",
                    TaxPayers = new Collection<InheritanceGiftTaxPayer>
                    {
                        new InheritanceGiftTaxPayer
                        {
                            Id = 1, Description = "Neffe", RelationshipType = BeneficiaryType.Nephew,
                            Domiciles = new Collection<InheritanceGiftDomicile>
                            {
                                new InheritanceGiftDomicile { Id = 7, Description = "Vermögen", Canton = CantonType.NW, Municipality = "Ennetdorf", TaxableValue = new InheritanceGiftTaxableValue { InheritedAmount = 100000m } }
                            }
                        }
                    }
                }
            };

            var text = Render(logic.GetReportDefinition(variants, new Guid("4CB338BA-2057-4EED-BAC5-80C889CE59A6")), d => logic.BuildReport(Screen(d), d, variants));

            Assert.Contains("Erbschaft - Neffe - Ennetdorf (NW)", text);
            // Of the nephew's inheritance of 100,000, 90,000 is taxable, 10,000 less.
            Assert.Contains("Steuerbarer Betrag 90'000.00", text);
        }

        [Fact]
        public void ProvidenceCapitalSingleDomicileReportPrintsTheDomicileChosenByDefault()
        {
            var logic = new ProvidenceCapitalReportingLogic();
            var variants = new List<ProvidenceCapitalVariant>
            {
                new ProvidenceCapitalVariant
                {
                    Id = 1, Description = "Kapitalbezug", Partnership = PartnershipType.Single, Family = Family(),
                    TaxPayerLeading = new ProvidenceCapitalTaxPayer
                    {
                        Id = 1, Description = "Max", AssignedPersons = AssignedPersonsType.Leading, GenderLeading = GenderType.Male, DenominationLeading = DenominationType.Evangelical,
                        Domiciles = new Collection<ProvidenceCapitalDomicile>
                        {
                            new ProvidenceCapitalDomicile
                            {
                                Id = 7, Year = 2024, AgeLeading = 64, DomicileData = new DomicileData { Canton = CantonType.NW, Municipality = "Ennetdorf" },
                                PaymentsLeading = new Collection<ProvidenceCapitalPayment>(), PaymentsSecond = new Collection<ProvidenceCapitalPayment>(),
                                TaxableValue = new ProvidenceCapitalTaxableValue { TaxableCantonLeading = 200000m, TaxableFederalLeading = 200000m }
                            }
                        }
                    }
                }
            };

            var text = Render(logic.GetReportDefinition(variants, new Guid("1381EDF6-954E-47F0-BF20-163AC3E7FFF9")), d => logic.BuildReport(Screen(d), d, variants));

            Assert.Contains("Kapitalbezug - Max - Ennetdorf (NW)", text);
            // 3,000 is 1.5 % of the federal taxable 200,000.
            Assert.Contains("Steuer Bund 3'000.00", text);
        }

        /// <summary>
        /// The leading person is born 1960. The real-estate sale and the capital payment variants
        /// share this family.
        /// </summary>
        private static Family Family()
        {
            return new Family
            {
                Partnership = PartnershipType.Single, Children = new Collection<Child>(),
                PersonLeading = new Person { FirstName = "Max", Gender = GenderType.Male, Denomination = DenominationType.Evangelical, DateOfBirth = new DateTime(1960, 6, 1) }
            };
        }

        /// <summary>
        /// The same text under every language the report may ask for (it asks by the UI culture).
        /// </summary>
        private static LocalizableString Names(string text)
        {
            var names = new LocalizableString();
            // The empty code and the current UI culture are added beside the named languages.
            // Distinct keeps a UI culture that is already listed from being added twice.
            foreach (var code in new[] { "de-CH", "de", "fr-CH", "it-CH", "en-US", "", System.Globalization.CultureInfo.CurrentUICulture.Name }.Distinct())
                names.LocalizedStrings.Add(new LocalizedString { LanguageCode = code, Text = text });
            return names;
        }

        /// <summary>
        /// The screen's defaults, after the user chose the value of a parameter.
        /// </summary>
        private static ReportParameterContainer Screen(ReportingInterfaces.Definition.ReportDefinition definition, string key, object choice)
        {
            // Single throws if the definition has no parameter with this key. The choice is
            // written into the definition itself, so it stays for every later use of that
            // definition.
            definition.ReportParameter.Single(p => p.ParameterKey == key).CurrentValue = choice;
            return Screen(definition);
        }

        private static ReportParameterContainer Screen(ReportingInterfaces.Definition.ReportDefinition definition)
        {
            // A fixed creation date, so the printed date is the same on every run.
            return ScreenChoices.Defaults(definition, new GeneralReportParameters { Title = "Bericht", Language = "de-CH", CreationDate = new DateTime(2026, 3, 1) });
        }

        private static string Render(ReportingInterfaces.Definition.ReportDefinition definition, Func<ReportingInterfaces.Definition.ReportDefinition, ReportingInterfaces.Engine.IReportResult> build)
        {
            // Same text extraction as IncomeAssetReportPdfTests.Text: lines by rounded baseline
            // from top to bottom, each line left to right. The asserts depend on this order.
            var pdf = build(definition).Report;
            using (var document = PdfDocument.Open(pdf))
            {
                return string.Join("\n", document.GetPages().Select(p => string.Join(" ", p.GetWords()
                    .OrderByDescending(w => Math.Round(w.Letters[0].StartBaseLine.Y)).ThenBy(w => w.BoundingBox.Left).Select(w => w.Text))));
            }
        }
    }
}
