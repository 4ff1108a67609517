/*
 * Converts an already deserialized bar code message into an import dossier with a single income
 * variant. GetDossier reads two optional XML extensions from the message: the canton content
 * extension and the deduction extension. GetIncomeVariant then builds the family and one main
 * domicile covering the whole tax year. FillIncomeDomicileWithMessage runs a fixed chain of
 * mapping steps that write revenue, expenses, deductions, pensions, assets, businesses, real
 * estate and debts into that shared domicile. The real estate step may add further domiciles to
 * the leading tax payer. Mostly the cantonal amount fills the target field, and a correction
 * records any non-zero cantonal minus federal difference.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2022;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Federal;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using ImportDossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;
using addressType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.addressType;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    using securityEntryTypeCode = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.securityEntryTypeCode;

    /// <summary>
    ///     The import reader of the bar code files for canton ZH 2022.
    /// </summary>
    /// <inheritdoc cref="BarCodeReaderBase{T}" />
    internal class BolBoleroDataImportReaderBcz : BarCodeReaderBase<message>
    {
        #region Fields

        /// <summary>
        ///     The logger of the class.
        /// </summary>
        private static readonly ILogger Logger =
            LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        ///     The Canton Abbreviation for foreign country.
        /// </summary>
        private const string AbbrForeignCountry = "Ausland";

        #endregion

        #region Properties

        /// <inheritdoc />
        public override ImportDossier GetDossier(message message)
        {
            // The null check guards the whole chain, because several later steps dereference
            // message members without checking them again.
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            // Returns null when the message has no canton extension XML. Only the single
            // contentExtensionListOfProperties item is used, and SingleOrDefault throws if Items
            // holds more than one such entry.
            var cantonExtension = GetCantonExtension(message);
            var contentExtension =
                cantonExtension?.Items?.OfType<contentExtensionListOfProperties>().SingleOrDefault();

            // Independent of the content extension: either, both or neither may be null, and every
            // consumer below handles a null extension by skipping the parts that depend on it.
            var deductionExtension = GetDeductionFromExtension(message);

            // Both extensions are passed down as they are, so the real estate and deduction steps
            // can branch on their presence.
            return GetDossierFromMessage(message, contentExtension, deductionExtension);
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override string GetStampType()
        {
            // The stamp type identifies this reader's format and comes from the localized
            // resources rather than a literal.
            return Resources.StampTypeBol;
        }
        /// <summary>
        ///     Tries to create and return the canton extension of the message.
        /// </summary>
        /// <param name="message">The message containing the canton extension of sfas.</param>
        /// <returns>The deserialized deduction canton extension of the message.</returns>
        private contentExtension GetCantonExtension(message message)
        {
            // cantonExtension is already of the correct type, because it has been validated by the schema
            string cantonExtensionString = message.content?.cantonExtension?.Any?.OuterXml;
            // Starting at null makes a missing or whitespace-only extension return null instead of
            // failing deserialization.
            contentExtension contentExtension = null;
            if (!string.IsNullOrWhiteSpace(cantonExtensionString))
            {
                try
                {
                    // The outer XML of the schema-validated Any element is fed back through the
                    // serializer to get the typed extension object.
                    contentExtension =
                        Serializer.Deserialize<contentExtension>(cantonExtensionString);
                }
                catch (Exception ex)
                {
                    // A malformed extension is logged and rethrown with its original stack, so the
                    // import fails rather than continuing with partial data.
                    Logger.Error("Cannot read canton extension", ex);
                    throw;
                }
            }

            return contentExtension;
        }

        /// <summary>
        ///     Tries to create and return the deduction canton extensionof the message.
        /// </summary>
        /// <param name="message">The message containing the canton extension of sfas.</param>
        /// <returns>The deserialized deduction canton extension of the message.</returns>
        private deductionExtension GetDeductionFromExtension(message message)
        {
            // cantonExtension is already of the correct type, because it has been validated by the schema
            string cantonExtensionString = message.content?.mainForm?.deduction?.cantonExtension?.Any?.OuterXml;
            // Same pattern as the content extension: null when absent, exception propagated after
            // logging when the XML cannot be deserialized.
            deductionExtension deductionExtension = null;
            if (!string.IsNullOrWhiteSpace(cantonExtensionString))
            {
                try
                {
                    // The deduction extension sits under mainForm.deduction, not under content, so
                    // it is read from a separate path.
                    deductionExtension = Serializer.Deserialize<deductionExtension>(cantonExtensionString);
                }
                catch (Exception ex)
                {
                    // Rethrowing with a bare throw keeps the original exception type and stack
                    // trace for the caller.
                    Logger.Error("Cannot read deduction extension", ex);
                    throw;
                }
            }

            return deductionExtension;
        }

        /// <summary>
        ///     Creates and returns a dossier from message
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="contentExtension">The list of properties of the canton extension of the message.</param>
        /// <param name="deductionExtension">The deduction canton extension of the message.</param>
        /// <returns>he dossier.</returns>
        private ImportDossier GetDossierFromMessage(
            message        message,
            contentExtensionListOfProperties contentExtension,
            deductionExtension deductionExtension)
        {
            // All mapping happens while the income variant is built, so the dossier is only a
            // wrapper around that variant.
            var incomeVariant = this.GetIncomeVariant(message, contentExtension, deductionExtension);
            // The dossier holds exactly this one variant, and Version is set to the fixed value
            // 103.
            return new ImportDossier {IncomeVariant  = incomeVariant, Version = 103};
        }

        /// <summary>
        ///     Creates and returns a income variant from message and dossier.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="contentExtension">The list of properties of the canton extension of the message.</param>
        /// <param name="deductionExtension">The deduction canton extension of the message.</param>
        /// <returns>The income variant.</returns>
        private IncomeVariant GetIncomeVariant(
            message        message,
            contentExtensionListOfProperties contentExtension,
            deductionExtension deductionExtension)
        {
            #region Dossier

            // These locals are assigned just below and then shared by the domicile creation and
            // the fill step.
            IncomeVariant incomeVariant;
            DateTime periodFrom;
            DateTime periodTo;
            IncomeDomicile incomeDomicile;
            // The tax year is the year of the header's period start. Without a header it falls
            // back to the year before the current clock year, e.g. a run in 2023 gives 2022.
            int year = message.header?.periodFrom.Year ?? DateTime.Now.Year - 1;
            // The family is needed before filling, because the 3a descriptions and the business
            // step read person names and partnership from it.
            var family = GetFamilyFromMainform(message.content?.mainForm);
            // A fresh leading tax payer is created so its Domiciles list can receive the main
            // domicile and any real estate domiciles.
            incomeVariant = new IncomeVariant
            {
                Year           = year,
                Family         = family,
                TaxPayerLeading = new IncomeTaxPayer()
            };
            // The period always spans the whole calendar year from 1 January to 31 December of the
            // chosen year, regardless of the header's end date.
            periodFrom = new DateTime(year, 1, 1);
            periodTo = new DateTime(year, 12, 31);
            #region AssessmentData
            
            // Only partner 1's tax municipality decides the main domicile. Partner 2's
            // municipality is not read here.
            var municipality = message.content?.mainForm?.personDataPartner1?.taxMunicipality;
            // The canton falls back to ZH when the municipality or its canton abbreviation is
            // missing.
            var canton = municipality?.cantonAbbreviation != null
                ? CantonTypeMapper.Instance.Convert(municipality.cantonAbbreviation)
                : CantonType.ZH;
            var municipalityName = municipality?.municipalityName;
            // The domicile type is Main, so GetIncomeDomicile marks it as the main tax domicile.
            // The real estate step later locates it by that flag.
            incomeDomicile = this.GetIncomeDomicile(periodFrom, periodTo, IncomeDomicileType.Main, canton, municipalityName);
            // The main domicile is added before filling, because GetRealEstateIncome looks it up
            // in this list with Single and needs exactly one main domicile there.
            incomeVariant.TaxPayerLeading.Domiciles.Add(incomeDomicile);
            #endregion
            
            #endregion

            // The fill step writes into incomeDomicile directly, and into incomeVariant only where
            // real estate needs extra domiciles.
            this.FillIncomeDomicileWithMessage(message, contentExtension, deductionExtension, incomeVariant, incomeDomicile);
            return incomeVariant;
        }

        /// <summary>
        ///     Fills incomeDomicile of message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="contentExtension">The list of properties of the canton extension.</param>
        /// <param name="deductionExtension">The deduction canton extension.</param>
        /// <param name="incomeVariant">The target income variant.</param>
        /// <param name="incomeDomicile">The target income domicile.</param>
        private void FillIncomeDomicileWithMessage(
            message            message,
            contentExtensionListOfProperties contentExtension,
            deductionExtension deductionExtension,
            IncomeVariant             incomeVariant,
            IncomeDomicile            incomeDomicile)
        {
            #region Revenue

            // Revenue runs first, and every later step writes to separate fields or collections of
            // the same IncomeDetails object.
            AddRevenue(message, incomeDomicile);

            #endregion

            #region JobExpenses

            // Job expenses replace the OccupationalExpenses object on Purchase and set the
            // per-partner occupational expense totals.
            GetJobExpenses(message, incomeDomicile);

            #endregion

            #region Deduction

            // The family is passed in so the 3a corrections can name each partner in their
            // descriptions.
            this.GetDeductions(message, incomeDomicile, incomeVariant.Family, deductionExtension);

            #endregion

            #region OtherPension

            // Pensions accumulate with += into the Pensions details, so calling this step twice
            // would double the amounts.
            GetOtherPension(message, incomeDomicile);

            #endregion

            #region VariousIncome

            // Adds received alimonies and sets the training costs of both partners.
            this.AddVariousIncome(message, incomeDomicile);

            #endregion

            #region AssetIncome

            // Assets must come after any step that could add assets, because the financial
            // management costs attach to the first private asset found at that point.
            AddAssetIncome(message, incomeDomicile);

            #endregion

            #region BusinessIncome

            // Runs before the debts step, so businesses built from self-employed revenue come
            // first in the Business list and liability-only businesses are appended after them.
            AddBusinessIncome(message, incomeDomicile, incomeVariant.Family);

            #endregion

            #region RealEstateIncome

            // Takes the whole variant, not just the domicile, because properties may need new real
            // estate domiciles on the leading tax payer.
            GetRealEstateIncome(message, contentExtension, incomeVariant);

            #endregion

            #region DebtsIncome

            // content is dereferenced without a null check here, so this step relies on the
            // message having content.
            AddDebtsIncome(message.content.listOfLiabilities, incomeDomicile);

            #endregion
        }

        /// <summary>
        ///     Gets incomeDomicile of message.
        /// </summary>
        /// <param name="startDate">The start date of income domicile.</param>
        /// <param name="endDate">The end date of income domicile.</param>
        /// <param name="domicileType">The domicile type.</param>
        /// <param name="canton">The canton.</param>
        /// <param name="municipality">The municipality.</param>
        /// <returns>The incomeDomicile of message.</returns>
        private IncomeDomicile GetIncomeDomicile(
            DateTime          startDate,
            DateTime          endDate,
            IncomeDomicileType domicileType,
            CantonType?        canton,
            string municipality)
        {
            // Canton and municipality may both be null, which the foreign domicile builder relies
            // on.
            DomicileData domicile = new DomicileData {Canton = canton, Municipality = municipality};

            // IsMainTaxDomicile is derived from the type, so only Main domiciles carry the flag.
            // Each domicile gets its own new IncomeDetail for the mapping steps to fill.
            return new IncomeDomicile
            {
                DomicileData    = domicile,
                StartDate       = startDate,
                EndDate         = endDate,
                DomicileType    = domicileType,
                IsMainTaxDomicile = domicileType == IncomeDomicileType.Main,
                IncomeDetails   = new IncomeDetail()
            };
        }

        /// <summary>
        ///     Gets incomeDomicile of message.
        /// </summary>
        /// <param name="startDate">The start date of income domicile.</param>
        /// <param name="endDate">The end date of income domicile.</param>
        /// <param name="domicileType">The domicile type.</param>
        /// <returns>The incomeDomicile of message.</returns>
        private IncomeDomicile GetForeignIncomeDomicile(
            DateTime          startDate,
            DateTime          endDate,
            IncomeDomicileType domicileType)
        {
            // Builds a normal domicile with no canton and no municipality, then flags it as
            // foreign so it is not treated as a Swiss location.
            IncomeDomicile result =
                this.GetIncomeDomicile(startDate, endDate, domicileType, null, null);
            result.DomicileData.IsForeignCountry = true;
            return result;
        }

        /// <summary>
        ///     Adds deducations of income domicile
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="incomeDomicile">The income domicile.</param>
        /// <param name="family">The family member.</param>
        /// <param name="deductionExtension">The deduction canton extension.</param>
        private void GetDeductions(
            message                                            message,
            IncomeDomicile                                     incomeDomicile,
            Family                                     family,
            deductionExtension deductionExtension)
        {
            // Political donations add up the cantonal amount of every item in every provision
            // detail. For example, items 100 and 50 in one detail plus 25 in another give 175.
            var provisionDetails = deductionExtension?.furtherDeductionProvisionDetail;
            // The sum stays null when the extension or its detail list is missing, so the HasValue
            // check covers both cases.
            decimal? politicalDonations = provisionDetails?.Sum(
                detail => detail.amount.Sum(item => DecimalNullConverter.Instance.GetDecimalValueOrZero(item.cantonalTax)));
            // Only a positive total is written. A zero or negative sum leaves
            // DonationsPoliticalParties at whatever value it already held.
            if (politicalDonations.HasValue && politicalDonations.Value > 0)
            {
                incomeDomicile.IncomeDetails.Various.DonationsPoliticalParties = politicalDonations.Value;
            }

            // Lottery winnings costs come only from the deduction extension, and all entries are
            // summed separately per tax level.
            var lotteryWinningsCosts = deductionExtension?.furtherDeductionFreeTextTotalLotteryWinningsCosts;
            if (lotteryWinningsCosts != null && lotteryWinningsCosts.Any())
            {
                // The two totals are negated into one correction. For example, cantonal 300 and
                // federal 200 give a correction of -300 canton and -200 federal, so it reduces
                // income on both levels.
                decimal lotteryCostsCanton =
                    lotteryWinningsCosts.Sum(costs => DecimalNullConverter.Instance.GetDecimalValueOrZero(costs.cantonalTax));
                decimal lotteryCostsFederal =
                    lotteryWinningsCosts.Sum(costs => DecimalNullConverter.Instance.GetDecimalValueOrZero(costs.federalTax));

                incomeDomicile.IncomeDetails.Corrections.Add(
                    new IncomeDetailCorrection
                    {
                        Description = Resources.CorrectionAdditionalLotteryCosts,
                        ValueIncomeCanton = -lotteryCostsCanton,
                        ValueIncomeFederal = -lotteryCostsFederal
                    });
            }
            
            // Without an insurancePremiums block both health insurance fields are left untouched
            // instead of being set to zero.
            var insurancePremiums = message.content?.insurancePremiums;
            if (insurancePremiums != null)
            {
                // The premium reduction is kept separate from the premiums themselves, with a
                // missing value read as 0.
                incomeDomicile.IncomeDetails.Various.HealthInsurancePrimesReduction =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiums.deductionsPremiumsReduction);
                // Health insurance primes are the sum of the private health, accident and
                // life/pension premiums. For example, 3000 + 500 + 1200 gives 4700.
                incomeDomicile.IncomeDetails.Various.HealthInsurancePrimes =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiums.privateHealthInsurance) +
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiums.privateAccidentInsurance) +
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiums.privateLifeAndPensionInsurance);
            }

            // Every deduction below reads a cantonal and a federal amount, and a missing
            // sub-element or value counts as 0.
            var deduction = message.content?.mainForm?.deduction;

            if (deduction != null)
            {
                // Alimony for the partner, alimony for children and pension deduction payments are
                // combined into one alimony figure per tax level.
                decimal paymentAlimonyCantonal =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.paymentAlimony?.cantonalTax);
                decimal paymentAlimonyChildCantonal =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.paymentAlimonyChild?.cantonalTax);
                decimal paymentPensionDeductionCantonal =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.paymentPensionDeduction?.cantonalTax);

                decimal paymentAlimonyFederal =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.paymentAlimony?.federalTax);
                decimal paymentAlimonyChildFederal =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.paymentAlimonyChild?.federalTax);
                decimal paymentPensionDeductionFederal =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.paymentPensionDeduction?.federalTax);

                decimal alimoniesPaymentCanton =
                    paymentAlimonyCantonal + paymentAlimonyChildCantonal + paymentPensionDeductionCantonal;
                decimal alimoniesPaymentFederal =
                    paymentAlimonyFederal + paymentAlimonyChildFederal + paymentPensionDeductionFederal;

                // The Various field takes the cantonal total only, and the federal level is
                // reached through the correction added next.
                incomeDomicile.IncomeDetails.Various.AlimoniesPayed = alimoniesPaymentCanton;

                // For example, cantonal 12000 and federal 10000 add a correction of 0 canton and
                // 2000 federal. Equal totals add no correction.
                AddCorrection(
                    incomeDomicile,
                    alimoniesPaymentCanton,
                    alimoniesPaymentFederal,
                    Resources.CorrectionAlimonies);

                // Handicap expenses follow the same pattern: the cantonal amount goes to the
                // field, and a correction records any cantonal minus federal difference.
                decimal handicapExpensesCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.furtherDeductionHandicap?.cantonalTax);
                decimal handicapExpensesFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.furtherDeductionHandicap?.federalTax);

                incomeDomicile.IncomeDetails.Various.HandicapExpenses = handicapExpensesCanton;

                AddCorrection(
                    incomeDomicile,
                    handicapExpensesCanton,
                    handicapExpensesFederal,
                    Resources.CorrectionHandicapExpenses);

                // Childcare costs are forced negative whatever sign the input had, so 5000 and
                // -5000 both become -5000. Canton and federal are stored directly and need no
                // correction.
                incomeDomicile.IncomeDetails.Various.CareOfInfantsCanton = Math.Abs(
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.furtherDeductionNonparentalSuperVision?.cantonalTax)) *
                                                                            decimal.MinusOne;
                incomeDomicile.IncomeDetails.Various.CareOfInfantsFederal = Math.Abs(
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.furtherDeductionNonparentalSuperVision?.federalTax)) *
                                                                             decimal.MinusOne;

                // The cantonal provision deduction is added as an absolute value on top of what
                // PaymentLobLeading already holds. Its federal amount is not read.
                incomeDomicile.IncomeDetails.Various.PaymentLobLeading +=
                    Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.furtherDeductionProvision?.cantonalTax));

                // Partner 1's pillar 3a uses the same field-plus-difference pattern as the
                // alimonies.
                decimal pillar3ALeadingCanton =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.provision3aPartner1Deduction?.cantonalTax);
                decimal pillar3ALeadingFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.provision3aPartner1Deduction?.federalTax);

                incomeDomicile.IncomeDetails.Various.Payment3ALeading = pillar3ALeadingCanton;

                // If the leading person or a name is null, string.Format renders that argument as
                // an empty string, so the description still formats.
                string description3ALeading =
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Resources.Description3A,
                        family.PersonLeading?.FirstName,
                        family.PersonLeading?.LastName);
                // The correction's description names the leading person, which lets the two
                // partners' 3a differences be told apart.
                AddCorrection(
                    incomeDomicile,
                    pillar3ALeadingCanton,
                    pillar3ALeadingFederal,
                    description3ALeading);

                // This runs even when there is no second person. The amounts then read as 0, and
                // AddCorrection adds nothing for a zero difference.
                decimal pillar3ASecondCanton =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.provision3aPartner2Deduction?.cantonalTax);
                decimal pillar3ASecondFederal =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.provision3aPartner2Deduction?.federalTax);

                incomeDomicile.IncomeDetails.Various.Payment3ASecond = pillar3ASecondCanton;

                // PersonSecond is null for single households, and the null-conditional access then
                // leaves the names empty in the description.
                string description3ASecond = string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.Description3A,
                    family.PersonSecond?.FirstName,
                    family.PersonSecond?.LastName);
                AddCorrection(
                    incomeDomicile,
                    pillar3ASecondCanton,
                    pillar3ASecondFederal,
                    description3ASecond);
            }
            
            // Charity, supported person and illness/accident deductions sit under
            // revenueCalculation rather than under deduction, so they are skipped independently
            // when that block is missing.
            var revenueCalculation = message.content?.mainForm?.revenueCalculation;

            if (revenueCalculation != null)
            {
                // Charity donations: the cantonal value fills DonationsCharity, and the difference
                // to the federal value becomes a correction.
                decimal deductionCharityCanton =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.deductionCharity?.cantonalTax);
                decimal deductionCharityFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.deductionCharity?.federalTax);

                incomeDomicile.IncomeDetails.Various.DonationsCharity = deductionCharityCanton;

                AddCorrection(
                    incomeDomicile,
                    deductionCharityCanton,
                    deductionCharityFederal,
                    Resources.CorrectionDonationCharity);

                // Support payments for dependent persons: the cantonal value fills
                // AssistancePayed, with the usual difference correction.
                decimal socialDeductionSupportedPersonCantonal =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.socialDeductionSupportedPerson?.cantonalTax);
                decimal socialDeductionSupportedPersonFederal =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.socialDeductionSupportedPerson?.federalTax);

                incomeDomicile.IncomeDetails.Various.AssistancePayed = socialDeductionSupportedPersonCantonal;

                AddCorrection(
                    incomeDomicile,
                    socialDeductionSupportedPersonCantonal,
                    socialDeductionSupportedPersonFederal,
                    Resources.CorrectionAssistancePayed);

                // Illness and accident costs: the cantonal value fills HealthExpenses, with the
                // usual difference correction.
                decimal deductionDiseaseAndAccidentCantonal =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.deductionDiseaseAndAccident?.cantonalTax);
                decimal deductionDiseaseAndAccidentFederal =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.deductionDiseaseAndAccident?.federalTax);

                incomeDomicile.IncomeDetails.Various.HealthExpenses = deductionDiseaseAndAccidentCantonal;

                AddCorrection(
                    incomeDomicile,
                    deductionDiseaseAndAccidentCantonal,
                    deductionDiseaseAndAccidentFederal,
                    Resources.CorrectionHealthExpenses);
            }
        }

        /// <summary>
        ///     Adds a correction for the difference between the cantonal and the federal value to the domicile.
        /// </summary>
        /// <param name="incomeDomicile">The target income domicile.</param>
        /// <param name="valueCanton">The value of tax canton.</param>
        /// <param name="valueFederal">The value of federal tax.</param>
        /// <param name="description">The description of the correction.</param>
        private void AddCorrection(
            IncomeDomicile incomeDomicile,
            decimal       valueCanton,
            decimal       valueFederal,
            string        description)
        {
            // The difference is cantonal minus federal. For example, canton 800 and federal 1000
            // give -200, placed on the federal side of the correction.
            var difference = valueCanton - valueFederal;
            // A zero difference adds no correction, so deductions with equal amounts on both
            // levels leave the Corrections list unchanged.
            if (difference != 0)
            {
                // valueCanton is handed over as 0
                CreateCorrection(incomeDomicile, decimal.Zero, difference, description);
            }
        }

        /// <summary>
        ///     Creates a new correction and adds it to the domicile.
        /// </summary>
        /// <param name="incomeDomicile">The target income domicile.</param>
        /// <param name="valueCanton">The value of tax canton.</param>
        /// <param name="valueFederal">The value of federal tax.</param>
        /// <param name="description">The description of the correction.</param>
        private void CreateCorrection(
            IncomeDomicile incomeDomicile,
            decimal       valueCanton,
            decimal       valueFederal,
            string        description)
        {
            // Each call appends a new entry, so repeated calls with the same description produce
            // separate corrections rather than merging.
            IncomeDetailCorrection newCorrection = new IncomeDetailCorrection
            {
                Description = description,
                ValueIncomeCanton = valueCanton,
                ValueIncomeFederal = valueFederal
            };

            incomeDomicile.IncomeDetails.Corrections.Add(newCorrection);
        }

        /// <summary>
        ///     Adds the revenues of the domicile.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="incomeDomicile">The target income domicile.</param>
        private void AddRevenue(message message, IncomeDomicile incomeDomicile)
        {
            // Uses null-conditional access on message as well, so a missing content or mainForm
            // simply ends the step.
            revenueType revenue = message?.content?.mainForm?.revenue;

            // Returning early also skips the pension flags and the rest-revenue correction below,
            // because they are only read when a revenue block exists.
            if (revenue == null)
            {
                return;
            }

            #region Purchase

            // Purchase is read once and written field by field. The amounts overwrite any earlier
            // values rather than adding to them.
            var purchases = incomeDomicile.IncomeDetails.Purchase;
            // Main employment income goes to the Employment fields per partner, with a missing
            // partner amount read as 0.
            purchases.EmploymentNetLeading =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.employedMainRevenue?.partner1Amount);
            purchases.EmploymentNetSecond =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.employedMainRevenue?.partner2Amount);
            // Sideline employment income maps to the OtherIncome fields, not to the employment
            // fields.
            purchases.OtherIncomeLeading =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.employedSidelineRevenue?.partner1Amount);
            purchases.OtherIncomeSecond =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.employedSidelineRevenue?.partner2Amount);

            #endregion

            // The pension flags are copied as they are, so they stay null when the partner's
            // person data or the flag is absent.
            purchases.HasLobLeading = message.content?.mainForm?.personDataPartner1?.paymentPension;
            purchases.HasLobSecond = message.content?.mainForm?.personDataPartner2?.paymentPension;

            // Other revenue with a free-text label only becomes a correction when its amount is
            // positive.
            decimal remainingRevenueAmount = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.restRevenueFreeTextAmount);
            if (remainingRevenueAmount > 0)
            {
                string remainingRevenuesDescription = revenue.restRevenueFreeText;
                // The same amount goes to both tax levels. For example, 1500 gives a correction of
                // 1500 canton and 1500 federal, labelled with the free text.
                CreateCorrection(incomeDomicile, remainingRevenueAmount, remainingRevenueAmount, remainingRevenuesDescription);
            }
        }

        /// <summary>
        ///     Adds job expenses of income domicile
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="incomeDomicile">The income domicile.</param>
        private void GetJobExpenses(
            message             message,
            IncomeDomicile      incomeDomicile)
        {
            // jobExpenses may be null, and every read below is null-safe, so in that case all
            // expense fields become 0.
            var jobExpenses = message.content?.jobExpenses;

            #region JobExpenses

            // A new object replaces any OccupationalExpenses already on Purchase, and only
            // cantonal amounts are read throughout this method.
            IncomeDetailOccupationalExpenses incomeDetailOccupationalExpenses =
                new IncomeDetailOccupationalExpenses();

            // Travel costs per partner are motor vehicle + bicycle/small motorbike + public
            // transport tickets.
            incomeDetailOccupationalExpenses.TravelCostsLeading =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.amountMotorvehicle?.cantonalTax) +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.bicycleOrSmallMotorbike?.cantonalTax) +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.ticketCostPublicTransport?.cantonalTax);

            incomeDetailOccupationalExpenses.TravelCostsSecond =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.amountMotorvehicle?.cantonalTax) +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.bicycleOrSmallMotorbike?.cantonalTax) +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.ticketCostPublicTransport?.cantonalTax);

            // Lunch costs per partner are the sum of non-subsidized, subsidized and shift-work
            // catering.
            incomeDetailOccupationalExpenses.LunchOutCostsLeading =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.cateringNonSubsidized?.cantonalTax) +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.cateringSubsidized?.cantonalTax) +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.cateringShiftWork?.cantonalTax);

            incomeDetailOccupationalExpenses.LunchOutCostsSecond =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.cateringNonSubsidized?.cantonalTax) +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.cateringSubsidized?.cantonalTax) +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.cateringShiftWork?.cantonalTax);

            // Weekly stay costs are taken from the weekday stay amount of each partner.
            incomeDetailOccupationalExpenses.WeeklyStayCostsLeading =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.weekdayStay?.cantonalTax);

            incomeDetailOccupationalExpenses.WeeklyStayCostsSecond =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.weekdayStay?.cantonalTax);

            incomeDomicile.IncomeDetails.Purchase.OccupationalExpenses =
                incomeDetailOccupationalExpenses;

            // For sideline work only the larger of the flat rate and the effective costs counts,
            // e.g. flat 800 and effective 1200 give 1200.
            decimal sideline1Flatrat = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.sidelineFlatrate?.cantonalTax);
            decimal sideline1Effective =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.sidelineEffective?.cantonalTax);

            decimal sideline2Flatrat = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.sidelineFlatrate?.cantonalTax);
            decimal sideline2Effective =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.sidelineEffective?.cantonalTax);

            // These assignments set the totals, and the remaining job costs below are added on top
            // of them.
            incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesLeading = Math.Max(sideline1Flatrat, sideline1Effective);
            incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesSecond = Math.Max(sideline2Flatrat, sideline2Effective);
            
            // The remaining job costs again take the larger of flat rate and effective, added to
            // the sideline value. For example, 1200 + max(2000, 1500) gives 3200.
            decimal job1Flatrat = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.remainingJobCostFlatrate?.cantonalTax);
            decimal job2Flatrat = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.remainingJobCostFlatrate?.cantonalTax);
            
            // GetValueOrDefault handles the nullable property. It is set just above, but the read
            // keeps the addition well defined.
            incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesLeading = incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesLeading.GetValueOrDefault() +
                                                                                 Math.Max(job1Flatrat, DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.remainingJobCostEffective?.cantonalTax));
            incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesSecond = incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesSecond.GetValueOrDefault() +
                                                                                Math.Max(job2Flatrat, DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.remainingJobCostEffective?.cantonalTax));
            #endregion
            
        }

        /// <summary>
        ///     Adds a pension to the pensions of the domicile depending on its percentage.
        /// </summary>
        /// <param name="pension">The pension of the message.</param>
        /// <param name="pensions">The target pensions.</param>
        /// <param name="isLeading">true if the pension belongs to the leading person.</param>
        private void AddPension(pensionType pension, IncomeDetailPension pensions, bool isLeading)
        {
            // A missing pension entry is ignored, which lets the caller pass all four possible
            // entries unconditionally.
            if (pension == null)
            {
                return;
            }

            decimal amount;

            // The percentage string selects both the target field and which amount is read. A null
            // or unlisted percentage falls to the default branch.
            switch (pension.percentage)
            {
                case "40":
                    // With percentage 40 the full amount100 is booked as a life annuity, not the
                    // amountFinal value.
                    amount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pension.amount100);
                    if (isLeading)
                    {
                        pensions.LifeAnnuitiesLeading += amount;
                    }
                    else
                    {
                        pensions.LifeAnnuitiesSecond += amount;
                    }

                    break;

                case "60":
                    // With percentage 60 the amountFinal value is added to other pensions.
                    amount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pension.amountFinal);
                    if (isLeading)
                    {
                        pensions.OtherPensionLeading += amount;
                    }
                    else
                    {
                        pensions.OtherPensionSecond += amount;
                    }

                    break;

                case "80":
                    // With percentage 80 the full amount100 goes to the dedicated LobPension80
                    // fields.
                    amount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pension.amount100);
                    if (isLeading)
                    {
                        pensions.LobPension80Leading += amount;
                    }
                    else
                    {
                        pensions.LobPension80Second += amount;
                    }

                    break;

                case "100":
                    // Percentage 100 and the default branch both add amountFinal to other
                    // pensions, the same as percentage 60.
                    amount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pension.amountFinal);
                    if (isLeading)
                    {
                        pensions.OtherPensionLeading += amount;
                    }
                    else
                    {
                        pensions.OtherPensionSecond += amount;
                    }

                    break;

                default:
                    // Any other percentage text, including null, also lands in other pensions
                    // using amountFinal.
                    amount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pension.amountFinal);
                    if (isLeading)
                    {
                        pensions.OtherPensionLeading += amount;
                    }
                    else
                    {
                        pensions.OtherPensionSecond += amount;
                    }

                    break;
            }
        }
        
        /// <summary>
        ///     Adds pensions and alimonys of the domicile.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="incomeDomicile">The target income domicile.</param>
        private void GetOtherPension(
            message             message,
            IncomeDomicile      incomeDomicile)
        {
            #region Insurance

            // The OASI/IV pension amounts overwrite the per-partner fields rather than adding to
            // them.
            incomeDomicile.IncomeDetails.Pensions.OasiPensionLeading =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(
                    message.content?.mainForm?.revenue?.insuranceAHVIV100Amount?.partner1Amount);
            incomeDomicile.IncomeDetails.Pensions.OasiPensionSecond =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(
                    message.content?.mainForm?.revenue?.insuranceAHVIV100Amount?.partner2Amount);

            #endregion

            var revenue = message.content?.mainForm?.revenue;

            #region Pensions

            // Each partner has two possible pension entries, and all four are added through
            // AddPension, which accumulates into the same Pensions object.
            AddPension(revenue?.pension1Partner1, incomeDomicile.IncomeDetails.Pensions, true);
            AddPension(revenue?.pension2FPartner1, incomeDomicile.IncomeDetails.Pensions, true);
            AddPension(revenue?.pension1Partner2, incomeDomicile.IncomeDetails.Pensions, false);
            AddPension(revenue?.pension2FPartner2, incomeDomicile.IncomeDetails.Pensions, false);

            #endregion

            #region Payments

            // Unemployment insurance amounts are added to LossOfAcquisitionCompensation per
            // partner.
            incomeDomicile.IncomeDetails.Pensions.LossOfAcquisitionCompensationLeading +=
                DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue?.unemploymentInsurance?.partner1Amount);
            incomeDomicile.IncomeDetails.Pensions.LossOfAcquisitionCompensationSecond +=
                DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue?.unemploymentInsurance?.partner2Amount);

            // Child allowances of both partners are added into one shared field, so they are not
            // kept apart per partner.
            incomeDomicile.IncomeDetails.Pensions.DirectlyPaidOutChildrenAndFamilyAllowance +=
                DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue?.childAllowances?.partner1Amount);
            incomeDomicile.IncomeDetails.Pensions.DirectlyPaidOutChildrenAndFamilyAllowance +=
                DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue?.childAllowances?.partner2Amount);

            #endregion

            // The unemployment daily allowance already held on the pension details is folded into
            // other pensions for each partner.
            incomeDomicile.IncomeDetails.Pensions.OtherPensionLeading +=
                incomeDomicile.IncomeDetails.Pensions.UnemploymentDailyAllowanceLeading;
            incomeDomicile.IncomeDetails.Pensions.OtherPensionSecond +=
                incomeDomicile.IncomeDetails.Pensions.UnemploymentDailyAllowanceSecond;
        }
        
        
        /// <summary>
        ///     Adds alimonies and training costs of income domicile.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="incomeDomicile">The target income domicile.</param>
        private void AddVariousIncome(
            message             message,
            IncomeDomicile      incomeDomicile)
        {
            #region Alimony Payment

            // Alimony for the person and alimony for children are both added to AlimoniesReceived,
            // on top of any value already there.
            incomeDomicile.IncomeDetails.Various.AlimoniesReceived +=
                DecimalNullConverter.Instance.GetDecimalValueOrZero(
                    message.content?.mainForm?.revenue?.restRevenueAlimony);

            incomeDomicile.IncomeDetails.Various.AlimoniesReceived +=
                DecimalNullConverter.Instance.GetDecimalValueOrZero(
                    message.content?.mainForm?.revenue?.restRevenueAlimonyChild);

            #endregion

            #region Training Costs

            // Training costs overwrite the per-partner fields with each partner's own further
            // education costs, with a missing amount read as 0.
            incomeDomicile.IncomeDetails.Various.TrainingCostsLeading =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(
                    message.content?.jobOrientedFurtherEducationCost?.furtherEducationOwnCost?.partner1Amount);

            incomeDomicile.IncomeDetails.Various.TrainingCostsSecond =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(
                    message.content?.jobOrientedFurtherEducationCost?.furtherEducationOwnCost?.partner2Amount);

            #endregion
        }

        /// <summary>
        ///     Adds the self-employed businesses of income domicile.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="incomeDomicile">The target income domicile.</param>
        /// <param name="family">The family.</param>
        private void AddBusinessIncome(
            message             message,
            IncomeDomicile      incomeDomicile,
            Family              family)
        {
            // Descriptions for partner 1 are built up front. Null names format as empty strings.
            string descriptionMainLeading = string.Format(
                CultureInfo.CurrentCulture,
                Resources.FormatBusinessMainRevenue,
                family.PersonLeading?.FirstName,
                family.PersonLeading?.LastName);
            string descriptionSidelineLeading = string.Format(
                CultureInfo.CurrentCulture,
                Resources.FormatBusinessSidelineRevenue,
                family.PersonLeading?.FirstName,
                family.PersonLeading?.LastName);

            // GetDecimalValue is used instead of the OrZero variant, so a missing value stays null
            // and can decide whether a business exists at all. mainForm is dereferenced directly
            // here.
            decimal? businessCapitalLeading = DecimalNullConverter.Instance.GetDecimalValue(
                message.content.mainForm.asset?.selfEmployedbusinessCapital?.fiscalValue);
            decimal? mainRevenueLeading = DecimalNullConverter.Instance.GetDecimalValue(
                message.content.mainForm.revenue?.selfemployedMainRevenue?.partner1Amount);

            // A main business for partner 1 is created when either business capital or main
            // self-employed revenue is present, with the missing one read as 0.
            if (businessCapitalLeading.HasValue || mainRevenueLeading.HasValue)
            {
                decimal assets = businessCapitalLeading.GetValueOrDefault();
                decimal profit = mainRevenueLeading.GetValueOrDefault();
                decimal outsideCapital = decimal.Zero;

                // Negative business capital counts as outside capital. For example, -20000 becomes
                // assets 0 and outside capital 20000.
                if (assets < decimal.Zero)
                {
                    outsideCapital = assets * decimal.MinusOne;
                    assets = decimal.Zero;
                }

                // The flags mark this as the main business of the leading person.
                IncomeDetailBusiness mainBusinessLeading = CreateBusiness(
                    assets,
                    profit,
                    outsideCapital,
                    true,
                    true,
                    BusinessType.SoleProprietorship,
                    descriptionMainLeading);
                incomeDomicile.IncomeDetails.Business.Add(mainBusinessLeading);
            }

            // The sideline business carries only profit, and its capital and outside capital are
            // zero.
            decimal? sidelineRevenueLeading = DecimalNullConverter.Instance.GetDecimalValue(
                message.content.mainForm.revenue?.selfemployedSidelineRevenue?.partner1Amount);

            if (sidelineRevenueLeading.HasValue)
            {
                IncomeDetailBusiness sidelineBusinessLeading = CreateBusiness(
                    decimal.Zero,
                    sidelineRevenueLeading.Value,
                    decimal.Zero,
                    false,
                    true,
                    BusinessType.SoleProprietorship,
                    descriptionSidelineLeading);
                incomeDomicile.IncomeDetails.Business.Add(sidelineBusinessLeading);
            }

            // The second person's businesses are only mapped when the converted partnership type
            // counts the second person as active. Their business capital is not read.
            if (CommonHelper.IsSecondPersonActive(DataImport.Logic.Mapping.EnumConverter.PartnershipTypeConverter.Instance.Convert(family.Partnership)))
            {
                string descriptionMainSecond = string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.FormatBusinessMainRevenue,
                    family.PersonSecond?.FirstName,
                    family.PersonSecond?.LastName);
                string descriptionSidelineSecond = string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.FormatBusinessSidelineRevenue,
                    family.PersonSecond?.FirstName,
                    family.PersonSecond?.LastName);

                // The second partner's main business is created only when a revenue value is
                // present, with zero capital.
                decimal? mainRevenueSecond = DecimalNullConverter.Instance.GetDecimalValue(
                    message.content.mainForm.revenue?.selfemployedMainRevenue?.partner2Amount);

                if (mainRevenueSecond.HasValue)
                {
                    IncomeDetailBusiness mainBusinessSecond = CreateBusiness(
                        decimal.Zero,
                        mainRevenueSecond.Value,
                        decimal.Zero,
                        true,
                        false,
                        BusinessType.SoleProprietorship,
                        descriptionMainSecond);
                    incomeDomicile.IncomeDetails.Business.Add(mainBusinessSecond);
                }

                // The second partner's sideline business follows the same rule as the leading one:
                // only a present revenue creates it.
                decimal? sidelineRevenueSecond = DecimalNullConverter.Instance.GetDecimalValue(
                    message.content.mainForm.revenue?.selfemployedSidelineRevenue?.partner2Amount);

                if (sidelineRevenueSecond.HasValue)
                {
                    IncomeDetailBusiness sidelineBusinessSecond = CreateBusiness(
                        decimal.Zero,
                        sidelineRevenueSecond.Value,
                        decimal.Zero,
                        false,
                        false,
                        BusinessType.SoleProprietorship,
                        descriptionSidelineSecond);
                    incomeDomicile.IncomeDetails.Business.Add(sidelineBusinessSecond);
                }
            }
        }

        /// <summary>
        ///     Creates a new business by values.
        /// </summary>
        /// <param name="assets">The assets of the business.</param>
        /// <param name="profit">The profit of the business.</param>
        /// <param name="outsideCapital">The outside capital of the business.</param>
        /// <param name="isMain">true if it is the main business.</param>
        /// <param name="isLeading">true if the business belongs to the leading person.</param>
        /// <param name="businessType">The business type.</param>
        /// <param name="description">The description.</param>
        /// <returns>The new business.</returns>
        private static IncomeDetailBusiness CreateBusiness(
            decimal      assets,
            decimal      profit,
            decimal      outsideCapital,
            bool         isMain,
            bool         isLeading,
            BusinessType businessType,
            string       description)
        {
            // Plain factory that copies each argument into the matching business property.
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
        ///     Adds assets of income domicile.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="incomeDomicile">The target income domicile.</param>
        private void AddAssetIncome(
            message             message,
            IncomeDomicile      incomeDomicile)
        {
            // Asset and revenue are read together because the inheritance income comes from
            // revenue while its value comes from asset.
            var asset = message.content?.mainForm?.asset;
            var revenue = message.content?.mainForm?.revenue;

            // Without an asset block the movable property steps are skipped, but securities and
            // financial management costs are still handled.
            if (asset != null)
            {
                // Cash value is booked as a Misc asset under a fixed resource description.
                AddMovableProperty(asset.movablePropertyCashValue, incomeDomicile, AssetType.Misc, null, Resources.DescriptionCashValue);
                AddLifeInsurances(asset.movablePropertyLifeInsurances, incomeDomicile);
                // Vehicles use the free-text vehicle description from the message as their label.
                AddMovableProperty(asset.movablePropertyVehicle, incomeDomicile, AssetType.Vehicles, null, asset.moveablePropertyVehicleDescription);
                AddMovableProperty(asset.movablePropertyFreeTextAmount, incomeDomicile, AssetType.Misc, null, asset.movablePropertyFreeText);

                // Income from inheritances is attached to the undistributed inheritance asset.
                // With no value and no income, no private asset is created for it.
                decimal? inheritanceIncome =
                    DecimalNullConverter.Instance.GetDecimalValue(revenue?.restRevenueInheritanceEtc);
                AddMovableProperty(asset.movablePropertyHeritageEtc, incomeDomicile, AssetType.UndistributedInheritance, inheritanceIncome, null);
            }

            // Securities come from the message's list of securities, not from the mainForm asset
            // block.
            AddSecurities(message.content?.listOfSecurities?.securityEntry, incomeDomicile);

            // Picks the first private asset added so far, i.e. not a participation and not a
            // business asset. That is why this lookup comes after the movable properties and
            // securities.
            IncomeDetailAsset privateAsset = incomeDomicile.IncomeDetails.Assets.FirstOrDefault(
                a => a.AssetType != AssetType.Participation && !a.IsBusinessAsset);

            var financialManagement = message.content?.mainForm?.deduction?.furtherDeductionFinancialManagement;

            // Financial management costs are only processed when that deduction element exists,
            // with missing tax values read as 0.
            if (financialManagement != null)
            {
                decimal financialManagementCanton =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(financialManagement.cantonalTax);
                decimal financialManagementFederal =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(financialManagement.federalTax);

                if (privateAsset != null)
                {
                    // The cantonal costs are added to the existing private asset so they sit next
                    // to the wealth they relate to.
                    privateAsset.Costs += financialManagementCanton;
                }
                else
                {
                    // Without a private asset, a Misc asset holding only the costs is created,
                    // with value, income and participation part all 0.
                    IncomeDetailAsset costsAsset = CreateAsset(
                        AssetType.Misc,
                        Resources.DescriptionSecurityExpenses,
                        null,
                        null,
                        financialManagementCanton,
                        null,
                        false);
                    incomeDomicile.IncomeDetails.Assets.Add(costsAsset);
                }

                // Federal costs are not stored on an asset, so the cantonal minus federal
                // difference becomes a correction.
                AddCorrection(
                    incomeDomicile,
                    financialManagementCanton,
                    financialManagementFederal,
                    Resources.DescriptionBank);
            }
        }

        /// <summary>
        ///     Adds the securities of the message to the domicile.
        /// </summary>
        /// <param name="securities">The security entries.</param>
        /// <param name="incomeDomicile">The target income domicile.</param>
        private void AddSecurities(securityEntryType[] securities, IncomeDomicile incomeDomicile)
        {
            // A null or empty list adds nothing.
            if (securities == null || securities.Length == 0)
            {
                return;
            }

            for (int i = 0; i < securities.Length; i++)
            {
                var security = securities[i];

                // Entries without a code (codeSpecified false) are treated as ordinary securities
                // and not as business assets.
                if (!security.codeSpecified)
                {
                    AddSecurity(incomeDomicile, AssetType.Securities, security, false);
                    continue;
                }

                // Each listed code maps to an asset type. Item00 is also marked as a business
                // asset, and a code value not listed here adds nothing.
                switch (security.code)
                {
                    case securityEntryTypeCode.Item00:
                        AddSecurity(incomeDomicile, AssetType.Account, security, true);
                        break;

                    case securityEntryTypeCode.Item01:
                        AddSecurity(incomeDomicile, AssetType.Securities, security, false);
                        break;

                    case securityEntryTypeCode.Item02:
                        AddSecurity(incomeDomicile, AssetType.Misc, security, false);
                        break;

                    case securityEntryTypeCode.Item03:
                        AddSecurity(incomeDomicile, AssetType.Misc, security, false);
                        break;

                    case securityEntryTypeCode.Item04:
                        AddSecurity(incomeDomicile, AssetType.Participation, security, false);
                        break;
                }
            }
        }

        /// <summary>
        ///     Adds a security as asset to the domicile, when it has a value or an income.
        /// </summary>
        /// <param name="incomeDomicile">The target income domicile.</param>
        /// <param name="assetType">The asset type.</param>
        /// <param name="security">The security entry.</param>
        /// <param name="isBusinessAsset">true if the security is a business asset.</param>
        private void AddSecurity(
            IncomeDomicile    incomeDomicile,
            AssetType         assetType,
            securityEntryType security,
            bool              isBusinessAsset = false)
        {
            // Only Participation assets get a participation part of 1, and all other types get 0.
            decimal participationPart = assetType == AssetType.Participation ? decimal.One : decimal.Zero;
            // Only cantonal figures are used: the end-of-year tax value, and an income made of
            // gross revenue A plus gross revenue B.
            decimal value = DecimalNullConverter.Instance.GetDecimalValueOrZero(security.taxValueEndOfYear?.cantonalTax);
            decimal income = DecimalNullConverter.Instance.GetDecimalValueOrZero(security.grossRevenueA?.cantonalTax) +
                             DecimalNullConverter.Instance.GetDecimalValueOrZero(security.grossRevenueB?.cantonalTax);

            // Entries with neither value nor income are dropped. For example, value 0 with income
            // 35 is still added.
            if (value == decimal.Zero && income == decimal.Zero)
            {
                return;
            }

            // Costs are passed as null and therefore end up as 0 on the asset.
            IncomeDetailAsset newAsset = CreateAsset(
                assetType,
                security.detailedDescription,
                value,
                income,
                null,
                participationPart,
                isBusinessAsset);
            incomeDomicile.IncomeDetails.Assets.Add(newAsset);
        }

        /// <summary>
        ///     Adds a movable property as asset to the domicile.
        /// </summary>
        /// <param name="property">The movable property.</param>
        /// <param name="incomeDomicile">The target income domicile.</param>
        /// <param name="assetType">The asset type.</param>
        /// <param name="income">The income of the property.</param>
        /// <param name="description">The description of the property.</param>
        private void AddMovableProperty(
            privateBusinessType property,
            IncomeDomicile      incomeDomicile,
            AssetType           assetType,
            decimal?            income = null,
            string              description = null)
        {
            // Value and business portion must parse as whole numbers, so text such as "1500.50"
            // counts as missing. A failed parse leaves the out variable at 0.
            bool hasValue = int.TryParse(property?.fiscalValue, out int value);
            bool hasBusinessPortion = int.TryParse(property?.businessPortion, out int businessPortion);

            // With a value, one asset holds the value less any business portion, and the income.
            // Without a value but with an income, an income-only asset is created. With neither,
            // no private asset is created.
            if (hasValue)
            {
                // The private asset holds the value less the business portion. For example, fiscal
                // value 10000 with portion 3000 gives a private asset of 7000 plus a business
                // asset of 3000.
                IncomeDetailAsset valueAsset = CreateAsset(assetType, description, value - businessPortion, income, null, null, false);
                incomeDomicile.IncomeDetails.Assets.Add(valueAsset);
            }
            else if (income.HasValue)
            {
                // Without a parsable value, a present income still creates an asset with value 0.
                IncomeDetailAsset incomeAsset = CreateAsset(assetType, description, null, income, null, null, false);
                incomeDomicile.IncomeDetails.Assets.Add(incomeAsset);
            }

            // A business asset is created whenever the portion parses, even without a value and
            // even when the portion is 0.
            if (!hasBusinessPortion)
            {
                return;
            }

            // The business asset never carries income, because income stays on the private asset
            // created above.
            IncomeDetailAsset businessAsset = CreateAsset(
                assetType,
                description,
                businessPortion,
                null,
                null,
                null,
                true);
            incomeDomicile.IncomeDetails.Assets.Add(businessAsset);
        }

        /// <summary>
        ///     Creates a new asset by values.
        /// </summary>
        /// <param name="assetType">The asset type.</param>
        /// <param name="description">The description.</param>
        /// <param name="value">The value.</param>
        /// <param name="income">The income.</param>
        /// <param name="costs">The costs.</param>
        /// <param name="participationPart">The participation part.</param>
        /// <param name="isBusinessAsset">true if it is a business asset.</param>
        /// <returns>The new asset.</returns>
        private IncomeDetailAsset CreateAsset(
            AssetType assetType,
            string    description,
            decimal?  value,
            decimal?  income,
            decimal?  costs,
            decimal?  participationPart,
            bool      isBusinessAsset)
        {
            // Null arguments become 0 on the asset, so callers can pass null for any figure they
            // do not have.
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
        ///     Adds the life insurances running in the year of the domicile as assets.
        /// </summary>
        /// <param name="lifeInsurances">The life insurances.</param>
        /// <param name="incomeDomicile">The target income domicile.</param>
        private void AddLifeInsurances(moveablePropertyLifeInsuranceType[] lifeInsurances, IncomeDomicile incomeDomicile)
        {
            // A null or empty array adds nothing.
            if (lifeInsurances == null || lifeInsurances.Length == 0)
            {
                return;
            }

            for (int i = 0; i < lifeInsurances.Length; i++)
            {
                var lifeInsurance = lifeInsurances[i];

                // Both years are optional. A failed parse leaves the year at 0, which shapes the
                // fallback branches below.
                bool hasExpirationYear = int.TryParse(lifeInsurance.lifeInsuranceExpirationYear, out int expirationYear);
                bool hasFixtureYear = int.TryParse(lifeInsurance.lifeInsuranceFixtureYear, out int fixtureYear);

                bool isRunning;
                // With both years, the policy runs when the domicile's start year lies between
                // them, inclusive. For example, 2022 within 2015–2030 runs, while an expiration of
                // 2021 does not.
                if (hasFixtureYear && hasExpirationYear)
                {
                    isRunning = this.IsBetween(incomeDomicile.StartDate.Year, fixtureYear, expirationYear);
                }
                else if (hasExpirationYear)
                {
                    // With only an expiration year, the policy runs up to and including that year.
                    isRunning = incomeDomicile.StartDate.Year <= expirationYear;
                }
                else
                {
                    // With only a fixture year, the policy runs from that year on. With neither
                    // year, fixtureYear is 0 and every year counts as running.
                    isRunning = incomeDomicile.StartDate.Year >= fixtureYear;
                }

                // Even a running policy is only added when its fiscal value parses as a whole
                // number.
                if (isRunning && int.TryParse(lifeInsurance.lifeInsuranceFiscalValue, out int fiscalValue))
                {
                    // The insurer name serves as the asset description, and income and costs keep
                    // their defaults.
                    IncomeDetailAsset lifeInsuranceAsset = new IncomeDetailAsset
                    {
                        AssetType = AssetType.LifeInsurance,
                        Value = fiscalValue,
                        Description = lifeInsurance.lifeInsuranceCompany
                    };
                    incomeDomicile.IncomeDetails.Assets.Add(lifeInsuranceAsset);
                }
            }
        }
        
        /// <summary>
        ///     Adds real estates of the income variant.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="contentExtension">The list of properties of the canton extension.</param>
        /// <param name="incomeVariant">The target income variant.</param>
        private void GetRealEstateIncome(
            message               message,
            contentExtensionListOfProperties contentExtension,
            IncomeVariant             incomeVariant)
        {
            // Single throws unless exactly one main domicile exists. GetIncomeVariant adds that
            // one before filling.
            var mainDomicile = incomeVariant.TaxPayerLeading.Domiciles.Single(d => d.IsMainTaxDomicile);
            var mainForm = message?.content?.mainForm;
            var asset = mainForm?.asset;
            var revenue = mainForm?.revenue;

            var cantonList = contentExtension?.property;
            // There are two paths. With a property list from the canton extension each property is
            // mapped individually, otherwise one aggregate property is built from mainForm.
            bool noPropertCanton = cantonList == null;
            if (!noPropertCanton)
            {
                foreach (var realEstate in cantonList)
                {
                    var foreignCantonName = AbbrForeignCountry;
                    // Foreign properties are detected by comparing the canton-or-country text to
                    // the foreign-country label, ignoring case.
                    var isForeginCountry = string.Equals(realEstate?.cantonOrCountry, foreignCantonName,
                        StringComparison.InvariantCultureIgnoreCase);
                    var wockKanton = realEstate?.cantonOrCountry;
                    var town = realEstate?.town;
                    CantonType? canton = null;
                    IncomeDomicile realEstateDomicile = null;
                    // Properties with a blank canton-or-country are skipped entirely.
                    if (!string.IsNullOrWhiteSpace(wockKanton))
                    {
                        // Only a successfully converted canton is looked up among the existing
                        // domiciles. That lookup can return the main domicile when its canton and
                        // town match.
                        if (CantonTypeConverter.Instance.TryConvertValue(wockKanton, out canton))
                        {
                            realEstateDomicile = incomeVariant.TaxPayerLeading.Domiciles.SingleOrDefault(d =>
                                d.DomicileData.Canton == canton && d.DomicileData.Municipality == town);
                        }

                        // Without a match a new real-estate domicile is created for the same
                        // period as the main one. When the conversion fails, each such property
                        // gets its own new domicile.
                        if (realEstateDomicile == null)
                        {
                            // Foreign properties get a domicile without canton or municipality,
                            // and others use the converted canton (null if the conversion failed)
                            // and the town.
                            realEstateDomicile = isForeginCountry ? this.GetForeignIncomeDomicile(mainDomicile.StartDate, mainDomicile.EndDate, IncomeDomicileType.RealEstate) : this.GetIncomeDomicile(mainDomicile.StartDate, mainDomicile.EndDate, IncomeDomicileType.RealEstate, canton, town);
                            incomeVariant.TaxPayerLeading.Domiciles.Add(realEstateDomicile);
                        }

                        // Total rent earnings become the rental income, which also feeds the
                        // owner-occupied share computed in GetRealEstate.
                        decimal rentaransumming = DecimalNullConverter.Instance.GetDecimalValueOrZero(realEstate.rentEarningsTotal);
                        // This flag is passed as IsBusiness, so extension properties are never
                        // mapped as business properties.
                        bool excessiveMaintainCosts = false;
                        // The taxable value is the commercial value when present, else the
                        // capitalized value, else 0.
                        decimal? commercialValue = DecimalNullConverter.Instance.GetDecimalValue(realEstate.commercialValue);
                        decimal taxableValueOfHome =
                            commercialValue.HasValue ? commercialValue.GetValueOrDefault() : DecimalNullConverter.Instance.GetDecimalValueOrZero(realEstate.capitalizedValue);
                        
                        // Maintenance costs use the flat rate when its text is non-blank,
                        // otherwise the real costs. For example, flat "4000" gives 4000, while a
                        // blank flat rate with real "6500" gives 6500.
                        decimal kostenPauschal = DecimalNullConverter.Instance.GetDecimalValueOrZero(string.IsNullOrWhiteSpace(realEstate.maintenanceCostsFlatRate)
                            ? realEstate.maintenanceCostsReal
                            : realEstate.maintenanceCostsFlatRate);
                        // The lump-sum flag follows the same test, and the same flag and amount
                        // are used for both tax levels.
                        bool pauscial = !string.IsNullOrWhiteSpace(realEstate.maintenanceCostsFlatRate);


                        // Notional rental values are zero on this path. The town serves as the
                        // description.
                        IncomeDetailRealEstate realEstateCanton = this.GetRealEstate(
                            decimal.Zero,
                            decimal.Zero,
                            rentaransumming,
                            pauscial,
                            pauscial,
                            kostenPauschal,
                            kostenPauschal,
                            taxableValueOfHome,
                            excessiveMaintainCosts,
                            RealEstateType.Misc,
                            realEstate.town);

                        realEstateDomicile.IncomeDetails.RealEstates.Add(realEstateCanton);
                    }
                }
                
                // Returning here means the mainForm aggregate is ignored whenever a property list
                // exists, even an empty one.
                return;
            }

            // The fallback domicile is built with canton AG and an empty municipality, but it is
            // only added to the variant when a property value exists.
            IncomeDomicile incomeDomicileByNoCanton = this.GetIncomeDomicile(
                mainDomicile.StartDate,
                mainDomicile.EndDate,
                IncomeDomicileType.RealEstate,
                CantonType.AG,
                string.Empty);

            // Both values stay null when missing, so the fallback property is created only if at
            // least one is present.
            decimal? otherProperty = DecimalNullConverter.Instance.GetDecimalValue(revenue?.propertyRevenueOtherProperty);
            decimal? propertyMarketValue = DecimalNullConverter.Instance.GetDecimalValue(asset?.propertyMarketValue?.fiscalValue);

            if (otherProperty.HasValue || propertyMarketValue.HasValue)
            {
                // Other property revenue fills both notional rental values, the market value
                // becomes the taxable value, and rental income and expenses are zero.
                IncomeDetailRealEstate realEstate = this.GetRealEstate(
                    otherProperty.GetValueOrDefault(),
                    otherProperty.GetValueOrDefault(),
                    decimal.Zero,
                    false,
                    false,
                    decimal.Zero,
                    decimal.Zero,
                    propertyMarketValue.GetValueOrDefault(),
                    false,
                    RealEstateType.Misc, Resources.KeyUnknownCantonOnProperty);

                incomeDomicileByNoCanton.IncomeDetails.RealEstates.Add(realEstate);

                incomeVariant.TaxPayerLeading.Domiciles.Add(incomeDomicileByNoCanton);
            }
        }
        
        /// <summary>
        ///     Gets a new IncomeDetailRealEstate by values.
        /// </summary>
        /// <param name="notionalRentalValueCanton">The notional rental value on cantonal tax.</param>
        /// <param name="notionalRentalValueFederal">The notional rental value on federal tax.</param>
        /// <param name="rentalIncome">The rental income.</param>
        /// <param name="expensesCantonLumpsum">true if the expenses for tax canton are a flat rate.</param>
        /// <param name="expensesFederalLumpsum">true if the expenses for federal tax are a flat rate.</param>
        /// <param name="expensesCanton">The maintenance costs on cantonal tax.</param>
        /// <param name="expensesFederal">The maintenance costs on federal tax.</param>
        /// <param name="realEstateValue">The taxable value of the property.</param>
        /// <param name="excessiveMaintainCosts">true if the real estate is a business property.</param>
        /// <param name="realEstateType">The property type.</param>
        /// <param name="description">The description.</param>
        /// <returns>
        ///     The new created IncomeDetailRealEstate
        /// </returns>
        private IncomeDetailRealEstate GetRealEstate(
            decimal       notionalRentalValueCanton,
            decimal       notionalRentalValueFederal,
            decimal       rentalIncome,
            bool          expensesCantonLumpsum,
            bool          expensesFederalLumpsum,
            decimal       expensesCanton,
            decimal       expensesFederal,
            decimal       realEstateValue,
            bool          excessiveMaintainCosts,
            RealEstateType realEstateType,
            string        description)
        {
            // The owner-occupied share is derived from the rental income by RealEstateHelper. All
            // other properties are copied from the arguments.
            return new IncomeDetailRealEstate
            {
                NotionalRentalValueCanton = notionalRentalValueCanton,
                NotionalRentalValueFederal = notionalRentalValueFederal,
                RentalIncome = rentalIncome,
                ExpensesCanton = expensesCanton,
                ExpensesFederal = expensesFederal,
                ExpensesCantonLumpsum = expensesCantonLumpsum,
                ExpensesFederalLumpsum = expensesFederalLumpsum,
                TaxablePropertyValue = realEstateValue,
                IsBusiness = excessiveMaintainCosts,
                RealEstateType = realEstateType,
                Description = description,
                ShareOfPropertyOccupiedByOwner = Mapping.RealEstateHelper.GetShareOfPropertyOccupiedByOwner(rentalIncome),
            };
        }

        /// <summary>
        ///     Gets Debts of message
        /// </summary>
        /// <param name="liabilities">The list of liabilities of the message.</param>
        /// <param name="incomeDomicile">The target income domicile.</param>
        private void AddDebtsIncome(
            listOfLiabilitiesType liabilities,
            IncomeDomicile      incomeDomicile)
        {
            #region Private

            // Each private liability becomes a separate private credit debt.
            var privateDebts = liabilities?.privateLiabilities;

            if (privateDebts != null && privateDebts.Any())
            {
                foreach (var debt in privateDebts)
                {
                    // Liabilities and interest must parse as whole numbers. A failing entry is
                    // skipped, and the remaining entries are still added.
                    if (!int.TryParse(debt.liability, out var amount))
                    {
                        continue;
                    }

                    if (!int.TryParse(debt.liabilityInterest, out var interest))
                    {
                        continue;
                    }

                    // The identification text becomes the description, with the parsed amount and
                    // interest as whole numbers.
                    IncomeDetailDebt debts = new IncomeDetailDebt
                    {
                        Description = debt.identification,
                        DebtType = DebtType.PrivateCredit,
                        Amount = amount,
                        Interests = interest
                    };

                    incomeDomicile.IncomeDetails.Debts.Add(debts);
                }
            }

            #endregion

            #region Business

            // Business liabilities become their own business entries, carrying outside capital and
            // debt interest but no profit or assets.
            var businessDebts = liabilities?.businessLiabilities;

            if (businessDebts != null && businessDebts.Any())
            {
                foreach (var debt in businessDebts)
                {
                    // The same parsing rule applies as for private debts: an entry whose liability
                    // or interest is not a whole number is skipped.
                    if (!int.TryParse(debt.liability, out var amount))
                    {
                        continue;
                    }

                    if (!int.TryParse(debt.liabilityInterest, out var interest))
                    {
                        continue;
                    }

                    // These entries are appended after the businesses from AddBusinessIncome and
                    // are not merged with them.
                    IncomeDetailBusiness business = new IncomeDetailBusiness
                    {
                        Description = debt.identification,
                        OutsideCapital = amount,
                        InterestsOnDebts = interest,
                        BusinessType = BusinessType.SoleProprietorship
                    };

                    incomeDomicile.IncomeDetails.Business.Add(business);
                }
            }

            #endregion
        }

        /// <summary>
        ///     Gets the family from the message.
        /// </summary>
        /// <param name="mainform">The mainForm data of the message.</param>
        /// <returns>The family with values</returns>
        private Family GetFamilyFromMainform(mainFormType mainform)
        {
            // The partnership comes from partner 1's marital status. personDataPartner1 and
            // maritalStatusTax are dereferenced directly, so both must be present.
            var result = new Family
            {
                Partnership = PartnershipTypeMapper.Instance.Convert(mainform.personDataPartner1.maritalStatusTax
                    .maritalStatus),
                PersonLeading = GetPerson(mainform.personDataPartner1)
            };

            // A second person is only created when the message carries partner 2 data.
            if (mainform.personDataPartner2 != null)
            {
                result.PersonSecond = GetPerson(mainform.personDataPartner2, mainform.personDataPartner1);
            }

            #region Children

            // Children are only added for a non-empty child array.
            if (mainform.childData != null)
            {
                if (mainform.childData.Any())
                {
                    var children = this.GetChildren(mainform.childData);
                    result.Children.AddRange(children);
                }
            }

            #endregion

            return result;
        }

        /// <summary>
        ///     Gets a list of children from the message.
        /// </summary>
        /// <param name="dataChildren">The children data of the message.</param>
        /// <returns>The children from the message</returns>
        private List<Child> GetChildren(childDataType[] dataChildren)
        {
            // One Child is created per entry, in the order of the message array.
            List<Child> children = new List<Child>();
            for (int i = 0; i < dataChildren.Length; i++)
            {
                var currentChild = dataChildren[i];
                // The birth date may be partially known and is converted from the element name and
                // item pair. homeOrExternal true means Home.
                Child family = new Child
                {
                    Firstname = currentChild.personIdentification.firstName,
                    Lastname = currentChild.personIdentification.officialName,
                    DateOfBirth = DatePartiallyKnownConverter.Instance.Convert(
                        currentChild.personIdentification?.dateOfBirth?.Item,
                        currentChild.personIdentification?.dateOfBirth?.ItemElementName),
                    ChildrenHabitationType = currentChild.homeOrExternal
                        ? ChildrenHabitationType.Home
                        : ChildrenHabitationType.External
                };

                var dateOfBirth = family.DateOfBirth;
                // EducationUntilAge is only set when a birth date could be converted.
                if (dateOfBirth.HasValue)
                {
                    DateTime studyUntil = currentChild.correctTo;
                    int yearOfBirth = dateOfBirth.Value.Year;
                    // An unset correctTo (DateTime.MinValue) is replaced by the current time
                    // before the age is computed.
                    if (DateTime.MinValue >= studyUntil)
                    {
                        // set a default value
                        studyUntil = DateTime.Now;
                    }

                    // Age counts inclusively by calendar year. For example, born 2005 with
                    // correctTo in 2024 gives 20.
                    family.EducationUntilAge = studyUntil.Year - yearOfBirth + 1;
                }

                children.Add(family);
            }

            return children;
        }

        /// <summary>
        ///     Gets the person information from the message.
        /// </summary>
        /// <param name="partner1">The information of the first partner.</param>
        /// <returns>A <see cref="Person" />.</returns>
        private Person GetPerson(personDataPartner1Type partner1)
        {
            // Partner 1's own address is always used, and partner 2 may borrow it.
            var addressInformation = partner1.addressInformation;

            return this.GetPersonOfRoot(partner1, addressInformation);
        }

        /// <summary>
        ///     Gets the person information from the message.
        /// </summary>
        /// <param name="partner2">The information of the seconde partner.</param>
        /// <param name="partner1">The information of the first partner, in case fields are not transmitted for the second.</param>
        /// <returns>A <see cref="Person" />.</returns>
        private Person GetPerson(personDataPartner2Type partner2, personDataPartner1Type partner1)
        {
            // Partner 2 falls back to partner 1's address when it transmits none.
            var addressInformation = partner2.addressInformation;

            if (addressInformation == null)
            {
                addressInformation = partner1.addressInformation;
            }

            return this.GetPersonOfRoot(partner2, addressInformation);
        }

        /// <summary>
        ///     Gets the person information from the message.
        /// </summary>
        /// <param name="root">The information of the person.</param>
        /// <param name="addressInformation">Address information of the person.</param>
        /// <returns>A <see cref="Person" />.</returns>
        private Person GetPersonOfRoot(IPartnerBase root, addressType addressInformation)
        {
            // Both partner types are mapped through IPartnerBase, so one method serves partner 1
            // and partner 2 alike.
            var personIdentification = root.Identification;

            // addressInformation is dereferenced directly, so a non-null address is expected here.
            // The street is null when there is no postal address.
            Person person = new Person
            {
                FirstName = personIdentification.FirstName,
                LastName = personIdentification.LastName,

                Employer = root.Employer,
                EmployerCity = root.PlaceOfWork,
                Street = addressInformation.postalAddress?.addressInformation.street,
                PhonePrivate = root.PrivatePhoneNumber,
                PhoneBusiness = root.BusinessPhoneNumber,
                Denomination = DenominationConverter.Instance.GetDenominationType(root.Religion),
                OasiNumber = personIdentification.Vn.ToString(CultureInfo.CurrentCulture),
                Gender = GenderTypeMapper.Instance.Convert(personIdentification.Sex),
                DateOfBirth = DatePartiallyKnownConverter.Instance.Convert(
                    personIdentification.DateOfBirth?.Item,
                    personIdentification.DateOfBirth?.ItemElementName)
            };

            // The person is returned as built. The OASI number is the Vn value formatted with the
            // current culture.
            return person;
        }

        /// <summary>
        ///     Checks whether a value is between minimum and maximum (both are included).
        /// </summary>
        /// <param name="value">The value to test.</param>
        /// <param name="minimum">The minimum value.</param>
        /// <param name="maximum">The maximum value.</param>
        /// <typeparam name="T">The type of the compared values.</typeparam>
        /// <returns>true if value is between (both including): minimum, maximum</returns>
        private bool IsBetween<T>(T value, T minimum, T maximum)
        {
            // Both bounds are inclusive and compared with the default comparer. For example, 2022
            // with bounds 2022 and 2030 returns true.
            return Comparer<T>.Default.Compare(value, minimum) >= 0
                   && Comparer<T>.Default.Compare(value, maximum) <= 0;
        }
        #endregion
    }
}
