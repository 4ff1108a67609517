using System;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;
using VelbeVik;
using VelbeVik.Models;
using Xunit;
using Common = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Tests
{
    /// <summary>
    /// The enum converters between the application's enums and the engine's (043/007 on one side,
    /// VelbeVik on the other).
    /// </summary>
    public class ConverterTests
    {
        [Fact]
        public void EveryApplicationMemberConvertsToTheEngineAndBack()
        {
            RoundTrip(ChildrenHabitationTypeConverter.Instance);
            RoundTrip(ChildrenResponsibilityTypeConverter.Instance);
            RoundTrip(CoefficientStatusTypeConverter.Instance);
            RoundTrip(ContributorTypeConverter.Instance);
            RoundTrip(CumulationPeriodTypeConverter.Instance);
            RoundTrip(DenominationTypeConverter.Instance);
            RoundTrip(FixValueTypeConverter.Instance);
            RoundTrip(GenderTypeConverter.Instance);
            RoundTrip(LanguageTypeConverter.Instance);
            RoundTrip(LegalBodyTypeConverter.Instance);
            // the provision analysis' own kinds (037) are no tax partnership
            RoundTrip(PartnershipTypeConverter.Instance, PartnershipType.Child, PartnershipType.Widowed, PartnershipType.SingleParent, PartnershipType.SpousesBelow45Above50);
            RoundTrip(RelationshipTypeConverter.Instance);
            RoundTrip(TargetPersonTypeConverter.Instance);
            RoundTrip(TariffTypeConverter.Instance);
            RoundTrip(TaxDataLocationTypeConverter.Instance);
            RoundTrip(WithSecondPillarTypeConverter.Instance);
            RoundTrip(ContributionTypeConverter.Instance);
        }

        /// <summary>
        /// These pin the counterpart and not the number. A converter that only cast the number
        /// could still pass the round trip, but it fails here.
        /// </summary>
        [Fact]
        public void MembersGoToTheirCounterpartsNotToTheSameNumber()
        {
            // The in-laws carry other numbers in the engine (51 here, 2 there).
            Assert.Equal(EnmDegreeOfRelationship.ParentInLaw, RelationshipTypeConverter.Instance.Convert(BeneficiaryType.ParentInLaw));
            Assert.Equal(EnmDenomination.Protestant, DenominationTypeConverter.Instance.Convert(DenominationType.Evangelical));
            Assert.Equal(EnmPartnership.Married, PartnershipTypeConverter.Instance.Convert(PartnershipType.Marriage));
            Assert.Equal(EnmPartnership.Cohabiting, PartnershipTypeConverter.Instance.Convert(PartnershipType.Concubinage));
            Assert.Equal(EnmCumulationPeriod.CalendarYear, CumulationPeriodTypeConverter.Instance.Convert(CumulationPeriodType.Calendar));
            Assert.Equal(EnmLegalBodyType.OtherLegalBody, LegalBodyTypeConverter.Instance.Convert(LegalFormType.OtherLegalEntity));
        }

        [Fact]
        public void CombinedContributionsConvertAsFlags()
        {
            // The combined value must convert as a whole. Converting back must give the same
            // combination, so no flag may be lost or merged on the way.
            var all = ContributionType.OASI_Balance | ContributionType.CI | ContributionType.UVG_normal | ContributionType.NBU;
            var engine = ContributionTypeConverter.Instance.Convert(all);
            Assert.Equal(VelbeVik.BusinessLogic.ContributionType.AHV | VelbeVik.BusinessLogic.ContributionType.IV
                         | VelbeVik.BusinessLogic.ContributionType.EO | VelbeVik.BusinessLogic.ContributionType.ALV, engine);
            Assert.Equal(all, ContributionTypeConverter.Instance.Convert(engine));
        }

        [Fact]
        public void EngineMembersWithoutCounterpartAreRejected()
        {
            // ThrowsAny accepts any exception type, so these pin only that the conversion fails,
            // not how it fails.
            Assert.ThrowsAny<Exception>(() => PartnershipTypeConverter.Instance.Convert(EnmPartnership.Widowed));
            Assert.ThrowsAny<Exception>(() => TargetPersonTypeConverter.Instance.Convert(EnmTargetPerson.BothPersons));
            // A number cast into the enum that matches no member the converter knows must throw
            // rather than pass through.
            Assert.ThrowsAny<Exception>(() => ContributionTypeConverter.Instance.Convert((ContributionType)16));
        }

        /// <summary>
        /// Every member of T1 except those in without must convert to T2 and come back as itself.
        /// Two application members that share one engine member would fail here, so
        /// application-only kinds are passed as exclusions.
        /// </summary>
        private static void RoundTrip<T1, T2>(EnumConverter<T1, T2> converter, params T1[] without)
            where T1 : struct
            where T2 : struct
        {
            // Except also returns each value only once, so members that share a number are checked
            // once.
            foreach (T1 value in Enum.GetValues(typeof(T1)).Cast<T1>().Except(without))
            {
                T2 engine = converter.Convert(value);
                // Equals boxes both sides and holds only for the same enum type and number. The
                // message names the engine member the value went through.
                Assert.True(Equals(value, converter.Convert(engine)), $"{typeof(T1).Name}.{value} came back as another member via {typeof(T2).Name}.{engine}");
            }
        }
    }
}
