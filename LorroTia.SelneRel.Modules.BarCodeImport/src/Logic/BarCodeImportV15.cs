/*
 * Converts a deserialized barcode message into an import dossier that holds one income variant.
 * ImportBarCode rejects a null message and deserializes up to three optional canton extension XML
 * fragments (content, revenue, deduction). CreateIncomeVariant then builds the family and a
 * leading taxpayer with a single main domicile covering the tax year. FillDomiciles fills that
 * domicile in a fixed order: income, businesses, pensions, various items, deductions, occupational
 * expenses, debts and assets, and finally real estate, which may add more domiciles. Cantonal
 * values are stored in the detail fields, and a federal value that differs is recorded as a
 * correction on the main domicile.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2016;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using DataImportMapping = LorroTia.SelneRel.Modules.DataImport.Logic.Mapping;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.TransformationrulesDefault;
using ImportDossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// Importer class for dossiers compliant to eCH 2015_3 in version 103
    /// </summary>
    /// <seealso cref="LorroTia.SelneRel.Modules.BarCodeImport.Logic.BarCodeImportInterface{LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.message}" />
    internal class BarCodeImportV15 : BarCodeImportInterface<message>
    {
        #region Public methods

        /// <summary>
        /// Entry point. It throws ArgumentNullException for a null message. Each extension is
        /// optional and stays null when its XML is missing or blank, but a malformed extension is
        /// logged and its exception reaches the caller. The instance keeps no state between calls,
        /// so each call builds a new dossier from the message alone.
        /// </summary>
        public ImportDossier ImportBarCode(message message)
        {
            // Both locals start as null and are passed on unchanged when the message has no
            // matching extension, so every consumer further down must accept null for them.
            revenueExtension revenueExtension = null;
            deductionExtension deductionExtension = null;

            #region Check preconditions
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }
            #endregion

            var content = ReadContentExtension(message);
            // Only one list-of-properties item may appear among the content extension items.
            // SingleOrDefault throws InvalidOperationException when there are two or more, and
            // gives null when there are none or when the extension itself is absent.
            var listOfProperties = content?.Items?.OfType<contentExtensionListOfProperties>()
                .SingleOrDefault();

            revenueExtension = ReadRevenueExtension(message);
            deductionExtension = ReadDeductionExtension(message);
            return CreateDossier(message, listOfProperties, revenueExtension, deductionExtension);
        }

        /// <summary>
        /// Returns a sample payload kept in the assembly resources, so callers can run this
        /// importer without a real barcode.
        /// </summary>
        public string GetSampleCode()
        {
            return Resources.BarCodeSampleV15;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Reads the outer XML of the Any element under the content's canton extension and
        /// deserializes it. A null link anywhere in the chain content, cantonExtension, Any gives
        /// null, and so does a blank string. Both cases return null without logging.
        /// </summary>
        private contentExtension ReadContentExtension(message message)
        {
            contentExtension contentExtension = null;
            var extension = message.content?.cantonExtension?.Any?.OuterXml;
            if (!string.IsNullOrWhiteSpace(extension))
            {
                try
                {
                    contentExtension = Serializer.Deserialize<contentExtension>(extension);
                }
                catch (Exception exception)
                {
                    // The failure is logged and then rethrown with a bare throw, which keeps the
                    // original stack trace. The whole import therefore fails instead of going on
                    // with partial extension data.
                    _log.Error("Cannot read canton extension", exception);
                    throw;
                }
            }

            return contentExtension;
        }

        /// <summary>
        /// Same pattern as ReadContentExtension, reading the extension attached to the main form's
        /// revenue section. FillRealEstates reads propertyCantonOrCountry from the result to decide
        /// where the owner's own house belongs.
        /// </summary>
        private revenueExtension ReadRevenueExtension(message message)
        {
            revenueExtension revenueExtension = null;
            var extension = message.content?.mainForm?.revenue?.cantonExtension?.Any?.OuterXml;
            if (!string.IsNullOrWhiteSpace(extension))
            {
                try
                {
                    revenueExtension = Serializer.Deserialize<revenueExtension>(extension);
                }
                catch (Exception exception)
                {
                    _log.Error("Cannot read revenue extension", exception);
                    throw;
                }
            }

            return revenueExtension;
        }

        /// <summary>
        /// Same pattern for the extension of the main form's deduction section. FillDeductions
        /// reads the political party donation amounts from the result.
        /// </summary>
        private deductionExtension ReadDeductionExtension(message message)
        {
            deductionExtension deductionExtension = null;
            var extension = message.content?.mainForm?.deduction?.cantonExtension?.Any?.OuterXml;
            if (!string.IsNullOrWhiteSpace(extension))
            {
                try
                {
                    deductionExtension = Serializer.Deserialize<deductionExtension>(extension);
                }
                catch (Exception exception)
                {
                    _log.Error("Cannot read deduction extension", exception);
                    throw;
                }
            }

            return deductionExtension;
        }

        /// <summary>
        /// Wraps the income variant in a dossier and sets the fixed format version 103, which
        /// consumers can use to identify the data layout.
        /// </summary>
        private ImportDossier CreateDossier(message message, contentExtensionListOfProperties listOfProperties, revenueExtension revenueExtension, deductionExtension deductionExtension)
        {
            var incomeVariant = CreateIncomeVariant(message, listOfProperties, revenueExtension, deductionExtension);
            return new ImportDossier
            {
                IncomeVariant = incomeVariant,
                Version = 103,
            };
        }

        /// <summary>
        /// Works out the tax year, builds the family, and creates the leading taxpayer with exactly
        /// one main domicile. FillDomiciles then fills that domicile and may add real-estate
        /// domiciles next to it.
        /// </summary>
        private IncomeVariant CreateIncomeVariant(message message, contentExtensionListOfProperties listOfProperties, revenueExtension revenueExtension, deductionExtension deductionExtension)
        {
            var incomeVariant = new IncomeVariant();
            var header = message.header;
            // The year comes from the header's periodFrom. Without a header the previous calendar
            // year is used: a run during year N gives N-1.
            var year = header?.periodFrom.Year ?? DateTime.Now.Year - 1;
            incomeVariant.Year = year;
            var mainForm = message.content?.mainForm;
            // The family is built before any domicile is filled, because FillBusinesses and
            // FillDeductions read partner names and the partnership type from it.
            incomeVariant.Family = CreateFamily(mainForm);
            incomeVariant.TaxPayerLeading = new IncomeTaxPayer();
            // The domicile spans the whole calendar year, 1 January to 31 December. Every
            // real-estate domicile created later copies its start and end dates from this leading
            // domicile.
            var start = new DateTime(year, 1, 1);
            var end = new DateTime(year, 12, 31);
            var municipalityType = message.content?.mainForm?.personDataPartner1?.taxMunicipality?.cantonAbbreviation;
            // The canton comes from partner 1's tax municipality abbreviation when one is present,
            // converted by the 2015_3 canton converter. Without it the canton defaults to ZH.
            var canton = municipalityType.HasValue ? CantonTypeConverter_2015_3.Instance.ToCantonType(municipalityType.Value) : CantonType.ZH;
            var municipality = mainForm?.personDataPartner1?.taxMunicipality?.municipalityName;
            // Passing the Main type makes CreateIncomeDomicile set IsMainTaxDomicile.
            // FillRealEstates uses that flag to find this domicile again.
            var leadingDomicile = CreateIncomeDomicile(start, end, IncomeDomicileType.Main, canton, municipality);
            incomeVariant.TaxPayerLeading.Domiciles.Add(leadingDomicile);
            FillDomiciles(message, listOfProperties, revenueExtension, deductionExtension, incomeVariant, leadingDomicile);
            return incomeVariant;
        }

        /// <summary>
        /// Copies the values onto a new business detail. Callers use isMain to tell a main business
        /// from a sideline, and isLeading to tell partner 1 from partner 2.
        /// </summary>
        private static IncomeDetailBusiness CreateBusiness(decimal assets, decimal profit, decimal outsideCapital, bool isMain, bool isLeading, BusinessType businessType, string description)
        {
            var business = new IncomeDetailBusiness
            {
                Assets = assets,
                Profit = profit,
                OutsideCapital = outsideCapital,
                IsMain = isMain,
                IsLeading = isLeading,
                BusinessType = businessType,
                Description = description
            };
            return business;
        }

        /// <summary>
        /// Every step except the last writes only into the leading domicile. FillRealEstates runs
        /// last and gets the whole variant because it may add domiciles. Several steps add to
        /// existing totals with += or append corrections, so running a step twice would double its
        /// amounts.
        /// </summary>
        private void FillDomiciles(message message, contentExtensionListOfProperties listOfProperties, revenueExtension revenueExtension, deductionExtension deductionExtension, IncomeVariant incomeVariant, IncomeDomicile leadingDomicile)
        {
            FillPurchase(message, leadingDomicile);
            FillBusinesses(message, leadingDomicile, incomeVariant.Family);
            FillLifeAnnuities(message, leadingDomicile);
            FillVarious(message, leadingDomicile);
            FillDeductions(message, leadingDomicile, incomeVariant.Family, deductionExtension);
            FillOccupationalExpenses(message, leadingDomicile);
            ReadDebts(message.content.listOfLiabilities, leadingDomicile);
            ReadAssets(message, leadingDomicile);
            FillRealEstates(message, listOfProperties, revenueExtension, deductionExtension, incomeVariant);
        }

        /// <summary>
        /// Real estate comes from three sources: the main form's own house or flat, the extension's
        /// property list, and, only when that list is absent, the aggregated other-property values.
        /// Each entry goes onto the main domicile, onto an existing domicile with the same canton
        /// and municipality, or onto a newly added real-estate domicile.
        /// </summary>
        private void FillRealEstates(message message, contentExtensionListOfProperties listOfProperties, revenueExtension revenueExtension, deductionExtension deductionExtension, IncomeVariant incomeVariant)
        {
            // Single throws unless exactly one domicile carries the main flag. At this point only
            // the leading domicile created in CreateIncomeVariant has it.
            var leadingDomicile = incomeVariant.TaxPayerLeading.Domiciles.Single(domicile => domicile.IsMainTaxDomicile);
            var assetType = message?.content?.mainForm?.asset;
            var mainFormRevenue = message?.content?.mainForm?.revenue;
            // The own-home entry is created only when the asset section has a house-or-flat entry
            // and the revenue section also exists.
            if (assetType?.propertyHouseOrFlat != null && mainFormRevenue != null)
            {
                var notionalRentalValue = DecimalNullConverter.Instance.GetDecimalValueOrZero(mainFormRevenue.propertyNotionalRentalValue);
                var rentalIncome = DecimalNullConverter.Instance.GetDecimalValueOrZero(mainFormRevenue.propertyRevenueRent);
                var effectiveExpenses = DecimalNullConverter.Instance.GetDecimalValueOrZero(mainFormRevenue.propertyDeductionEffective);
                // The flat-rate amount is read as nullable because whether it is present, not what
                // it holds, decides between flat-rate and effective expenses.
                var flatRateExpenses = DecimalNullConverter.Instance.GetDecimalValue(mainFormRevenue.propertyDeductionFlatrate);
                var isFlatRate = flatRateExpenses.HasValue;
                // Example: flat rate present (even 0) with effective 5000 gives expenses 0 and
                // both lumpsum flags true. Flat rate absent with effective 5000 gives expenses
                // 5000 and flags false.
                var expenses = isFlatRate ? decimal.Zero : effectiveExpenses;
                var taxablePropertyValue = DecimalNullConverter.Instance.GetDecimalValueOrZero(assetType.propertyHouseOrFlat.fiscalValue);
                // The same notional rental value and the same expense figure are passed for canton
                // and federal, and the entry is never marked as business property.
                var realEstateHouse = CreateRealEstate(notionalRentalValue,
                    notionalRentalValue,
                    rentalIncome,
                    isFlatRate,
                    isFlatRate,
                    expenses,
                    expenses,
                    taxablePropertyValue,
                    false,
                    RealEstateType.FamilyHome,
                    Resources.tx_building_exempted_home);

                // The house leaves the main domicile only when the revenue extension names a
                // canton or country and the asset section gives a town. In every other case it
                // stays on the leading domicile.
                if (revenueExtension?.propertyCantonOrCountry != null && assetType.propertyHouseOrFlatTown != null)
                {
                    // This is a case-insensitive comparison with the Abroad constant. A match puts
                    // the house into a new foreign-country domicile, which is always created new
                    // and never reused.
                    if (string.Equals(revenueExtension.propertyCantonOrCountry, Abroad, StringComparison.InvariantCultureIgnoreCase))
                    {
                        var foreignDomicile = CreateIncomeDomicileForeignCountry(leadingDomicile.StartDate, leadingDomicile.EndDate, IncomeDomicileType.RealEstate);
                        foreignDomicile.IncomeDetails.RealEstates.Add(realEstateHouse);
                        incomeVariant.TaxPayerLeading.Domiciles.Add(foreignDomicile);
                    }
                    else
                    {
                        IncomeDomicile realEstateDomicile = null;
                        // When the text converts to a canton, an existing domicile with that
                        // canton and the town as municipality is reused. SingleOrDefault throws if
                        // two such domiciles already exist.
                        if (DataImportMapping.EnumConverter.CantonTypeConverter.Instance.TryConvertValue(revenueExtension.propertyCantonOrCountry, out var targetCanton))
                        {
                            realEstateDomicile = incomeVariant.TaxPayerLeading.Domiciles.SingleOrDefault(data =>
                                data.DomicileData.Canton == targetCanton && data.DomicileData.Municipality == assetType.propertyHouseOrFlatTown);
                        }

                        // With no match, a real-estate domicile is created and added. A later
                        // property in the same canton and town will then be placed on it.
                        if (realEstateDomicile is null)
                        {
                            realEstateDomicile =
                                CreateIncomeDomicile(leadingDomicile.StartDate, leadingDomicile.EndDate, IncomeDomicileType.RealEstate, targetCanton, assetType.propertyHouseOrFlatTown);
                            incomeVariant.TaxPayerLeading.Domiciles.Add(realEstateDomicile);
                        }

                        realEstateDomicile.IncomeDetails.RealEstates.Add(realEstateHouse);
                    }
                }
                else
                {
                    leadingDomicile.IncomeDetails.RealEstates.Add(realEstateHouse);
                }
            }


            // Each entry of the extension's property list is placed by its cantonOrCountry and
            // town. Entries whose cantonOrCountry is blank are skipped entirely.
            if (listOfProperties?.property != null)
            {
                foreach (var securityEntryType in listOfProperties.property)
                {
                    // A property counts as abroad whenever countryIfAbroad is non-null, whatever
                    // its content.
                    var isAbroad = securityEntryType?.countryIfAbroad != null;
                    var townOrCountry = securityEntryType?.cantonOrCountry;
                    var town = securityEntryType?.town;

                    if (!string.IsNullOrWhiteSpace(townOrCountry))
                    {
                        IncomeDomicile? incomeDomicile = null;
                        // The lookup runs only when the text converts to a canton. Otherwise
                        // incomeDomicile stays null and a new domicile is created below.
                        if (DataImportMapping.EnumConverter.CantonTypeConverter.Instance.TryConvertValue(townOrCountry, out var cantonType))
                        {
                            incomeDomicile = incomeVariant.TaxPayerLeading.Domiciles.SingleOrDefault(item =>
                                item.DomicileData.Canton == cantonType && item.DomicileData.Municipality == town);
                        }
                        

                        if (incomeDomicile == null)
                        {
                            // The new domicile is a foreign one for entries abroad and otherwise a
                            // canton domicile with the converted canton and the town. It is added
                            // to the list, so later entries with the same canton and town reuse
                            // it. Foreign domiciles have a null canton, so these lookups never
                            // match them.
                            incomeDomicile = isAbroad
                                ? CreateIncomeDomicileForeignCountry(leadingDomicile.StartDate, leadingDomicile.EndDate, IncomeDomicileType.RealEstate)
                                : CreateIncomeDomicile(leadingDomicile.StartDate, leadingDomicile.EndDate, IncomeDomicileType.RealEstate, cantonType, town);
                            incomeVariant.TaxPayerLeading.Domiciles.Add(incomeDomicile);
                        }

                        var rentEarnings = DecimalNullConverter.Instance.GetDecimalValueOrZero(securityEntryType.rentEarningsTotal);

                        // Flat rate is chosen whenever the flat-rate maintenance text is
                        // non-blank.
                        bool flatRate = !string.IsNullOrWhiteSpace(securityEntryType.maintenanceCostsFlatRate);
                        decimal? commercialValue = DecimalNullConverter.Instance.GetDecimalValue(securityEntryType.commercialValue);
                        bool hasCommercialValue = commercialValue.HasValue;

                        // A commercial value takes precedence. For example, commercial 500000 with
                        // capitalized 400000 gives 500000. Without a commercial value the
                        // capitalized value is used, or zero when both are missing.
                        decimal capitalized = hasCommercialValue ? commercialValue.GetValueOrDefault() : DecimalNullConverter.Instance.GetDecimalValueOrZero(securityEntryType.capitalizedValue);
                        // The maintenance figure comes from the same text that set flatRate: the
                        // flat-rate text when it is non-blank, else the real-costs text. The same
                        // figure is then used for both canton and federal.
                        decimal maintenance = DecimalNullConverter.Instance.GetDecimalValueOrZero(String.IsNullOrWhiteSpace(securityEntryType.maintenanceCostsFlatRate) ? securityEntryType.maintenanceCostsReal : securityEntryType.maintenanceCostsFlatRate);

                        // Entries from the property list get zero notional rental values and use
                        // their town as the description.
                        var realEstate = CreateRealEstate(decimal.Zero, decimal.Zero, rentEarnings, flatRate, flatRate, maintenance, maintenance, capitalized, false, RealEstateType.FamilyHome, securityEntryType.town);
                        incomeDomicile.IncomeDetails.RealEstates.Add(realEstate);

                    }

                }

                // Returning here means the other-property values below are read only when the
                // extension has no property list.
                return;
            }

            var targetDomicile = CreateIncomeDomicile(leadingDomicile.StartDate, leadingDomicile.EndDate, IncomeDomicileType.RealEstate, CantonType.AG, string.Empty);
            // Both values are read as nullable so that a missing field can be told apart from an
            // explicit zero.
            var otherNotionalRentalValue = DecimalNullConverter.Instance.GetDecimalValue(mainFormRevenue?.propertyRevenueOtherProperty);
            var otherTaxablePropertyValue = DecimalNullConverter.Instance.GetDecimalValue(assetType?.propertyMarketValue?.fiscalValue);
            // The domicile created above is added to the variant only when at least one of the two
            // values is present, so an empty real-estate domicile is never added.
            if (otherNotionalRentalValue != null || otherTaxablePropertyValue != null)
            {
                // A missing value becomes zero through ?? default. Rental income and expenses are
                // zero and neither is flat rate.
                var realEstate = CreateRealEstate(otherNotionalRentalValue ?? default, otherNotionalRentalValue ?? default, default, false, false, default, default, otherTaxablePropertyValue ?? default, false, RealEstateType.FamilyHome, Resources.tx_asset__building);
                targetDomicile.IncomeDetails.RealEstates.Add(realEstate);
                incomeVariant.TaxPayerLeading.Domiciles.Add(targetDomicile);
            }
        }

        /// <summary>
        /// Copies the parameters onto a new real-estate detail. The owner-occupied share is
        /// computed from rental income by RealEstateHelper, so callers never pass it themselves.
        /// </summary>
        private IncomeDetailRealEstate CreateRealEstate(decimal notionalRentalValueCanton, decimal notionalRentalValueFederal, decimal rentalIncome, bool expensesCantonLumpsum, bool expensesFederalLumpsum, decimal expensesCanton, decimal expensesFederal, decimal taxablePropertyValue, 
            bool isBusiness, RealEstateType realEstateType, string description)
        {
            var realEstate = new IncomeDetailRealEstate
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
                ShareOfPropertyOccupiedByOwner = Mapping.RealEstateHelper.GetShareOfPropertyOccupiedByOwner(rentalIncome)
            };
            return realEstate;
        }

        /// <summary>
        /// Builds a domicile with a new, empty IncomeDetail. IsMainTaxDomicile is true only for the
        /// Main type, and the canton and municipality may be null.
        /// </summary>
        private IncomeDomicile CreateIncomeDomicile(DateTime start, DateTime end, IncomeDomicileType incomeDomicileType, CantonType? canton, string municipality)
        {
            var domicile = new DomicileData
            {
                Canton = canton,
                Municipality = municipality
            };
            var incomeDomicile = new IncomeDomicile
            {
                DomicileData = domicile,
                StartDate = start,
                EndDate = end,
                DomicileType = incomeDomicileType
            };
            incomeDomicile.IsMainTaxDomicile = incomeDomicileType == IncomeDomicileType.Main;
            incomeDomicile.IncomeDetails = new IncomeDetail();
            return incomeDomicile;
        }

        /// <summary>
        /// A foreign domicile has a null canton and a null municipality and sets IsForeignCountry.
        /// A nullable canton never equals a converted canton, so the lookups in FillRealEstates
        /// never reuse it.
        /// </summary>
        private IncomeDomicile CreateIncomeDomicileForeignCountry(DateTime start, DateTime end, IncomeDomicileType incomeDomicileType)
        {
            var incomeDomicile = CreateIncomeDomicile(start, end, incomeDomicileType, default, null);
            incomeDomicile.DomicileData.IsForeignCountry = true;
            return incomeDomicile;
        }

        /// <summary>
        /// Writes cantonal deduction values into the leading domicile's Various detail and records
        /// any federal difference through AddCorrectionFederal. It has three independent sections:
        /// insurance premiums, main-form deductions and revenue calculation, each skipped when its
        /// source is absent.
        /// </summary>
        private void FillDeductions(message message, IncomeDomicile leadingDomicile, Family family, deductionExtension deductionExtension)
        {
            var insurancePremiumsType = message.content?.insurancePremiums;
            if (insurancePremiumsType != null)
            {
                leadingDomicile.IncomeDetails.Various.HealthInsurancePrimesReduction = DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiumsType.deductionsPremiumsReduction);
                // Premiums are the sum of private health, accident and life-and-pension insurance,
                // with missing parts counted as zero. For example, 3000 + 200 + 1000 gives 4200.
                leadingDomicile.IncomeDetails.Various.HealthInsurancePrimes = DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiumsType.privateHealthInsurance) + DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiumsType.privateAccidentInsurance) + DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiumsType.privateLifeAndPensionInsurance);
            }

            var deductionType = message.content?.mainForm?.deduction;
            
            if (deductionType != null)
            {
                var politicalPartyDonations = deductionExtension?.furtherDeductionPoliticalPartyDeductibleAmount?.Sum(x => DecimalNullConverter.Instance.GetDecimalValueOrZero(x.cantonalTax)) ?? DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionExtension?.furtherDeductionPoliticalPartyEffectiveAmount);
                var furtherDeductionPostCharges = deductionExtension?.furtherDeductionPoliticalPartyDeductibleAmount?.Sum(x => DecimalNullConverter.Instance.GetDecimalValueOrZero(x.federalTax)) ?? politicalPartyDonations;
                
                leadingDomicile.IncomeDetails.Various.DonationsPoliticalParties = politicalPartyDonations;
                // The deductible amounts give the canton and federal values; without them both are
                // the effective amount. The canton value is stored in Various, and only a non-zero
                // canton-minus-federal difference is recorded as a federal correction.
                AddCorrectionFederal(leadingDomicile, politicalPartyDonations, furtherDeductionPostCharges, Resources.tx_asset__political_parties);
                
                // Alimony, child alimony and pension payments are summed separately for each tax
                // level. For example, canton 12000 + 6000 + 0 gives 18000, and the same federal
                // figures lead to no correction.
                var alimoniesCantonal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionType.paymentAlimony?.cantonalTax);
                var alimoniesChildrenCantonal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionType.paymentAlimonyChild?.cantonalTax);
                var pensionsCantonal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionType.paymentPensionDeduction?.cantonalTax);

                var alimoniesPayedCanton = alimoniesCantonal + alimoniesChildrenCantonal + pensionsCantonal;

                var alimoniesFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionType.paymentAlimony?.federalTax);
                var alimoniesChildrenFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionType.paymentAlimonyChild?.federalTax);
                var pensionsFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionType.paymentPensionDeduction?.federalTax);

                var alimoniesPayedFederal = alimoniesFederal + alimoniesChildrenFederal + pensionsFederal;
                leadingDomicile.IncomeDetails.Various.AlimoniesPayed = alimoniesPayedCanton;
                AddCorrectionFederal(leadingDomicile, alimoniesPayedCanton, alimoniesPayedFederal, Resources.tx_asset__maintenance_payments);
                
                var handicapCantonal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionType.furtherDeductionHandicap?.cantonalTax);
                var handicapFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionType.furtherDeductionHandicap?.federalTax);
                leadingDomicile.IncomeDetails.Various.HandicapExpenses = handicapCantonal;
                AddCorrectionFederal(leadingDomicile, handicapCantonal, handicapFederal, Resources.tx_asset__disabled);
                // Childcare is stored as a negative number: the absolute value is negated, so an
                // input of 5000 or -5000 both give -5000. Canton and federal are stored in
                // separate fields, so no correction is recorded for them.
                leadingDomicile.IncomeDetails.Various.CareOfInfantsCanton = Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionType.furtherDeductionNonparentalSuperVision?.cantonalTax)) * -1;
                leadingDomicile.IncomeDetails.Various.CareOfInfantsFederal = Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionType.furtherDeductionNonparentalSuperVision?.federalTax)) * -1;
                // The provision deduction is added to the existing PaymentLobLeading rather than
                // replacing it, and only its absolute cantonal value is used.
                leadingDomicile.IncomeDetails.Various.PaymentLobLeading += Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionType.furtherDeductionProvision?.cantonalTax));
                var p3LeadingCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionType.provision3aPartner1Deduction?.cantonalTax);
                var p3LeadingFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionType.provision3aPartner1Deduction?.federalTax);
                leadingDomicile.IncomeDetails.Various.Payment3ALeading = p3LeadingCanton;
                // The correction description is formatted with the person's names. When no person
                // is present, the null arguments are rendered as empty text by string.Format.
                AddCorrectionFederal(leadingDomicile, p3LeadingCanton, p3LeadingFederal, string.Format(CultureInfo.CurrentCulture, Resources.tx_correction_3a, family.PersonLeading?.FirstName, family.PersonLeading?.LastName));
                var p3SecondCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionType.provision3aPartner2Deduction?.cantonalTax);
                var p3SecondFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionType.provision3aPartner2Deduction?.federalTax);
                leadingDomicile.IncomeDetails.Various.Payment3ASecond = p3SecondCanton;
                AddCorrectionFederal(leadingDomicile, p3SecondCanton, p3SecondFederal, string.Format(CultureInfo.CurrentCulture, Resources.tx_correction_3a, family.PersonSecond?.FirstName, family.PersonSecond?.LastName));
            }

            

            // The revenue calculation section supplies charity donations, supported persons and
            // illness or accident costs. Each uses the same pattern: store the canton value, then
            // correct the federal difference.
            var revenueCalculationType = message.content?.mainForm?.revenueCalculation;
            if (revenueCalculationType != null)
            {
                var donationsCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculationType.deductionCharity?.cantonalTax);
                var donationsFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculationType.deductionCharity?.federalTax);
                leadingDomicile.IncomeDetails.Various.DonationsCharity = donationsCanton;
                AddCorrectionFederal(leadingDomicile, donationsCanton, donationsFederal, Resources.tx_asset__donations);
                var assistanceCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculationType.socialDeductionSupportedPerson?.cantonalTax);
                var assistanceFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculationType.socialDeductionSupportedPerson?.federalTax);
                leadingDomicile.IncomeDetails.Various.AssistancePayed = assistanceCanton;
                AddCorrectionFederal(leadingDomicile, assistanceCanton, assistanceFederal, Resources.tx_asset__support);
                var healthExpensesCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculationType.deductionDiseaseAndAccident?.cantonalTax);
                var healthExpensesFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculationType.deductionDiseaseAndAccident?.federalTax);
                leadingDomicile.IncomeDetails.Various.HealthExpenses = healthExpensesCanton;
                AddCorrectionFederal(leadingDomicile, healthExpensesCanton, healthExpensesFederal, Resources.tx_asset__medical_expenses);
            }

        }

        /// <summary>
        /// Records only the difference between the two values, as a federal correction with a zero
        /// cantonal part. For example, canton 7000 and federal 6700 give federal 300; canton 6700
        /// and federal 7000 give -300; equal values add nothing.
        /// </summary>
        private void AddCorrectionFederal(IncomeDomicile leadingDomicile, decimal cantonValue,decimal federalValue, string description)
        {
            var difference = cantonValue - federalValue;
            if (difference != decimal.Zero)
            {
                AddCorrection(leadingDomicile, decimal.Zero, difference, description);
            }
        }

        /// <summary>
        /// Appends a new correction each time. Nothing is merged with existing corrections that
        /// have the same description, so repeated calls produce separate entries.
        /// </summary>
        private void AddCorrection(IncomeDomicile leadingDomicile, decimal cantonValue,decimal federalValue, string description)
        {
            var securityIncomeDetailCorrection = new IncomeDetailCorrection
            {
                Description = description,
                ValueIncomeCanton = cantonValue,
                ValueIncomeFederal = federalValue
                
            };
            leadingDomicile.IncomeDetails.Corrections.Add(securityIncomeDetailCorrection);
        }

        /// <summary>
        /// Copies employed main and sideline income for both partners. Without a revenue section it
        /// returns at once, so the pension flags below are not set either.
        /// </summary>
        private void FillPurchase(message message, IncomeDomicile leadingDomicile)
        {
            var revenue = message?.content?.mainForm?.revenue;
            if (revenue == null)
            {
                return;
            }
            leadingDomicile.IncomeDetails.Purchase.EmploymentNetLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.employedMainRevenue?.partnerAmount1);
            leadingDomicile.IncomeDetails.Purchase.EmploymentNetSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.employedMainRevenue?.partnerAmount2);
            leadingDomicile.IncomeDetails.Purchase.OtherIncomeLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.employedSidelineRevenue?.partnerAmount1);
            leadingDomicile.IncomeDetails.Purchase.OtherIncomeSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.employedSidelineRevenue?.partnerAmount2);
            // The pension flags are copied unchanged and stay null when the partner's personal
            // data is missing.
            leadingDomicile.IncomeDetails.Purchase.HasLobLeading = message.content?.mainForm?.personDataPartner1?.paymentPension;
            leadingDomicile.IncomeDetails.Purchase.HasLobSecond = message.content?.mainForm?.personDataPartner2?.paymentPension;
            var restRevenue = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.restRevenueFreeTextAmount);
            // Only positive free-text rest revenue becomes a correction, with the same amount for
            // canton and federal and the free text as its description. Zero or negative amounts
            // are ignored.
            if (restRevenue > decimal.Zero )
            {
                var restRevenueFreeText = revenue.restRevenueFreeText;                
                AddCorrection(leadingDomicile, restRevenue, restRevenue, restRevenueFreeText);
            }
        }

        /// <summary>
        /// Always replaces the OccupationalExpenses object, so without a job-expenses section every
        /// value is zero. Only cantonal amounts are read; federal amounts are not used here.
        /// </summary>
        private void FillOccupationalExpenses(message  message, IncomeDomicile leadingDomicile)
        {
            var jobExpenses = message.content?.jobExpenses;                        
            // Travel costs add motor vehicle, bicycle or small motorbike, and public transport.
            // Lunch costs add non-subsidized, subsidized and shift-work catering.
            var occupationalExpenses = new IncomeDetailOccupationalExpenses
            {
                TravelCostsLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.amountMotorvehicle?.cantonalTax) + DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.bicycleOrSmallMotorbike?.cantonalTax) + DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.ticketCostPublicTransport?.cantonalTax),
                TravelCostsSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.amountMotorvehicle?.cantonalTax) + DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.bicycleOrSmallMotorbike?.cantonalTax) + DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.ticketCostPublicTransport?.cantonalTax),
                LunchOutCostsLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.cateringNonSubsidized?.cantonalTax) + DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.cateringSubsidized?.cantonalTax) + DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.cateringShiftWork?.cantonalTax),
                LunchOutCostsSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.cateringNonSubsidized?.cantonalTax) + DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.cateringSubsidized?.cantonalTax) + DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.cateringShiftWork?.cantonalTax),
                WeeklyStayCostsLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.weekdayStay?.cantonalTax),
                WeeklyStayCostsSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.weekdayStay?.cantonalTax)
            };
            leadingDomicile.IncomeDetails.Purchase.OccupationalExpenses = occupationalExpenses;
            var flatRatePartner1 = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.sidelineFlatrate?.cantonalTax);
            var effectiveExpensesPartner1 = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.sidelineEffective?.cantonalTax);
            var flatRatePartner2 =
                   DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.sidelineFlatrate?.cantonalTax);
            var effectiveExpensesPartner2 = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.sidelineEffective?.cantonalTax);
            // For sideline work the larger of the flat rate and the effective cost is taken. For
            // example, flat 800 and effective 1200 give 1200.
            leadingDomicile.IncomeDetails.Purchase.OccupationalExpensesLeading = Math.Max(flatRatePartner1, effectiveExpensesPartner1);
            leadingDomicile.IncomeDetails.Purchase.OccupationalExpensesSecond = Math.Max(flatRatePartner2, effectiveExpensesPartner2);
            var remainingCostsJobFlatrate = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.remainingJobCostFlatrate?.cantonalTax);
            var remainingCostsJobEffective = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.remainingJobCostEffective?.cantonalTax);
            // Remaining job costs are added the same way, taking the larger of flat and effective.
            // With a sideline of 1200 and remaining flat 2000 against effective 1500, the leading
            // total is 3200.
            leadingDomicile.IncomeDetails.Purchase.OccupationalExpensesLeading = (leadingDomicile.IncomeDetails.Purchase.OccupationalExpensesLeading ?? decimal.Zero) + Math.Max(remainingCostsJobFlatrate, remainingCostsJobEffective);
            var remainingCostsJobFlatrate2 = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.remainingJobCostFlatrate?.cantonalTax);
            var remainingCostsJobEffective2 = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.remainingJobCostEffective?.cantonalTax);
            leadingDomicile.IncomeDetails.Purchase.OccupationalExpensesSecond = (leadingDomicile.IncomeDetails.Purchase.OccupationalExpensesSecond ?? decimal.Zero) + Math.Max(remainingCostsJobFlatrate2, remainingCostsJobEffective2);
        }

        /// <summary>
        /// Sets the old-age and disability pension amounts per partner, passes each occupational
        /// pension to FillAmount, and adds unemployment insurance and child allowances to existing
        /// totals.
        /// </summary>
        private void FillLifeAnnuities(message message, IncomeDomicile leadingDomicile)
        {
            var pensionIncomeDetail = leadingDomicile.IncomeDetails.Pensions;
            pensionIncomeDetail.OasiPensionLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.mainForm?.revenue?.insuranceAHVIV100Amount?.partnerAmount1);
            pensionIncomeDetail.OasiPensionSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.mainForm?.revenue?.insuranceAHVIV100Amount?.partnerAmount2);
            var pension1Partner1 = message.content?.mainForm?.revenue?.pension1Partner1;
            var pension2FPartner1 = message.content?.mainForm?.revenue?.pension2FPartner1;
            var pension1Partner2 = message.content?.mainForm?.revenue?.pension1Partner2;
            var pension2FPartner2 = message.content?.mainForm?.revenue?.pension2FPartner2;
            // FillAmount only adds to fields, so the order of these four calls does not change the
            // result.
            FillAmount(pension2FPartner1, leadingDomicile.IncomeDetails.Pensions, true);
            FillAmount(pension2FPartner2, leadingDomicile.IncomeDetails.Pensions, false);
            FillAmount(pension1Partner1, leadingDomicile.IncomeDetails.Pensions, true);
            FillAmount(pension1Partner2, leadingDomicile.IncomeDetails.Pensions, false);
            var unemploymentInsurance = message.content?.mainForm?.revenue?.unemploymentInsurance;
            pensionIncomeDetail.LossOfAcquisitionCompensationLeading += DecimalNullConverter.Instance.GetDecimalValueOrZero(unemploymentInsurance?.partnerAmount1);
            pensionIncomeDetail.LossOfAcquisitionCompensationSecond += DecimalNullConverter.Instance.GetDecimalValueOrZero(unemploymentInsurance?.partnerAmount2);
            var childAllowances = message.content?.mainForm?.revenue?.childAllowances;
            // Child allowances of both partners go into the same family-level field. For example,
            // 2400 and 1200 give 3600 on top of any existing value.
            pensionIncomeDetail.DirectlyPaidOutChildrenAndFamilyAllowance += DecimalNullConverter.Instance.GetDecimalValueOrZero(childAllowances?.partnerAmount1);
            pensionIncomeDetail.DirectlyPaidOutChildrenAndFamilyAllowance += DecimalNullConverter.Instance.GetDecimalValueOrZero(childAllowances?.partnerAmount2);
            pensionIncomeDetail.OtherPensionLeading += pensionIncomeDetail.UnemploymentDailyAllowanceLeading;
            pensionIncomeDetail.OtherPensionSecond += pensionIncomeDetail.UnemploymentDailyAllowanceSecond;
        }

        /// <summary>
        /// Does nothing when the pension is null. Otherwise the percentage text chooses both the
        /// target field and which amount is read: "40" and "80" read amount100, while "60", "100"
        /// and any other text read amountFinal. For example, "80" with amount100 20000 adds 20000
        /// to LobPension80.
        /// </summary>
        private void FillAmount(pensionType? pension, IncomeDetailPension pensionDetail, bool isLeading)
        {
            if (pension == null)
            {
                return;
            }
            // The match is an exact string comparison, so a value such as "80.0" or one with
            // spaces falls to the default branch.
            switch (pension.percentage)
            {
                case "40":
                    var annuity = DecimalNullConverter.Instance.GetDecimalValueOrZero(pension.amount100);
                    if (isLeading)
                    {
                        pensionDetail.LifeAnnuitiesLeading += annuity;
                    }
                    else
                    {
                        pensionDetail.LifeAnnuitiesSecond += annuity;
                    }
                    break;
                case "60":
                    var pensionOtherPercentage = DecimalNullConverter.Instance.GetDecimalValueOrZero(pension.amountFinal);
                    if (isLeading)
                    {
                        pensionDetail.OtherPensionLeading += pensionOtherPercentage;
                    }
                    else
                    {
                        pensionDetail.OtherPensionSecond += pensionOtherPercentage;
                    }
                    break;
                case "80":
                    var annuity80Percent = DecimalNullConverter.Instance.GetDecimalValueOrZero(pension.amount100);
                    if (isLeading)
                    {
                        pensionDetail.LobPension80Leading += annuity80Percent;
                    }
                    else
                    {
                        pensionDetail.LobPension80Second += annuity80Percent;
                    }
                    break;
                case "100":
                    var pension100Percent = DecimalNullConverter.Instance.GetDecimalValueOrZero(pension.amountFinal);
                    if (isLeading)
                    {
                        pensionDetail.OtherPensionLeading += pension100Percent;
                    }
                    else
                    {
                        pensionDetail.OtherPensionSecond += pension100Percent;
                    }
                    break;
                default:
                    var pensionAmountFinal = DecimalNullConverter.Instance.GetDecimalValueOrZero(pension.amountFinal);
                    if (isLeading)
                    {
                        pensionDetail.OtherPensionLeading += pensionAmountFinal;
                    }
                    else
                    {
                        pensionDetail.OtherPensionSecond += pensionAmountFinal;
                    }
                    break;
            }
        }

        /// <summary>
        /// Received alimony and child alimony are added to the existing AlimoniesReceived. Training
        /// costs for each partner replace any earlier value.
        /// </summary>
        private void FillVarious(message message, IncomeDomicile leadingDomicile)
        {
            var alimonies = leadingDomicile.IncomeDetails.Various.AlimoniesReceived;
            leadingDomicile.IncomeDetails.Various.AlimoniesReceived =
                alimonies +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.mainForm?.revenue?.restRevenueAlimony);
            leadingDomicile.IncomeDetails.Various.AlimoniesReceived =
                leadingDomicile.IncomeDetails.Various.AlimoniesReceived +
                DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.mainForm?.revenue?.restRevenueAlimonyChild);
            leadingDomicile.IncomeDetails.Various.TrainingCostsLeading =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.jobOrientedFurtherEducationCost?.furtherEducationOwnCost
                    ?.partnerAmount1);
            leadingDomicile.IncomeDetails.Various.TrainingCostsSecond =
                DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.jobOrientedFurtherEducationCost?.furtherEducationOwnCost
                    ?.partnerAmount2);
        }

        /// <summary>
        /// Creates up to four sole-proprietorship entries: partner 1's main and sideline
        /// businesses, and partner 2's main and sideline businesses when the second person is
        /// active. All of them go onto the leading domicile.
        /// </summary>
        private void FillBusinesses(message message, IncomeDomicile leadingDomicile, Family family)
        {
            var senderDescription = string.Format(CultureInfo.CurrentCulture, Resources.tx_signer_03_work_for_oneself, family.PersonLeading?.FirstName, family.PersonLeading?.LastName);
            var sidelineDescription = string.Format(CultureInfo.CurrentCulture, Resources.tx_signer_03_work_for_oneself_sideline, family.PersonLeading?.FirstName, family.PersonLeading?.LastName);
            var capitalContribution = DecimalNullConverter.Instance.GetDecimalValue(message.content?.mainForm?.asset?.selfEmployedbusinessCapital?.fiscalValue);
            var profitPartner1 = DecimalNullConverter.Instance.GetDecimalValue(message.content?.mainForm?.revenue?.selfemployedMainRevenue?.partnerAmount1);

            // Partner 1's main business is created when either business capital or main profit is
            // present. A missing one of the two becomes zero.
            if (capitalContribution != null || profitPartner1 != null)
            {
                var assets = capitalContribution.GetValueOrDefault();
                var profit = profitPartner1.GetValueOrDefault();
                var outsideCapital = decimal.Zero;
                // Negative capital is treated as debt and moved into outside capital as a positive
                // amount. For example, capital -20000 gives assets 0 and outside capital 20000.
                if (assets < decimal.Zero)
                {
                    outsideCapital = assets * decimal.MinusOne;
                    assets = decimal.Zero;
                }

                var business = CreateBusiness(assets, profit, outsideCapital, true, true, BusinessType.SoleProprietorship, senderDescription);
                leadingDomicile.IncomeDetails.Business.Add(business);
            }

            var selfEmployedSidelineRevenue = DecimalNullConverter.Instance.GetDecimalValue(message.content?.mainForm?.revenue?.selfemployedSidelineRevenue?.partnerAmount1);
            if (selfEmployedSidelineRevenue != null)
            {
                // Partner 1's sideline business uses the same leading flag and business type as
                // the main business, but is not marked as main and has its own description.
                var business = CreateBusiness(decimal.Zero, selfEmployedSidelineRevenue.Value, decimal.Zero, false, true, BusinessType.SoleProprietorship, sidelineDescription);
                leadingDomicile.IncomeDetails.Business.Add(business);
            }

            // The partnership is converted to the data-import enum, and CommonHelper decides
            // whether a second person is active. If not, partner 2's amounts are ignored even when
            // they are present.
            if (CommonHelper.IsSecondPersonActive(DataImportMapping.EnumConverter.PartnershipTypeConverter.Instance.Convert(family.Partnership)))
            {
                var senderDescriptionPartner = string.Format(CultureInfo.CurrentCulture, Resources.tx_signer_03_work_for_oneself, family.PersonSecond?.FirstName, family.PersonSecond?.LastName);
                var sidelineDescriptionPartner = string.Format(CultureInfo.CurrentCulture, Resources.tx_signer_03_work_for_oneself_sideline, family.PersonSecond?.FirstName, family.PersonSecond?.LastName);

                var profitPartner2 = DecimalNullConverter.Instance.GetDecimalValue(message.content?.mainForm?.revenue?.selfemployedMainRevenue?.partnerAmount2);
                if (profitPartner2 != null)
                {
                    // Partner 2's main business is marked as main but not leading, and carries no
                    // assets or outside capital.
                    var business = CreateBusiness(decimal.Zero, profitPartner2.Value, decimal.Zero, true, false, BusinessType.SoleProprietorship, senderDescriptionPartner);
                    leadingDomicile.IncomeDetails.Business.Add(business);
                }

                var selfEmployedSidelineRevenuePartner2 = DecimalNullConverter.Instance.GetDecimalValue(message.content?.mainForm?.revenue?.selfemployedSidelineRevenue?.partnerAmount2);
                if (selfEmployedSidelineRevenuePartner2 != null)
                {
                    var business = CreateBusiness(decimal.Zero, selfEmployedSidelineRevenuePartner2.Value, decimal.Zero, false, false, BusinessType.SoleProprietorship, sidelineDescriptionPartner);
                    leadingDomicile.IncomeDetails.Business.Add(business);
                }
            }
        }

        /// <summary>
        /// Adds cash, life insurance, vehicles, free-text movable property and inheritance, then
        /// the securities list, and last attaches the financial management costs.
        /// </summary>
        private void ReadAssets(message message, IncomeDomicile leadingDomicile)
        {
            var asset = message.content?.mainForm?.asset;
            var revenue = message.content?.mainForm?.revenue;
            if (asset != null)
            {
                ReadAssetEntriesWithoutPublicCard(asset.movablePropertyCashValue, leadingDomicile, AssetType.Securities, null, Resources.tx_asset__cash);
                ReadLifeInsurance(asset.movablePropertyLifeInsurances, leadingDomicile);
                ReadAssetEntriesWithoutPublicCard(asset.movablePropertyVehicle, leadingDomicile, AssetType.Vehicles, null, asset.moveablePropertyVehicleDescription);
                ReadAssetEntriesWithoutPublicCard(asset.movablePropertyFreeTextAmount, leadingDomicile, AssetType.Securities, null, asset.movablePropertyFreeText);
                var inheritanceIncome = DecimalNullConverter.Instance.GetDecimalValue(revenue?.restRevenueInheritanceEtc);
                // Inheritance income from the revenue section becomes the income of the
                // undistributed-inheritance asset, which has no description.
                ReadAssetEntriesWithoutPublicCard(asset.movablePropertyHeritageEtc, leadingDomicile, AssetType.UndistributedInheritance, inheritanceIncome, null);
            }

            ReadSecurities(message.content?.listOfSecurities?.securityEntry, leadingDomicile);

            // The lookup runs after all assets have been read, so the costs go to the first
            // private, non-participation asset in the order of creation, which is cash when cash
            // is present.
            var firstPrivateAsset = leadingDomicile.IncomeDetails.Assets.FirstOrDefault(item => item.AssetType != AssetType.Participation && !item.IsBusinessAsset);
            var financialManagement = message.content?.mainForm?.deduction?.furtherDeductionFinancialManagement;
            if (financialManagement != null)
            {
                var costsCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(financialManagement.cantonalTax);
                var costsFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(financialManagement.federalTax);
                // When no such asset exists, a separate asset holding only the cantonal costs is
                // created. In both cases the federal difference is recorded as a correction.
                if (firstPrivateAsset != null)
                {
                    firstPrivateAsset.Costs += costsCanton;
                }
                else
                {
                    var managementAsset = CreateAsset(AssetType.Securities, Resources.tx_asset__asset_management, null, null, costsCanton, null, false);
                    leadingDomicile.IncomeDetails.Assets.Add(managementAsset);
                }

                AddCorrectionFederal(leadingDomicile, costsCanton, costsFederal, Resources.tx_correction_asset_management);
            }
        }

        /// <summary>
        /// Parses the fiscal value and the business portion as integers, so text that is not a
        /// whole number does not parse. The private asset receives the income and description; the
        /// business portion, when it parses, becomes a separate asset.
        /// </summary>
        private void ReadAssetEntriesWithoutPublicCard(privateBusinessType? privateBusinessType, IncomeDomicile leadingDomicile, AssetType assetType, decimal? income = default, string? description = default)
        {
            int taxValue, businessPortion;
            bool taxValueRead = int.TryParse(privateBusinessType?.fiscalValue, out taxValue);
            bool businessPortionRead = int.TryParse(privateBusinessType?.businessPortion, out businessPortion);
            // When the fiscal value parses, the private value is the fiscal value minus the
            // business portion, which is 0 when the portion did not parse. Otherwise a private
            // asset is created only when there is income, and its value is zero.
            if (taxValueRead)
            {
                var assetIncomeCash = CreateAsset(assetType, description, taxValue - businessPortion, income, default, default, false);
                leadingDomicile.IncomeDetails.Assets.Add(assetIncomeCash);
            }
            else
            {
                if (income != null)
                {
                    var assetIncomeOffice = CreateAsset(assetType, description, default, income, default, default, false);
                    leadingDomicile.IncomeDetails.Assets.Add(assetIncomeOffice);

                }
            }

            if (!businessPortionRead) return;
            // The business part is the business portion; the private asset above holds the tax
            // value less it. For example, 10000 with 4000 gives 6000 private and 4000 business.
            var assetOutsideBusiness = CreateAsset(assetType, description, businessPortion, default, default, default, true);
            leadingDomicile.IncomeDetails.Assets.Add(assetOutsideBusiness);
        }

        /// <summary>
        /// Null amounts become zero through GetValueOrDefault, so callers can pass null for any
        /// amount they lack.
        /// </summary>
        private IncomeDetailAsset CreateAsset(AssetType assetType, string? description, decimal? value, decimal? income, decimal? costs, decimal? participationPart, bool isBusiness)
        {
            var securityIncomeDetailAsset = new IncomeDetailAsset
            {
                AssetType = assetType,
                Description = description,
                Value = value.GetValueOrDefault(),
                Income = income.GetValueOrDefault(),
                Costs = costs.GetValueOrDefault(),
                ParticipationPart = participationPart.GetValueOrDefault(),
                IsBusinessAsset = isBusiness
            };
            return securityIncomeDetailAsset;
        }

        /// <summary>
        /// Returns at once for a null or empty array. Entries without a code become Misc. Code 00
        /// becomes Account with the flag set to true, codes 01 to 03 become Securities, and 04
        /// becomes Participation. Entries with any other code are not imported.
        /// </summary>
        private void ReadSecurities(securityEntryType[]? securityEntryTypes, IncomeDomicile leadingDomicile)
        {
            if (securityEntryTypes is null || securityEntryTypes.Length == default)
            {
                return;
            }

            foreach (var securityEntryType in securityEntryTypes)
            {
                if (!securityEntryType.codeSpecified)
                {
                    ReadSecurityEntry(leadingDomicile, AssetType.Misc, securityEntryType, false);
                    continue;
                }

                switch (securityEntryType.code)
                {
                    case securityEntryTypeCode.Item00:
                        ReadSecurityEntry(leadingDomicile, AssetType.Account, securityEntryType, true);
                        break;
                    case securityEntryTypeCode.Item01:
                        ReadSecurityEntry(leadingDomicile, AssetType.Securities, securityEntryType);
                        break;
                    case securityEntryTypeCode.Item02:
                        ReadSecurityEntry(leadingDomicile, AssetType.Securities, securityEntryType);
                        break;
                    case securityEntryTypeCode.Item03:
                        ReadSecurityEntry(leadingDomicile, AssetType.Securities, securityEntryType);
                        break;
                    case securityEntryTypeCode.Item04:
                        ReadSecurityEntry(leadingDomicile, AssetType.Participation, securityEntryType);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads only cantonal values and skips the entry when both its tax value and its income
        /// are zero. ParticipationPart is 1 for participations and 0 for everything else, and the
        /// flag is stored as IsBusinessAsset.
        /// </summary>
        private void ReadSecurityEntry(IncomeDomicile leadingDomicile, AssetType assetType, securityEntryType securityEntryType, bool ignoreForAssetValue = false)
        {
            var multiplicator = assetType == AssetType.Participation ? decimal.One : decimal.Zero;
            var assetLeadingCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(securityEntryType.taxValueEndOfYear?.cantonalTax);
            // Income is gross revenue A plus gross revenue B. For example, 300 + 50 gives 350.
            var incomeLeadingCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(securityEntryType.grossRevenueA?.cantonalTax) +
                                      DecimalNullConverter.Instance.GetDecimalValueOrZero(securityEntryType.grossRevenueB?.cantonalTax);
            if (assetLeadingCanton == decimal.Zero && incomeLeadingCanton == decimal.Zero)
            {
                return;
            }
            
            var securityIncomeDetailAsset = CreateAsset(assetType,
                securityEntryType.detailedDescription, assetLeadingCanton, incomeLeadingCanton, default, multiplicator, ignoreForAssetValue);
            leadingDomicile.IncomeDetails.Assets.Add(securityIncomeDetailAsset);
        }

        /// <summary>
        /// Adds policies whose period covers the tax year of the leading domicile. With both a
        /// start year S and an expiration year E, the check is inclusive, so years S and E both
        /// count.
        /// </summary>
        private void ReadLifeInsurance(moveablePropertyLifeInsuranceType[]? moveablePropertyLifeInsuranceTypes, IncomeDomicile leadingDomicile)
        {
            if (moveablePropertyLifeInsuranceTypes is null || moveablePropertyLifeInsuranceTypes.Length == default)
            {
                return;
            }

            foreach (var life in moveablePropertyLifeInsuranceTypes)
            {
                var isValid = int.TryParse(life.lifeInsuranceExpirationYear, out var endYear);
                var hasStartYear = int.TryParse(life.lifeInsuranceFixtureYear, out var startYear);
                bool isInPeriodRange;
                if (hasStartYear && isValid)
                {
                    isInPeriodRange = IsNumberBetweenNumbers(leadingDomicile.StartDate.Year, startYear, endYear);
                }
                else if (isValid)
                {
                    // With only an expiration year, a policy is included while the tax year is not
                    // later than that year.
                    isInPeriodRange = leadingDomicile.StartDate.Year <= endYear;
                }
                else
                {
                    isInPeriodRange = leadingDomicile.StartDate.Year >= startYear;
                }

                if (!isInPeriodRange)
                {
                    continue;
                }

                // The policy is added only when its fiscal value parses as an integer. The stored
                // value is then read from the same text by DecimalNullConverter.
                if (int.TryParse(life.lifeInsuranceFiscalValue, out _))
                {
                    var assetLifeInsurance = new IncomeDetailAsset
                    {
                        AssetType = AssetType.LifeInsurance,
                        Value = DecimalNullConverter.Instance.GetDecimalValueOrZero(life.lifeInsuranceFiscalValue),
                        Description = life.lifeInsuranceCompany,
                    };
                    leadingDomicile.IncomeDetails.Assets.Add(assetLifeInsurance);
                }
            }
        }

        /// <summary>
        /// Private liabilities become debts, and business liabilities become business entries with
        /// outside capital and interest. A value that does not parse becomes 0. An entry is kept
        /// when either of its texts is non-null, so liability "abc" with null interest gives amount
        /// 0.
        /// </summary>
        private void ReadDebts(listOfLiabilitiesType listOfLiabilities, IncomeDomicile leadingDomicile)
        {
            liabilitiesListingType[]? liabilitiesListingTypesPrivate =
                listOfLiabilities?.privateLiabilities;
            if (liabilitiesListingTypesPrivate != null && liabilitiesListingTypesPrivate.Any())
            {
                foreach (var liabilitiesListingType in liabilitiesListingTypesPrivate)
                {
                    int.TryParse(liabilitiesListingType.liability, out var amount);
                    int.TryParse(liabilitiesListingType.liabilityInterest, out var interests);
                    if (liabilitiesListingType.liability != null ||
                        liabilitiesListingType.liabilityInterest != null)
                    {
                        var securityIncomeDetailDebt = new IncomeDetailDebt
                        {
                            Description = liabilitiesListingType.identification,
                            DebtType = DebtType.PrivateCredit,
                            Amount = amount,
                            Interests = interests
                        };
                        leadingDomicile.IncomeDetails.Debts.Add(securityIncomeDetailDebt);
                    }
                }
            }

            var liabilitiesListingTypesBusiness = listOfLiabilities?.businessLiabilities;
            if (liabilitiesListingTypesBusiness != null && liabilitiesListingTypesBusiness.Any())
            {
                foreach (var liabilitiesListingType in liabilitiesListingTypesBusiness)
                {
                    int.TryParse(liabilitiesListingType.liability, out var amount);
                    int.TryParse(liabilitiesListingType.liabilityInterest, out var interests);
                    if (liabilitiesListingType.liability != null ||
                        liabilitiesListingType.liabilityInterest != null)
                    {
                        var securityIncomeDetailDebt = new IncomeDetailBusiness
                        {
                            Description = liabilitiesListingType.identification,
                            OutsideCapital = amount,
                            InterestsOnDebts = interests,
                            BusinessType = BusinessType.SoleProprietorship
                        };
                        leadingDomicile.IncomeDetails.Business.Add(securityIncomeDetailDebt);
                    }
                }
            }
        }

        /// <summary>
        /// The partnership type comes from partner 1's marital status. A second person is added
        /// only when partner 2's data exists, and children are appended when child data is present.
        /// </summary>
        private Family CreateFamily(mainFormType mainFormType)
        {
            var family = new Family();
            var partnership = MaritalStatusConverter_2015_3.Instance.ToPartnershipType(mainFormType.personDataPartner1.maritalStatusTax.maritalStatus);
            family.Partnership = partnership;
            family.PersonLeading = PersonLeading(mainFormType.personDataPartner1);
            if (mainFormType.personDataPartner2 != null)
            {
                family.PersonSecond = PersonSecond(mainFormType.personDataPartner2, mainFormType.personDataPartner1);
            }

            if (mainFormType.childData != null && mainFormType.childData.Any())
            {
                var children = ReadChildren(mainFormType.childData);
                family.Children.AddRange(children);
            }

            return family;
        }

        /// <summary>
        /// EducationUntilAge is the end year minus the birth year plus 1. With birth year B and
        /// correctTo in year B+17, the result is 18. Children without a date of birth keep the
        /// default value.
        /// </summary>
        private List<Child> ReadChildren(childDataType[] childDataTypes)
        {
            var children = new List<Child>();
            foreach (var parentChildDataType in childDataTypes)
            {
                var child = new Child
                {
                    Firstname = parentChildDataType.personIdentification.firstName,
                    Lastname = parentChildDataType.personIdentification.officialName,
                    DateOfBirth = OfficialDocumentExpiryConverter_2015_3.Instance.GetOfficialDocumentExpiry(parentChildDataType.personIdentification?.dateOfBirth?.Item, parentChildDataType.personIdentification?.dateOfBirth?.ItemElementName),
                    ChildrenHabitationType = parentChildDataType.homeOrExternal ? ChildrenHabitationType.Home : ChildrenHabitationType.External,
                };

                if (child.DateOfBirth != null)
                {
                    var birthYear = child.DateOfBirth.Value.Year;
                    var end = parentChildDataType.correctTo;
                    // DateTime.MinValue, the value of an unset date, is treated as missing and
                    // replaced by the current time.
                    if (DateTime.MinValue >= end)
                    {
                        end = DateTime.Now;
                    }

                    child.EducationUntilAge = end.Year - birthYear + 1;
                }

                children.Add(child);
            }

            return children;
        }

        /// <summary>
        /// Gets the Leading person
        /// </summary>
        /// <param name="personDataPartner1Type"></param>
        /// <returns>The leading person</returns>
        private Person PersonLeading(personDataPartner1Type personDataPartner1Type)
        {
            // The street is read through the postal address's nested address information. The
            // identification number is formatted with the current culture, and the date of birth
            // is set after the object is created.
            var partnerPersonIdentificationType = personDataPartner1Type.partnerPersonIdentification;
            var addressInformationType = personDataPartner1Type.addressInformation;
            var result = new Person
            {
                FirstName = partnerPersonIdentificationType.firstName,
                LastName = partnerPersonIdentificationType.officialName,
                Employer = personDataPartner1Type.employer,
                EmployerCity = personDataPartner1Type.placeOfWork,
                Street = addressInformationType.postalAddress.addressInformation.street,
                PhonePrivate = personDataPartner1Type.phoneNumberPrivate,
                PhoneBusiness = personDataPartner1Type.phoneNumberBusiness,
                Denomination = DenominationConverter.Instance.GetDenominationType(personDataPartner1Type.religion),
                OasiNumber = partnerPersonIdentificationType.vn.ToString(CultureInfo.CurrentCulture),
                Gender = GenderTypeConverter_2015_3.Instance.ToGenderType(personDataPartner1Type.partnerPersonIdentification.sex),
            };
            result.DateOfBirth = OfficialDocumentExpiryConverter_2015_3.Instance.GetOfficialDocumentExpiry(partnerPersonIdentificationType?.dateOfBirth?.Item, partnerPersonIdentificationType?.dateOfBirth?.ItemElementName);
            return result;
        }

        /// <summary>
        /// Gets the second person
        /// </summary>
        /// <param name="personDataPartner2Type"></param>
        /// <param name="personDataPartner1Type"></param>
        /// <returns>The second person</returns>
        private Person PersonSecond(personDataPartner2Type personDataPartner2Type,
            personDataPartner1Type personDataPartner1Type)
        {
            // When partner 2 has no address information, partner 1's address is used, so both
            // people get the same street.
            var personIdentification = personDataPartner2Type.personIdentification;
            var addressInformation =
                personDataPartner2Type.addressInformation ?? personDataPartner1Type.addressInformation;

            var result = new Person
            {
                FirstName = personIdentification.firstName,
                LastName = personIdentification.officialName,
                Employer = personDataPartner2Type.employer,
                EmployerCity = personDataPartner2Type.placeOfWork,
                Street = addressInformation.postalAddress.addressInformation.street,
                PhonePrivate = personDataPartner2Type.phoneNumberPrivate,
                PhoneBusiness = personDataPartner2Type.phoneNumberBusiness,
                Denomination = DenominationConverter.Instance.GetDenominationType(personDataPartner2Type.religion),
                OasiNumber = personIdentification.vn.ToString(CultureInfo.CurrentCulture),
                Gender = GenderTypeConverter_2015_3.Instance.ToGenderType(personIdentification.sex),
                DateOfBirth = OfficialDocumentExpiryConverter_2015_3.Instance.GetOfficialDocumentExpiry(personIdentification?.dateOfBirth?.Item, personIdentification?.dateOfBirth?.ItemElementName),


            };
            return result;
        }
        
        #endregion

        #region Private methods

        /// <summary>
        /// Inclusive on both ends, using the default comparer for T. When number1 is greater than
        /// number2, every value gives false.
        /// </summary>
        bool IsNumberBetweenNumbers<T>(T value, T number1, T number2)
        {
            bool isBetween = Comparer<T>.Default.Compare(value, number1) >= 0 &&
                              Comparer<T>.Default.Compare(value, number2) <= 0;
            return isBetween;
        }
        #endregion

        #region Private fields

        /// <summary>
        /// Compared case-insensitively with the revenue extension's propertyCantonOrCountry in
        /// FillRealEstates to choose a foreign-country domicile.
        /// </summary>
        private const string Abroad = "Ausland";

        /// <summary>
        /// One static logger, named after the declaring type, is shared by all instances and used
        /// by the three extension readers to log deserialization failures.
        /// </summary>
        private static readonly ILogger _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

        #endregion
    }
}
