/*
 * Converts a deserialized tax-declaration message into a Dossier holding one IncomeVariant for the
 * declared year. The public MapDossier first reads three optional canton-extension XML fragments
 * (content, revenue, deduction). It then builds the Family and a single main IncomeDomicile, and
 * runs a fixed sequence of Map* steps. Each step writes into that domicile's IncomeDetails
 * collections and fields in place. The last step, MapRealEstates, can add further real-estate
 * domiciles to TaxPayerLeading.Domiciles. Steps that read Family names or partnership need
 * MapFamily to have run first, and the real-estate step needs exactly one main domicile to exist.
 */
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Federal;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DataImportEnumConverter = LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;
using moveablePropertyLifeInsuranceType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.moveablePropertyLifeInsuranceType;
using pensionType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.pensionType;
using privateBusinessType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.privateBusinessType;
using securityEntryTypeCode = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.securityEntryTypeCode;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2018
{
    using Dossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;
    using Person = LorroTia.SelneRel.Modules.DataImport.DataModel.Person;

    /// <summary>
    /// Holds no per-message fields, only the static logger and a constant, so one instance can map
    /// any number of messages in turn. Every intermediate object is passed along as a parameter.
    /// </summary>
    internal class Mapper : IMessageMapper<message>
    {
        /// <summary>
        /// The declaring type resolves to Mapper itself. Only the three extension readers use it,
        /// to log a deserialization failure just before rethrowing it.
        /// </summary>
        private static readonly ILogger Log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Compared case-insensitively with the revenue extension's propertyCantonOrCountry. A
        /// match sends the main-form house or flat into a new foreign-country domicile instead of a
        /// cantonal one.
        /// </summary>
        private const string Abroad = "Ausland";

        /// <summary>
        /// A null message throws ArgumentNullException. Malformed extension XML is logged and
        /// rethrown, so no dossier is returned for it. Extensions that are absent come back as
        /// null, and the mapping carries on without them.
        /// </summary>
        public Dossier MapDossier(message message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            var ext = GetContentExtension(message);
            // SingleOrDefault throws if the content extension lists more than one
            // contentExtensionListOfProperties item. With none, props is null, and MapRealEstates
            // then falls back to the main form's other-property values.
            var props = ext?.Items?.OfType<contentExtensionListOfProperties>().SingleOrDefault();

            revenueExtension revenueExtension = GetRevenueExtension(message);
            deductionExtension deductionExtension = GetDeductionExtension(message);

            return MapDossier(message, props, revenueExtension, deductionExtension);
        }

        /// <summary>
        /// Returns a localized resource string naming the input format. Nothing is read from any
        /// message.
        /// </summary>
        public string GetInputFormat()
        {
            return Resources.OECD_Format;
        }

        /// <summary>
        /// Serializes the canton extension's Any element back to its outer XML and deserializes it
        /// as contentExtension. A null anywhere in the chain, or whitespace-only XML, returns null
        /// without calling the serializer.
        /// </summary>
        private contentExtension GetContentExtension(message message)
        {
            string contentMessage = message.content?.cantonExtension?.Any?.OuterXml;

            contentExtension extension = null;
            if (!string.IsNullOrWhiteSpace(contentMessage))
            {
                try
                {
                    extension = Serializer.Deserialize<contentExtension>(contentMessage);
                }
                catch (Exception ex)
                {
                    Log.Error("Cannot read canton extension", ex);
                    // The bare throw keeps the original stack trace. Extensions are read before
                    // any mapping starts, so a failure here leaves no partly built dossier behind.
                    throw;
                }
            }

            return extension;
        }

        /// <summary>
        /// Same pattern as GetContentExtension, applied to the revenue section's canton extension.
        /// The result only decides, inside MapRealEstates, where the main-form house or flat is
        /// placed.
        /// </summary>
        private revenueExtension GetRevenueExtension(message message)
        {
            string revenueMessage = message.content?.mainForm?.revenue?.cantonExtension?.Any?.OuterXml;

            revenueExtension extension = null;
            if (!string.IsNullOrWhiteSpace(revenueMessage))
            {
                try
                {
                    extension = Serializer.Deserialize<revenueExtension>(revenueMessage);
                }
                catch (Exception ex)
                {
                    Log.Error("Cannot read revenue extension", ex);
                    throw;
                }
            }

            return extension;
        }

        /// <summary>
        /// Same pattern for the deduction section's canton extension. MapIncomeDetailsDeduction
        /// reads its political-party and lottery entries.
        /// </summary>
        private deductionExtension GetDeductionExtension(message message)
        {
            string deductionMessage = message.content?.mainForm?.deduction?.cantonExtension?.Any?.OuterXml;

            deductionExtension extension = null;
            if (!string.IsNullOrWhiteSpace(deductionMessage))
            {
                try
                {
                    extension = Serializer.Deserialize<deductionExtension>(deductionMessage);
                }
                catch (Exception ex)
                {
                    Log.Error("Cannot read deduction extension", ex);
                    throw;
                }
            }

            return extension;
        }

        /// <summary>
        /// Wraps the single income variant in a Dossier. Version is always set to the fixed value
        /// 103.
        /// </summary>
        private Dossier MapDossier(message message, contentExtensionListOfProperties props, revenueExtension revenueExtension, deductionExtension deductionExtension)
        {
            var incomeVariant = MapIncomeVariant(message, props, revenueExtension, deductionExtension);
            return new Dossier
            {
                IncomeVariant = incomeVariant,
                Version = 103
            };
        }

        /// <summary>
        /// Builds the variant and its main domicile, which spans the whole calendar year. For
        /// example, a header periodFrom of 2018-03-01 gives a domicile from 2018-01-01 to
        /// 2018-12-31. Without a header, the year before the current clock year is used.
        /// </summary>
        private IncomeVariant MapIncomeVariant(message message, contentExtensionListOfProperties props, revenueExtension revenueExtension, deductionExtension deductionExtension)
        {
            var year = message.header?.periodFrom.Year ?? DateTime.Now.Year - 1;
            // MapFamily dereferences mainForm, personDataPartner1 and its maritalStatusTax without
            // null checks, so they must be present in the message.
            var family = MapFamily(message.content?.mainForm);
            var iv = new IncomeVariant { Year = year, Family = family, TaxPayerLeading = new IncomeTaxPayer() };
            var start = new DateTime(year, 1, 1);
            var end = new DateTime(year, 12, 31);
            var taxMunicipality = message.content?.mainForm?.personDataPartner1?.taxMunicipality;
            var cantonAbbreviation = taxMunicipality?.cantonAbbreviation;
            // With no canton abbreviation the main domicile defaults to CantonType.ZH. The
            // municipality stays null if the tax municipality is missing.
            var canton = cantonAbbreviation.HasValue ? CantonAbbreviationConverter.Instance.Convert(cantonAbbreviation.Value) : CantonType.ZH;
            var municipality = taxMunicipality?.municipalityName;
            // This is the only domicile created with IncomeDomicileType.Main. MapRealEstates
            // relies on that when it looks the domicile up with Single.
            var dom = GetIncomeDomicile(start, end, IncomeDomicileType.Main, canton, municipality);
            iv.TaxPayerLeading.Domiciles.Add(dom);
            MapMisc(message, props, revenueExtension, deductionExtension, iv, dom);
            return iv;
        }

        /// <summary>
        /// Runs every mapping step against the main domicile in this order. MapLeading and
        /// MapIncomeDetailsDeduction read person names and partnership from the Family built
        /// earlier. Inside MapAssets, the financial-management cost attaches to an asset added by
        /// the steps before it. MapRealEstates runs last because it may add more domiciles.
        /// MapDebts dereferences message.content directly, so content must not be null.
        /// </summary>
        private void MapMisc(message message, contentExtensionListOfProperties props, revenueExtension revenueExtension, deductionExtension deductionExtension, IncomeVariant iv, IncomeDomicile dom)
        {
            MapIncomeDetailsRevenue(message, dom);
            MapLeading(message, dom, iv.Family);
            MapIncomePension(message, dom);
            MapIncomeFamily(message, dom);
            MapIncomeDetailsDeduction(message, dom, deductionExtension, iv.Family);
            MapIncomeDetailsJobExpenses(message, dom);
            MapDebts(message.content.listOfLiabilities, dom);
            MapAssets(message, dom);
            MapRealEstates(message, props, revenueExtension, deductionExtension, iv);
        }

        /// <summary>
        /// Gives every domicile a fresh IncomeDetail so callers can add to its collections at once.
        /// IsMainTaxDomicile is derived from the type, so only Main domiciles ever carry the flag.
        /// </summary>
        private IncomeDomicile GetIncomeDomicile(DateTime startDate, DateTime endDate, IncomeDomicileType domicileType, CantonType? canton, string municipality)
        {
            var domicileData = new DomicileData
            {
                Canton = canton,
                Municipality = municipality
            };

            return new IncomeDomicile
            {
                DomicileData = domicileData,
                StartDate = startDate,
                EndDate = endDate,
                DomicileType = domicileType,
                IsMainTaxDomicile = domicileType == IncomeDomicileType.Main,
                IncomeDetails = new IncomeDetail()
            };
        }

        /// <summary>
        /// Canton and municipality are both null, and IsForeignCountry is set afterwards on the
        /// shared DomicileData. The canton-and-town lookups in MapRealEstates compare against a
        /// non-null canton, so they never match such a domicile. Each foreign property therefore
        /// gets its own domicile.
        /// </summary>
        private IncomeDomicile GetIncomeDomicileInForeignCountry(DateTime startDate, DateTime endDate, IncomeDomicileType domicileType)
        {
            var incomeDomicile = GetIncomeDomicile(startDate, endDate, domicileType, null, null);
            incomeDomicile.DomicileData.IsForeignCountry = true;
            return incomeDomicile;
        }

        /// <summary>
        /// Maps deduction data onto Various and adds corrections. For political parties, only a
        /// positive sum of cantonal values is stored. Lottery costs become one correction holding
        /// the negated cantonal and federal sums. Most other items store the cantonal value and add
        /// a correction only when the federal value differs.
        /// </summary>
        private void MapIncomeDetailsDeduction(message message, IncomeDomicile domicile, deductionExtension deductionExtension, Family family)
        {
            var furtherDeductionPoliticalPartyDeductibleAmount = deductionExtension?.furtherDeductionPoliticalPartyDeductibleAmount;
            decimal? politicalPartyDeductible;
            if (furtherDeductionPoliticalPartyDeductibleAmount == null)
            {
                politicalPartyDeductible = null;
            }
            else
            {
                // Missing cantonalTax values count as zero. For example, entries of 300, null and
                // 200 give 500.
                politicalPartyDeductible = furtherDeductionPoliticalPartyDeductibleAmount.Sum(x => DecimalNullConverter.Instance.GetDecimalValueOrZero(x.cantonalTax));
            }

            var donationsPoliticalParties = politicalPartyDeductible;

            // A zero or negative total leaves DonationsPoliticalParties at whatever it already
            // held.
            if (donationsPoliticalParties.HasValue && donationsPoliticalParties.Value > decimal.Zero)
            {
                domicile.IncomeDetails.Various.DonationsPoliticalParties = donationsPoliticalParties.Value;
            }

            // The == true comparison treats a missing extension, a missing list and an empty list
            // alike, and all three skip the correction.
            if (deductionExtension?.furtherDeductionFreeTextTotalLotteryWinningsCosts?.Any() == true)
            {
                // For example, lottery entries with cantonal 100 and 50 and federal 80 and 50 give
                // a correction of -150 for canton and -130 for federal.
                var lotteryCantonal = deductionExtension.furtherDeductionFreeTextTotalLotteryWinningsCosts.Sum(x => DecimalNullConverter.Instance.GetDecimalValueOrZero(x.cantonalTax));
                var lotteryFederal = deductionExtension.furtherDeductionFreeTextTotalLotteryWinningsCosts.Sum(x => DecimalNullConverter.Instance.GetDecimalValueOrZero(x.federalTax));
                domicile.IncomeDetails.Corrections.Add(new IncomeDetailCorrection
                {
                    Description = Resources.HintLotteryWinElevenSomething,
                    ValueIncomeCanton = -lotteryCantonal,
                    ValueIncomeFederal = -lotteryFederal
                });
            }

            // When insurancePremiums is absent, both health-insurance fields keep their previous
            // values. When it is present, missing parts count as zero.
            insurancePremiumsType insurance = message.content?.insurancePremiums;

            if (insurance != null)
            {
                domicile.IncomeDetails.Various.HealthInsurancePrimesReduction = DecimalNullConverter.Instance.GetDecimalValueOrZero(insurance.deductionsPremiumsReduction);

                // The three private insurance amounts are added together. For example, 4000, 300
                // and 1200 give HealthInsurancePrimes 5400.
                domicile.IncomeDetails.Various.HealthInsurancePrimes =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(insurance.privateHealthInsurance)
                        + DecimalNullConverter.Instance.GetDecimalValueOrZero(insurance.privateAccidentInsurance)
                        + DecimalNullConverter.Instance.GetDecimalValueOrZero(insurance.privateLifeAndPensionInsurance);
            }

            var deductions = message.content?.mainForm?.deduction;

            if (deductions != null)
            {
                var paymentAlimonyCantonal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductions.paymentAlimony?.cantonalTax);
                var paymentAlimonyChildCantonal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductions.paymentAlimonyChild?.cantonalTax);
                var paymentPensionDeductionCantonal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductions.paymentPensionDeduction?.cantonalTax);

                var paymentAlimonyFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductions.paymentAlimony?.federalTax);
                var paymentAlimonyChildFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductions.paymentAlimonyChild?.federalTax);
                var paymentPensionDeductionFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductions.paymentPensionDeduction?.federalTax);

                // For example, cantonal alimony 1000, child alimony 2000 and pension deduction 500
                // give AlimoniesPayed 3500. Federal totals of 3000 then give a federal correction
                // of 500.
                var paymentAlimonyTotalCanton = paymentAlimonyCantonal + paymentAlimonyChildCantonal + paymentPensionDeductionCantonal;
                var paymentAlimonyTotalFederal = paymentAlimonyFederal + paymentAlimonyChildFederal + paymentPensionDeductionFederal;

                domicile.IncomeDetails.Various.AlimoniesPayed = paymentAlimonyTotalCanton;
                AddCorrectionBasedOnTotals(domicile, paymentAlimonyTotalCanton, paymentAlimonyTotalFederal, Resources.HintNotDeductibleAlimonies);

                var handicapCosts = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductions.furtherDeductionHandicap?.cantonalTax);
                var handicapCostsFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductions.furtherDeductionHandicap?.federalTax);
                domicile.IncomeDetails.Various.HandicapExpenses = handicapCosts;
                AddCorrectionBasedOnTotals(domicile, handicapCosts, handicapCostsFederal, Resources.HintNotDeductibleHandicap);

                // Abs times -1 forces a non-positive value whatever sign the input has. For
                // example, 1200 and -1200 both become -1200.
                domicile.IncomeDetails.Various.CareOfInfantsCanton =
                    Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(deductions.furtherDeductionNonparentalSuperVision?.cantonalTax)) * -1;

                domicile.IncomeDetails.Various.CareOfInfantsFederal =
                    Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(deductions.furtherDeductionNonparentalSuperVision?.federalTax)) * -1;

                // This value is added to the existing PaymentLobLeading rather than assigned.
                // Unlike the items around it, it gets no federal correction.
                domicile.IncomeDetails.Various.PaymentLobLeading += Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(deductions.furtherDeductionProvision?.cantonalTax));

                var provision3aCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductions.provision3aPartner1Deduction?.cantonalTax);
                var provision3aFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductions.provision3aPartner1Deduction?.federalTax);
                domicile.IncomeDetails.Various.Payment3ALeading = provision3aCanton;
                // string.Format renders null arguments as empty text, so a missing leading person
                // still produces a hint with blank names.
                AddCorrectionBasedOnTotals(domicile, provision3aCanton, provision3aFederal, string.Format(CultureInfo.CurrentCulture, Resources.Hint3aAbzug, family.PersonLeading?.FirstName, family.PersonLeading?.LastName));

                var provision3aSecondCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductions.provision3aPartner2Deduction?.cantonalTax);
                var provision3aSecondFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductions.provision3aPartner2Deduction?.federalTax);
                domicile.IncomeDetails.Various.Payment3ASecond = provision3aSecondCanton;
                // Same as the partner-1 pair, but uses the second person's names. Those are blank
                // when no second person was mapped.
                AddCorrectionBasedOnTotals(domicile, provision3aSecondCanton, provision3aSecondFederal, string.Format(CultureInfo.CurrentCulture, Resources.Hint3aAbzug, family.PersonSecond?.FirstName, family.PersonSecond?.LastName));
            }

            // Each revenueCalculation item stores its cantonal value on Various and corrects any
            // federal difference. When revenueCalculation is absent, all three are skipped.
            var revenueCalc = message.content?.mainForm?.revenueCalculation;

            if (revenueCalc != null)
            {
                var donationsCantonRefund = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalc.deductionCharity?.cantonalTax);
                var donationsFederalRefund = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalc.deductionCharity?.federalTax);
                domicile.IncomeDetails.Various.DonationsCharity = donationsCantonRefund;
                AddCorrectionBasedOnTotals(domicile, donationsCantonRefund, donationsFederalRefund, Resources.HintSocialDeductionsTaxReductionCharities);

                var assistance = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalc.socialDeductionSupportedPerson?.cantonalTax);
                var assistanceFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalc.socialDeductionSupportedPerson?.federalTax);
                domicile.IncomeDetails.Various.AssistancePayed = assistance;
                AddCorrectionBasedOnTotals(domicile, assistance, assistanceFederal, Resources.HintSocialDeductionsAssistance);

                var healthCosts = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalc.deductionDiseaseAndAccident?.cantonalTax);
                var healthCostsFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalc.deductionDiseaseAndAccident?.federalTax);
                domicile.IncomeDetails.Various.HealthExpenses = healthCosts;
                AddCorrectionBasedOnTotals(domicile, healthCosts, healthCostsFederal, Resources.HintSocialDeductionsHealthCosts);
            }
        }

        /// <summary>
        /// The cantonal figure already sits in the target field, so the correction carries zero for
        /// canton and cantonal minus federal for federal. For example, canton 6883 and federal 6000
        /// add a federal correction of 883. Equal totals add nothing.
        /// </summary>
        private void AddCorrectionBasedOnTotals(IncomeDomicile incomeDomicile, decimal cantonalTotal, decimal federalTotal, string description)
        {
            var difference = cantonalTotal - federalTotal;
            if (difference != decimal.Zero)
            {
                AddCorrection(incomeDomicile, decimal.Zero, difference, description);
            }
        }

        /// <summary>
        /// Only appends. Repeated calls with the same description add separate corrections.
        /// </summary>
        private void AddCorrection(IncomeDomicile incomeDomicile, decimal cantonalAmount, decimal federalAmount, string incomeDetailDescription)
        {
            var incomeDetailCorrection = new IncomeDetailCorrection
            {
                Description = incomeDetailDescription,
                ValueIncomeCanton = cantonalAmount,
                ValueIncomeFederal = federalAmount
            };

            incomeDomicile.IncomeDetails.Corrections.Add(incomeDetailCorrection);
        }

        /// <summary>
        /// Maps employment income for both partners from the main form. Returns early, leaving all
        /// revenue fields untouched, when the revenue section is missing.
        /// </summary>
        private void MapIncomeDetailsRevenue(message message, IncomeDomicile domicile)
        {
            var revenueParts = message?.content?.mainForm?.revenue;
            if (revenueParts == null)
            {
                return;
            }

            domicile.IncomeDetails.Purchase.EmploymentNetLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueParts.employedMainRevenue?.partnerAmount1);
            domicile.IncomeDetails.Purchase.EmploymentNetSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueParts.employedMainRevenue?.partnerAmount2);
            domicile.IncomeDetails.Purchase.OtherIncomeLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueParts.employedSidelineRevenue?.partnerAmount1);
            domicile.IncomeDetails.Purchase.OtherIncomeSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueParts.employedSidelineRevenue?.partnerAmount2);
            // The flags are copied unchanged from each partner's paymentPension. They stay null
            // when partner 2 is absent.
            domicile.IncomeDetails.Purchase.HasLobLeading = message.content?.mainForm?.personDataPartner1?.paymentPension;
            domicile.IncomeDetails.Purchase.HasLobSecond = message.content?.mainForm?.personDataPartner2?.paymentPension;

            var restRevenueFreeTextAmount = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueParts.restRevenueFreeTextAmount);
            // Only a positive free-text amount becomes a correction, with the same value for
            // canton and federal and the free text as description. Zero or negative amounts are
            // ignored.
            if (restRevenueFreeTextAmount > decimal.Zero)
            {
                var description = revenueParts.restRevenueFreeText;
                AddCorrection(domicile, restRevenueFreeTextAmount, restRevenueFreeTextAmount, description);
            }
        }

        /// <summary>
        /// Maps job expenses using cantonal values only. A new IncomeDetailOccupationalExpenses
        /// replaces any existing one. Sideline and remaining costs each take the larger of their
        /// flat-rate and effective values, and the two results are added.
        /// </summary>
        private void MapIncomeDetailsJobExpenses(message message, IncomeDomicile domicile)
        {
            var jobExpensesFormType = message.content?.jobExpenses;
            var partner1 = jobExpensesFormType?.jobExpensePartner1;
            var partner2 = jobExpensesFormType?.jobExpensePartner2;
            var occupationalExpenses = new IncomeDetailOccupationalExpenses();

            // Travel combines car, bicycle or small motorbike, and public-transport costs. For
            // example, 2000, 0 and 800 give 2800.
            occupationalExpenses.TravelCostsLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(partner1?.amountMotorvehicle?.cantonalTax)
                + DecimalNullConverter.Instance.GetDecimalValueOrZero(partner1?.bicycleOrSmallMotorbike?.cantonalTax)
                + DecimalNullConverter.Instance.GetDecimalValueOrZero(partner1?.ticketCostPublicTransport?.cantonalTax);

            occupationalExpenses.TravelCostsSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(partner2?.amountMotorvehicle?.cantonalTax)
                + DecimalNullConverter.Instance.GetDecimalValueOrZero(partner2?.bicycleOrSmallMotorbike?.cantonalTax)
                + DecimalNullConverter.Instance.GetDecimalValueOrZero(partner2?.ticketCostPublicTransport?.cantonalTax);

            occupationalExpenses.LunchOutCostsLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(partner1?.cateringNonSubsidized?.cantonalTax)
                + DecimalNullConverter.Instance.GetDecimalValueOrZero(partner1?.cateringSubsidized?.cantonalTax)
                + DecimalNullConverter.Instance.GetDecimalValueOrZero(partner1?.cateringShiftWork?.cantonalTax);

            occupationalExpenses.LunchOutCostsSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(partner2?.cateringNonSubsidized?.cantonalTax)
                + DecimalNullConverter.Instance.GetDecimalValueOrZero(partner2?.cateringSubsidized?.cantonalTax)
                + DecimalNullConverter.Instance.GetDecimalValueOrZero(partner2?.cateringShiftWork?.cantonalTax);

            occupationalExpenses.WeeklyStayCostsLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(partner1?.weekdayStay?.cantonalTax);

            occupationalExpenses.WeeklyStayCostsSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(partner2?.weekdayStay?.cantonalTax);
            domicile.IncomeDetails.Purchase.OccupationalExpenses = occupationalExpenses;

            var flatRateCostLeadingA = DecimalNullConverter.Instance.GetDecimalValueOrZero(partner1?.sidelineFlatrate?.cantonalTax);
            var flatRateCostLeadingB = DecimalNullConverter.Instance.GetDecimalValueOrZero(partner1?.sidelineEffective?.cantonalTax);
            var flatRateCostSecondA = DecimalNullConverter.Instance.GetDecimalValueOrZero(partner2?.sidelineFlatrate?.cantonalTax);
            var flatRateCostSecondB = DecimalNullConverter.Instance.GetDecimalValueOrZero(partner2?.sidelineEffective?.cantonalTax);

            // The larger of flat rate and effective is taken, never their sum. For example, flat
            // rate 800 and effective 1200 give 1200.
            domicile.IncomeDetails.Purchase.OccupationalExpensesLeading = Math.Max(flatRateCostLeadingA, flatRateCostLeadingB);
            domicile.IncomeDetails.Purchase.OccupationalExpensesSecond = Math.Max(flatRateCostSecondA, flatRateCostSecondB);

            var remaining = DecimalNullConverter.Instance.GetDecimalValueOrZero(partner1?.remainingJobCostFlatrate?.cantonalTax);
            var realLeft = DecimalNullConverter.Instance.GetDecimalValueOrZero(partner2?.remainingJobCostFlatrate?.cantonalTax);

            // The value was assigned just above, so GetValueOrDefault never falls back here. For
            // example, 1200 from the sideline plus the larger of remaining flat rate 2000 and
            // effective 1500 gives 3200.
            domicile.IncomeDetails.Purchase.OccupationalExpensesLeading = domicile.IncomeDetails.Purchase.OccupationalExpensesLeading.GetValueOrDefault() + Math.Max(remaining, DecimalNullConverter.Instance.GetDecimalValueOrZero(partner1?.remainingJobCostEffective?.cantonalTax));
            domicile.IncomeDetails.Purchase.OccupationalExpensesSecond = domicile.IncomeDetails.Purchase.OccupationalExpensesSecond.GetValueOrDefault() + Math.Max(realLeft, DecimalNullConverter.Instance.GetDecimalValueOrZero(partner2?.remainingJobCostEffective?.cantonalTax));
        }

        /// <summary>
        /// Maps pension income: first-pillar amounts, four second-pillar entries routed by
        /// percentage, unemployment insurance, and child allowances. Most of these are added onto
        /// existing values rather than assigned.
        /// </summary>
        private void MapIncomePension(message message, IncomeDomicile domicile)
        {
            var revenue = message.content?.mainForm?.revenue;

            var pensionsLeading = domicile.IncomeDetails.Pensions;
            pensionsLeading.OasiPensionLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue?.insuranceAHVIV100Amount?.partnerAmount1);
            // pensionsLeading and pensionsSecond refer to the same Pensions object. The two
            // variables differ only in name.
            var pensionsSecond = domicile.IncomeDetails.Pensions;
            pensionsSecond.OasiPensionSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue?.insuranceAHVIV100Amount?.partnerAmount2);

            var pensionPartner1Pillar2Proportional = revenue?.pension1Partner1;
            var pensionPartner1Pillar2NonProportional = revenue?.pension2FPartner1;
            var pensionPartner2Pillar2Proportional = revenue?.pension1Partner2;
            var pensionPartner2Pillar2NonProportional = revenue?.pension2FPartner2;

            // The first flag marks partner-1 entries as leading. Null entries return without
            // effect.
            MapIncomePensionPivot(pensionPartner1Pillar2Proportional, domicile.IncomeDetails.Pensions, true);
            MapIncomePensionPivot(pensionPartner1Pillar2NonProportional, domicile.IncomeDetails.Pensions, true);
            MapIncomePensionPivot(pensionPartner2Pillar2Proportional, domicile.IncomeDetails.Pensions, false);
            MapIncomePensionPivot(pensionPartner2Pillar2NonProportional, domicile.IncomeDetails.Pensions, false);

            var unemploymentDeduction = revenue?.unemploymentInsurance;
            // Added onto the existing values, so anything already in these fields is kept.
            domicile.IncomeDetails.Pensions.LossOfAcquisitionCompensationLeading += DecimalNullConverter.Instance.GetDecimalValueOrZero(unemploymentDeduction?.partnerAmount1);
            domicile.IncomeDetails.Pensions.LossOfAcquisitionCompensationSecond += DecimalNullConverter.Instance.GetDecimalValueOrZero(unemploymentDeduction?.partnerAmount2);

            var childAllowances = revenue?.childAllowances;
            // Child allowances of both partners are summed into one shared field. For example,
            // 2400 and 1200 give 3600.
            domicile.IncomeDetails.Pensions.DirectlyPaidOutChildrenAndFamilyAllowance += DecimalNullConverter.Instance.GetDecimalValueOrZero(childAllowances?.partnerAmount1);
            domicile.IncomeDetails.Pensions.DirectlyPaidOutChildrenAndFamilyAllowance += DecimalNullConverter.Instance.GetDecimalValueOrZero(childAllowances?.partnerAmount2);

            // Adds the current UnemploymentDailyAllowance values into OtherPension for each
            // partner. This method does not set either allowance field itself.
            domicile.IncomeDetails.Pensions.OtherPensionLeading += domicile.IncomeDetails.Pensions.UnemploymentDailyAllowanceLeading;
            domicile.IncomeDetails.Pensions.OtherPensionSecond += domicile.IncomeDetails.Pensions.UnemploymentDailyAllowanceSecond;
        }

        /// <summary>
        /// Routes one pension entry into a Pensions field by its percentage text. "40" and "80"
        /// take amount100, into LifeAnnuities and LobPension80 respectively. "60", "100" and any
        /// other text take amountFinal into OtherPension. For example, "80" with amount100 12000
        /// adds 12000 to LobPension80 for the chosen partner.
        /// </summary>
        private void MapIncomePensionPivot(pensionType pensionType, IncomeDetailPension pensions, bool isLeading)
        {
            if (pensionType == null)
            {
                return;
            }

            // The match is on exact text, so "80.0" or " 80" falls to the default branch. A null
            // percentage does too.
            switch (pensionType.percentage)
            {
                case "40":
                    {
                        var partialAmount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pensionType.amount100);
                        if (isLeading)
                        {
                            pensions.LifeAnnuitiesLeading += partialAmount;
                        }
                        else
                        {
                            pensions.LifeAnnuitiesSecond += partialAmount;
                        }

                        break;
                    }

                case "60":
                    {
                        var partialAmount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pensionType.amountFinal);
                        if (isLeading)
                        {
                            pensions.OtherPensionLeading += partialAmount;
                        }
                        else
                        {
                            pensions.OtherPensionSecond += partialAmount;
                        }

                        break;
                    }

                case "80":
                    {
                        var partialAmount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pensionType.amount100);
                        if (isLeading)
                        {
                            pensions.LobPension80Leading += partialAmount;
                        }
                        else
                        {
                            pensions.LobPension80Second += partialAmount;
                        }

                        break;
                    }

                case "100":
                    {
                        var partialAmount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pensionType.amountFinal);
                        if (isLeading)
                        {
                            pensions.OtherPensionLeading += partialAmount;
                        }
                        else
                        {
                            pensions.OtherPensionSecond += partialAmount;
                        }

                        break;
                    }

                default:
                    {
                        var partialAmount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pensionType.amountFinal);
                        if (isLeading)
                        {
                            pensions.OtherPensionLeading += partialAmount;
                        }
                        else
                        {
                            pensions.OtherPensionSecond += partialAmount;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Both alimony kinds are added onto AlimoniesReceived. For example, 6000 and 3600 add
        /// 9600. Training costs are assigned, replacing earlier values.
        /// </summary>
        private void MapIncomeFamily(message message, IncomeDomicile domicile)
        {
            var restRevenueAlimony = message.content?.mainForm?.revenue?.restRevenueAlimony;
            domicile.IncomeDetails.Various.AlimoniesReceived = domicile.IncomeDetails.Various.AlimoniesReceived + DecimalNullConverter.Instance.GetDecimalValueOrZero(restRevenueAlimony);

            var restRevenueAlimonyChild = message.content?.mainForm?.revenue?.restRevenueAlimonyChild;
            domicile.IncomeDetails.Various.AlimoniesReceived = domicile.IncomeDetails.Various.AlimoniesReceived + DecimalNullConverter.Instance.GetDecimalValueOrZero(restRevenueAlimonyChild);

            domicile.IncomeDetails.Various.TrainingCostsLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.jobOrientedFurtherEducationCost?.furtherEducationOwnCost?.partnerAmount1);
            domicile.IncomeDetails.Various.TrainingCostsSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.jobOrientedFurtherEducationCost?.furtherEducationOwnCost?.partnerAmount2);
        }

        /// <summary>
        /// Adds self-employment business entries to the main domicile. The leading person can get a
        /// main business and a sideline. The second person gets the same two only when CommonHelper
        /// reports the partnership as having an active second person. The main-form chain is
        /// dereferenced without null checks, so content and mainForm must be present.
        /// </summary>
        private void MapLeading(message message, IncomeDomicile leadingDomicile, Family family)
        {
            var businessDescription = string.Format(CultureInfo.CurrentCulture, Resources.HintBusinessValue, family.PersonLeading?.FirstName, family.PersonLeading?.LastName);
            var sidelineDescription = string.Format(CultureInfo.CurrentCulture, Resources.HintBusinessSideline, family.PersonLeading?.FirstName, family.PersonLeading?.LastName);
            // Both values stay nullable, so the HasValue checks below decide whether any business
            // entry is created.
            var business = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.asset?.selfEmployedbusinessCapital?.fiscalValue);
            var businessRevenue = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.revenue?.selfemployedMainRevenue?.partnerAmount1);

            if (business.HasValue || businessRevenue.HasValue)
            {
                var assets = business.GetValueOrDefault();
                var outsideCapital = decimal.Zero;

                // Negative business capital is moved to outside capital. For example, -50000 gives
                // Assets 0 and OutsideCapital 50000.
                if (assets < decimal.Zero)
                {
                    outsideCapital = assets * decimal.MinusOne;
                    assets = decimal.Zero;
                }

                var businessDetail = GetIncomeDetailBusiness(assets, businessRevenue.GetValueOrDefault(), outsideCapital, true, true, BusinessType.SoleProprietorship, businessDescription);
                leadingDomicile.IncomeDetails.Business.Add(businessDetail);
            }

            var businessRevenue2 = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.revenue?.selfemployedSidelineRevenue?.partnerAmount1);
            if (businessRevenue2.HasValue)
            {
                // The sideline entry carries profit only, with no assets or outside capital, and
                // IsMain false.
                var businessDetailRevenue = GetIncomeDetailBusiness(decimal.Zero, businessRevenue2.Value, decimal.Zero, false, true, BusinessType.SoleProprietorship, sidelineDescription);
                leadingDomicile.IncomeDetails.Business.Add(businessDetailRevenue);
            }

            // The partnership enum is converted to the DataImport enum type that CommonHelper
            // expects before the check.
            if (CommonHelper.IsSecondPersonActive(DataImportEnumConverter.PartnershipTypeConverter.Instance.Convert(family.Partnership)))
            {
                var businessDescriptionSecond = string.Format(CultureInfo.CurrentCulture, Resources.HintBusinessValue, family.PersonSecond?.FirstName, family.PersonSecond?.LastName);
                var sidelineDescriptionSecond = string.Format(CultureInfo.CurrentCulture, Resources.HintBusinessSideline, family.PersonSecond?.FirstName, family.PersonSecond?.LastName);
                var incomeDetailBusiness = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.revenue?.selfemployedMainRevenue?.partnerAmount2);

                if (incomeDetailBusiness.HasValue)
                {
                    // The second person's main business gets profit only. Business capital is read
                    // for the leading person alone.
                    var businessDetail = GetIncomeDetailBusiness(decimal.Zero, incomeDetailBusiness.Value, decimal.Zero, true, false, BusinessType.SoleProprietorship, businessDescriptionSecond);
                    leadingDomicile.IncomeDetails.Business.Add(businessDetail);
                }

                var incomeDetailBusinessSecond = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.revenue?.selfemployedSidelineRevenue?.partnerAmount2);

                if (incomeDetailBusinessSecond.HasValue)
                {
                    var businessDetailSecond = GetIncomeDetailBusiness(decimal.Zero, incomeDetailBusinessSecond.Value, decimal.Zero, false, false, BusinessType.SoleProprietorship, sidelineDescriptionSecond);
                    leadingDomicile.IncomeDetails.Business.Add(businessDetailSecond);
                }
            }
        }

        /// <summary>
        /// Plain factory for the business entries. Every caller in this mapper passes
        /// BusinessType.SoleProprietorship.
        /// </summary>
        private static IncomeDetailBusiness GetIncomeDetailBusiness(decimal assets, decimal profit, decimal outsideCapital, bool isMain, bool isLeading, BusinessType businessType, string description)
        {
            return new IncomeDetailBusiness
            {
                Assets = assets,
                Profit = profit,
                OutsideCapital = outsideCapital,
                IsMain = isMain,
                IsLeading = isLeading,
                BusinessType = businessType,
                Description = description
            };
        }

        /// <summary>
        /// Maps movable property, the securities list and the financial-management deduction, in
        /// that order. The cost step attaches to whatever suitable asset was added first, so
        /// reordering the calls above it changes which asset receives the cost.
        /// </summary>
        private void MapAssets(message message, IncomeDomicile incomeDomicile)
        {
            var propertyExt = message.content?.mainForm?.asset;
            var revenue = message.content?.mainForm?.revenue;

            if (propertyExt != null)
            {
                // Cash value is recorded as a Securities asset with a fixed hint description.
                MapAssetsGeneric(propertyExt.movablePropertyCashValue, incomeDomicile, AssetType.Securities, null, Resources.HintAssetNofAssets);

                MapMovablePropertyLifeInsurance(propertyExt.movablePropertyLifeInsurances, incomeDomicile);

                MapAssetsGeneric(propertyExt.movablePropertyVehicle, incomeDomicile, AssetType.Vehicles, null, propertyExt.moveablePropertyVehicleDescription);
                // Free-text movable property is also recorded as Securities, described by its free
                // text.
                MapAssetsGeneric(propertyExt.movablePropertyFreeTextAmount, incomeDomicile, AssetType.Securities, null, propertyExt.movablePropertyFreeText);

                // Passing the inheritance revenue as income means an asset is created even when
                // the heritage fiscal value does not parse.
                var heritage = DecimalNullConverter.Instance.GetDecimalValue(revenue?.restRevenueInheritanceEtc);
                MapAssetsGeneric(propertyExt.movablePropertyHeritageEtc, incomeDomicile, AssetType.UndistributedInheritance, heritage, null);
            }

            // The securities list is mapped even when the asset section is absent.
            MapSecurityProperties(message.content?.listOfSecurities?.securityEntry, incomeDomicile);

            // Any asset type except Participation qualifies, as long as it is not a business
            // asset. The target can be a cash, vehicle or life-insurance entry if that was added
            // first.
            var securities = incomeDomicile.IncomeDetails.Assets.FirstOrDefault(x => x.AssetType != AssetType.Participation && !x.IsBusinessAsset);
            var financialManagement = message.content?.mainForm?.deduction?.furtherDeductionFinancialManagement;
            if (financialManagement != null)
            {
                var furtherDeductionFinancialManagementCantonal = DecimalNullConverter.Instance.GetDecimalValueOrZero(financialManagement.cantonalTax);
                var furtherDeductionFinancialManagementFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(financialManagement.federalTax);
                if (securities != null)
                {
                    // Only the cantonal amount goes into Costs. The federal difference is handled
                    // by the correction below.
                    securities.Costs = securities.Costs + furtherDeductionFinancialManagementCantonal;
                }
                else
                {
                    // With no suitable asset, a Securities entry is created holding only the cost,
                    // with no value or income.
                    var inventory = GetIncomeDetailAsset(AssetType.Securities, Resources.HintInventoryManagementAmountCount, null, null, furtherDeductionFinancialManagementCantonal, null, false);
                    incomeDomicile.IncomeDetails.Assets.Add(inventory);
                }

                // Added in both branches. Nothing is added when the cantonal and federal amounts
                // are equal.
                AddCorrectionBasedOnTotals(incomeDomicile, furtherDeductionFinancialManagementCantonal, furtherDeductionFinancialManagementFederal, Resources.HintAddrCorrisDeductionNotAllowedVermsinfo);
            }
        }

        /// <summary>
        /// Maps each security entry to an asset type by its code. Entries without a code become
        /// Misc. Item00 becomes a business Account, Item01 to Item03 become Securities, and Item04
        /// becomes Participation. Any other code is skipped, because the switch has no default.
        /// </summary>
        private void MapSecurityProperties(securityEntryType[] rList, IncomeDomicile incomeDomicile)
        {
            if (rList == null || rList.Length == 0)
            {
                return;
            }

            for (int rosterindex = 0; rosterindex < rList.Length; rosterindex++)
            {
                securityEntryType rosterentry = rList[rosterindex];
                if (!rosterentry.codeSpecified)
                {
                    MapSecurityEntry(incomeDomicile, AssetType.Misc, rosterentry);
                    continue;
                }

                switch (rosterentry.code)
                {
                    case securityEntryTypeCode.Item00:
                        MapSecurityEntry(incomeDomicile, AssetType.Account, rosterentry, true);
                        break;

                    case securityEntryTypeCode.Item01:
                        MapSecurityEntry(incomeDomicile, AssetType.Securities, rosterentry);
                        break;

                    case securityEntryTypeCode.Item02:
                        MapSecurityEntry(incomeDomicile, AssetType.Securities, rosterentry);
                        break;

                    case securityEntryTypeCode.Item03:
                        MapSecurityEntry(incomeDomicile, AssetType.Securities, rosterentry);
                        break;

                    case securityEntryTypeCode.Item04:
                        MapSecurityEntry(incomeDomicile, AssetType.Participation, rosterentry);
                        break;
                }
            }
        }

        /// <summary>
        /// Uses cantonal values only and adds nothing when both worth and earnings are zero.
        /// Participation assets get ParticipationPart 1, all others 0. For example, grossRevenueA
        /// 300 and grossRevenueB 200 give earnings 500.
        /// </summary>
        private void MapSecurityEntry(IncomeDomicile incomeDomicile, AssetType assetType, securityEntryType rosterentry, bool isBusinessAsset = false)
        {
            var participationPart = assetType == AssetType.Participation ? decimal.One : decimal.Zero;
            var worth = DecimalNullConverter.Instance.GetDecimalValueOrZero(rosterentry.taxValueEndOfYear?.cantonalTax);
            var earnings = DecimalNullConverter.Instance.GetDecimalValueOrZero(rosterentry.grossRevenueA?.cantonalTax) +
                          DecimalNullConverter.Instance.GetDecimalValueOrZero(rosterentry.grossRevenueB?.cantonalTax);

            if (worth == decimal.Zero && earnings == decimal.Zero)
            {
                return;
            }

            var assetdetails = GetIncomeDetailAsset(assetType, rosterentry.detailedDescription, worth, earnings, null, participationPart, isBusinessAsset);
            incomeDomicile.IncomeDetails.Assets.Add(assetdetails);
        }

        private void MapAssetsGeneric(privateBusinessType propertyExt, IncomeDomicile incomeDomicile, AssetType assetType, decimal? income = null, string description = null)
        {
            // int.TryParse rejects fractional or otherwise non-integer text and then yields 0. An
            // unparsed business portion therefore subtracts nothing from the fiscal value.
            bool incomeTaxable = int.TryParse(propertyExt?.fiscalValue, out var incomeAssessed);
            var businessPortionParsed = int.TryParse(propertyExt?.businessPortion, out var businessPortion);

            if (incomeTaxable)
            {
                // A parsed fiscal value creates a private asset, less any business portion, with
                // the given income. Without one, income alone can still create it.
                var detailAsset = GetIncomeDetailAsset(assetType, description, Convert.ToDecimal(incomeAssessed - businessPortion), income, null, null, false);
                incomeDomicile.IncomeDetails.Assets.Add(detailAsset);
            }
            else if (income.HasValue)
            {
                var detailAsset = GetIncomeDetailAsset(assetType, description, null, income, null, null, false);
                incomeDomicile.IncomeDetails.Assets.Add(detailAsset);
            }

            // A parsed business portion adds a second, business asset worth the portion. For
            // example, 30000 with a portion of 10000 gives 20000 private and 10000 business.
            if (businessPortionParsed)
            {
                var incomeDetailAsset = GetIncomeDetailAsset(assetType, description, Convert.ToDecimal(businessPortion), null, null, null, true);
                incomeDomicile.IncomeDetails.Assets.Add(incomeDetailAsset);
            }
        }

        /// <summary>
        /// Null value, income, costs or participation part become zero on the asset.
        /// </summary>
        private IncomeDetailAsset GetIncomeDetailAsset(AssetType assetType, string description, decimal? value, decimal? income, decimal? costs, decimal? participationPart, bool isBusinessAsset)
        {
            return new IncomeDetailAsset
            {
                AssetType = assetType,
                Description = description,
                Value = value.GetValueOrDefault(),
                Income = income.GetValueOrDefault(),
                Costs = costs.GetValueOrDefault(),
                ParticipationPart = participationPart.GetValueOrDefault(),
                IsBusinessAsset = isBusinessAsset
            };
        }

        /// <summary>
        /// Adds one LifeInsurance asset per policy whose year range covers the domicile's start
        /// year. Only policies whose fiscal value parses as an int are added.
        /// </summary>
        private void MapMovablePropertyLifeInsurance(moveablePropertyLifeInsuranceType[] insurances, IncomeDomicile incomeDomicile)
        {
            if (insurances == null || insurances.Length == 0)
            {
                return;
            }

            for (int i = 0; i < insurances.Length; i++)
            {
                var insurance = insurances[i];
                var expirationParsed = int.TryParse(insurance.lifeInsuranceExpirationYear, out var max);
                var fixtureParsed = int.TryParse(insurance.lifeInsuranceFixtureYear, out var min);
                var year = incomeDomicile.StartDate.Year;

                bool inRange;
                // With both years parsed, the check is inclusive at both ends. For example,
                // fixture 2010 and expiration 2030 include 2018.
                if (fixtureParsed && expirationParsed)
                {
                    inRange = IsInRange(year, min, max);
                }
                else if (expirationParsed)
                {
                    inRange = year <= max;
                }
                else
                {
                    // Here the fixture year may also be unparsed. In that case min is 0, so every
                    // year passes.
                    inRange = year >= min;
                }

                if (inRange && int.TryParse(insurance.lifeInsuranceFiscalValue, out _))
                {
                    var iData = new IncomeDetailAsset
                    {
                        AssetType = AssetType.LifeInsurance,
                        Value = DecimalNullConverter.Instance.GetDecimalValueOrZero(insurance.lifeInsuranceFiscalValue),
                        Description = insurance.lifeInsuranceCompany
                    };
                    incomeDomicile.IncomeDetails.Assets.Add(iData);
                }
            }
        }

        /// <summary>
        /// Places real estate into domiciles in three parts. The main-form house or flat goes
        /// abroad, to a matching or new cantonal domicile, or to the main domicile.
        /// Canton-extension properties each go to a matching or new domicile. Only when the
        /// extension has no property list, a single other-property entry is added under a
        /// CantonType.AG domicile.
        /// </summary>
        private void MapRealEstates(message message, contentExtensionListOfProperties contentExtension, revenueExtension revenueExt, deductionExtension deductionExtension, IncomeVariant vari)
        {
            // Single throws unless exactly one domicile is main. MapIncomeVariant creates exactly
            // one, and every domicile this method adds is of type RealEstate.
            var mainDomicile = vari.TaxPayerLeading.Domiciles.Single(dom => dom.IsMainTaxDomicile);
            var propertyExt = message?.content?.mainForm?.asset;
            var revenue = message?.content?.mainForm?.revenue;

            if (propertyExt?.propertyHouseOrFlat != null && revenue != null)
            {
                var notionalRentalValue = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.propertyNotionalRentalValue);
                var rent = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.propertyRevenueRent);
                var effectiveExpenses = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.propertyDeductionEffective);
                var flatRateExpenses = DecimalNullConverter.Instance.GetDecimalValue(revenue.propertyDeductionFlatrate);

                // A parsable flat-rate value switches both levels to lump sum with zero expenses.
                // Otherwise the effective expenses are used for both. For example, with no flat
                // rate and effective 4000, canton and federal are both 4000.
                var expensesLumpsum = flatRateExpenses.HasValue;
                var expensesCanton = expensesLumpsum ? decimal.Zero : effectiveExpenses;
                var expensesFederal = expensesLumpsum ? decimal.Zero : effectiveExpenses;

                var realestatevalue = DecimalNullConverter.Instance.GetDecimalValueOrZero(propertyExt.propertyHouseOrFlat?.fiscalValue);
                var detailLocation = GetIncomeDetailRealEstate(notionalRentalValue, notionalRentalValue,
                                                                rent, expensesLumpsum, expensesLumpsum,
                                                                expensesCanton, expensesFederal, realestatevalue,
                                                                false, RealEstateType.FamilyHome, Resources.HintFederalIncome);

                // Both the extension's canton or country and the town must be present. Otherwise
                // the house or flat stays on the main domicile.
                if (revenueExt?.propertyCantonOrCountry != null && propertyExt.propertyHouseOrFlatTown != null)
                {
                    if (string.Equals(revenueExt.propertyCantonOrCountry, Abroad, StringComparison.InvariantCultureIgnoreCase))
                    {
                        var foreignDomicile = GetIncomeDomicileInForeignCountry(mainDomicile.StartDate, mainDomicile.EndDate, IncomeDomicileType.RealEstate);
                        foreignDomicile.IncomeDetails.RealEstates.Add(detailLocation);
                        vari.TaxPayerLeading.Domiciles.Add(foreignDomicile);
                    }
                    else
                    {
                        CantonType? canton = null;
                        IncomeDomicile incomeDomicile = null;
                        if (DataImportEnumConverter.CantonTypeConverter.Instance.TryConvertValue(revenueExt.propertyCantonOrCountry, out canton))
                        {
                            // A domicile with the same canton and municipality, the main one
                            // included, is reused. SingleOrDefault throws if two such domiciles
                            // exist.
                            incomeDomicile = vari.TaxPayerLeading.Domiciles.SingleOrDefault(dom => dom.DomicileData.Canton == canton && dom.DomicileData.Municipality == propertyExt.propertyHouseOrFlatTown);
                        }

                        if (incomeDomicile == null)
                        {
                            // If the canton text did not convert, the new domicile has a null
                            // canton but keeps the town. It is not marked as foreign.
                            incomeDomicile = GetIncomeDomicile(mainDomicile.StartDate, mainDomicile.EndDate, IncomeDomicileType.RealEstate, canton, propertyExt.propertyHouseOrFlatTown);
                            vari.TaxPayerLeading.Domiciles.Add(incomeDomicile);
                        }

                        incomeDomicile.IncomeDetails.RealEstates.Add(detailLocation);
                    }
                }
                else
                {
                    // no further information given
                    mainDomicile.IncomeDetails.RealEstates.Add(detailLocation);
                }
            }

            if (contentExtension?.property != null)
            {
                var properties = contentExtension.property;
                for (int i = 0; i < properties.Length; i++)
                {
                    var p = properties[i];
                    // countryIfAbroad only matters when no existing domicile matches. It then
                    // decides between a foreign and a cantonal domicile.
                    var countryAbroad = p?.countryIfAbroad != null;
                    var cantonOrCountry = p?.cantonOrCountry;
                    var town = p?.town;
                    CantonType? canton = null;

                    // A null entry or a blank canton or country skips the property. This also
                    // keeps the member accesses on p below from reaching a null entry.
                    if (string.IsNullOrWhiteSpace(cantonOrCountry))
                    {
                        continue;
                    }

                    IncomeDomicile incomeDomicile = null;
                    if (DataImportEnumConverter.CantonTypeConverter.Instance.TryConvertValue(cantonOrCountry, out canton))
                    {
                        incomeDomicile = vari.TaxPayerLeading.Domiciles.SingleOrDefault(dom => dom.DomicileData.Canton == canton && dom.DomicileData.Municipality == town);
                    }

                    if (incomeDomicile == null)
                    {
                        incomeDomicile = countryAbroad
                            ? GetIncomeDomicileInForeignCountry(mainDomicile.StartDate, mainDomicile.EndDate, IncomeDomicileType.RealEstate)
                            : GetIncomeDomicile(mainDomicile.StartDate, mainDomicile.EndDate, IncomeDomicileType.RealEstate, canton, town);
                        vari.TaxPayerLeading.Domiciles.Add(incomeDomicile);
                    }

                    var rentCalc = DecimalNullConverter.Instance.GetDecimalValueOrZero(p.rentEarningsTotal);
                    var expensesLumpsum = !string.IsNullOrWhiteSpace(p.maintenanceCostsFlatRate);
                    var commercialValue = DecimalNullConverter.Instance.GetDecimalValue(p.commercialValue);
                    // A present commercial value wins, even if it is zero. Only its absence falls
                    // back to the capitalized value.
                    var realestatevalue = commercialValue.HasValue ? commercialValue.GetValueOrDefault() : DecimalNullConverter.Instance.GetDecimalValueOrZero(p.capitalizedValue);
                    // A non-blank flat rate is preferred over real costs and also sets the
                    // lump-sum flags. For example, flat rate 3000 and real costs 5000 give 3000
                    // with lump sum true. The same cost applies to canton and federal.
                    var costCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(!string.IsNullOrWhiteSpace(p.maintenanceCostsFlatRate) ? p.maintenanceCostsFlatRate : p.maintenanceCostsReal);
                    var detailLocation = GetIncomeDetailRealEstate(decimal.Zero, decimal.Zero, rentCalc, expensesLumpsum, expensesLumpsum,
                        costCanton, costCanton, realestatevalue, false, RealEstateType.FamilyHome, p.town);
                    incomeDomicile.IncomeDetails.RealEstates.Add(detailLocation);
                }

                // Returns even for an empty property array, so the other-property part below runs
                // only when the extension has no property list at all.
                return;
            }

            // The domicile is built up front but is added to the variant only if other-property
            // revenue or market value exists.
            var revenueIncomeDomicile = GetIncomeDomicile(mainDomicile.StartDate, mainDomicile.EndDate,
                                                             IncomeDomicileType.RealEstate, CantonType.AG, string.Empty);
            var propertyRevenueOtherProperty = DecimalNullConverter.Instance.GetDecimalValue(revenue?.propertyRevenueOtherProperty);
            var propertyMarketValue = DecimalNullConverter.Instance.GetDecimalValue(propertyExt?.propertyMarketValue?.fiscalValue);

            if (propertyRevenueOtherProperty.HasValue || propertyMarketValue.HasValue)
            {
                // The other-property revenue fills both notional rental values, and the market
                // value becomes the taxable property value.
                var forestOrOtherRealEstate = GetIncomeDetailRealEstate(propertyRevenueOtherProperty.GetValueOrDefault(), propertyRevenueOtherProperty.GetValueOrDefault(),
                    decimal.Zero, false, false, decimal.Zero, decimal.Zero,
                    propertyMarketValue.GetValueOrDefault(), false, RealEstateType.FamilyHome, Resources.HintOtherRealEstates);

                revenueIncomeDomicile.IncomeDetails.RealEstates.Add(forestOrOtherRealEstate);
                vari.TaxPayerLeading.Domiciles.Add(revenueIncomeDomicile);
            }
        }

        /// <summary>
        /// Plain factory for real-estate entries. The owner-occupied share is derived from the
        /// rental income by RealEstateHelper.
        /// </summary>
        private IncomeDetailRealEstate GetIncomeDetailRealEstate(decimal notionalRentalValueCanton, decimal notionalRentalValueFederal, decimal rentalIncome, bool expensesCantonLumpsum, bool expensesFederalLumpsum, decimal expensesCanton, decimal expensesFederal, decimal taxablePropertyValue, bool isBusiness, RealEstateType realEstateType, string description)
        {
            return new IncomeDetailRealEstate
            {
                NotionalRentalValueCanton = notionalRentalValueCanton,
                NotionalRentalValueFederal = notionalRentalValueFederal,
                RentalIncome = rentalIncome,
                ExpensesCanton = expensesCanton,
                ExpensesFederal = expensesFederal,
                ExpensesCantonLumpsum = expensesCantonLumpsum,
                ExpensesFederalLumpsum = expensesFederalLumpsum,
                TaxablePropertyValue = taxablePropertyValue,
                IsBusiness = isBusiness,
                RealEstateType = realEstateType,
                Description = description,
                ShareOfPropertyOccupiedByOwner = RealEstateHelper.GetShareOfPropertyOccupiedByOwner(rentalIncome)
            };
        }

        /// <summary>
        /// Maps private liabilities to PrivateCredit debts and business liabilities to
        /// sole-proprietorship business entries with outside capital and interest. Both amounts
        /// must parse as int, so fractional text skips the entry.
        /// </summary>
        private void MapDebts(listOfLiabilitiesType liabilities, IncomeDomicile incomeDomicile)
        {
            liabilitiesListingType[] privateLiabilities = liabilities?.privateLiabilities;
            if (privateLiabilities != null && privateLiabilities.Any())
            {
                for (int index = 0; index < privateLiabilities.Length; index++)
                {
                    liabilitiesListingType entry = privateLiabilities[index];
                    // A liability or interest that is not an int skips that entry. Later
                    // private entries and the business liabilities are still mapped.
                    if (!int.TryParse(entry.liability, out var openAmount))
                    {
                        continue;
                    }

                    if (!int.TryParse(entry.liabilityInterest, out var interest))
                    {
                        continue;
                    }

                    var debtPrivate = new IncomeDetailDebt
                    {
                        Description = entry.identification,
                        DebtType = DebtType.PrivateCredit,
                        Amount = Convert.ToDecimal(openAmount),
                        Interests = Convert.ToDecimal(interest)
                    };

                    incomeDomicile.IncomeDetails.Debts.Add(debtPrivate);
                }
            }

            liabilitiesListingType[] businessLiabilities = liabilities?.businessLiabilities;
            if (businessLiabilities != null && businessLiabilities.Any())
            {
                for (int index = 0; index < businessLiabilities.Length; index++)
                {
                    liabilitiesListingType entry = businessLiabilities[index];
                    // The same int-parse rule as for private liabilities applies to each business
                    // entry.
                    if (!int.TryParse(entry.liability, out var openAmount))
                    {
                        continue;
                    }

                    if (!int.TryParse(entry.liabilityInterest, out var interest))
                    {
                        continue;
                    }

                    var debtBusiness = new IncomeDetailBusiness
                    {
                        Description = entry.identification,
                        OutsideCapital = Convert.ToDecimal(openAmount),
                        InterestsOnDebts = Convert.ToDecimal(interest),
                        BusinessType = BusinessType.SoleProprietorship
                    };
                    incomeDomicile.IncomeDetails.Business.Add(debtBusiness);
                }
            }
        }

        /// <summary>
        /// Partnership comes from partner 1's marital status. A second person is mapped only when
        /// partner-2 data exists. A null or empty child list returns the family without children.
        /// </summary>
        private Family MapFamily(mainFormType mainForm)
        {
            var family = new Family
            {
                Partnership = _2022.PartnershipTypeConverter.Instance.ToPartnershipType(mainForm.personDataPartner1.maritalStatusTax.maritalStatus),
                PersonLeading = MapPersonLeading(mainForm.personDataPartner1)
            };

            if (mainForm.personDataPartner2 != null)
            {
                family.PersonSecond = MapPersonSecond(mainForm.personDataPartner2, mainForm.personDataPartner1);
            }

            var childData = mainForm.childData;
            if (childData == null || !childData.Any())
            {
                return family;
            }

            var children = MapChildren(childData);
            family.Children.AddRange(children);

            return family;
        }

        /// <summary>
        /// Maps each child's name and partially known birth date. Children with a known birth year
        /// also get EducationUntilAge, which is the year of correctTo minus the birth year plus
        /// one. For example, born 2005 with correctTo 2023-06-30 gives 19.
        /// </summary>
        private List<Child> MapChildren(childDataType[] childData)
        {
            var returnValue = new List<Child>();
            for (int i = 0; i < childData.Length; i++)
            {
                var child = childData[i];
                // Children marked homeOrExternal get OutsideHousehold below, all others
                // InHousehold.
                var childDbEntry = new Child
                {
                    Firstname = child.personIdentification.firstName,
                    Lastname = child.personIdentification.officialName,
                    DateOfBirth = DatePartiallyKnownConverter.Instance.Convert(child.personIdentification?.dateOfBirth?.Item, child.personIdentification?.dateOfBirth?.ItemElementName)
                };
                childDbEntry.ChildrenHabitationType = child.homeOrExternal ? ChildrenHabitationType.External : ChildrenHabitationType.Home;

                if (childDbEntry.DateOfBirth.HasValue)
                {
                    var born = childDbEntry.DateOfBirth.Value.Year;
                    var corrTo = child.correctTo;
                    // An unset correctTo equals DateTime.MinValue and is replaced by the current
                    // clock time, so the result then depends on when the import runs.
                    if (DateTime.MinValue >= corrTo)
                    {
                        corrTo = DateTime.Now;
                    }

                    childDbEntry.EducationUntilAge = corrTo.Year - born + 1;
                }

                returnValue.Add(childDbEntry);
            }

            return returnValue;
        }

        /// <summary>
        /// Maps partner 1's identity, employer, phones, denomination, identification number, gender
        /// and birth date. partnerPersonIdentification and addressInformation must be present.
        /// Street stays null when no postal address is given.
        /// </summary>
        private Person MapPersonLeading(personDataPartner1Type personData)
        {
            var partnerPersonIdentification = personData.partnerPersonIdentification;
            var address = personData.addressInformation;

            var result = new Person
            {
                FirstName = partnerPersonIdentification.firstName,
                LastName = partnerPersonIdentification.officialName,
                Employer = personData.employer,
                EmployerCity = personData.placeOfWork
            };

            result.Street = address.postalAddress?.addressInformation.street;
            result.PhonePrivate = personData.phoneNumberPrivate;
            result.PhoneBusiness = personData.phoneNumberBusiness;
            result.Denomination = DenominationConverter.Instance.GetDenominationType(personData.religion);
            result.OasiNumber = partnerPersonIdentification.vn.ToString(CultureInfo.CurrentCulture);
            result.Gender = _2022.GenderTypeConverter.Instance.ToGenderType(personData.partnerPersonIdentification.sex);
            result.DateOfBirth = DatePartiallyKnownConverter.Instance.Convert(partnerPersonIdentification?.dateOfBirth?.Item, partnerPersonIdentification?.dateOfBirth?.ItemElementName);

            return result;
        }

        /// <summary>
        /// Mirrors MapPersonLeading for partner 2. When partner 2 has no address information,
        /// partner 1's address supplies the street.
        /// </summary>
        private Person MapPersonSecond(personDataPartner2Type personData, personDataPartner1Type personData2)
        {
            var identification = personData.personIdentification;
            var address = personData.addressInformation;

            if (address == null)
            {
                address = personData2.addressInformation;
            }

            var person = new Person
            {
                FirstName = identification.firstName,
                LastName = identification.officialName,
                Employer = personData.employer,
                EmployerCity = personData.placeOfWork
            };

            person.Street = address.postalAddress?.addressInformation.street;
            person.PhonePrivate = personData.phoneNumberPrivate;
            person.PhoneBusiness = personData.phoneNumberBusiness;
            person.Denomination = DenominationConverter.Instance.GetDenominationType(personData.religion);
            person.OasiNumber = identification.vn.ToString(CultureInfo.CurrentCulture);
            person.Gender = _2022.GenderTypeConverter.Instance.ToGenderType(identification.sex);
            // As for partner 1, a missing date of birth yields null.
            person.DateOfBirth = DatePartiallyKnownConverter.Instance.Convert(identification?.dateOfBirth?.Item, identification?.dateOfBirth?.ItemElementName);
            return person;
        }

        /// <summary>
        /// Inclusive at both ends, using the default comparer. For example, a value of 2018 with
        /// min 2018 and max 2018 returns true.
        /// </summary>
        private bool IsInRange<T>(T value, T min, T max)
        {
            return Comparer<T>.Default.Compare(value, min) >= 0 && Comparer<T>.Default.Compare(value, max) <= 0;
        }
    }
}
