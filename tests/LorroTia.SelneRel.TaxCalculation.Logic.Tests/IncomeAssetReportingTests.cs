using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Progression;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset;
using Xunit;

namespace LorroTia.SelneRel.TaxCalculation.Logic.Tests
{
    /// <summary>
    /// Income and asset reports on the engine's made-up data (VelbeVik/TaxData): canton NW 2024,
    /// Ennetdorf (municipality 120 %, church 10 %); NW income 0 % up to 10,000, 2 % on the next
    /// 20,000, 4 % on the next 30,000, 6 % above; assets 2.5 per mille; federal single scale 0 % up
    /// to 30,000, 1 % on the next 20,000, 3 % on the next 50,000, 8 % above.
    /// </summary>
    public class IncomeAssetReportingTests
    {
        [Fact]
        public void VariantComparisonReportDataHoldsEachVariantWithItsDifferenceToTheMainVariant()
        {
            // Of the processors this logic offers, the one with this id is taken; Single fails if
            // it is absent or listed twice.
            var processor = new IAReportingLogic().GetAvailableDataProcessorDescriptors()
                .OfType<IReportDataProcessor<IList<IncomeVariant>>>()
                .Single(p => p.DataProcessorId == new Guid("64221149-D2EB-4896-9692-266F80B0365D"));
            // The keys must match the processor's parameter keys exactly. The values are variant
            // ids, with 1 as the main variant.
            var parameters = new ReportParameterContainer
            {
                GeneralParameters = new GeneralReportParameters { Language = "de-CH" },
                CustomParameters =
                {
                    new CustomReportParameterValue { ParameterKey = "Main Variant", ParameterValue = 1, ProcessingStep = ReportParameterProcessingStepType.Module },
                    new CustomReportParameterValue { ParameterKey = "Variant", ParameterValue = 2, ProcessingStep = ReportParameterProcessingStepType.Module }
                }
            };

            var container = processor.BuildDataContainer(parameters, new List<IncomeVariant> { CreateVariant(1, 85000m), CreateVariant(2, 120000m) });

            var variants = XDocument.Parse(container.ReportData).Root.Elements("variant").ToList();
            Assert.Equal(2, variants.Count);
            // 85,000: canton 3,100, municipality 3,720, church 310, federal 1,250, assets 1,725.
            Assert.Equal(10105m, (decimal)variants[0].Element("variantTotal"));
            Assert.Equal(0m, (decimal)variants[0].Element("variantDifference"));
            // 120,000: canton 5,200, municipality 6,240, church 520, federal 3,300, assets 1,725.
            Assert.Equal(16985m, (decimal)variants[1].Element("variantTotal"));
            Assert.Equal(6880m, (decimal)variants[1].Element("variantDifference"));
            // PrepareGraphicFromData is not set for this report, so no graphic is built.
            Assert.Empty(container.GraphicData);
        }

        [Fact]
        public void ProgressionReportTabulatesTheIncludedTaxesStepByStepAndDrawsTheCurve()
        {
            // Single: the progression logic is expected to offer exactly one processor.
            var processor = (IReportDataProcessor<IList<IncomeVariant>>)new IAReportingProgressionLogic().GetAvailableDataProcessorDescriptors().Single();
            var parameters = new ReportParameterContainer
            {
                GeneralParameters = new GeneralReportParameters { Language = "de-CH", PrepareGraphicFromData = true },
                CustomParameters =
                {
                    new CustomReportParameterValue { ParameterKey = "ProgressionParameter", ParameterValue = CreateProgression(0, 100000), ProcessingStep = ReportParameterProcessingStepType.PrePhase },
                    new CustomReportParameterValue { ParameterKey = "ColorPalette", ParameterValue = new ProgressionColorPalette(), ProcessingStep = ReportParameterProcessingStepType.PrePhase }
                }
            };

            var container = processor.BuildDataContainer(parameters, new List<IncomeVariant>());

            var steps = XDocument.Parse(container.ReportData).Root.Element("tableSteps").Elements("tableStep").ToList();
            // Four steps over 0 to 100,000 give five rows 25,000 apart, with both ends included.
            Assert.Equal(new[] { 0m, 25000m, 50000m, 75000m, 100000m }, steps.Select(s => (decimal)s.Element("taxableValue")));
            // 50,000: canton 400 + 800 = 1,200, municipality 1,440; federal and church are not included.
            Assert.Equal(2640m, (decimal)steps[2].Element("taxTotal"));
            // The rate is kept as a fraction, 2,640 / 50,000 = 0.0528. The PDF prints it as 5.28
            // %.
            Assert.Equal(0.0528m, (decimal)steps[2].Element("totalTaxRate"));
            var graphic = container.GraphicData.Single();
            // The curve comes as a single SVG graphic with the id "1".
            Assert.Equal("1", graphic.Id);
            Assert.Equal("svg", XDocument.Parse(graphic.GraphicsData).Root.Name.LocalName);
            // Once the graphic is built, the flag on the given parameters is expected back at
            // false.
            Assert.False(parameters.GeneralParameters.PrepareGraphicFromData);
        }

        [Fact]
        public void ProgressionWithAMinimumAboveTheMaximumIsRefused()
        {
            // 80,000 lies above 50,000. The ProgressionException comes wrapped in a
            // GeneralLogicException and is matched by its type name and message.
            var ex = Assert.Throws<GeneralLogicException>(() => IALogic.CalculateProgression(CreateProgression(80000, 50000)));

            Assert.Equal("ProgressionException", ex.InnerException.GetType().Name);
            Assert.Equal("The minimum value of the progression is higher than the maximum value.", ex.InnerException.Message);
        }

        /// <summary>
        /// Income in NW Ennetdorf 2024 in four steps. Only canton and municipality taxes are
        /// included, so federal and church taxes stay out of the totals.
        /// </summary>
        private static ProgressionParameter CreateProgression(int min, int max)
        {
            return new ProgressionParameter
            {
                TaxType = ProgressionTaxType.Income,
                MinTaxableValue = min,
                MaxTaxableValue = max,
                NumSteps = 4,
                TaxYear = 2024,
                Canton = CantonType.NW,
                Municipality = "Ennetdorf",
                Partnership = PartnershipType.Single,
                DenominationLeading = DenominationType.Evangelical,
                IncludedTaxesType = IncludedTaxesType.Canton | IncludedTaxesType.Municipality
            };
        }

        private static IncomeVariant CreateVariant(int id, decimal taxableIncome)
        {
            return new IncomeVariant
            {
                Id = id,
                Description = "Variant " + id,
                Year = 2024,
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
                            StartDate = new DateTime(2024, 1, 1),
                            EndDate = new DateTime(2024, 12, 31),
                            DomicileData = new DomicileData { Canton = CantonType.NW, Municipality = "Ennetdorf" },
                            TaxableValues = new IncomeTaxableValue { TaxableIncomeCanton = taxableIncome, TaxableIncomeFederation = taxableIncome, TaxableAssets = 300000m }
                        }
                    }
                }
            };
        }
    }
}
