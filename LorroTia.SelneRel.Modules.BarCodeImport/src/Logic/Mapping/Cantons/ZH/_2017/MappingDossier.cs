using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BusinessPartnershipType = LorroTia.SelneRel.BusinessObjects.PartnershipType;
using CalculationHelper = LorroTia.SelneRel.TaxCalculation.Calculations.Common.CommonHelper;
using CantonType = LorroTia.SelneRel.Modules.DataImport.DataModel.CantonType;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.TransformationrulesDefault;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2017
{
    using Dossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;
    using Person = LorroTia.SelneRel.Modules.DataImport.DataModel.Person;

    internal class MappingDossier : ICantonMapping<message>
    {
        private const string ForeignCountry = "Ausland";

        private static readonly ILogger Logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public Dossier Map(message message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            contentExtension contentExtension = GetContentExtension(message);
            // SingleOrDefault throws if the extension holds more than one property list.
            var cantonContentExtension = contentExtension?.Items?.OfType<contentExtensionListOfProperties>().SingleOrDefault();

            revenueExtension revenueExtension = GetRevenueExtension(message);
            deductionExtension deductionExtension = GetDeductionExtension(message);


            return MapDossier(message, cantonContentExtension, revenueExtension, deductionExtension);
        }

        public string GetXsl()
        {
            return Resources.bcz;
        }

        private contentExtension GetContentExtension(message message)
        {
            string contentExtensionString = message.content?.cantonExtension?.Any?.OuterXml;

            contentExtension contentExt = null;

            if (!string.IsNullOrWhiteSpace(contentExtensionString))
            {
                try
                {
                    // A deserialization failure is logged and rethrown, so a malformed extension
                    // aborts the whole import and no partial dossier is produced.
                    contentExt = Serializer.Deserialize<contentExtension>(contentExtensionString);
                }
                catch (Exception ex)
                {
                    Logger.Error("Cannot read canton extension", ex);
                    throw;
                }
            }

            return contentExt;
        }

        private revenueExtension GetRevenueExtension(message message)
        {
            string revenueExtensionString = message.content?.mainForm?.revenue?.cantonExtension?.Any?.OuterXml;

            revenueExtension revenueExt = null;

            if (!string.IsNullOrWhiteSpace(revenueExtensionString))
            {
                try
                {
                    revenueExt = Serializer.Deserialize<revenueExtension>(revenueExtensionString);
                }
                catch (Exception ex)
                {
                    Logger.Error("Cannot read revenue extension", ex);
                    throw;
                }
            }

            return revenueExt;
        }

        private deductionExtension GetDeductionExtension(message message)
        {
            string deductionExtensionString = message.content?.mainForm?.deduction?.cantonExtension?.Any?.OuterXml;

            deductionExtension deductionExt = null;

            if (!string.IsNullOrWhiteSpace(deductionExtensionString))
            {
                try
                {
                    deductionExt = Serializer.Deserialize<deductionExtension>(deductionExtensionString);
                }
                catch (Exception ex)
                {
                    Logger.Error("Cannot read deduction extension", ex);
                    throw;
                }
            }

            return deductionExt;
        }


        private Dossier MapDossier(message message, contentExtensionListOfProperties cantonContentExtension, revenueExtension revenuExtension, deductionExtension deductionExtension)
        {
            var incomeVariant = MapIncomeVariant(message, cantonContentExtension, revenuExtension, deductionExtension);

            return new Dossier { IncomeVariant = incomeVariant, Version = 103 };
        }

        private IncomeVariant MapIncomeVariant(
            message message,
            contentExtensionListOfProperties cantonContentExtension,
            revenueExtension revenueExtension,
            deductionExtension deductionExtension)
        {
            // Without a header, the previous calendar year is assumed as the tax period.
            int year = message.header != null ? message.header.periodFrom.Year : DateTime.Now.Year - 1;

            var family = MapFamily(message.content?.mainForm);

            var incomeVariant = new IncomeVariant
            {
                Year = year,
                Family = family,
                TaxPayerLeading = new IncomeTaxPayer()
            };

            var startDate = new DateTime(year, 1, 1);
            var endDate = new DateTime(year, 12, 31);

            var taxMunicipality = message.content?.mainForm?.personDataPartner1?.taxMunicipality;
            var cantonAbbreviation = taxMunicipality?.cantonAbbreviation;
            // A missing canton abbreviation defaults to ZH, the canton this mapping is written
            // for.
            CantonType cantonType = cantonAbbreviation.HasValue ? CantonTypeConverter_2015_3.Instance.ToCantonType(cantonAbbreviation.Value) : CantonType.ZH;

            string municipality = taxMunicipality?.municipalityName;

            // The primary domicile covers the full calendar year and is the only one flagged as
            // main tax domicile, which MapRealEstatesBe relies on through Single.
            var primaryDomicile = MapDomicile(startDate, endDate, IncomeDomicileType.Main, cantonType, municipality);

            incomeVariant.TaxPayerLeading.Domiciles.Add(primaryDomicile);

            MapRest(message, cantonContentExtension, revenueExtension, deductionExtension, incomeVariant, primaryDomicile);

            return incomeVariant;
        }

        private void MapRest(message message, contentExtensionListOfProperties cantonContentExtension, revenueExtension revenueExtension, deductionExtension deductionExtension, IncomeVariant incomeVariant, IncomeDomicile primaryDomicile)
        {
            MapBusinessBe(message, primaryDomicile);
            MapSelfEmployment(message, primaryDomicile, incomeVariant.Family);
            MapPension(message, primaryDomicile);
            MapExpenses(message, primaryDomicile);
            MapAdditionalDeductionsBe(message, primaryDomicile, incomeVariant.Family, deductionExtension);
            MapRevenueAndUnderOtherSources(message, primaryDomicile);
            // message.content is dereferenced without a null check here, unlike the other steps,
            // so a message without content throws at this point.
            MapDebts(message.content.listOfLiabilities, primaryDomicile);
            MapAssets(message, primaryDomicile);
            MapRealEstatesBe(message, cantonContentExtension, revenueExtension, deductionExtension, incomeVariant);
        }

        private IncomeDomicile MapDomicile(DateTime startDate, DateTime endDate, IncomeDomicileType domicileType, CantonType? canton, string municipality)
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

        private IncomeDomicile MapForeignIncomeDomicile(DateTime startDate, DateTime endDate, IncomeDomicileType domicileType)
        {
            var domicile = MapDomicile(startDate, endDate, domicileType, null, null);
            domicile.DomicileData.IsForeignCountry = true;

            return domicile;
        }

        private void MapRealEstatesBe(message message, contentExtensionListOfProperties cantonContentExtension, revenueExtension revenueExtension, deductionExtension deductionExtension, IncomeVariant incomeVariant)
        {
            // Single requires exactly one main tax domicile; MapDomicile sets IsMainTaxDomicile
            // only for Primary, and only one primary domicile is added.
            var mainDomicile = incomeVariant.TaxPayerLeading.Domiciles.Single(e => e.IsMainTaxDomicile);

            var asset = message?.content?.mainForm?.asset;
            var revenue = message?.content?.mainForm?.revenue;

            if (asset?.propertyHouseOrFlat != null)
            {
                if (revenue != null)
                {
                    decimal propertyNotionalRentalValue = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.propertyNotionalRentalValue);
                    decimal propertyRevenueRent = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.propertyRevenueRent);
                    decimal propertyDeductionEffective = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.propertyDeductionEffective);
                    decimal? propertyDeductionFlatrate = DecimalNullConverter.Instance.GetDecimalValue(revenue.propertyDeductionFlatrate);
                    // Any flat-rate value, even zero, switches to lump-sum handling, and the
                    // effective deduction is then passed as 0 for both canton and federal.
                    bool isFlatrate = propertyDeductionFlatrate.HasValue;

                    decimal localDeduction = isFlatrate ? 0 : propertyDeductionEffective;
                    decimal federalDeduction = isFlatrate ? 0 : propertyDeductionEffective;

                    decimal taxablePropertyValue = DecimalNullConverter.Instance.GetDecimalValueOrZero(asset.propertyHouseOrFlat?.fiscalValue);

                    var realEstate = MapRealEstates(
                        propertyNotionalRentalValue,
                        propertyNotionalRentalValue,
                        propertyRevenueRent,
                        isFlatrate,
                        isFlatrate,
                        localDeduction,
                        federalDeduction,
                        taxablePropertyValue,
                        false,
                        RealEstateType.FamilyHome,
                        Resources.bcr);

                    // Without both a canton/country and a town, the own-home property stays with
                    // the main domicile.
                    if (revenueExtension?.propertyCantonOrCountry != null && asset.propertyHouseOrFlatTown != null)
                    {
                        // The comparison with "Ausland" ignores case, so any casing of it puts the
                        // property in a new foreign secondary domicile.
                        if (string.Equals(revenueExtension.propertyCantonOrCountry, ForeignCountry, StringComparison.InvariantCultureIgnoreCase))
                        {
                            var foreignIncomeDomicile = MapForeignIncomeDomicile(mainDomicile.StartDate, mainDomicile.EndDate, IncomeDomicileType.RealEstate);
                            foreignIncomeDomicile.IncomeDetails.RealEstates.Add(realEstate);
                            incomeVariant.TaxPayerLeading.Domiciles.Add(foreignIncomeDomicile);
                        }
                        else
                        {
                            IncomeDomicile ownCantonDomicile = null;
                            CantonType? cantonType = null;

                            // If the canton string does not convert, cantonType stays null and a
                            // new secondary domicile with no canton is created.
                            if (CantonTypeConverter.Instance.TryConvertValue(revenueExtension.propertyCantonOrCountry, out cantonType))
                            {
                                // An existing domicile with the same canton and municipality is
                                // reused so several properties in one town share one domicile.
                                // SingleOrDefault throws if duplicates were ever added.
                                ownCantonDomicile = incomeVariant.TaxPayerLeading.Domiciles.SingleOrDefault(e => e.DomicileData.Canton == cantonType && e.DomicileData.Municipality == asset.propertyHouseOrFlatTown);
                            }

                            if (ownCantonDomicile == null)
                            {
                                ownCantonDomicile = MapDomicile(mainDomicile.StartDate, mainDomicile.EndDate, IncomeDomicileType.RealEstate, cantonType, asset.propertyHouseOrFlatTown);

                                incomeVariant.TaxPayerLeading.Domiciles.Add(ownCantonDomicile);
                            }

                            ownCantonDomicile.IncomeDetails.RealEstates.Add(realEstate);
                        }
                    }
                    else
                    {
                        mainDomicile.IncomeDetails.RealEstates.Add(realEstate);
                    }
                }
            }

            var property = cantonContentExtension?.property;

            if (property != null)
            {
                foreach (var propertyEntry in property)
                {
                    IncomeDomicile foreignRealEstateDomicile = null;
                    // A property counts as abroad when countryIfAbroad is present, but it is still
                    // only mapped when cantonOrCountry is filled in.
                    bool isForeignCountry = propertyEntry?.countryIfAbroad != null;
                    var cantonOrCountry = propertyEntry?.cantonOrCountry;

                    var town = propertyEntry?.town;

                    if (!string.IsNullOrWhiteSpace(cantonOrCountry))
                    {
                        foreignRealEstateDomicile = null;
                        CantonType? cantonType = null;
                        if (CantonTypeConverter.Instance.TryConvertValue(cantonOrCountry, out cantonType))
                        {
                            // Domiciles are matched on canton and town; the match is attempted
                            // even for foreign entries, so a foreign property whose
                            // cantonOrCountry converts to a canton can join a domestic domicile.
                            foreignRealEstateDomicile = incomeVariant.TaxPayerLeading.Domiciles.SingleOrDefault(e => e.DomicileData.Canton == cantonType && e.DomicileData.Municipality == town);
                        }

                        if (foreignRealEstateDomicile == null)
                        {
                            foreignRealEstateDomicile = isForeignCountry ? MapForeignIncomeDomicile(mainDomicile.StartDate, mainDomicile.EndDate,
                                IncomeDomicileType.RealEstate) : MapDomicile(mainDomicile.StartDate, mainDomicile.EndDate,
                                IncomeDomicileType.RealEstate, cantonType, town);
                            incomeVariant.TaxPayerLeading.Domiciles.Add(foreignRealEstateDomicile);
                        }

                        decimal propertyRevenueTotal = DecimalNullConverter.Instance.GetDecimalValueOrZero(propertyEntry.rentEarningsTotal);

                        decimal? commercialValue = DecimalNullConverter.Instance.GetDecimalValue(propertyEntry.commercialValue);

                        bool isMaintenanceFlatRate = !string.IsNullOrWhiteSpace(propertyEntry.maintenanceCostsFlatRate);

                        // The commercial value takes precedence; the capitalized value is used
                        // only when no commercial value is given.
                        decimal taxablePropertyValue = commercialValue ?? DecimalNullConverter.Instance.GetDecimalValueOrZero(propertyEntry.capitalizedValue);

                        // A non-blank flat-rate maintenance amount wins over the real costs, and
                        // the same amount serves as both the cantonal and the federal deduction.
                        decimal propertyDeductionEffective = string.IsNullOrWhiteSpace(propertyEntry.maintenanceCostsFlatRate) ? DecimalNullConverter.Instance.GetDecimalValueOrZero(propertyEntry.maintenanceCostsReal) : DecimalNullConverter.Instance.GetDecimalValueOrZero(propertyEntry.maintenanceCostsFlatRate);

                        // Properties from the extension list carry no notional rental value; only
                        // the rent earnings are passed.
                        var realEstate = MapRealEstates(
                            0,
                            0,
                            propertyRevenueTotal,
                            isMaintenanceFlatRate,
                            isMaintenanceFlatRate,
                            propertyDeductionEffective,
                            propertyDeductionEffective,
                            taxablePropertyValue,
                            false,
                            RealEstateType.FamilyHome,
                            propertyEntry.town);

                        foreignRealEstateDomicile.IncomeDetails.RealEstates.Add(realEstate);
                    }
                }
            }
            else
            {
                // This path runs only when the canton extension has no property list. The domicile
                // is built up front with a fixed canton and empty town, but it is added only when
                // a revenue or value amount exists.
                var domicile = MapDomicile(mainDomicile.StartDate, mainDomicile.EndDate, IncomeDomicileType.RealEstate, CantonType.AG, string.Empty);
                var table = DecimalNullConverter.Instance.GetDecimalValue(revenue?.propertyRevenueOtherProperty);
                var res = DecimalNullConverter.Instance.GetDecimalValue(asset?.propertyMarketValue?.fiscalValue);

                if (table != null || res != null)
                {
                    var realEstate = MapRealEstates(
                        table.GetValueOrDefault(),
                        table.GetValueOrDefault(),
                        0,
                        false,
                        false,
                        0M,
                        0M,
                        res.GetValueOrDefault(),
                        false,
                        RealEstateType.FamilyHome,
                        Resources.bdh);

                    domicile.IncomeDetails.RealEstates.Add(realEstate);
                    incomeVariant.TaxPayerLeading.Domiciles.Add(domicile);
                }
            }
        }

        private IncomeDetailRealEstate MapRealEstates(
            decimal notionalRentalValueCanton,
            decimal notionalRentalValueFederal,
            decimal rentalIncome,
            bool expensesLumpsum,
            bool expensesFederalLumpsum,
            decimal expensesCanton,
            decimal expensesFederal,
            decimal taxablePropertyValue,
            bool isBusiness,
            RealEstateType realEstateType,
            string description)
        {
            return new IncomeDetailRealEstate
            {
                NotionalRentalValueCanton = notionalRentalValueCanton,
                NotionalRentalValueFederal = notionalRentalValueFederal,
                RentalIncome = rentalIncome,
                ExpensesCanton = expensesCanton,
                ExpensesFederal = expensesFederal,
                ExpensesCantonLumpsum = expensesLumpsum,
                ExpensesFederalLumpsum = expensesFederalLumpsum,
                TaxablePropertyValue = taxablePropertyValue,
                IsBusiness = isBusiness,
                RealEstateType = realEstateType,
                Description = description,
                ShareOfPropertyOccupiedByOwner = RealEstateHelper.GetShareOfPropertyOccupiedByOwner(rentalIncome)
            };
        }

        private void MapAdditionalDeductionsBe(message message, IncomeDomicile mainDomicile, Family family, deductionExtension deductionExtension)
        {
            var insurancePremiums = message.content?.insurancePremiums;
            if (insurancePremiums != null)
            {
                mainDomicile.IncomeDetails.Various.HealthInsurancePrimesReduction = DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiums.deductionsPremiumsReduction);
                // The health-insurance total is private health, accident, and life/pension
                // premiums summed; missing parts count as 0.
                mainDomicile.IncomeDetails.Various.HealthInsurancePrimes = DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiums.privateHealthInsurance)
                        + DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiums.privateAccidentInsurance)
                        + DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiums.privateLifeAndPensionInsurance);
            }

            var mainDeduction = message.content?.mainForm?.deduction;
            if (mainDeduction != null)
            {
                var amountDonationPolParty = deductionExtension?.furtherDeductionPoliticalPartyDeductibleAmount?.Sum(x => DecimalNullConverter.Instance.GetDecimalValueOrZero(x.cantonalTax)) ?? DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionExtension?.furtherDeductionPoliticalPartyEffectiveAmount);
                var amountDonationPolPartyFederal = deductionExtension?.furtherDeductionPoliticalPartyDeductibleAmount?.Sum(x => DecimalNullConverter.Instance.GetDecimalValueOrZero(x.federalTax)) ?? amountDonationPolParty;

                mainDomicile.IncomeDetails.Various.DonationsPoliticalParties = amountDonationPolParty;

                // Political-party donations come from the deductible amounts of each level; without
                // them both are the effective amount, and MapCorrection adds nothing.
                MapCorrection(mainDomicile, amountDonationPolParty, amountDonationPolPartyFederal, Resources.bbp);

                var amountAlimonyPayerCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(mainDeduction.paymentAlimony?.cantonalTax);
                var amountAlimonyPayerFamilyMemberCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(mainDeduction.paymentAlimonyChild?.cantonalTax);
                var amountAlimonyPayerRetirementCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(mainDeduction.paymentPensionDeduction?.cantonalTax);
                var amountAlimonyPayerFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(mainDeduction.paymentAlimony?.federalTax);
                var amountAlimonyPayerFamilyMemberFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(mainDeduction.paymentAlimonyChild?.federalTax);
                var amountAlimonyPayerRetirementFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(mainDeduction.paymentPensionDeduction?.federalTax);

                // Alimony, child alimony and pension deduction are combined per tax level; the
                // cantonal sum is stored and any federal gap becomes a correction.
                var deductionAlimonyPayedCanton = amountAlimonyPayerCanton + amountAlimonyPayerFamilyMemberCanton + amountAlimonyPayerRetirementCanton;
                var deductionAlimonyPayedFederal = amountAlimonyPayerFederal + amountAlimonyPayerFamilyMemberFederal + amountAlimonyPayerRetirementFederal;

                mainDomicile.IncomeDetails.Various.AlimoniesPayed = deductionAlimonyPayedCanton;

                MapCorrection(mainDomicile, deductionAlimonyPayedCanton, deductionAlimonyPayedFederal, Resources.bbh);

                var furtherDeductionHandicapCant = DecimalNullConverter.Instance.GetDecimalValueOrZero(mainDeduction.furtherDeductionHandicap?.cantonalTax);
                var furtherDeductionHandicapFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(mainDeduction.furtherDeductionHandicap?.federalTax);

                mainDomicile.IncomeDetails.Various.HandicapExpenses = furtherDeductionHandicapCant;

                MapCorrection(mainDomicile, furtherDeductionHandicapCant, furtherDeductionHandicapFederal, Resources.bbl);

                // Childcare amounts are stored as negative values whatever sign the source has.
                mainDomicile.IncomeDetails.Various.CareOfInfantsCanton = decimal.MinusOne * Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(mainDeduction.furtherDeductionNonparentalSuperVision?.cantonalTax));
                mainDomicile.IncomeDetails.Various.CareOfInfantsFederal = decimal.MinusOne * Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(mainDeduction.furtherDeductionNonparentalSuperVision?.federalTax));

                // The pension purchase is added with +=, cantonal amount only, and no federal
                // correction is made.
                mainDomicile.IncomeDetails.Various.PaymentLobLeading += Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(mainDeduction.furtherDeductionProvision?.cantonalTax));

                var pillar3aLeadingCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(mainDeduction.provision3aPartner1Deduction?.cantonalTax);
                var pillar3aLeadingFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(mainDeduction.provision3aPartner1Deduction?.federalTax);
                mainDomicile.IncomeDetails.Various.Payment3ALeading = pillar3aLeadingCanton;

                string pillar3aLeadingCorrectionDesc = string.Format(CultureInfo.CurrentCulture, Resources.bbo, family.PersonLeading?.FirstName, family.PersonLeading?.LastName);

                MapCorrection(mainDomicile, pillar3aLeadingCanton, pillar3aLeadingFederal, pillar3aLeadingCorrectionDesc);

                var pillar3aSecondCanton = DecimalNullConverter.Instance.GetDecimalValueOrZero(mainDeduction.provision3aPartner2Deduction?.cantonalTax);
                var pillar3aSecondFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(mainDeduction.provision3aPartner2Deduction?.federalTax);
                mainDomicile.IncomeDetails.Various.Payment3ASecond = pillar3aSecondCanton;

                var pillar3aSecondCorrectionDesc = string.Format(CultureInfo.CurrentCulture, Resources.bbo, family.PersonSecond?.FirstName, family.PersonSecond?.LastName);

                MapCorrection(mainDomicile, pillar3aSecondCanton, pillar3aSecondFederal, pillar3aSecondCorrectionDesc);
            }

            // mainForm is not null-conditional here, so content without a mainForm throws.
            var revenueCalculation = message.content?.mainForm.revenueCalculation;
            if (revenueCalculation != null)
            {
                var amountDonationCharity = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.deductionCharity?.cantonalTax);
                var amountDonationCharityFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.deductionCharity?.federalTax);

                mainDomicile.IncomeDetails.Various.DonationsCharity = amountDonationCharity;

                MapCorrection(mainDomicile, amountDonationCharity, amountDonationCharityFederal, Resources.bbj);

                var socialSupport = revenueCalculation.socialDeductionSupportedPerson;
                var amountSocialDeductionSupportedPerson = DecimalNullConverter.Instance.GetDecimalValueOrZero(socialSupport?.cantonalTax);
                var amountSocialDeductionSupportedPersonFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(socialSupport?.federalTax);

                mainDomicile.IncomeDetails.Various.AssistancePayed = amountSocialDeductionSupportedPerson;

                MapCorrection(mainDomicile, amountSocialDeductionSupportedPerson, amountSocialDeductionSupportedPersonFederal, Resources.bbi);

                var amountDeductionDiscease = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.deductionDiseaseAndAccident?.cantonalTax);
                var amountDeductionDisceaseFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.deductionDiseaseAndAccident?.federalTax);

                mainDomicile.IncomeDetails.Various.HealthExpenses = amountDeductionDiscease;

                MapCorrection(mainDomicile, amountDeductionDiscease, amountDeductionDisceaseFederal, Resources.bbm);
            }
        }

        /// <summary>
        /// Despite the parameter names, this is the shared helper for every deduction that differs
        /// between cantonal and federal tax; the description says which deduction the correction
        /// belongs to.
        /// </summary>
        private void MapCorrection(IncomeDomicile incomeDomicile, decimal deductionDonationPolPartyCanton, decimal deductionDonationPolPartyFederal, string description)
        {
            // Only the cantonal-minus-federal difference is recorded, in the federal column with
            // zero for canton. Example: canton 1000, federal 600 gives a correction of 0 canton
            // and 400 federal; equal amounts add no correction at all.
            var cantonalDifference = deductionDonationPolPartyCanton - deductionDonationPolPartyFederal;

            if (cantonalDifference != decimal.Zero)
            {
                MapIncomeDetailCorrection(incomeDomicile, decimal.Zero, cantonalDifference, description);
            }
        }

        /// <summary>
        /// Appends one correction line to the domicile; callers choose whether canton and federal
        /// values are equal (free-text revenue) or only one side is set (deduction differences).
        /// </summary>
        private void MapIncomeDetailCorrection(IncomeDomicile incomeDomicile, decimal deductionDonationPolPartyCanton, decimal deductionDonationPolPartyFederal, string description)
        {
            var correctionDeductionsDonationsPolParty = new IncomeDetailCorrection()
            {
                Description = description,
                ValueIncomeCanton = deductionDonationPolPartyCanton,
                ValueIncomeFederal = deductionDonationPolPartyFederal,
            };

            incomeDomicile.IncomeDetails.Corrections.Add(correctionDeductionsDonationsPolParty);
        }
        private void MapBusinessBe(message message, IncomeDomicile mainDomicile)
        {
            var mainForm = message?.content?.mainForm;
            var revenue = mainForm?.revenue;
            if (revenue == null)
            {
                return;
            }

            var empPar1 = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.employedMainRevenue?.partnerAmount1);
            var empPar2 = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.employedMainRevenue?.partnerAmount2);

            mainDomicile.IncomeDetails.Purchase.EmploymentNetLeading = empPar1;
            mainDomicile.IncomeDetails.Purchase.EmploymentNetSecond = empPar2;

            var employedSidelineRevenue1 = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.employedSidelineRevenue?.partnerAmount1);
            var employedSidelineRevenue2 = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.employedSidelineRevenue?.partnerAmount2);

            mainDomicile.IncomeDetails.Purchase.OtherIncomeLeading = employedSidelineRevenue1;
            mainDomicile.IncomeDetails.Purchase.OtherIncomeSecond = employedSidelineRevenue2;

            mainDomicile.IncomeDetails.Purchase.HasLobLeading = mainForm?.personDataPartner1?.paymentPension;
            mainDomicile.IncomeDetails.Purchase.HasLobSecond = mainForm?.personDataPartner2?.paymentPension;

            var restRevenueFreeTextAmount = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.restRevenueFreeTextAmount);

            // Only a positive free-text amount is recorded, as a correction equal for canton and
            // federal.
            if (restRevenueFreeTextAmount > 0)
            {
                string restRevenueFreeText = revenue.restRevenueFreeText;

                MapIncomeDetailCorrection(mainDomicile, restRevenueFreeTextAmount, restRevenueFreeTextAmount, restRevenueFreeText);
            }
        }

        private void MapSelfEmployment(message message, IncomeDomicile mainDomicile, Family family)
        {
            string mainDescriptionLeading = string.Format(CultureInfo.CurrentCulture, Resources.bbu, family.PersonLeading?.FirstName, family.PersonLeading?.LastName);
            string sidelineDescriptionLeading = string.Format(CultureInfo.CurrentCulture, Resources.bbv, family.PersonLeading?.FirstName, family.PersonLeading?.LastName);

            decimal? businessCapital = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.asset?.selfEmployedbusinessCapital?.fiscalValue);
            // The leading person's main business is added when either capital or main revenue is
            // present; a missing one becomes 0.
            decimal? mainRevenueLeading = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.revenue?.selfemployedMainRevenue?.partnerAmount1);

            if (businessCapital.HasValue || mainRevenueLeading.HasValue)
            {
                decimal assets = businessCapital.GetValueOrDefault();
                decimal profit = mainRevenueLeading.GetValueOrDefault();
                decimal outsideCapital = decimal.Zero;

                // A negative business capital is recorded as outside capital with assets set to
                // zero. Example: -5000 gives assets 0 and outside capital 5000.
                if (assets < decimal.Zero)
                {
                    outsideCapital = assets * decimal.MinusOne;
                    assets = decimal.Zero;
                }

                var mainBusinessLeading = MapIncomeDetailBusiness(assets, profit, outsideCapital, true, true, BusinessType.SoleProprietorship, mainDescriptionLeading);
                mainDomicile.IncomeDetails.Business.Add(mainBusinessLeading);
            }

            decimal? sidelineRevenueLeading = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.revenue?.selfemployedSidelineRevenue?.partnerAmount1);

            if (sidelineRevenueLeading.HasValue)
            {
                var sidelineBusinessLeading = MapIncomeDetailBusiness(decimal.Zero, sidelineRevenueLeading.Value, decimal.Zero, false, true, BusinessType.SoleProprietorship, sidelineDescriptionLeading);
                mainDomicile.IncomeDetails.Business.Add(sidelineBusinessLeading);
            }

            EnumConverter<BusinessPartnershipType, PartnershipType> partnershipConverter = PartnershipTypeConverter.Instance;

            // The second person's businesses are mapped only when the partnership status counts
            // the second person as active.
            if (CalculationHelper.IsSecondPersonActive(partnershipConverter.Convert(family.Partnership)))
            {
                string mainDescriptionSecond = string.Format(CultureInfo.CurrentCulture, Resources.bbu, family.PersonSecond?.FirstName, family.PersonSecond?.LastName);
                string sidelineDescriptionSecond = string.Format(CultureInfo.CurrentCulture, Resources.bbv, family.PersonSecond?.FirstName, family.PersonSecond?.LastName);

                decimal? mainRevenueSecond = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.revenue?.selfemployedMainRevenue?.partnerAmount2);

                if (mainRevenueSecond.HasValue)
                {
                    var mainBusinessSecond = MapIncomeDetailBusiness(decimal.Zero, mainRevenueSecond.Value, decimal.Zero, true, false, BusinessType.SoleProprietorship, mainDescriptionSecond);
                    mainDomicile.IncomeDetails.Business.Add(mainBusinessSecond);
                }

                decimal? sidelineRevenueSecond = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.revenue?.selfemployedSidelineRevenue?.partnerAmount2);

                if (sidelineRevenueSecond.HasValue)
                {
                    var sidelineBusinessSecond = MapIncomeDetailBusiness(decimal.Zero, sidelineRevenueSecond.Value, decimal.Zero, false, false, BusinessType.SoleProprietorship, sidelineDescriptionSecond);
                    mainDomicile.IncomeDetails.Business.Add(sidelineBusinessSecond);
                }
            }
        }

        private static IncomeDetailBusiness MapIncomeDetailBusiness(decimal assets, decimal profit, decimal outsideCapital, bool isMain, bool isLeading, BusinessType businessType, string description)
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

        private void MapRevenueAndUnderOtherSources(message message, IncomeDomicile mainDomicile)
        {
            var jobExpenses = message?.content?.jobExpenses;

            var incomeDetailOccupationalExpenses = new IncomeDetailOccupationalExpenses();

            incomeDetailOccupationalExpenses.TravelCostsLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.amountMotorvehicle?.cantonalTax)
                + DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.bicycleOrSmallMotorbike?.cantonalTax)
                + DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.ticketCostPublicTransport?.cantonalTax);

            incomeDetailOccupationalExpenses.TravelCostsSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.amountMotorvehicle?.cantonalTax)
                + DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.bicycleOrSmallMotorbike?.cantonalTax)
                + DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.ticketCostPublicTransport?.cantonalTax);

            incomeDetailOccupationalExpenses.LunchOutCostsLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.cateringNonSubsidized?.cantonalTax)
                + DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.cateringSubsidized?.cantonalTax)
                + DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.cateringShiftWork?.cantonalTax);

            incomeDetailOccupationalExpenses.LunchOutCostsSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.cateringNonSubsidized?.cantonalTax)
                + DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.cateringSubsidized?.cantonalTax)
                + DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.cateringShiftWork?.cantonalTax);

            incomeDetailOccupationalExpenses.WeeklyStayCostsLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.weekdayStay?.cantonalTax);
            incomeDetailOccupationalExpenses.WeeklyStayCostsSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.weekdayStay?.cantonalTax);

            mainDomicile.IncomeDetails.Purchase.OccupationalExpenses = incomeDetailOccupationalExpenses;

            var sidelineFlatrate1 = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.sidelineFlatrate?.cantonalTax);
            var sidelineEffective1 = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.sidelineEffective?.cantonalTax);
            var sidelineFlatrate2 = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.sidelineFlatrate?.cantonalTax);
            var sidelineEffective2 = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.sidelineEffective?.cantonalTax);

            // Per person, the larger of flat-rate and effective sideline expenses is taken, then
            // the larger remaining job cost is added. Example: sideline 800 or 1200, remaining
            // 2000 or 1500, gives 1200 + 2000 = 3200.
            mainDomicile.IncomeDetails.Purchase.OccupationalExpensesLeading = Math.Max(sidelineFlatrate1, sidelineEffective1);
            mainDomicile.IncomeDetails.Purchase.OccupationalExpensesSecond = Math.Max(sidelineFlatrate2, sidelineEffective2);

            var remainingJobCostFlatrate1 = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.remainingJobCostFlatrate?.cantonalTax);
            var remainingJobCostFlatrate2 = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.remainingJobCostFlatrate?.cantonalTax);
            var remainingJobCostEffective1 = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner1?.remainingJobCostEffective?.cantonalTax);
            var remainingJobCostEffective2 = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.jobExpensePartner2?.remainingJobCostEffective?.cantonalTax);

            mainDomicile.IncomeDetails.Purchase.OccupationalExpensesLeading = mainDomicile.IncomeDetails.Purchase.OccupationalExpensesLeading.GetValueOrDefault() + Math.Max(remainingJobCostFlatrate1, remainingJobCostEffective1);
            mainDomicile.IncomeDetails.Purchase.OccupationalExpensesSecond = mainDomicile.IncomeDetails.Purchase.OccupationalExpensesSecond.GetValueOrDefault() + Math.Max(remainingJobCostFlatrate2, remainingJobCostEffective2);
        }

        private void MapPension(message message, IncomeDomicile mainDomicile)
        {
            mainDomicile.IncomeDetails.Pensions.OasiPensionLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.mainForm?.revenue?.insuranceAHVIV100Amount?.partnerAmount1);
            mainDomicile.IncomeDetails.Pensions.OasiPensionSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.mainForm?.revenue?.insuranceAHVIV100Amount?.partnerAmount2);

            var revenuePension1 = message.content?.mainForm?.revenue?.pension1Partner1;
            var pension2FPartner1 = message.content?.mainForm?.revenue?.pension2FPartner1;
            var revenuePension2 = message.content?.mainForm?.revenue?.pension1Partner2;
            var pension2FPartner2 = message.content?.mainForm?.revenue?.pension2FPartner2;

            MapPensionSubAction(revenuePension1, mainDomicile.IncomeDetails.Pensions, true);
            MapPensionSubAction(pension2FPartner1, mainDomicile.IncomeDetails.Pensions, true);
            MapPensionSubAction(revenuePension2, mainDomicile.IncomeDetails.Pensions, false);
            MapPensionSubAction(pension2FPartner2, mainDomicile.IncomeDetails.Pensions, false);

            var unemploymentInsurance = message.content?.mainForm?.revenue?.unemploymentInsurance;

            mainDomicile.IncomeDetails.Pensions.LossOfAcquisitionCompensationLeading += DecimalNullConverter.Instance.GetDecimalValueOrZero(unemploymentInsurance?.partnerAmount1);
            mainDomicile.IncomeDetails.Pensions.LossOfAcquisitionCompensationSecond += DecimalNullConverter.Instance.GetDecimalValueOrZero(unemploymentInsurance?.partnerAmount2);

            var childAllowances = message.content?.mainForm?.revenue?.childAllowances;

            mainDomicile.IncomeDetails.Pensions.DirectlyPaidOutChildrenAndFamilyAllowance += DecimalNullConverter.Instance.GetDecimalValueOrZero(childAllowances?.partnerAmount1);
            // Child allowances of both partners are added into a single shared field.
            mainDomicile.IncomeDetails.Pensions.DirectlyPaidOutChildrenAndFamilyAllowance += DecimalNullConverter.Instance.GetDecimalValueOrZero(childAllowances?.partnerAmount2);

            // Unemployment daily allowances already on the model are folded into other pensions;
            // this step adds nothing new from the message.
            mainDomicile.IncomeDetails.Pensions.OtherPensionLeading += mainDomicile.IncomeDetails.Pensions.UnemploymentDailyAllowanceLeading;
            mainDomicile.IncomeDetails.Pensions.OtherPensionSecond += mainDomicile.IncomeDetails.Pensions.UnemploymentDailyAllowanceSecond;
        }

        private void MapPensionSubAction(pensionType pensionType, IncomeDetailPension incomeDetailPension, bool isLeading)
        {
            if (pensionType == null)
            {
                return;
            }

            decimal amount;

            // The percentage string picks both the target field and the amount field. 40 and 80
            // use amount100; 60, 100 and unknown values use amountFinal into other pensions.
            switch (pensionType.percentage)
            {
                case "40":
                    amount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pensionType.amount100);
                    if (isLeading)
                    {
                        incomeDetailPension.LifeAnnuitiesLeading += amount;
                    }
                    else
                    {
                        incomeDetailPension.LifeAnnuitiesSecond += amount;
                    }
                    break;

                case "60":
                    amount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pensionType.amountFinal);
                    if (isLeading)
                    {
                        incomeDetailPension.OtherPensionLeading += amount;
                    }
                    else
                    {
                        incomeDetailPension.OtherPensionSecond += amount;
                    }
                    break;

                case "80":
                    amount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pensionType.amount100);
                    if (isLeading)
                    {
                        incomeDetailPension.LobPension80Leading += amount;
                    }
                    else
                    {
                        incomeDetailPension.LobPension80Second += amount;
                    }
                    break;

                case "100":
                    amount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pensionType.amountFinal);
                    if (isLeading)
                    {
                        incomeDetailPension.OtherPensionLeading += amount;
                    }
                    else
                    {
                        incomeDetailPension.OtherPensionSecond += amount;
                    }
                    break;

                default:
                    amount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pensionType.amountFinal);
                    if (isLeading)
                    {
                        incomeDetailPension.OtherPensionLeading += amount;
                    }
                    else
                    {
                        incomeDetailPension.OtherPensionSecond += amount;
                    }
                    break;
            }
        }

        private void MapExpenses(message message, IncomeDomicile mainDomicile)
        {
            mainDomicile.IncomeDetails.Various.AlimoniesReceived += DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.mainForm?.revenue?.restRevenueAlimony);
            mainDomicile.IncomeDetails.Various.AlimoniesReceived += DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.mainForm?.revenue?.restRevenueAlimonyChild);

            mainDomicile.IncomeDetails.Various.TrainingCostsLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.jobOrientedFurtherEducationCost?.furtherEducationOwnCost?.partnerAmount1);
            mainDomicile.IncomeDetails.Various.TrainingCostsSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.jobOrientedFurtherEducationCost?.furtherEducationOwnCost?.partnerAmount2);
        }

        private void MapAssets(message message, IncomeDomicile mainDomicile)
        {
            var asset = message.content?.mainForm?.asset;
            var revenue = message.content?.mainForm?.revenue;
            if (asset != null)
            {
                MapPrivateBusiness(asset.movablePropertyCashValue, mainDomicile, AssetType.Securities, null, Resources.bbt);

                MapLifeInsurances(asset.movablePropertyLifeInsurances, mainDomicile);
                MapPrivateBusiness(asset.movablePropertyVehicle, mainDomicile, AssetType.Vehicles, null, asset.moveablePropertyVehicleDescription);
                MapPrivateBusiness(asset.movablePropertyFreeTextAmount, mainDomicile, AssetType.Securities, null, asset.movablePropertyFreeText);

                var otherPersonProvision = DecimalNullConverter.Instance.GetDecimalValue(revenue?.restRevenueInheritanceEtc);

                MapPrivateBusiness(asset.movablePropertyHeritageEtc, mainDomicile, AssetType.UndistributedInheritance, otherPersonProvision);
            }

            MapSecurities(message.content?.listOfSecurities?.securityEntry, mainDomicile);

            // The financial-management cost is attached to the first non-crypto private asset.
            // This runs after MapSecurities, so securities already added can receive it. Moving
            // this lookup earlier would change which asset gets the cost.
            var firstPrivateAsset = mainDomicile.IncomeDetails.Assets.FirstOrDefault(e => e.AssetType != AssetType.Participation && !e.IsBusinessAsset);

            var mainDeduction = message.content?.mainForm?.deduction;

            var furtherDeductionFinancialManagement = mainDeduction?.furtherDeductionFinancialManagement;

            if (furtherDeductionFinancialManagement != null)
            {
                var cost = DecimalNullConverter.Instance.GetDecimalValueOrZero(furtherDeductionFinancialManagement.cantonalTax);

                var cost2 = DecimalNullConverter.Instance.GetDecimalValueOrZero(furtherDeductionFinancialManagement.federalTax);

                // When no private asset exists, a placeholder movable-property asset with zero
                // value is created to carry the cost, so the deduction is not lost.
                if (firstPrivateAsset != null)
                {
                    firstPrivateAsset.Costs += cost;
                }
                else
                {
                    var incomeDetailAsset = MapIncomeDetailAsset(AssetType.Securities, Resources.bbr, null, null, cost, null, false);

                    mainDomicile.IncomeDetails.Assets.Add(incomeDetailAsset);
                }

                // The asset cost uses the cantonal amount, and the federal difference goes in as a
                // correction, as the other deductions do.
                MapCorrection(mainDomicile, cost, cost2, Resources.bbq);
            }
        }

        private void MapSecurities(securityEntryType[] securityEntries, IncomeDomicile mainDomicile)
        {
            if (securityEntries == null || securityEntries.Length == 0)
            {
                return;
            }

            int i = default;
            while (i < securityEntries.Length)
            {
                var securityEntryType = securityEntries[i];

                // Without a code, an entry is mapped as generic securities; coded entries with
                // codes outside 00 to 04 are ignored.
                if (!securityEntryType.codeSpecified)
                {
                    MapSecurity(mainDomicile, AssetType.Securities, securityEntryType);
                }
                else
                {
                    switch (securityEntryType.code)
                    {
                        // Code 00 is the only one mapped as a business asset, through the
                        // isBusiness flag.
                        case securityEntryTypeCode.Item00:
                            MapSecurity(mainDomicile, AssetType.Account, securityEntryType, true);
                            break;
                        case securityEntryTypeCode.Item01:
                            MapSecurity(mainDomicile, AssetType.Securities, securityEntryType);
                            break;
                        case securityEntryTypeCode.Item03:
                        case securityEntryTypeCode.Item02:
                            MapSecurity(mainDomicile, AssetType.Securities, securityEntryType);
                            break;
                        case securityEntryTypeCode.Item04:
                            MapSecurity(mainDomicile, AssetType.Participation, securityEntryType);
                            break;

                        default:
                            break;
                    }
                }

                i++;
            }
        }

        private void MapSecurity(IncomeDomicile mainDomicile, AssetType assetType, securityEntryType securityEntryType, bool isBusiness = false)
        {
            // Crypto entries get a participation part of 1 and all other security types get 0;
            // this value is passed through as ParticipationPart.
            decimal value = assetType == AssetType.Participation ? 1 : 0;

            var fiscalValue = DecimalNullConverter.Instance.GetDecimalValueOrZero(securityEntryType.taxValueEndOfYear?.cantonalTax);
            var increaseOfValue = DecimalNullConverter.Instance.GetDecimalValueOrZero(securityEntryType.grossRevenueA?.cantonalTax) + DecimalNullConverter.Instance.GetDecimalValueOrZero(securityEntryType.grossRevenueB?.cantonalTax);

            // Entries with neither a cantonal year-end value nor gross revenue A/B are dropped, so
            // empty rows create no asset.
            if (fiscalValue != decimal.Zero || increaseOfValue != decimal.Zero)
            {
                var incomeDetailAsset = MapIncomeDetailAsset(assetType, securityEntryType.detailedDescription, fiscalValue, increaseOfValue, null, value, isBusiness);
                mainDomicile.IncomeDetails.Assets.Add(incomeDetailAsset);
            }
        }

        private void MapPrivateBusiness(privateBusinessType privateBusinessType, IncomeDomicile mainDomicile, AssetType assetType, decimal? otherPersonProvision = null, string description = null)
        {
            // Values must parse as whole numbers; a decimal or formatted string such as "1'000"
            // fails TryParse and is treated as absent.
            bool isFiscalValue = int.TryParse(privateBusinessType?.fiscalValue, out int fiscalValue);
            bool isBusinessPortion = int.TryParse(privateBusinessType?.businessPortion, out int businessPortion);

            // A private asset is written when the fiscal value parses, or, failing that, when only
            // an income amount is supplied, so inherited income without a value still shows up.
            if (isFiscalValue)
            {
                var incomeDetailAsset = MapIncomeDetailAsset(assetType, description, fiscalValue - businessPortion, otherPersonProvision, null, null, false);
                mainDomicile.IncomeDetails.Assets.Add(incomeDetailAsset);
            }
            else if (otherPersonProvision.HasValue)
            {
                var incomeDetailAsset = MapIncomeDetailAsset(assetType, description, null, otherPersonProvision, null, null, false);
                mainDomicile.IncomeDetails.Assets.Add(incomeDetailAsset);
            }

            if (!isBusinessPortion)
            {
                return;
            }

            // The business part is recorded as the business portion; the private asset above holds
            // the fiscal value less it. Example: fiscal 10000, portion 4000 gives a private asset
            // of 6000 and a business asset of 4000.
            var incomeDetailAsset1 = MapIncomeDetailAsset(assetType, description, businessPortion, null, null, null, true);
            mainDomicile.IncomeDetails.Assets.Add(incomeDetailAsset1);
        }

        private IncomeDetailAsset MapIncomeDetailAsset(AssetType assetType, string description, decimal? value, decimal? income, decimal? costs, decimal? participationPart, bool isBusinessAsset)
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

        private void MapLifeInsurances(moveablePropertyLifeInsuranceType[] moveablePropertyLifeInsuranceTypes, IncomeDomicile mainDomicile)
        {
            if (moveablePropertyLifeInsuranceTypes == null || moveablePropertyLifeInsuranceTypes.Length == 0)
            {
                return;
            }

            int index = default;
            while (index < moveablePropertyLifeInsuranceTypes.Length)
            {
                var moveablePropertyLifeInsuranceType = moveablePropertyLifeInsuranceTypes[index];

                var isInt = int.TryParse(moveablePropertyLifeInsuranceType.lifeInsuranceFiscalValue, out int lifeInsuranceFiscalValue);

                var isInsuranceFixtureFirst = int.TryParse(moveablePropertyLifeInsuranceType.lifeInsuranceFixtureYear, out int fixtureYear);

                var isInsuranceExpirationFirst = int.TryParse(moveablePropertyLifeInsuranceType.lifeInsuranceExpirationYear, out int expirationYear);

                bool isValid;

                // A policy counts for the tax year when the year lies within the fixture and
                // expiration years inclusive. With only one bound known, only that bound is
                // checked. With neither, fixtureYear is 0 from TryParse, so every year passes.
                if (isInsuranceFixtureFirst && isInsuranceExpirationFirst)
                {
                    isValid = Within(mainDomicile.StartDate.Year, fixtureYear, expirationYear);
                }
                else if (isInsuranceExpirationFirst)
                {
                    isValid = mainDomicile.StartDate.Year <= expirationYear;
                }
                else
                {
                    isValid = mainDomicile.StartDate.Year >= fixtureYear;
                }

                // Both conditions are needed: a policy in range but with an unparseable fiscal
                // value is skipped, and so is a parsed value outside the term.
                if (isValid && isInt)
                {
                    var details = new IncomeDetailAsset
                    {
                        AssetType = AssetType.LifeInsurance,
                        Value = DecimalNullConverter.Instance.GetDecimalValueOrZero(moveablePropertyLifeInsuranceType.lifeInsuranceFiscalValue),
                        Description = moveablePropertyLifeInsuranceType.lifeInsuranceCompany
                    };

                    mainDomicile.IncomeDetails.Assets.Add(details);
                }

                index++;
            }
        }

        private void MapDebts(listOfLiabilitiesType listOfLiabilitiesType, IncomeDomicile mainDomicile)
        {
            var liabilitiesListings = listOfLiabilitiesType?.privateLiabilities;

            if (liabilitiesListings != null)
            {
                if (liabilitiesListings.Any())
                {
                    foreach (var liabilitiesListingType in liabilitiesListings)
                    {
                        // A liability or interest that does not parse skips just this entry;
                        // later private entries and all business liabilities are still mapped.
                        if (!int.TryParse(liabilitiesListingType.liability, out int liability))
                        {
                            continue;
                        }

                        if (!int.TryParse(liabilitiesListingType.liabilityInterest, out int interest))
                        {
                            continue;
                        }

                        var details = new IncomeDetailDebt
                        {
                            Description = liabilitiesListingType.identification,
                            DebtType = DebtType.PrivateCredit,
                            Amount = liability,
                            Interests = interest,
                        };
                        mainDomicile.IncomeDetails.Debts.Add(details);
                    }
                }
            }

            var businessLiabilities = listOfLiabilitiesType?.businessLiabilities;

            if (businessLiabilities != null)
            {
                if (businessLiabilities.Any())
                {
                    foreach (var liabilitiesListingType in businessLiabilities)
                    {
                        // Same rule as for private liabilities: an unparseable entry is skipped,
                        // and the remaining business liabilities are still mapped.
                        if (!int.TryParse(liabilitiesListingType.liability, out int liability))
                        {
                            continue;
                        }

                        if (!int.TryParse(liabilitiesListingType.liabilityInterest, out int interest))
                        {
                            continue;
                        }

                        var incomeDetailBusiness = new IncomeDetailBusiness
                        {
                            Description = liabilitiesListingType.identification,
                            OutsideCapital = liability,
                            InterestsOnDebts = interest,
                            BusinessType = BusinessType.SoleProprietorship
                        };

                        mainDomicile.IncomeDetails.Business.Add(incomeDetailBusiness);
                    }
                }
            }
        }

        private Family MapFamily(mainFormType mainForm)
        {
            var family = new Family
            {
                Partnership = MaritalStatusConverter_2015_3.Instance.ToPartnershipType(mainForm.personDataPartner1.maritalStatusTax.maritalStatus),
                PersonLeading = MapPerson(mainForm.personDataPartner1)
            };

            if (mainForm.personDataPartner2 != null)
            {
                family.PersonSecond = MapPerson(mainForm.personDataPartner2, mainForm.personDataPartner1);
            }

            if (mainForm.childData != null)
            {
                if (mainForm.childData.Any())
                {
                    var children = MapChildren(mainForm.childData);

                    family.Children.AddRange(children);
                }
            }

            return family;
        }

        private List<Child> MapChildren(childDataType[] childDatas)
        {
            var children = new List<Child>();

            if (childDatas != null && childDatas.Any())
            {
                var childDataTypes = childDatas;

                childDataType childDatum;

                int x = 0;

                while (x < childDataTypes.Length)
                {
                    childDatum = childDataTypes[x];

                    // Every child is mapped; the ternary below sets the habitation type from the
                    // homeOrExternal flag.
                    {
                        var child = new Child
                        {
                            Firstname = childDatum.personIdentification.firstName,
                            Lastname = childDatum.personIdentification.officialName,
                            DateOfBirth = OfficialDocumentExpiryConverter_2015_3.Instance.GetOfficialDocumentExpiry(childDatum.personIdentification?.dateOfBirth?.Item, childDatum.personIdentification?.dateOfBirth?.ItemElementName),
                            ChildrenHabitationType = childDatum.homeOrExternal ? ChildrenHabitationType.Home : ChildrenHabitationType.External
                        };

                        var dateOfBirth = child.DateOfBirth;

                        if (dateOfBirth != null)
                        {
                            DateTime birthDate = dateOfBirth.Value;

                            DateTime correctDate = childDatum.correctTo;

                            int yearOfBirth = birthDate.Year;

                            // correctTo is a non-nullable DateTime, so an absent value arrives as
                            // DateTime.MinValue; that case falls back to the current date so the
                            // age is not computed from year 1. Example: born 2005, correctTo 2023
                            // gives EducationUntilAge 19 (2023 - 2005 + 1).
                            if (DateTime.MinValue >= correctDate)
                            {
                                correctDate = DateTime.Now;
                            }

                            // The +1 counts the current year as well as the completed years.
                            child.EducationUntilAge = ((correctDate.Year - yearOfBirth) + 1);
                        }

                        children.Add(child);
                    }

                    x++;
                }
            }

            return children;
        }

        private Person MapPerson(personDataPartner1Type personDataPartner1Type)
        {
            var partnerPersonIdentificationType = personDataPartner1Type.partnerPersonIdentification;
            var addressType = personDataPartner1Type.addressInformation;

            var leading = new Person
            {
                FirstName = partnerPersonIdentificationType.firstName,
                LastName = partnerPersonIdentificationType.officialName,
                Street = addressType.postalAddress?.addressInformation.street,
                PhonePrivate = personDataPartner1Type.phoneNumberPrivate,
                PhoneBusiness = personDataPartner1Type.phoneNumberBusiness,
                Denomination = DenominationConverter.Instance.GetDenominationType(personDataPartner1Type.religion),
                Employer = personDataPartner1Type.employer,
                EmployerCity = personDataPartner1Type.placeOfWork,
                OasiNumber = partnerPersonIdentificationType.vn.ToString(CultureInfo.CurrentCulture),
                Gender = GenderTypeConverter_2015_3.Instance.ToGenderType(personDataPartner1Type.partnerPersonIdentification.sex),
                DateOfBirth = OfficialDocumentExpiryConverter_2015_3.Instance.GetOfficialDocumentExpiry(partnerPersonIdentificationType?.dateOfBirth?.Item, partnerPersonIdentificationType?.dateOfBirth?.ItemElementName)
            };

            return leading;
        }

        private Person MapPerson(personDataPartner2Type personDataPartner2Type, personDataPartner1Type personDataPartner1Type)
        {
            var partnerPersonIdentificationType = personDataPartner2Type.personIdentification;
            // The second partner falls back to the first partner's address when none is given.
            var addressType = personDataPartner2Type.addressInformation ?? personDataPartner1Type.addressInformation;

            var second = new Person
            {
                FirstName = partnerPersonIdentificationType.firstName,
                LastName = partnerPersonIdentificationType.officialName,
                Street = addressType.postalAddress?.addressInformation.street,
                PhonePrivate = personDataPartner2Type.phoneNumberPrivate,
                PhoneBusiness = personDataPartner2Type.phoneNumberBusiness,
                Denomination = DenominationConverter.Instance.GetDenominationType(personDataPartner2Type.religion),
                Employer = personDataPartner2Type.employer,
                EmployerCity = personDataPartner2Type.placeOfWork,
                OasiNumber = partnerPersonIdentificationType.vn.ToString(CultureInfo.CurrentCulture),
                Gender = GenderTypeConverter_2015_3.Instance.ToGenderType(partnerPersonIdentificationType.sex),
                DateOfBirth = OfficialDocumentExpiryConverter_2015_3.Instance.GetOfficialDocumentExpiry(partnerPersonIdentificationType?.dateOfBirth?.Item, partnerPersonIdentificationType?.dateOfBirth?.ItemElementName)
            };

            return second;
        }


        /// <summary>
        /// Both bounds are inclusive.
        /// </summary>
        private bool Within<T>(T value, T from, T to)
        {
            return (Comparer<T>.Default.Compare(value, from) >= 0)
                && (Comparer<T>.Default.Compare(value, to) <= 0);
        }
    }
}
