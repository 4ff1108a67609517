/*
 * Converts a tax declaration message into a DataImport Dossier that holds one IncomeVariant for a
 * single tax year. Map first reads two optional extensions, which arrive as raw XML inside the
 * message. It then builds the family and one main domicile, and MapFormData fills that domicile's
 * income details section by section. Real estate is mapped last and may add separate real-estate
 * domiciles beside the main one. Text and nullable amounts pass through DecimalNullConverter,
 * mostly becoming zero when absent. Cantonal figures fill the model fields, and any federal figure
 * that differs becomes an income correction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Federal;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using message = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4.message;
using addressType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.addressType;
using cantonAbbreviationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.cantonAbbreviationType;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2023
{
    using Dossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;
    using Person = LorroTia.SelneRel.Modules.DataImport.DataModel.Person;
    using securityEntryTypeCode = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.securityEntryTypeCode;

    /// <summary>
    /// Mapping
    /// </summary>
    internal class Mapper : MapperBase<DataStructure.eCH._0119_4.message>
    {
        /// <summary>
        /// This text is compared, ignoring case, with a property's cantonOrCountry in
        /// MapRealEstatesFormData. A match gives that property a foreign domicile with no canton
        /// and no municipality.
        /// </summary>
        private const string Foreign = "Ausland";
        /// <summary>
        /// One logger is shared by all instances and named after the declaring type of the static
        /// initializer, which is this class. It only records extension deserialization failures,
        /// just before they are rethrown.
        /// </summary>
        private static readonly ILogger _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Maps the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public Dossier Map(message message)
        {
            // Only a null message is rejected here. Other missing parts are mostly read as zero or
            // empty further down. MapFamily, however, dereferences mainForm, its first partner and
            // that partner's maritalStatusTax, so the message needs all three.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            // The content extension is read before the deduction extension. A malformed extension
            // makes either reader log and rethrow, so no dossier is built at all.
            contentExtension contentExtension = GetContentExtension(message);
            // SingleOrDefault gives null when the extension, its item list or a property list is
            // missing, and it throws when more than one property list is present. A null result
            // sends MapRealEstatesFormData to its fallback, which is built from the main form.
            contentExtensionListOfProperties cantonExtension = contentExtension?.Items?.OfType<contentExtensionListOfProperties>().SingleOrDefault();
            // This is null when the deduction section has no canton extension.
            // MapDeductionFormData then skips political donations and lottery costs and maps
            // everything else as usual.
            deductionExtension deductionExtension = GetDeductionExtension(message);

            return CreateDossier(message, cantonExtension, deductionExtension);
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public string GetIdentifier()
        {
            // Returns a text from the resource file that identifies this mapper. The value lives
            // in the resources, not in code.
            return Resources.bcz;
        }

        /// <summary>
        /// Gets the content extension.
        /// </summary>
        /// <param name="message">The message.</param>
        private contentExtension GetContentExtension(message message)
        {
            // The extension sits in the message as an XML element, and its OuterXml is handed to
            // the serializer. Any missing link in the null-conditional chain gives null.
            string extensionData = message.content?.cantonExtension?.Any?.OuterXml;
            contentExtension extension = null;

            // Blank or absent XML leaves the result null, so a message without an extension still
            // maps.
            if (!string.IsNullOrWhiteSpace(extensionData))
            {
                try
                {
                    extension = Serializer.Deserialize<contentExtension>(extensionData);
                }
                catch (Exception ex)
                {
                    // The failure is logged and then rethrown with a bare throw, which keeps the
                    // original stack trace. Map therefore fails for the whole message.
                    _logger.Error("Cannot read canton extension", ex);
                    throw;
                }
            }

            return extension;
        }

        /// <summary>
        /// Gets the deduction extension.
        /// </summary>
        /// <param name="message">The message.</param>
        private deductionExtension GetDeductionExtension(message message)
        {
            // Follows the same steps as GetContentExtension but reads the extension nested under
            // the main form's deduction section. Absent or blank XML again yields null.
            string extensionData = message.content?.mainForm?.deduction?.cantonExtension?.Any?.OuterXml;
            deductionExtension extension = null;

            if (!string.IsNullOrWhiteSpace(extensionData))
            {
                try
                {
                    extension = Serializer.Deserialize<deductionExtension>(extensionData);
                }
                catch (Exception ex)
                {
                    _logger.Error("Cannot read deduction extension", ex);
                    throw;
                }
            }

            return extension;
        }

        /// <summary>
        /// Creates the dossier.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="cantonExtension">The canton extension.</param>
        /// <param name="deductionExtension">The deduction extension.</param>
        private Dossier CreateDossier(message message, contentExtensionListOfProperties cantonExtension, deductionExtension deductionExtension)
        {
            IncomeVariant variant = CreateIncomeVariant(message, cantonExtension, deductionExtension);

            // Every dossier carries the same constant Version, whatever year the message covers.
            return new Dossier()
            {
                IncomeVariant = variant,
                Version = 103,
            };
        }

        /// <summary>
        /// Creates the income variant.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="cantonExtension">The canton extension.</param>
        /// <param name="deductionExtension">The deduction extension.</param>
        private IncomeVariant CreateIncomeVariant(message message, contentExtensionListOfProperties cantonExtension, deductionExtension deductionExtension)
        {
            IncomeVariant incomeVariant;
            // The tax year is the year of the header's periodFrom. Without a header it falls back
            // to the year before the clock's current year, so a message read in year Y without a
            // header maps to Y - 1.
            int year = message.header != null ? message.header.periodFrom.Year : DateTime.Now.Year - 1;
            DateTime startDate;
            DateTime endDate;
            IncomeDomicile incomeDomicile;

            // The family is built before any amounts are mapped, because the deduction and
            // business descriptions are formatted with the persons' names. A message without
            // mainForm or its first partner throws a NullReferenceException here.
            Family family = MapFamily(message.content?.mainForm);

            // The main domicile always spans the whole calendar year, from 1 January to 31
            // December. MapLifeInsurance compares policy years against StartDate.Year, and
            // real-estate domiciles copy both dates.
            startDate = new DateTime(year, 1, 1);
            endDate = new DateTime(year, 12, 31);

            // TaxPayerLeading receives exactly one Main domicile below. MapRealEstatesFormData
            // later looks it up with Single, so adding a second Main domicile would make that
            // lookup throw.
            incomeVariant = new IncomeVariant()
            {
                Year = year,
                Family = family,
                TaxPayerLeading = new IncomeTaxPayer()
            };

            swissMunicipalityType domicileType = message.content?.mainForm?.personDataPartner1?.taxMunicipality;
            cantonAbbreviationType? cantonAbbreviation = domicileType?.cantonAbbreviation;
            // When partner 1's tax municipality has no canton abbreviation, the canton defaults to
            // ZH. The municipality name may stay null.
            CantonType domicileCanton = cantonAbbreviation.HasValue ? CantonTypeMapper.Instance.Convert(cantonAbbreviation.Value) : CantonType.ZH;
            string domicileMunicipality = domicileType?.municipalityName;

            incomeDomicile = CreateIncomeDomicile(startDate, endDate, IncomeDomicileType.Main, domicileCanton, domicileMunicipality);
            incomeVariant.TaxPayerLeading.Domiciles.Add(incomeDomicile);

            // Form data is mapped only after the main domicile is already in the list, because
            // MapRealEstatesFormData looks it up there.
            MapFormData(message, cantonExtension, deductionExtension, incomeVariant, incomeDomicile);

            return incomeVariant;
        }

        /// <summary>
        /// Maps the form data.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="cantonExtension">The canton extension.</param>
        /// <param name="deductionExtension">The deduction extension.</param>
        /// <param name="incomeVariant">The income variant.</param>
        /// <param name="incomeDomicile">The domicile.</param>
        private void MapFormData(
            message message,
            contentExtensionListOfProperties cantonExtension,
            deductionExtension deductionExtension,
            IncomeVariant incomeVariant,
            IncomeDomicile incomeDomicile)
        {
            // Every section except real estate writes into this single main domicile. The order
            // matters in several places. MapJobExpensesData replaces purchase.OccupationalExpenses
            // and assigns the occupational expense totals. MapAssetFormData searches the asset
            // list it has just filled. MapDebtFormData appends business entries after those from
            // MapBusinessFormData. Real estate runs last, so the main domicile is the only one
            // that exists when it starts.
            MapRevenueFormData(message, incomeDomicile);
            MapBusinessFormData(message, incomeDomicile, incomeVariant.Family);
            MapPensionFormData(message, incomeDomicile);
            MapOtherRevenueFormData(message, incomeDomicile);
            MapDeductionFormData(message, incomeDomicile, incomeVariant.Family, deductionExtension);
            MapJobExpensesData(message, incomeDomicile);
            // Unlike its neighbours, this call reads message.content without a null check, so the
            // message must have content.
            MapDebtFormData(message.content.listOfLiabilities, incomeDomicile);
            MapAssetFormData(message, incomeDomicile);
            MapRealEstatesFormData(message, cantonExtension, incomeVariant);
        }

        /// <summary>
        /// Creates the income domicile.
        /// </summary>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <param name="domicileType">Type of the domicile.</param>
        /// <param name="cantonType">Type of the canton.</param>
        /// <param name="town">The town.</param>
        /// <returns>A domicile</returns>
        private IncomeDomicile CreateIncomeDomicile(DateTime startDate, DateTime endDate, IncomeDomicileType domicileType, CantonType? cantonType, string town)
        {
            // Canton and town are copied as given. CreateForeignDomicile passes null for both and
            // then marks the data as foreign.
            DomicileData domicileData = new DomicileData() { Canton = cantonType, Municipality = town };
            // IsMainTaxDomicile follows from the domicile type, so only Main domiciles count as
            // main. Each domicile gets its own new IncomeDetail, into which all later mapping
            // writes.
            return new IncomeDomicile()
            {
                DomicileData = domicileData,
                StartDate = startDate,
                EndDate = endDate,
                DomicileType = domicileType,
                IsMainTaxDomicile = domicileType == IncomeDomicileType.Main,
                IncomeDetails = new IncomeDetail(),
            };
        }

        /// <summary>
        /// Creates the foreign domicile.
        /// </summary>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <param name="domicileType">Type of the domicile.</param>
        private IncomeDomicile CreateForeignDomicile(DateTime startDate, DateTime endDate, IncomeDomicileType domicileType)
        {
            // Builds an ordinary domicile with no canton and no municipality, then sets the
            // foreign-country flag on its data.
            IncomeDomicile foreignDomicile = CreateIncomeDomicile(
                startDate,
                endDate,
                domicileType,
                null,
                null);

            foreignDomicile.DomicileData.IsForeignCountry = true;

            return foreignDomicile;
        }

        /// <summary>
        /// Maps the deduction form data.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="incomeDomicile">The domicile.</param>
        /// <param name="family">The family.</param>
        /// <param name="deductionExtension">The deduction extension.</param>
        private void MapDeductionFormData(message message, IncomeDomicile incomeDomicile, Family family, deductionExtension deductionExtension)
        {
            // Every deduction below writes into this one IncomeDetailVarious of the main domicile.
            // Most fields are assigned, while PaymentLobLeading is added to.
            IncomeDetailVarious various = incomeDomicile.IncomeDetails.Various;

            // Political donations add up the cantonal value of every amount entry across all
            // provision details, and a missing cantonal value counts as zero. Details holding
            // cantonal 200 and 300 give 500. A total of zero or less, or no details at all, leaves
            // the field untouched.
            decimal? politicalDonations = deductionExtension?.furtherDeductionProvisionDetail?.Sum(
                x => x.amount.Sum(a => DecimalNullConverter.Instance.GetDecimalValueOrZero(a.cantonalTax)));

            if (politicalDonations.HasValue && politicalDonations.Value > decimal.Zero)
            {
                various.DonationsPoliticalParties = politicalDonations.Value;
            }

            // Lottery winnings costs are not kept in a deduction field. They become a single
            // correction with both sums negated, which lowers cantonal and federal income
            // separately. Entries summing to 500 cantonal and 400 federal give a correction of
            // -500 and -400.
            if (deductionExtension?.furtherDeductionFreeTextTotalLotteryWinningsCosts?.Any() == true)
            {
                decimal lotteryCostsCanton = deductionExtension.furtherDeductionFreeTextTotalLotteryWinningsCosts.Sum(x => DecimalNullConverter.Instance.GetDecimalValueOrZero(x.cantonalTax));
                decimal lotteryCostsFederal = deductionExtension.furtherDeductionFreeTextTotalLotteryWinningsCosts.Sum(x => DecimalNullConverter.Instance.GetDecimalValueOrZero(x.federalTax));

                incomeDomicile.IncomeDetails.Corrections.Add(new IncomeDetailCorrection()
                {
                    Description = Resources.bbg,
                    ValueIncomeCanton = -lotteryCostsCanton,
                    ValueIncomeFederal = -lotteryCostsFederal,
                });
            }

            insurancePremiumsType insurancePremiums = message.content?.insurancePremiums;

            if (insurancePremiums != null)
            {
                // The premium reduction goes into its own field. The three private premium kinds
                // are added into HealthInsurancePrimes, and each missing kind counts as zero.
                various.HealthInsurancePrimesReduction = DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiums.deductionsPremiumsReduction);
                various.HealthInsurancePrimes =
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiums.privateHealthInsurance) +
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiums.privateAccidentInsurance) +
                    DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiums.privateLifeAndPensionInsurance);
            }

            deductionType deduction = message.content?.mainForm?.deduction;

            if (deduction != null)
            {
                // Alimony, child alimony and pension deductions are added up separately for each
                // tax level. The cantonal total fills AlimoniesPayed, and AddIncome records the
                // federal difference.
                decimal alimonyCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.paymentAlimony?.cantonalTax);
                decimal alimonyChildCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.paymentAlimonyChild?.cantonalTax);
                decimal pensionDeductionCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.paymentPensionDeduction?.cantonalTax);
                decimal alimonyFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.paymentAlimony?.federalTax);
                decimal alimonyChildFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.paymentAlimonyChild?.federalTax);
                decimal pensionDeductionFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.paymentPensionDeduction?.federalTax);
                decimal alimoniesCanton = alimonyCanton + alimonyChildCanton + pensionDeductionCanton;
                decimal alimoniesFederal = alimonyFederal + alimonyChildFederal + pensionDeductionFederal;

                various.AlimoniesPayed = alimoniesCanton;
                // Example: a cantonal total of 12000 and a federal total of 10000 give a
                // federal-only correction of 2000, described by the resource text.
                AddIncome(incomeDomicile, alimoniesCanton, alimoniesFederal, Resources.bbh);

                decimal handicapCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.furtherDeductionHandicap?.cantonalTax);
                decimal handicapFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.furtherDeductionHandicap?.federalTax);

                various.HandicapExpenses = handicapCanton;
                AddIncome(incomeDomicile, handicapCanton, handicapFederal, Resources.bbl);

                // Childcare is always stored as a non-positive number. A form value of 3000 and
                // one of -3000 both become -3000, for the canton and the federal level separately.
                various.CareOfInfantsCanton = Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.furtherDeductionNonparentalSuperVision?.cantonalTax)) * decimal.MinusOne;
                various.CareOfInfantsFederal = Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.furtherDeductionNonparentalSuperVision?.federalTax)) * decimal.MinusOne;

                // The cantonal provision amount loses its sign and is added to whatever
                // PaymentLobLeading already holds.
                various.PaymentLobLeading += Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.furtherDeductionProvision?.cantonalTax));

                decimal payment3ALeadingCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.provision3aPartner1Deduction?.cantonalTax);
                decimal payment3ALeadingFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.provision3aPartner1Deduction?.federalTax);

                various.Payment3ALeading = payment3ALeadingCanton;
                // The resource text is formatted with the person's first and last name. When the
                // person is missing, string.Format fills empty text for both placeholders instead
                // of failing.
                string descriptionLeading = string.Format(CultureInfo.CurrentCulture, Resources.bbo, family.PersonLeading?.FirstName, family.PersonLeading?.LastName);
                AddIncome(incomeDomicile, payment3ALeadingCanton, payment3ALeadingFederal, descriptionLeading);

                // The second partner is handled the same way even when the family has no second
                // person. Both amounts are then zero, so AddIncome adds no correction.
                decimal payment3ASecondCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.provision3aPartner2Deduction?.cantonalTax);
                decimal payment3ASecondFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.provision3aPartner2Deduction?.federalTax);

                various.Payment3ASecond = payment3ASecondCanton;
                string descriptionSecond = string.Format(CultureInfo.CurrentCulture, Resources.bbo, family.PersonSecond?.FirstName, family.PersonSecond?.LastName);
                AddIncome(incomeDomicile, payment3ASecondCanton, payment3ASecondFederal, descriptionSecond);
            }

            // Charity, supported persons and health costs come from the revenue calculation
            // section, not from the deduction section. Each cantonal value fills its field, and
            // each federal difference becomes a correction.
            revenueCalculationType revenueCalculation = message.content?.mainForm?.revenueCalculation;

            if (revenueCalculation != null)
            {
                decimal charityCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.deductionCharity?.cantonalTax);
                decimal charityFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.deductionCharity?.federalTax);

                various.DonationsCharity = charityCanton;
                AddIncome(incomeDomicile, charityCanton, charityFederal, Resources.bbj);

                decimal supportedPersonCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.socialDeductionSupportedPerson?.cantonalTax);
                decimal supportedPersonFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.socialDeductionSupportedPerson?.federalTax);

                various.AssistancePayed = supportedPersonCanton;
                AddIncome(incomeDomicile, supportedPersonCanton, supportedPersonFederal, Resources.bbi);

                decimal healthCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.deductionDiseaseAndAccident?.cantonalTax);
                decimal healthFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.deductionDiseaseAndAccident?.federalTax);

                various.HealthExpenses = healthCanton;
                AddIncome(incomeDomicile, healthCanton, healthFederal, Resources.bbm);
            }
        }

        /// <summary>
        /// Adds a federal income correction for the difference between the cantonal and the federal amount.
        /// </summary>
        /// <param name="incomeDomicile">The domicile.</param>
        /// <param name="incomeCanton">The cantonal amount.</param>
        /// <param name="taxableIncomeFederal">The federal amount.</param>
        /// <param name="description">The description.</param>
        private void AddIncome(IncomeDomicile incomeDomicile, decimal incomeCanton, decimal taxableIncomeFederal, string description)
        {
            // The correction carries zero for the canton and the canton-minus-federal difference
            // for the federal level, so it only shifts federal income. Cantonal 5000 with federal
            // 4200 gives +800 federal. Cantonal 4000 with federal 4500 gives -500. Equal amounts
            // add nothing.
            decimal difference = incomeCanton - taxableIncomeFederal;

            if (difference != decimal.Zero)
            {
                AddIncomeCorrection(incomeDomicile, decimal.Zero, difference, description);
            }
        }

        /// <summary>
        /// Adds the income correction.
        /// </summary>
        /// <param name="incomeDomicile">The domicile.</param>
        /// <param name="taxableIncomeCanton">The amount income canton.</param>
        /// <param name="taxableIncomeFederal">The amount income federal.</param>
        /// <param name="description">The description.</param>
        private void AddIncomeCorrection(IncomeDomicile incomeDomicile, decimal taxableIncomeCanton, decimal taxableIncomeFederal, string description)
        {
            // Values are stored exactly as given, with no change of sign. Callers decide the sign
            // and whether one level or both are affected.
            IncomeDetailCorrection incomeCorrection = new IncomeDetailCorrection()
            {
                Description = description,
                ValueIncomeCanton = taxableIncomeCanton,
                ValueIncomeFederal = taxableIncomeFederal,
            };
            incomeDomicile.IncomeDetails.Corrections.Add(incomeCorrection);
        }

        /// <summary>
        /// Maps the revenue form data.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="incomeDomicile">The domicile.</param>
        private void MapRevenueFormData(message message, IncomeDomicile incomeDomicile)
        {
            // Without a revenue section nothing is set here, and the purchase fields keep whatever
            // values the model starts with.
            revenueType revenueType = message?.content?.mainForm?.revenue;

            if (revenueType == null)
            {
                return;
            }

            IncomeDetailPurchase purchase = incomeDomicile.IncomeDetails.Purchase;

            // For each partner, main employment fills EmploymentNet and sideline employment fills
            // OtherIncome. A missing amount becomes zero.
            purchase.EmploymentNetLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueType.employedMainRevenue?.partner1Amount);
            purchase.EmploymentNetSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueType.employedMainRevenue?.partner2Amount);

            purchase.OtherIncomeLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueType.employedSidelineRevenue?.partner1Amount);
            purchase.OtherIncomeSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueType.employedSidelineRevenue?.partner2Amount);

            // The pension flags are copied through the null-conditional chain, so each stays null
            // when its partner section is absent.
            purchase.HasLobLeading = message.content?.mainForm?.personDataPartner1?.paymentPension;
            purchase.HasLobSecond = message.content?.mainForm?.personDataPartner2?.paymentPension;

            // Only a positive free-text amount is kept. It becomes a correction that raises
            // cantonal and federal income by the same value, with the form's free text as its
            // description.
            decimal freeTextAmount = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueType.restRevenueFreeTextAmount);

            if (freeTextAmount > 0)
            {
                string description = revenueType.restRevenueFreeText;
                AddIncomeCorrection(incomeDomicile, freeTextAmount, freeTextAmount, description);
            }
        }

        /// <summary>
        /// Maps the job expenses data.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="incomeDomicile">The income domicile.</param>
        private void MapJobExpensesData(message message, IncomeDomicile incomeDomicile)
        {
            // jobExpenses may be null. Every amount below then resolves to zero, and a fresh
            // expenses object still replaces any earlier one.
            jobExpensesFormType jobExpenses = message?.content?.jobExpenses;

            IncomeDetailPurchase purchase = incomeDomicile.IncomeDetails.Purchase;

            IncomeDetailOccupationalExpenses occupationalExpenses = new IncomeDetailOccupationalExpenses();

            // Travel costs add motor vehicle, bicycle or small motorbike, and public transport.
            // Only cantonal values are read here and for every other job expense in this method.
            occupationalExpenses.TravelCostsLeading =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.amountMotorvehicle?.cantonalTax) +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.bicycleOrSmallMotorbike?.cantonalTax) +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.ticketCostPublicTransport?.cantonalTax);

            occupationalExpenses.TravelCostsSecond =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.amountMotorvehicle?.cantonalTax) +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.bicycleOrSmallMotorbike?.cantonalTax) +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.ticketCostPublicTransport?.cantonalTax);

            occupationalExpenses.LunchOutCostsLeading =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.cateringNonSubsidized?.cantonalTax) +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.cateringSubsidized?.cantonalTax) +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.cateringShiftWork?.cantonalTax);

            occupationalExpenses.LunchOutCostsSecond =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.cateringNonSubsidized?.cantonalTax) +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.cateringSubsidized?.cantonalTax) +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.cateringShiftWork?.cantonalTax);

            occupationalExpenses.WeeklyStayCostsLeading =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.weekdayStay?.cantonalTax);

            occupationalExpenses.WeeklyStayCostsSecond =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.weekdayStay?.cantonalTax);

            purchase.OccupationalExpenses = occupationalExpenses;

            // Sideline costs and remaining job costs each come as a flat-rate figure and an
            // effective figure per partner. The larger figure of each pair is taken, and the two
            // results are added. A sideline pair of 800 flat and 1200 effective, with a remaining
            // pair of 2000 flat and 1500 effective, gives 1200 + 2000 = 3200.
            decimal occupationalExpensesFlatratePartner1 = DecimalNullConverter.Instance.GetDecimalValueOrZero(
                jobExpenses?.jobExpensePartner1?.sidelineFlatrate?.cantonalTax);

            decimal occupationalExpensesEffectivePartner1 = DecimalNullConverter.Instance.GetDecimalValueOrZero(
                jobExpenses?.jobExpensePartner1?.sidelineEffective?.cantonalTax);

            decimal occupationalExpensesFlatratePartner2 = DecimalNullConverter.Instance.GetDecimalValueOrZero(
                jobExpenses?.jobExpensePartner2?.sidelineFlatrate?.cantonalTax);

            decimal occupationalExpensesEffectivePartner2 = DecimalNullConverter.Instance.GetDecimalValueOrZero(
                jobExpenses?.jobExpensePartner2?.sidelineEffective?.cantonalTax);

            purchase.OccupationalExpensesLeading = Math.Max(occupationalExpensesFlatratePartner1, occupationalExpensesEffectivePartner1);
            purchase.OccupationalExpensesSecond = Math.Max(occupationalExpensesFlatratePartner2, occupationalExpensesEffectivePartner2);

            decimal restCostFlatratePartner1 = DecimalNullConverter.Instance.GetDecimalValueOrZero(
                jobExpenses?.jobExpensePartner1?.remainingJobCostFlatrate?.cantonalTax);

            decimal restCostFlatratePartner2 = DecimalNullConverter.Instance.GetDecimalValueOrZero(
                jobExpenses?.jobExpensePartner2?.remainingJobCostFlatrate?.cantonalTax);

            decimal restCostEffectivePartner1 = DecimalNullConverter.Instance.GetDecimalValueOrZero(
                jobExpenses?.jobExpensePartner1?.remainingJobCostEffective?.cantonalTax);

            decimal restCostEffectivePartner2 = DecimalNullConverter.Instance.GetDecimalValueOrZero(
                jobExpenses?.jobExpensePartner2?.remainingJobCostEffective?.cantonalTax);

            // This adds to the sideline maximum assigned a few lines above. That assignment has
            // already set a value, so the ?? 0M fallback never changes the result here.
            purchase.OccupationalExpensesLeading
                = (purchase.OccupationalExpensesLeading ?? 0M) + Math.Max(restCostFlatratePartner1, restCostEffectivePartner1);

            purchase.OccupationalExpensesSecond
                = (purchase.OccupationalExpensesSecond ?? 0M) + Math.Max(restCostFlatratePartner2, restCostEffectivePartner2);
        }

        /// <summary>
        /// Maps the pension form data.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="incomeDomicile">The domicile.</param>
        private void MapPensionFormData(message message, IncomeDomicile incomeDomicile)
        {
            // OASI amounts are assigned, while every other pension field in this method is added
            // to. Running the method twice on one domicile would double those other fields.
            IncomeDetailPension pension = incomeDomicile.IncomeDetails.Pensions;

            pension.OasiPensionLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.mainForm?.revenue?.insuranceAHVIV100Amount?.partner1Amount);
            pension.OasiPensionSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.mainForm?.revenue?.insuranceAHVIV100Amount?.partner2Amount);

            // Two pension entries are read for each partner. The first two go to the leading
            // person and the last two to the second person.
            pensionType pension1 = message.content?.mainForm?.revenue?.pension1Partner1;
            pensionType pension2 = message.content?.mainForm?.revenue?.pension2FPartner1;
            pensionType pension3 = message.content?.mainForm?.revenue?.pension1Partner2;
            pensionType pension4 = message.content?.mainForm?.revenue?.pension2FPartner2;

            MapPensionRevenue(pension1, incomeDomicile.IncomeDetails.Pensions, true);
            MapPensionRevenue(pension2, incomeDomicile.IncomeDetails.Pensions, true);
            MapPensionRevenue(pension3, incomeDomicile.IncomeDetails.Pensions, false);
            MapPensionRevenue(pension4, incomeDomicile.IncomeDetails.Pensions, false);

            partnerAmountType unemploymentInsurance = message.content?.mainForm?.revenue?.unemploymentInsurance;
            // Unemployment insurance is added per partner to the loss-of-acquisition compensation
            // fields.
            incomeDomicile.IncomeDetails.Pensions.LossOfAcquisitionCompensationLeading += DecimalNullConverter.Instance.GetDecimalValueOrZero(unemploymentInsurance?.partner1Amount);
            incomeDomicile.IncomeDetails.Pensions.LossOfAcquisitionCompensationSecond += DecimalNullConverter.Instance.GetDecimalValueOrZero(unemploymentInsurance?.partner2Amount);

            partnerAmountType childAllowance = message.content?.mainForm?.revenue?.childAllowances;
            // Child allowances of both partners are added into one shared field.
            incomeDomicile.IncomeDetails.Pensions.DirectlyPaidOutChildrenAndFamilyAllowance += DecimalNullConverter.Instance.GetDecimalValueOrZero(childAllowance?.partner1Amount);
            incomeDomicile.IncomeDetails.Pensions.DirectlyPaidOutChildrenAndFamilyAllowance += DecimalNullConverter.Instance.GetDecimalValueOrZero(childAllowance?.partner2Amount);

            // UnemploymentDailyAllowance is not set anywhere in this mapper. Whatever value it
            // already holds is added to OtherPension, and the field itself is left as it is.
            incomeDomicile.IncomeDetails.Pensions.OtherPensionLeading += incomeDomicile.IncomeDetails.Pensions.UnemploymentDailyAllowanceLeading;
            incomeDomicile.IncomeDetails.Pensions.OtherPensionSecond += incomeDomicile.IncomeDetails.Pensions.UnemploymentDailyAllowanceSecond;
        }

        /// <summary>
        /// Maps the pension revenue.
        /// </summary>
        /// <param name="formData">The form data.</param>
        /// <param name="pension">The income details.</param>
        /// <param name="forLeading">if set to <c>true</c> [for leading].</param>
        private void MapPensionRevenue(pensionType formData, IncomeDetailPension pension, bool forLeading)
        {
            // A missing pension entry adds nothing.
            if (formData == null)
            {
                return;
            }

            decimal value;

            // The percentage text decides both the target field and which amount is read. "40"
            // adds amount100 to LifeAnnuities, and "80" adds amount100 to LobPension80. "60",
            // "100" and any other text, null included, add amountFinal to OtherPension. For
            // example, percentage "80" with amount100 of 20000 adds 20000 to LobPension80 of the
            // chosen person.
            switch (formData.percentage)
            {
                case "40":
                    value = DecimalNullConverter.Instance.GetDecimalValueOrZero(formData.amount100);
                    if (forLeading)
                    {
                        pension.LifeAnnuitiesLeading += value;
                    }
                    else
                    {
                        pension.LifeAnnuitiesSecond += value;
                    }

                    break;
                case "60":
                    value = DecimalNullConverter.Instance.GetDecimalValueOrZero(formData.amountFinal);
                    if (forLeading)
                    {
                        pension.OtherPensionLeading += value;
                    }
                    else
                    {
                        pension.OtherPensionSecond += value;
                    }

                    break;
                case "80":
                    value = DecimalNullConverter.Instance.GetDecimalValueOrZero(formData.amount100);
                    if (forLeading)
                    {
                        pension.LobPension80Leading += value;
                    }
                    else
                    {
                        pension.LobPension80Second += value;
                    }

                    break;
                case "100":
                    value = DecimalNullConverter.Instance.GetDecimalValueOrZero(formData.amountFinal);

                    if (forLeading)
                    {
                        pension.OtherPensionLeading += value;
                    }
                    else
                    {
                        pension.OtherPensionSecond += value;
                    }

                    break;
                default:
                    value = DecimalNullConverter.Instance.GetDecimalValueOrZero(formData.amountFinal);

                    if (forLeading)
                    {
                        pension.OtherPensionLeading += value;
                    }
                    else
                    {
                        pension.OtherPensionSecond += value;
                    }

                    break;
            }
        }

        /// <summary>
        /// Maps the other revenue form data.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="incomeDomicile">The domicile.</param>
        private void MapOtherRevenueFormData(message message, IncomeDomicile incomeDomicile)
        {
            // Received alimony for the partner and for children is added to the existing total.
            // Training costs are assigned per partner from the job-oriented further education
            // section.
            var incomeVarious = incomeDomicile.IncomeDetails.Various;

            incomeVarious.AlimoniesReceived +=
                DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.mainForm?.revenue?.restRevenueAlimony) +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.mainForm?.revenue?.restRevenueAlimonyChild);

            incomeVarious.TrainingCostsLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(
                message.content?.jobOrientedFurtherEducationCost?.furtherEducationOwnCost?.partner1Amount);
            incomeVarious.TrainingCostsSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(
                message.content?.jobOrientedFurtherEducationCost?.furtherEducationOwnCost?.partner2Amount);
        }

        /// <summary>
        /// Maps the business form data.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="incomeDomicile">The domicile.</param>
        /// <param name="family">The family.</param>
        private void MapBusinessFormData(message message, IncomeDomicile incomeDomicile, Family family)
        {
            // The leading person's descriptions are formatted up front. One resource text serves
            // main businesses and the other serves sideline businesses.
            string descriptionLeading = string.Format(CultureInfo.CurrentCulture, Resources.bbu, family.PersonLeading?.FirstName, family.PersonLeading?.LastName);
            string descriptionLeadingMunicipality = string.Format(CultureInfo.CurrentCulture, Resources.bbv, family.PersonLeading?.FirstName, family.PersonLeading?.LastName);

            // Here content and mainForm are dereferenced without null checks. GetDecimalValue
            // returns nullable values, so absence can be told apart from an amount.
            decimal? businessLeading = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.asset?.selfEmployedbusinessCapital?.fiscalValue);
            decimal? businessRevenueLeading = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.revenue?.selfemployedMainRevenue?.partner1Amount);

            // The leading person gets a main business when either the business capital or the main
            // self-employed revenue is present. Whichever of the two is missing counts as zero.
            if (businessLeading != null || businessRevenueLeading != null)
            {
                decimal businessAssetsLeading = businessLeading ?? decimal.Zero;
                decimal businessProfitLeading = businessRevenueLeading ?? decimal.Zero;
                decimal businessDebt = decimal.Zero;

                // A negative capital is turned into debt. A fiscal value of -15000 becomes assets
                // of 0 and outside capital of 15000.
                if (businessAssetsLeading < decimal.Zero)
                {
                    businessDebt = businessAssetsLeading * decimal.MinusOne;
                    businessAssetsLeading = decimal.Zero;
                }

                IncomeDetailBusiness businessLeadingIncome = CreateIncomeDetailBusiness(businessAssetsLeading, businessProfitLeading, businessDebt, true, true, BusinessType.SoleProprietorship, descriptionLeading);
                incomeDomicile.IncomeDetails.Business.Add(businessLeadingIncome);
            }

            // A sideline business carries only a profit, with no assets and no debt, and is marked
            // as not main.
            decimal? businessSidelineLeading = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.revenue?.selfemployedSidelineRevenue?.partner1Amount);

            if (businessSidelineLeading != null)
            {
                IncomeDetailBusiness businessLeadingSidelineIncome = CreateIncomeDetailBusiness(decimal.Zero, businessSidelineLeading.Value, decimal.Zero, false, true, BusinessType.SoleProprietorship, descriptionLeadingMunicipality);
                incomeDomicile.IncomeDetails.Business.Add(businessLeadingSidelineIncome);
            }

            // The second person's businesses are mapped only when CommonHelper reports an active
            // second person for the converted partnership type. Otherwise the method stops here,
            // after the leading person's entries.
            if (!CommonHelper.IsSecondPersonActive(DataImport.Logic.Mapping.EnumConverter.PartnershipTypeConverter.Instance.Convert(family.Partnership)))
            {
                return;
            }

            string descriptionSecond = string.Format(CultureInfo.CurrentCulture, Resources.bbu, family.PersonSecond?.FirstName, family.PersonSecond?.LastName);

            string descriptionSecondMunicipality = string.Format(CultureInfo.CurrentCulture, Resources.bbv, family.PersonSecond?.FirstName, family.PersonSecond?.LastName);

            // Only revenue is read for the second person. Business capital from the form is
            // attached to the leading person alone.
            decimal? businessRevenueSecond = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.revenue?.selfemployedMainRevenue?.partner2Amount);

            if (businessRevenueSecond != null)
            {
                IncomeDetailBusiness businessSecondIncome = CreateIncomeDetailBusiness(decimal.Zero, businessRevenueSecond.Value, decimal.Zero, true, false, BusinessType.SoleProprietorship, descriptionSecond);
                incomeDomicile.IncomeDetails.Business.Add(businessSecondIncome);
            }

            decimal? businessSidelineSecond = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.revenue?.selfemployedSidelineRevenue?.partner2Amount);

            if (businessSidelineSecond != null)
            {
                IncomeDetailBusiness businessSecondSidelineIncome = CreateIncomeDetailBusiness(decimal.Zero, businessSidelineSecond.Value, decimal.Zero, false, false, BusinessType.SoleProprietorship, descriptionSecondMunicipality);
                incomeDomicile.IncomeDetails.Business.Add(businessSecondSidelineIncome);
            }
        }

        /// <summary>
        /// Creates the income detail business.
        /// </summary>
        /// <param name="assets">The assets.</param>
        /// <param name="profit">The profit.</param>
        /// <param name="outsideCapital">The outside capital.</param>
        /// <param name="isMain">if set to <c>true</c> [is main].</param>
        /// <param name="isLeading">if set to <c>true</c> [is leading].</param>
        /// <param name="businessType">Type of the business.</param>
        /// <param name="description">The description.</param>
        private static IncomeDetailBusiness CreateIncomeDetailBusiness(decimal assets, decimal profit, decimal outsideCapital, bool isMain, bool isLeading, BusinessType businessType, string description)
        {
            // The business type is passed through unchanged. Every caller in this mapper passes
            // SoleProprietorship.
            return new IncomeDetailBusiness()
            {
                Assets = assets,
                Profit = profit,
                OutsideCapital = outsideCapital,
                IsMain = isMain,
                IsLeading = isLeading,
                BusinessType = businessType,
                Description = description,
            };
        }

        /// <summary>
        /// Maps the asset form data.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="incomeDomicile">The domicile.</param>
        private void MapAssetFormData(message message, IncomeDomicile incomeDomicile)
        {
            // Movable property is mapped only when the asset section exists. Cash, life
            // insurances, vehicles, a free-text item and inheritance each become their own
            // entries.
            assetType asset = message?.content?.mainForm?.asset;
            revenueType revenue = message?.content?.mainForm?.revenue;

            if (asset != null)
            {
                MapPrivateAsset(asset.movablePropertyCashValue, incomeDomicile, AssetType.Misc, null, Resources.bbt);
                MapLifeInsurance(asset.movablePropertyLifeInsurances, incomeDomicile);
                MapPrivateAsset(asset.movablePropertyVehicle, incomeDomicile, AssetType.Vehicles, null, asset.moveablePropertyVehicleDescription);
                MapPrivateAsset(asset.movablePropertyFreeTextAmount, incomeDomicile, AssetType.Misc, null, asset.movablePropertyFreeText);

                // Inheritance is the only private asset that also carries income, taken from the
                // revenue section. Without a usable fiscal value, MapPrivateAsset still adds an
                // income-only entry when this income is present.
                decimal? income = DecimalNullConverter.Instance.GetDecimalValue(revenue?.restRevenueInheritanceEtc);
                MapPrivateAsset(asset.movablePropertyHeritageEtc, incomeDomicile, AssetType.UndistributedInheritance, income);
            }

            // Securities are mapped even when the asset section is missing.
            MapSecurities(message?.content?.listOfSecurities?.securityEntry, incomeDomicile);

            // This search runs after all private assets and securities have been added. Financial
            // management costs therefore land on the first entry that is neither a participation
            // nor a business asset, whichever section produced it.
            IncomeDetailAsset safeIncomeDetailAsset = incomeDomicile.IncomeDetails.Assets.FirstOrDefault(x => x.AssetType != AssetType.Participation && !x.IsBusinessAsset);

            taxAmountType deduction = message?.content?.mainForm?.deduction?.furtherDeductionFinancialManagement;

            if (deduction != null)
            {
                decimal cantonAmmount = DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.cantonalTax);
                decimal federalAmmount = DecimalNullConverter.Instance.GetDecimalValueOrZero(deduction.federalTax);

                // Only the cantonal amount is added to costs. When no suitable entry exists, a new
                // Misc asset holding just these costs is added instead.
                if (safeIncomeDetailAsset != null)
                {
                    safeIncomeDetailAsset.Costs += cantonAmmount;
                }
                else
                {
                    IncomeDetailAsset incomeDetail = CreateIncomeDetailAsset(AssetType.Misc, Resources.bbr, null, null, cantonAmmount, null);
                    incomeDomicile.IncomeDetails.Assets.Add(incomeDetail);
                }

                // The federal difference is recorded as a correction, the same way as for the
                // other deductions.
                AddIncome(incomeDomicile, cantonAmmount, federalAmmount, Resources.bbq);
            }
        }

        /// <summary>
        /// Maps the securities.
        /// </summary>
        /// <param name="securities">The securities.</param>
        /// <param name="incomeDomicile">The income domicile.</param>
        private void MapSecurities(securityEntryType[] securities, IncomeDomicile incomeDomicile)
        {
            if (securities == null || securities.Length == 0)
            {
                return;
            }

            int index = 0;
            securityEntryType asset = null;

            while (index < securities.Length)
            {
                asset = securities[index];

                // An entry without a code is treated as a plain security.
                if (!asset.codeSpecified)
                {
                    MapSecurityAsset(incomeDomicile, AssetType.Securities, asset);
                }
                else
                {
                    // The code picks the asset type, and only the account code turns on bond
                    // income handling. A code not listed here adds nothing.
                    switch (asset.code)
                    {
                        case securityEntryTypeCode.Item00:
                            MapSecurityAsset(incomeDomicile, AssetType.Account, asset, true);
                            break;

                        case securityEntryTypeCode.Item01:
                            MapSecurityAsset(incomeDomicile, AssetType.Securities, asset);
                            break;

                        case securityEntryTypeCode.Item02:
                            MapSecurityAsset(incomeDomicile, AssetType.Misc, asset);
                            break;

                        case securityEntryTypeCode.Item03:
                            MapSecurityAsset(incomeDomicile, AssetType.Misc, asset);
                            break;

                        case securityEntryTypeCode.Item04:
                            MapSecurityAsset(incomeDomicile, AssetType.Participation, asset);
                            break;
                    }
                }

                index++;
            }
        }

        /// <summary>
        /// Maps the security asset.
        /// </summary>
        /// <param name="incomeDomicile">The domicile.</param>
        /// <param name="assetType">Type of the asset.</param>
        /// <param name="security">The security.</param>
        /// <param name="bondIncomeHandling">if set to <c>true</c> [bond income handling].</param>
        private void MapSecurityAsset(IncomeDomicile incomeDomicile, AssetType assetType, securityEntryType security, bool bondIncomeHandling = false)
        {
            // A participation gets a participation part of 1, and every other type gets 0.
            decimal value = assetType == AssetType.Participation ? 1M : 0M;
            decimal taxValueEndOfYear = DecimalNullConverter.Instance.GetDecimalValueOrZero(security.taxValueEndOfYear?.cantonalTax);
            // Income is the sum of the A and B gross revenues. Both this income and the value use
            // cantonal figures only.
            decimal investmentIncome = DecimalNullConverter.Instance.GetDecimalValueOrZero(security.grossRevenueA?.cantonalTax) + DecimalNullConverter.Instance.GetDecimalValueOrZero(security.grossRevenueB?.cantonalTax);

            // An entry with neither a value nor any income is dropped, so empty rows create no
            // assets.
            if (taxValueEndOfYear == 0 && investmentIncome == 0)
            {
                return;
            }

            IncomeDetailAsset incomeDetail = CreateIncomeDetailAsset(assetType, security.detailedDescription, taxValueEndOfYear, investmentIncome, null, value, bondIncomeHandling);
            incomeDomicile.IncomeDetails.Assets.Add(incomeDetail);
        }

        /// <summary>
        /// Maps the private asset.
        /// </summary>
        /// <param name="privateAsset">The private asset.</param>
        /// <param name="incomeDomicile">The domicile.</param>
        /// <param name="assetType">Type of the asset.</param>
        /// <param name="incomeO">The income o.</param>
        /// <param name="description">The description.</param>
        private void MapPrivateAsset(privateBusinessType privateAsset, IncomeDomicile incomeDomicile, AssetType assetType, decimal? incomeO = null, string description = null)
        {
            int privateAssetValue;
            int businessAssetsValue;
            IncomeDetailAsset businessAssetDetailAsset = null;

            // Both amounts are parsed as integers. Text that is not a whole number, or is missing,
            // counts as absent.
            bool valueConverted = int.TryParse(privateAsset?.fiscalValue, out privateAssetValue);
            // A missing or unparsable business portion leaves businessAssetsValue at zero, so the
            // private entry keeps the full fiscal value.
            bool businessConverted = int.TryParse(privateAsset?.businessPortion, out businessAssetsValue);

            if (valueConverted)
            {
                IncomeDetailAsset incomeDetailAsset = CreateIncomeDetailAsset(
                    assetType,
                    description,
                    privateAssetValue - businessAssetsValue,
                    incomeO,
                    null,
                    null);

                incomeDomicile.IncomeDetails.Assets.Add(incomeDetailAsset);
            }
            else if (incomeO != null)
            {
                // Without a fiscal value an entry is still created when income is given, and its
                // value becomes zero.
                IncomeDetailAsset incomeDetailAsset = CreateIncomeDetailAsset(
                    assetType,
                    description,
                    null,
                    incomeO,
                    null,
                    null);

                incomeDomicile.IncomeDetails.Assets.Add(incomeDetailAsset);
            }

            if (businessConverted)
            {
                // The business asset entry gets the business portion, and the private entry above
                // the fiscal value less it. For example, a fiscal value of 50000 with a business
                // portion of 20000 gives 30000 private and 20000 business.
                businessAssetDetailAsset = CreateIncomeDetailAsset(
                    assetType,
                    description,
                    businessAssetsValue,
                    null,
                    null,
                    null,
                    true);

                incomeDomicile.IncomeDetails.Assets.Add(businessAssetDetailAsset);
            }
        }

        /// <summary>
        /// Creates the income detail asset.
        /// </summary>
        /// <param name="assetType">Type of the asset.</param>
        /// <param name="description">The description.</param>
        /// <param name="value">The value.</param>
        /// <param name="income">The income.</param>
        /// <param name="costs">The costs.</param>
        /// <param name="participationParts">The participation parts.</param>
        /// <param name="isBusinessAsset">if set to <c>true</c> [is business asset].</param>
        private IncomeDetailAsset CreateIncomeDetailAsset(AssetType assetType, string description, decimal? value, decimal? income, decimal? costs, decimal? participationParts, bool isBusinessAsset = false)
        {
            // Null amounts become zero. The description is copied as given and may be null.
            return new IncomeDetailAsset()
            {
                AssetType = assetType,
                Description = description,
                Value = value.GetValueOrDefault(),
                Income = income.GetValueOrDefault(),
                Costs = costs.GetValueOrDefault(),
                ParticipationPart = participationParts.GetValueOrDefault(),
                IsBusinessAsset = isBusinessAsset,
            };
        }

        /// <summary>
        /// Maps the life insurance.
        /// </summary>
        /// <param name="lifeInsurances">The life insurances.</param>
        /// <param name="incomeDomicile">The domicile.</param>
        private void MapLifeInsurance(moveablePropertyLifeInsuranceType[] lifeInsurances, IncomeDomicile incomeDomicile)
        {
            if (lifeInsurances == null || lifeInsurances.Length == 0)
            {
                return;
            }

            int index = 0;
            moveablePropertyLifeInsuranceType insurance = null;

            while (index < lifeInsurances.Length)
            {
                insurance = lifeInsurances[index];

                string validFromString = insurance.lifeInsuranceFixtureYear;
                bool validToConverted = int.TryParse(insurance.lifeInsuranceExpirationYear, out int validToYear);
                // minMaxConverted is true only when both the fixture year and the expiration year
                // parse as whole numbers.
                bool minMaxConverted = int.TryParse(validFromString, out int minYear) & validToConverted;
                bool validAsset;

                // With both years, the policy counts when the domicile's start year lies in the
                // range, with both ends included, so a start year equal to the expiration year
                // still counts. With only the expiration year, every start year up to it counts.
                // When only the fixture year parses, policies from that year on count.
                if (minMaxConverted)
                {
                    validAsset = IsBetween(incomeDomicile.StartDate.Year, minYear, validToYear);
                }
                else
                {
                    if (validToConverted)
                    {
                        validAsset = incomeDomicile.StartDate.Year <= validToYear;
                    }
                    else
                    {
                        validAsset = incomeDomicile.StartDate.Year >= minYear;
                    }
                }

                if (validAsset)
                {
                    // Only a whole-number fiscal value produces an asset, and the insurance
                    // company becomes its description.
                    if (int.TryParse(insurance.lifeInsuranceFiscalValue, out int value))
                    {
                        IncomeDetailAsset incomeDetailAsset = new IncomeDetailAsset()
                        {
                            AssetType = AssetType.LifeInsurance,
                            Value = value,
                            Description = insurance.lifeInsuranceCompany,
                        };

                        incomeDomicile.IncomeDetails.Assets.Add(incomeDetailAsset);
                    }
                }

                index++;
            }
        }

        /// <summary>
        /// Maps the real estates form data.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="cantonExtension">The canton extension.</param>
        /// <param name="incomeVariant">The income variant.</param>
        private void MapRealEstatesFormData(message message, contentExtensionListOfProperties cantonExtension, IncomeVariant incomeVariant)
        {
            // Exactly one main domicile exists at this point, created in CreateIncomeVariant. The
            // real-estate domiciles added below are not main, so this Single lookup keeps finding
            // exactly one.
            IncomeDomicile mainDomicile = incomeVariant.TaxPayerLeading.Domiciles.Single(x => x.IsMainTaxDomicile);
            assetType assetInformation = message?.content?.mainForm?.asset;
            revenueType revenueTypeInformation = message?.content?.mainForm?.revenue;
            List<contentExtensionListOfPropertiesProperty> property = cantonExtension?.property?.ToList();

            if (property != null)
            {
                foreach (contentExtensionListOfPropertiesProperty value in property)
                {
                    bool foreignRealEstate = string.Equals(value?.cantonOrCountry, Mapper.Foreign, StringComparison.InvariantCultureIgnoreCase);
                    string cantonOrCountry = value?.cantonOrCountry;
                    string town = value?.town;
                    IncomeDomicile domicile;

                    // A property with a blank canton or country is skipped entirely.
                    if (!string.IsNullOrWhiteSpace(cantonOrCountry))
                    {
                        domicile = null;

                        // An existing domicile is searched for only when the text converts to a
                        // canton. Properties in the same canton and municipality then share one
                        // domicile, and a property matching the main domicile's canton and town is
                        // attached to the main domicile. When the conversion fails, each such
                        // property gets a new domicile.
                        if (DataImport.Logic.Mapping.EnumConverter.CantonTypeConverter.Instance.TryConvertValue(
                                cantonOrCountry,
                                out CantonType? isCanton))
                        {
                            domicile = incomeVariant.TaxPayerLeading.Domiciles.SingleOrDefault(
                                x => x.DomicileData.Canton == isCanton && x.DomicileData.Municipality == town);
                        }

                        if (domicile == null)
                        {
                            // A new real-estate domicile copies the main domicile's start and end
                            // dates. It is foreign when the text matched the Foreign constant.
                            domicile = foreignRealEstate ? CreateForeignDomicile(mainDomicile.StartDate, mainDomicile.EndDate, IncomeDomicileType.RealEstate) : CreateIncomeDomicile(mainDomicile.StartDate, mainDomicile.EndDate, IncomeDomicileType.RealEstate, isCanton, town);
                            incomeVariant.TaxPayerLeading.Domiciles.Add(domicile);
                        }

                        // Rental income comes from the total rent earnings. The taxable property
                        // value prefers the commercial value and falls back to the capitalized
                        // value when no commercial value can be read.
                        decimal rental = DecimalNullConverter.Instance.GetDecimalValueOrZero(value.rentEarningsTotal);
                        // Non-blank flat-rate maintenance text marks both tax levels as lump sum
                        // and supplies the amount. Otherwise the real maintenance costs are used,
                        // and canton and federal get the same figure.
                        bool maintenanceIsLumpSum = !string.IsNullOrWhiteSpace(value.maintenanceCostsFlatRate);
                        decimal? commercialValue = DecimalNullConverter.Instance.GetDecimalValue(value.commercialValue);
                        decimal rentValue = commercialValue.HasValue ? commercialValue.GetValueOrDefault() : DecimalNullConverter.Instance.GetDecimalValueOrZero(value.capitalizedValue);
                        decimal maintenance = DecimalNullConverter.Instance.GetDecimalValueOrZero(!string.IsNullOrWhiteSpace(value.maintenanceCostsFlatRate) ? value.maintenanceCostsFlatRate : value.maintenanceCostsReal);

                        // Notional rental values stay zero for extension properties, and the town
                        // becomes the description.
                        IncomeDetailRealEstate incomeDetail = CreateIncomeDetailRealEstate(
                            decimal.Zero,
                            decimal.Zero,
                            rental,
                            maintenanceIsLumpSum,
                            maintenanceIsLumpSum,
                            maintenance,
                            maintenance,
                            rentValue,
                            false,
                            RealEstateType.Misc,
                            value.town);

                        domicile.IncomeDetails.RealEstates.Add(incomeDetail);
                    }
                }
            }
            else
            {
                // Without a property list from the extension, one real-estate domicile is prepared
                // from the main form's other-property revenue and market value. It is added to the
                // list only when at least one of the two is present.
                IncomeDomicile domicileevenue = CreateIncomeDomicile(mainDomicile.StartDate, mainDomicile.EndDate, IncomeDomicileType.RealEstate, CantonType.AG, string.Empty);
                decimal? mieteinnahmen = DecimalNullConverter.Instance.GetDecimalValue(revenueTypeInformation?.propertyRevenueOtherProperty);
                decimal? valueIncome = DecimalNullConverter.Instance.GetDecimalValue(assetInformation?.propertyMarketValue?.fiscalValue);

                if (mieteinnahmen != null || valueIncome != null)
                {
                    // Here the revenue fills both notional rental values, rental income stays
                    // zero, and a missing value becomes zero.
                    IncomeDetailRealEstate incomeDetail = CreateIncomeDetailRealEstate(
                        mieteinnahmen.GetValueOrDefault(),
                        mieteinnahmen.GetValueOrDefault(),
                        decimal.Zero,
                        false,
                        false,
                        decimal.Zero,
                        decimal.Zero,
                        valueIncome.GetValueOrDefault(),
                        false,
                        RealEstateType.Misc,
                        Resources.bdh);

                    domicileevenue.IncomeDetails.RealEstates.Add(incomeDetail);
                    incomeVariant.TaxPayerLeading.Domiciles.Add(domicileevenue);
                }
            }
        }

        /// <summary>
        /// Creates the income detail real estate.
        /// </summary>
        /// <param name="notionalRentalValueCanton">The notional rental value canton.</param>
        /// <param name="notionalRentalValueFederal">The notional rental value federal.</param>
        /// <param name="rentalIncome">The rental income.</param>
        /// <param name="expensesCantonLumpsum">if set to <c>true</c> [expenses canton lumpsum].</param>
        /// <param name="expensesFederalLumpsum">if set to <c>true</c> [expenses federal lumpsum].</param>
        /// <param name="expensesCanton">The expenses canton.</param>
        /// <param name="expensesFederal">The expenses federal.</param>
        /// <param name="taxablePropertyValue">The taxable property value.</param>
        /// <param name="isBusiness">if set to <c>true</c> [is business].</param>
        /// <param name="realEstateType">Type of the real estate.</param>
        /// <param name="description">The description.</param>
        private IncomeDetailRealEstate CreateIncomeDetailRealEstate(decimal notionalRentalValueCanton, decimal notionalRentalValueFederal, decimal rentalIncome, bool expensesCantonLumpsum, bool expensesFederalLumpsum, decimal expensesCanton, decimal expensesFederal, decimal taxablePropertyValue, bool isBusiness, RealEstateType realEstateType, string description)
        {
            // The owner-occupied share is derived from the rental income by RealEstateHelper.
            return new IncomeDetailRealEstate()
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
                ShareOfPropertyOccupiedByOwner = Mapping.RealEstateHelper.GetShareOfPropertyOccupiedByOwner(rentalIncome),
            };
        }

        /// <summary>
        /// Maps the debt form data.
        /// </summary>
        /// <param name="listOfLiabilities">The list of liabilities.</param>
        /// <param name="incomeDomicile">The domicile.</param>
        private void MapDebtFormData(listOfLiabilitiesType listOfLiabilities, IncomeDomicile incomeDomicile)
        {
            // Private liabilities become debts of type PrivateCredit. A null list or an empty list
            // adds nothing.
            liabilitiesListingType[] privateLiabilities = listOfLiabilities?.privateLiabilities;

            if (privateLiabilities != null)
            {
                if (privateLiabilities.Any())
                {
                    int index = 0;
                    liabilitiesListingType liability = null;

                    while (index < privateLiabilities.Length)
                    {
                        liability = privateLiabilities[index];

                        if (!int.TryParse(liability.liability, out var debtAmount))
                        {
                            // An entry whose amount or interest is not an integer is skipped.
                            // Later private entries and all business liabilities are still mapped.
                            index++;
                            continue;
                        }

                        if (!int.TryParse(liability.liabilityInterest, out var debtInterest))
                        {
                            index++;
                            continue;
                        }

                        IncomeDetailDebt incomeDetail = new IncomeDetailDebt()
                        {
                            Description = liability.identification,
                            DebtType = DebtType.PrivateCredit,
                            Amount = debtAmount,
                            Interests = debtInterest,
                        };

                        incomeDomicile.IncomeDetails.Debts.Add(incomeDetail);
                        index++;
                    }
                }
            }

            // Business liabilities are not stored as debts. They become extra sole-proprietorship
            // business entries that hold outside capital and interest, appended after the entries
            // from MapBusinessFormData.
            liabilitiesListingType[] redemptionFirst = listOfLiabilities?.businessLiabilities;

            if (redemptionFirst != null)
            {
                if (redemptionFirst.Any())
                {
                    int index = 0;
                    liabilitiesListingType liability = null;

                    while (index < redemptionFirst.Length)
                    {
                        liability = redemptionFirst[index];

                        if (!int.TryParse(liability.liability, out var debtAmount))
                        {
                            // The same rule applies here: an unparsable business liability is
                            // skipped, and the entries after it are still mapped.
                            index++;
                            continue;
                        }

                        if (!int.TryParse(liability.liabilityInterest, out var debtInterest))
                        {
                            index++;
                            continue;
                        }

                        IncomeDetailBusiness incomeDetail = new IncomeDetailBusiness()
                        {
                            Description = liability.identification,
                            OutsideCapital = debtAmount,
                            InterestsOnDebts = debtInterest,
                            BusinessType = BusinessType.SoleProprietorship,
                        };

                        incomeDomicile.IncomeDetails.Business.Add(incomeDetail);

                        index++;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the family.
        /// </summary>
        /// <param name="forms">The forms.</param>
        private Family MapFamily(mainFormType forms)
        {
            // The partnership type comes from partner 1's tax marital status. Partner 1 and its
            // maritalStatusTax must be present, or this throws.
            Family family = new Family()
            {
                Partnership = PartnershipTypeMapper.Instance.Convert(forms.personDataPartner1.maritalStatusTax.maritalStatus),
                PersonLeading = MapPersonDataPartnerLeading(forms.personDataPartner1),
            };

            // A second person is added whenever partner 2 data exists, whatever the partnership
            // type. MapBusinessFormData makes its own partnership check.
            if (forms.personDataPartner2 != null)
            {
                family.PersonSecond = MapPersonDataPartnerSecond(forms.personDataPartner2, forms.personDataPartner1);
            }

            if (forms.childData != null && forms.childData.Any())
            {
                List<Child> children = MapChildren(forms.childData);
                family.Children.AddRange(children);
            }

            return family;
        }

        /// <summary>
        /// Maps the children.
        /// </summary>
        /// <param name="children">The children.</param>
        private List<Child> MapChildren(DataStructure.eCH._0119_4.childDataType[] children)
        {
            List<Child> mappedChildren = new List<Child>();

            foreach (DataStructure.eCH._0119_4.childDataType child in children)
            {
                // Children marked homeOrExternal are mapped with habitation type External, all
                // others with habitation type Home.
                Child newChild = new Child()
                {
                    Firstname = child.personIdentification.firstName,
                    Lastname = child.personIdentification.officialName,
                    DateOfBirth = DatePartiallyKnownConverter.Instance.Convert(child.personIdentification?.dateOfBirth?.Item, child.personIdentification?.dateOfBirth?.ItemElementName),
                    ChildrenHabitationType = child.homeOrExternal ? ChildrenHabitationType.External : ChildrenHabitationType.Home,
                };

                // EducationUntilAge is computed only when a birth date could be converted.
                // Otherwise it keeps whatever value the model starts with.
                DateTime? date = newChild.DateOfBirth;

                if (date != null)
                {
                    int birthYear = date.Value.Year;
                    DateTime educationEnd = child.correctTo;

                    // A correctTo equal to DateTime.MinValue, the default value of the type, is
                    // replaced by the current time. The age counts both the birth year and the end
                    // year, so a child born in year B with correctTo in year B + 18 gets 19.
                    if (DateTime.MinValue >= educationEnd)
                    {
                        educationEnd = DateTime.Now;
                    }

                    newChild.EducationUntilAge = educationEnd.Year - birthYear + 1;
                }

                mappedChildren.Add(newChild);
            }

            return mappedChildren;
        }

        /// <summary>
        /// Maps the person data partner.
        /// </summary>
        /// <param name="formSelf">The form.</param>
        private Person MapPersonDataPartnerLeading(personDataPartner1Type formSelf)
        {
            // Partner 1 is always mapped with its own address.
            return MapPersonDataBase(formSelf, formSelf.addressInformation);
        }

        /// <summary>
        /// Maps the person data partner2.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="personDataPartner1">The person data partner1.</param>
        private Person MapPersonDataPartnerSecond(personDataPartner2Type form, personDataPartner1Type personDataPartner1)
        {
            // Partner 2 falls back to partner 1's address when it has none of its own, so both
            // persons then get the same street.
            addressType address = form.addressInformation ?? personDataPartner1.addressInformation;
            return MapPersonDataBase(form, address);
        }

        /// <summary>
        /// Maps the person data base.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="address">The addressInformation.</param>
        private Person MapPersonDataBase(IPartnerBase form, addressType address)
        {
            // Works on IPartnerBase, so both partner types share this one mapping. The address
            // must not be null, while a missing postal address only leaves Street null.
            var personIdentification = form.Identification;

            Person person = new Person()
            {
                FirstName = personIdentification.FirstName,
                LastName = personIdentification.LastName,
                Employer = form.Employer,
                EmployerCity = form.PlaceOfWork,
                Street = address.postalAddress?.addressInformation.street,
                PhonePrivate = form.PrivatePhoneNumber,
                PhoneBusiness = form.BusinessPhoneNumber,
                Denomination = DenominationConverter.Instance.GetDenominationType(form.Religion),
                OasiNumber = personIdentification.Vn.ToString(CultureInfo.CurrentCulture),
                Gender = GenderTypeMapper.Instance.Convert(personIdentification.Sex),
                DateOfBirth = DatePartiallyKnownConverter.Instance.Convert(personIdentification.DateOfBirth?.Item, personIdentification.DateOfBirth?.ItemElementName),
            };

            return person;
        }

        /// <summary>
        /// Determines whether the value lies between the minimum and the maximum, both included.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="min">The minimum.</param>
        /// <param name="max">The maximum.</param>
        private bool IsBetween<T>(T value, T min, T max)
        {
            // Uses the default comparer of T, and both bounds count as inside. Value 5 in the
            // range 1 to 5 returns true, and value 6 returns false.
            return Comparer<T>.Default.Compare(value, min) >= 0 && Comparer<T>.Default.Compare(value, max) <= 0;
        }
    }
}
