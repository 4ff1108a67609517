using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.TestSupport.BusinessObjects;
using Xunit;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.TestSupport.Tests
{
    public class TestLogicTests
    {
        /// <summary>
        /// Person id 1 matches the benefit's OwnerId, which ties the benefit to the leading person.
        /// </summary>
        private static readonly ProvisionVariant Variant = new ProvisionVariant
        {
            Family = new Family { PersonLeading = new Person { Id = 1 } },
            GeneralSettings = new ProvisionGeneralSettings()
        };

        // One existing OASI retirement pension of 30,000 a year from 2040.
        private static ProvisionVariantResult Result() => new ProvisionVariantResult
        {
            EndDateOfAnalysis = new DateTime(2074, 12, 31),
            ProvisionLeadingResult = new ProvisionResult
            {
                EventResults = new Collection<EventResult>
                {
                    new EventResult
                    {
                        EventType = EventType.Retirement,
                        BenefitDefinitionResults = new Collection<BenefitDefinitionResult>
                        {
                            new BenefitDefinitionResult
                            {
                                // The benefit starts on 1.7.2040; the test case checks it at
                                // 1.1.2041, after the start.
                                StartDate = new DateTime(2040, 7, 1), PillarType = PillarType.FirstPillar, IsExisting = true,
                                BenefitType = BenefitType.RetirementPension, ProviderType = ProviderType.Oasi, BaseAmount = 30000M, OwnerId = 1
                            }
                        }
                    }
                }
            }
        };

        private static TestCase Expecting(string formula) => new TestCase
        {
            Name = "OASI pension",
            BaseValues = { new BaseValue { Placeholder = "#MONTHLY#", Amount = 2450M } },
            BenefitResultTests =
            {
                new BenefitResultTest
                {
                    // In the test case, BenefitType holds the provider and BenefitDescriptionType
                    // holds the benefit type.
                    Leading = true, DueDate = new DateTime(2041, 1, 1), EventType = EventType.Retirement, PillarType = PillarType.FirstPillar,
                    IsExisting = true, BenefitDescriptionType = BenefitType.RetirementPension, BenefitType = ProviderType.Oasi,
                    Recipient = RecipientType.Leading, AmountFormula = formula
                }
            }
        };

        [Fact]
        public void FormulaOverBaseValuesMatchesTheBenefit()
        {
            // 2450 * 12 + 600 = 30000.
            Assert.Empty(TestLogic.VerifyResult(Variant, Result(), Expecting("#MONTHLY# * 12 + 600")));
        }

        [Fact]
        public void DifferentAmountIsReported()
        {
            // (2450 + 100) * 12 = 30600, which is 600 more than the benefit of 30000.
            var testCase = Expecting("(#MONTHLY# + 100) * 12");

            var errors = TestLogic.VerifyResult(Variant, Result(), testCase);

            Assert.Contains("differs from expected amount", Assert.Single(errors));
            // The mismatch is also marked on the test entry itself.
            Assert.True(testCase.BenefitResultTests[0].Failed);
        }

        [Fact]
        public void UnreadableFormulaFailsWithoutComparing()
        {
            // The parenthesis is never closed.
            var testCase = Expecting("#MONTHLY# * (12");

            var errors = TestLogic.VerifyResult(Variant, Result(), testCase);

            Assert.Contains("Invalid Formula", Assert.Single(errors));
            // An unreadable formula leaves -1 as the amount, and only the formula error is
            // reported.
            Assert.Equal(-1M, testCase.BenefitResultTests[0].Amount);
        }
    }
}
