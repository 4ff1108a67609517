/*
 * Turns a deserialized tax-form message into an import dossier holding one income variant for one
 * tax year. ConvertToDataStructure deserializes two optional XML extensions, builds the family and
 * one main domicile spanning the calendar year, then runs a fixed sequence of setters that write
 * into that domicile's income details. Several setters add with += or build on earlier entries, so
 * their order matters. Only the real-estate step adds further domiciles, reusing one with matching
 * canton and town or creating a new one. Cantonal and federal deduction pairs keep the cantonal
 * amount in a field and record the cantonal minus federal difference as a correction.
 */
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2015;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.TransformationrulesDefault;
using ImportDossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    using securityEntryTypeCode = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.securityEntryTypeCode;

    #region new

    /// <summary>
    /// Holds no instance state: every call builds a new dossier, family and domicile graph from the
    /// message. The only field is the static logger. The same instance can therefore convert
    /// several messages one after another without results leaking between them.
    /// </summary>
    internal class NewSelnerelDataStructureConverter : SelneRelDataStructureConverter<message>
    {
        /// <summary>
        /// Compared case-insensitively with the revenue extension's propertyCantonOrCountry. On a
        /// match, the own home is moved out of the main domicile into a newly created foreign
        /// domicile instead of a canton domicile.
        /// </summary>
        private const string CountryAbroad = "Ausland";

        /// <summary>
        /// Shared by all instances. It is used only to log extension deserialization failures just
        /// before they are rethrown.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Entry point of the conversion. The message's content, mainForm and personDataPartner1
        /// must be present, because GetFamily and several setters dereference them without null
        /// checks. A missing one surfaces as a NullReferenceException rather than an empty dossier.
        /// </summary>
        public ImportDossier ConvertToDataStructure(message message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            // Both extensions are read before anything is built. A malformed extension therefore
            // aborts the conversion with the deserializer's exception, and no partial dossier is
            // produced.
            var contentExtension = this.ReadContentExtension(message);
            // Items may hold entries of several types; only contentExtensionListOfProperties
            // entries are kept. SingleOrDefault gives null when there is none, or when
            // contentExtension or Items is null, but throws InvalidOperationException when two or
            // more are present.
            var contentExtensionListOfProperties = contentExtension?.Items?.OfType<contentExtensionListOfProperties>().SingleOrDefault();
            var revenueExtension = this.ReadRevenueExtension(message);

            // The two extension results may be null. The real-estate step checks each for null
            // before using it.
            return this.HandleNewTaxTaxPayers(message, contentExtensionListOfProperties, revenueExtension);
        }

        /// <summary>
        /// Gets the display name of the converter.
        /// </summary>
        /// <returns>The <see cref="string"/></returns>
        public string GetDisplayName()
        {
            // Returned straight from the project's resources, so the text depends on the resource
            // lookup for the current UI culture.
            return Resources.ConverterDisplayName;
        }

        #region Canton extension

        /// <summary>
        /// Gets the canton extension.
        /// </summary>
        /// <param name="message">The <see cref="message"/></param>
        /// <returns>The <see cref="contentExtension"/></returns>
        private contentExtension ReadContentExtension(message message)
        {
            // Takes the raw XML of the canton extension's Any element. Each ?. step yields null
            // when its part of the path is missing, and the method then returns null instead of
            // throwing.
            var xml = message.content?.cantonExtension?.Any?.OuterXml;
            contentExtension cantonExtension = null;

            // A null, empty or whitespace-only XML string counts as no extension, and no
            // deserialization is attempted.
            if (string.IsNullOrWhiteSpace(xml) == false)
            {
                try
                {
                    // The XML is deserialized into the contentExtension type. Its Items are later
                    // filtered for the list of properties.
                    cantonExtension = Serializer.Deserialize<contentExtension>(xml);
                }
                catch (Exception ex)
                {
                    // The error is logged and then rethrown with a bare throw, which keeps the
                    // original stack trace. A bad extension is therefore never silently skipped.
                    Logger.Error("Cannot read canton extension", ex);
                    throw;
                }
            }

            return cantonExtension;
        }
        #endregion
        /// <summary>
        /// Gets the <see cref="revenueExtension"/>
        /// </summary>
        /// <param name="message">The <see cref="message"/></param>
        /// <returns>The <see cref="revenueExtension"/></returns>
        private revenueExtension ReadRevenueExtension(message message)
        {
            // Same pattern as ReadContentExtension, but the extension sits under mainForm.revenue.
            // Any missing step on that path gives a null result.
            var xml = message.content?.mainForm?.revenue?.cantonExtension?.Any?.OuterXml;
            revenueExtension revenueExtension = null;

            // A null or whitespace-only XML string is treated as absent and leaves
            // revenueExtension null.
            if (string.IsNullOrWhiteSpace(xml) == false)
            {
                try
                {
                    revenueExtension = Serializer.Deserialize<revenueExtension>(xml);
                }
                catch (Exception ex)
                {
                    // Logged and rethrown as for the content extension, so the caller sees the
                    // deserializer's own exception.
                    Logger.Error("Cannot read revenue extension", ex);
                    throw;
                }
            }

            return revenueExtension;
        }
        /// <summary>
        /// Wraps the converted income variant in a dossier. No other dossier data is taken from the
        /// message.
        /// </summary>
        private ImportDossier HandleNewTaxTaxPayers(message message, contentExtensionListOfProperties contentExtensionListOfProperties, revenueExtension revenueExtension)
        {
            var incomeVariant = this.ConvertFamily(message, contentExtensionListOfProperties, revenueExtension);

            // Only IncomeVariant and a fixed Version value are set. Everything else on the dossier
            // keeps its defaults.
            return new ImportDossier
            {
                IncomeVariant = incomeVariant,
                Version = 102
            };
        }

        /// <summary>
        /// Builds the variant, its family and a single main domicile, then fills that domicile. The
        /// main domicile added here is the one SetForeignIncomeRealEstate later finds with
        /// Single(IsMainTaxDomicile).
        /// </summary>
        private IncomeVariant ConvertFamily(message message, contentExtensionListOfProperties contentExtensionListOfProperties, revenueExtension revenueExtension)
        {
            IncomeVariant incomeVariant;

            // The tax year comes from the header's periodFrom. When header is null, it falls back
            // to the year before the local clock's current year: a run during year Y gives Y - 1.
            var year = message.header?.periodFrom.Year ?? DateTime.Now.Year - 1;
            var zipFile = message.content?.mainForm;
            // GetFamily dereferences mainForm.personDataPartner1 directly. A message without
            // mainForm or partner one therefore throws here.
            var family = this.GetFamily(zipFile);
            // The main domicile always spans the full calendar year, from 1 January to 31 December
            // of the chosen year.
            var startDate = new DateTime(year, 1, 1);
            var endDate = new DateTime(year, 12, 31);
            var incomeDomicile = default(IncomeDomicile);

            // TaxPayerLeading is created empty here. Its Domiciles collection receives the main
            // domicile first, then any real-estate domiciles.
            incomeVariant = new IncomeVariant
            {
                Year = year,
                Family = family,
                TaxPayerLeading = new IncomeTaxPayer()
            };

            // Both the municipality name and the canton come from partner one's tax municipality.
            // The name may be null when the municipality is missing.
            string municipality = message.content?.mainForm?.personDataPartner1?.taxMunicipality?.municipalityName;
            swissMunicipalityType taxMunicipality = message.content?.mainForm?.personDataPartner1?.taxMunicipality;
            cantonAbbreviationType? cantonAbbreviation = taxMunicipality?.cantonAbbreviation;
            // When no canton abbreviation is present, the domicile falls back to CantonType.ZH.
            // Otherwise the 2013_2 canton converter maps the abbreviation.
            CantonType canton = cantonAbbreviation.HasValue
                ? CantonTypeConverter_2013_2.Instance.ToCantonType(cantonAbbreviation.Value)
                : CantonType.ZH;

            // IncomeDomicileType.Main makes ConvertIncomeDomicile set IsMainTaxDomicile to true.
            // This must stay the only Main domicile, or the Single lookup in the real-estate step
            // throws.
            incomeDomicile = this.ConvertIncomeDomicile(startDate, endDate, IncomeDomicileType.Main, canton, municipality);

            incomeVariant.TaxPayerLeading.Domiciles.Add(incomeDomicile);

            // Every income setter writes into this one domicile. Only the real-estate step may add
            // others.
            this.SetForeignIncomeMainDetail(message, contentExtensionListOfProperties, revenueExtension, incomeVariant, incomeDomicile);

            return incomeVariant;
        }

        /// <summary>
        /// Gets the foreign income detail.
        /// </summary>
        /// <param name="message">The <see cref="message"/></param>
        /// <param name="contentExtensionListOfProperties">The <see cref="contentExtensionListOfProperties"/></param>
        /// <param name="revenueExtension">The <see cref="revenueExtension"/></param>
        /// <param name="incomeVariant">The <see cref="incomeVariant"/></param>
        /// <param name="incomeDomicile">The <see cref="incomeDomicile"/></param>
        private void SetForeignIncomeMainDetail(message message, contentExtensionListOfProperties contentExtensionListOfProperties,
            revenueExtension revenueExtension, IncomeVariant incomeVariant, IncomeDomicile incomeDomicile)
        {
            // Called in this fixed order. Business runs before debts, so business entries from the
            // form precede those built from business liabilities in the same Business list.
            // Financial-management costs attach to the first private non-participation asset,
            // which can be a movable-property entry added before the securities. Real estate runs
            // last and receives the whole variant because it may add domiciles.
            this.SetForeignIncomePurchase(message, incomeDomicile);
            this.SetForeignIncomeBusiness(message, incomeDomicile, incomeVariant.Family);
            this.SetForeignIncomePensions(message, incomeDomicile);
            this.SetForeignIncomeAlimonies(message, incomeDomicile);
            this.SetForeignIncomePrivateDeduction(message, incomeDomicile, incomeVariant.Family);
            this.SetForeignIncomePurchaseOfTwoPersons(message, incomeDomicile);
            // content is dereferenced without ?. here. The message must carry content, which
            // GetFamily already requires.
            this.SetForeignIncomeDebts(message.content.listOfLiabilities, incomeDomicile);
            this.SetForeignIncomeAssetsExceptRealEstate(message, incomeDomicile);
            this.SetForeignIncomeRealEstate(message, contentExtensionListOfProperties, revenueExtension, incomeVariant);
        }

        /// <summary>
        /// Sets the foreign income from business.
        /// </summary>
        /// <param name="message">The <see cref="message"/></param>
        /// <param name="incomeDomicile">The <see cref="incomeDomicile"/></param>
        /// <param name="family">The <see cref="Family"/></param>
        private void SetForeignIncomeBusiness(message message, IncomeDomicile incomeDomicile, Family family)
        {
            // Descriptions are formatted with the leading person's names. A null PersonLeading or
            // null name parts are formatted as empty text.
            var descriptionMain = string.Format(CultureInfo.CurrentCulture, Resources.DescriptionBusinessMain, family.PersonLeading?.FirstName, family.PersonLeading?.LastName);
            var descriptionSideline = string.Format(CultureInfo.CurrentCulture, Resources.DescriptionBusinessSideline, family.PersonLeading?.FirstName, family.PersonLeading?.LastName);
            // Business capital and main self-employed revenue of partner one. DecimalNullConverter
            // returns null when a value is missing, which the check below depends on.
            var assets = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.asset?.selfEmployedbusinessCapital?.fiscalValue);
            var mainRevenueLeadingPartner = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.revenue?.selfemployedMainRevenue?.partnerAmount1);

            // One main entry is created when either value is present; the absent one counts as
            // zero. With neither present, no main entry is added for the leading partner.
            if (assets != null || mainRevenueLeadingPartner != null)
            {
                var assetValue = assets.GetValueOrDefault();
                var profitMainLeadingPartner = mainRevenueLeadingPartner.GetValueOrDefault();
                var outsideCapital = decimal.Zero;

                // A negative capital is moved to outside capital as a positive amount and assets
                // are set to zero. Example: fiscal value -12000 gives assets 0 and outside capital
                // 12000, with profit unchanged.
                if (assetValue < 0)
                {
                    outsideCapital = assetValue * decimal.MinusOne;
                    assetValue = decimal.Zero;
                }

                // isMain and isLeading are both true. This entry alone carries the business
                // capital; the other business entries built here get zero assets and outside
                // capital.
                var incomeDetailBusiness = this.ConvertIncomeDetailBusiness(
                    assetValue,
                    profitMainLeadingPartner,
                    outsideCapital,
                    true,
                    true,
                    BusinessType.SoleProprietorship,
                    descriptionMain);

                incomeDomicile.IncomeDetails.Business.Add(incomeDetailBusiness);
            }

            // Sideline revenue of partner one becomes its own entry, marked not main and leading,
            // with profit only.
            var sidelineRevenueLeadingPartnerAmount = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.revenue?.selfemployedSidelineRevenue?.partnerAmount1);

            if (sidelineRevenueLeadingPartnerAmount != null)
            {
                var incomeDetailBusinessLeadingPartner = this.ConvertIncomeDetailBusiness(
                    decimal.Zero,
                    sidelineRevenueLeadingPartnerAmount.Value,
                    decimal.Zero,
                    false,
                    true,
                    BusinessType.SoleProprietorship,
                    descriptionSideline);

                incomeDomicile.IncomeDetails.Business.Add(incomeDetailBusinessLeadingPartner);
            }

            // The second partner's entries are added only when the converted partnership type
            // makes the second person active. Partner one's entries above are added either way.
            if (CommonHelper.IsSecondPersonActive(DataImport.Logic.Mapping.EnumConverter.PartnershipTypeConverter.Instance.Convert(family.Partnership)) == false)
            {
                return;
            }

            // The description variables are reused with the second person's names. A null
            // PersonSecond yields blanks in the text.
            descriptionMain = string.Format(CultureInfo.CurrentCulture, Resources.DescriptionBusinessMain, family.PersonSecond?.FirstName, family.PersonSecond?.LastName);
            descriptionSideline = string.Format(CultureInfo.CurrentCulture, Resources.DescriptionBusinessSideline, family.PersonSecond?.FirstName, family.PersonSecond?.LastName);
            // The second partner's main entry carries profit only. Business capital is read for
            // the leading partner alone.
            var mainRevenuePartnerAmount = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.revenue?.selfemployedMainRevenue?.partnerAmount2);

            if (mainRevenuePartnerAmount != null)
            {
                var incomeDetailBusinessSecondPartner = this.ConvertIncomeDetailBusiness(
                    decimal.Zero,
                    mainRevenuePartnerAmount.Value,
                    decimal.Zero,
                    true,
                    false,
                    BusinessType.SoleProprietorship,
                    descriptionMain);

                incomeDomicile.IncomeDetails.Business.Add(incomeDetailBusinessSecondPartner);
            }

            // Sideline revenue of partner two gives an entry that is neither main nor leading.
            var sidelineRevenueSecondPartnerAmount = DecimalNullConverter.Instance.GetDecimalValue(message.content.mainForm.revenue?.selfemployedSidelineRevenue?.partnerAmount2);

            if (sidelineRevenueSecondPartnerAmount != null)
            {
                var incomeDetailBusinessSecondPartner = this.ConvertIncomeDetailBusiness(
                    decimal.Zero,
                    sidelineRevenueSecondPartnerAmount.Value,
                    decimal.Zero,
                    false,
                    false,
                    BusinessType.SoleProprietorship,
                    descriptionSideline);

                incomeDomicile.IncomeDetails.Business.Add(incomeDetailBusinessSecondPartner);
            }
        }

        /// <summary>
        /// Plain mapping into a business detail. InterestsOnDebts is not set here; only the
        /// liabilities loop in SetForeignIncomeDebts fills it.
        /// </summary>
        private IncomeDetailBusiness ConvertIncomeDetailBusiness(decimal assets, decimal profit, decimal outSideCapital, bool isMain, bool isLeading, BusinessType businessType, string description)
        {
            return new IncomeDetailBusiness
            {
                Assets = assets,
                Profit = profit,
                OutsideCapital = outSideCapital,
                IsMain = isMain,
                IsLeading = isLeading,
                BusinessType = businessType,
                Description = description
            };
        }

        /// <summary>
        /// Handles three sources in order: the own home from the main form, the property list from
        /// the content extension, and other residential property. When the property list is
        /// present, the method returns after it, so the third section runs only without a list.
        /// </summary>
        private void SetForeignIncomeRealEstate(message message, contentExtensionListOfProperties contentExtensionListOfProperties, revenueExtension revenueExtension, IncomeVariant incomeVariant)
        {
            // Single throws unless exactly one domicile is flagged main. Every domicile created in
            // this method uses IncomeDomicileType.RealEstate, which keeps the flag unique.
            var mainIncomeDomicile = incomeVariant.TaxPayerLeading.Domiciles.Single(d => d.IsMainTaxDomicile);

            #region Cantonal revenue extension

            var assetType = message?.content?.mainForm?.asset;
            var revenueType = message?.content?.mainForm?.revenue;

            // The own home is processed only when both the house-or-flat asset and the revenue
            // section exist. Otherwise nothing is added for it.
            if (assetType?.propertyHouseOrFlat != null)
            {
                if (revenueType != null)
                {
                    // Missing notional rental value, rent and effective costs count as zero. The
                    // flat rate stays nullable because only its presence is used.
                    var mietwert = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueType.propertyNotionalRentalValue);
                    var ertragMietein = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueType.propertyRevenueRent);

                    var liegenschaftskostenBetrag = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueType.propertyDeductionEffective);
                    var flatrate = DecimalNullConverter.Instance.GetDecimalValue(revenueType.propertyDeductionFlatrate);

                    //isProzent;
                    var flatrateHasValue = flatrate.HasValue;

                    // When a flat-rate value is present, zero expenses are passed and both
                    // lump-sum flags become true. Example: effective costs 8000 with a flat rate
                    // present gives expenses 0 and lump sum true; without a flat rate, 8000 for
                    // canton and federal and lump sum false.
                    var liegenschaftskostenBundBetrag = flatrateHasValue ? Decimal.Zero : liegenschaftskostenBetrag;

                    //isCantonalBeforeFlatrateLumpSum;
                    var prozentsatzFlatrateLumpSum = flatrateHasValue ? Decimal.Zero : liegenschaftskostenBetrag;

                    // The house-or-flat fiscal value becomes the taxable property value, or zero
                    // when missing.
                    var steuerwert = DecimalNullConverter.Instance.GetDecimalValueOrZero(assetType.propertyHouseOrFlat.fiscalValue);

                    // The notional rental value is used for both canton and federal. The entry is
                    // built once and then placed in exactly one domicile below.
                    var incomeDetailRealEstate = this.ConvertIncomeDetailRealEstate(mietwert, mietwert, ertragMietein, flatrateHasValue, flatrateHasValue, liegenschaftskostenBundBetrag, prozentsatzFlatrateLumpSum, steuerwert, false, RealEstateType.FamilyHome, Resources.DescriptionRealEstateOwn);

                    // Routing needs the revenue extension, its canton-or-country text and the
                    // property town. If any of these is null, the home stays in the main domicile.
                    if (revenueExtension != null &&
                        revenueExtension.propertyCantonOrCountry != null &&
                        assetType.propertyHouseOrFlatTown != null)
                    {
                        // A match with CountryAbroad always creates a new foreign domicile with
                        // null canton and municipality. No existing domicile is reused in that
                        // case.
                        if (String.Equals(revenueExtension.propertyCantonOrCountry, CountryAbroad, StringComparison.InvariantCultureIgnoreCase))
                        {
                            var foreignIncomeDomicile = this.CreateForeignIncomeAbroad(mainIncomeDomicile.StartDate, mainIncomeDomicile.EndDate, IncomeDomicileType.RealEstate);

                            foreignIncomeDomicile.IncomeDetails.RealEstates.Add(incomeDetailRealEstate);
                            incomeVariant.TaxPayerLeading.Domiciles.Add(foreignIncomeDomicile);
                        }
                        else
                        {
                            IncomeDomicile municipalityIncomeDomicile = null;

                            CantonType? canton = null;

                            // Only a text that converts to a canton is used to look for an
                            // existing domicile with the same canton and municipality. The main
                            // domicile itself can match, in which case the home joins it.
                            // SingleOrDefault throws if two domiciles match.
                            if (DataImport.Logic.Mapping.EnumConverter.CantonTypeConverter.Instance.TryConvertValue(revenueExtension.propertyCantonOrCountry, out canton))
                            {
                                municipalityIncomeDomicile = incomeVariant.TaxPayerLeading.Domiciles.SingleOrDefault(d => d.DomicileData.Canton == canton && d.DomicileData.Municipality == assetType.propertyHouseOrFlatTown);
                            }

                            // When no domicile matched or the text did not convert, a new
                            // real-estate domicile spanning the main domicile's dates is created.
                            // It uses the town and the canton value from the conversion attempt.
                            if (municipalityIncomeDomicile == null)
                            {
                                municipalityIncomeDomicile = this.ConvertIncomeDomicile(
                                    mainIncomeDomicile.StartDate,
                                    mainIncomeDomicile.EndDate,
                                    IncomeDomicileType.RealEstate,
                                    canton,
                                    assetType.propertyHouseOrFlatTown);

                                incomeVariant.TaxPayerLeading.Domiciles.Add(municipalityIncomeDomicile);
                            }

                            municipalityIncomeDomicile.IncomeDetails.RealEstates.Add(incomeDetailRealEstate);
                        }
                    }
                    else
                    {
                        mainIncomeDomicile.IncomeDetails.RealEstates.Add(incomeDetailRealEstate);
                    }
                }
            }

            #endregion

            #region Foreign revenue extension

            // Each entry of the extension's property list becomes one real-estate detail. The
            // final return skips the dwelling section, so third-party residential property is read
            // only when this list is missing.
            if (contentExtensionListOfProperties?.property != null)
            {
                var contentExtensionPropertyArray = contentExtensionListOfProperties.property;

                for (var i = 0; i < contentExtensionPropertyArray.Length; i++)
                {
                    var contentExtensionProperty = contentExtensionPropertyArray[i];
                    // A property counts as abroad when countryIfAbroad is non-null, whatever its
                    // value. This decides only the kind of domicile created when no existing one
                    // matches.
                    var isCountryAbroad = contentExtensionProperty?.countryIfAbroad != null;
                    var canton = contentExtensionProperty?.cantonOrCountry;
                    var municipalityName = contentExtensionProperty?.town;

                    // Null entries and blank cantonOrCountry values are skipped. This is why
                    // contentExtensionProperty can be dereferenced directly further down.
                    if (string.IsNullOrWhiteSpace(canton))
                    {
                        continue;
                    }

                    var municipalityIncomeDomicile = default(IncomeDomicile);
                    CantonType? cantonType = null;

                    // The lookup also sees domiciles created earlier in this loop and the own-home
                    // domicile. Two properties with the same canton and town therefore share one
                    // domicile.
                    if (DataImport.Logic.Mapping.EnumConverter.CantonTypeConverter.Instance.TryConvertValue(canton, out cantonType))
                    {
                        municipalityIncomeDomicile = incomeVariant.TaxPayerLeading.Domiciles.SingleOrDefault(d => d.DomicileData.Canton == cantonType && d.DomicileData.Municipality == municipalityName);
                    }

                    if (municipalityIncomeDomicile == null)
                    {
                        // Foreign properties get a domicile flagged as foreign country, with null
                        // canton and municipality. The others get a canton domicile with the
                        // converted canton and the town.
                        municipalityIncomeDomicile = isCountryAbroad
                            ? this.CreateForeignIncomeAbroad(mainIncomeDomicile.StartDate, mainIncomeDomicile.EndDate, IncomeDomicileType.RealEstate)
                            : this.ConvertIncomeDomicile(mainIncomeDomicile.StartDate, mainIncomeDomicile.EndDate, IncomeDomicileType.RealEstate, cantonType, municipalityName);

                        incomeVariant.TaxPayerLeading.Domiciles.Add(municipalityIncomeDomicile);
                    }

                    var revenueRentAbroad = DecimalNullConverter.Instance.GetDecimalValueOrZero(contentExtensionProperty.rentEarningsTotal);

                    //isProzentAusland
                    var isProzentAbroad = !string.IsNullOrWhiteSpace(contentExtensionProperty.maintenanceCostsFlatRate);

                    var commercialValue = DecimalNullConverter.Instance.GetDecimalValue(contentExtensionProperty.commercialValue);

                    // The commercial value takes precedence. The capitalized value is used only
                    // when the commercial value is missing, and zero when both are.
                    var assetsAbroad = commercialValue.HasValue
                        ? commercialValue.GetValueOrDefault()
                        : DecimalNullConverter.Instance.GetDecimalValueOrZero(contentExtensionProperty.capitalizedValue);

                    // The flat-rate text wins when non-blank, else real maintenance costs are
                    // used. Example: flat rate blank and real costs 3000 give expenses 3000 with
                    // lump sum false. The same amount goes to canton and federal.
                    var expensesAbroad = DecimalNullConverter.Instance.GetDecimalValueOrZero(string.IsNullOrWhiteSpace(contentExtensionProperty.maintenanceCostsFlatRate) == false
                        ? contentExtensionProperty.maintenanceCostsFlatRate
                        : contentExtensionProperty.maintenanceCostsReal);

                    // Notional rental values are zero for these properties, and the description is
                    // the property's town.
                    var incomeDetailRealEstateAbroad = this.ConvertIncomeDetailRealEstate(0m, 0m, revenueRentAbroad, isProzentAbroad, isProzentAbroad, expensesAbroad, expensesAbroad, assetsAbroad, false, RealEstateType.FamilyHome, contentExtensionProperty.town);

                    municipalityIncomeDomicile.IncomeDetails.RealEstates.Add(incomeDetailRealEstateAbroad);
                }

                return;
            }

            #endregion

            #region dwellingProperties

            // Created before knowing whether it is needed, with the canton enum's zero value and
            // an empty municipality. It is added to the variant only when the check below passes.
            var dwellingIncomeDomicile = this.ConvertIncomeDomicile(
                mainIncomeDomicile.StartDate,
                mainIncomeDomicile.EndDate,
                IncomeDomicileType.RealEstate,
                default(CantonType),
                string.Empty);

            // Revenue from other residential property and its market fiscal value. Both may be
            // null when the sections are missing.
            var ertragWohnlDritte = DecimalNullConverter.Instance.GetDecimalValue(revenueType?.propertyRevenueOtherProperty);
            var steuerwertDritte = DecimalNullConverter.Instance.GetDecimalValue(assetType?.propertyMarketValue?.fiscalValue);

            // One present value is enough; the missing one counts as zero.
            if (ertragWohnlDritte.HasValue || steuerwertDritte.HasValue)
            {
                // The revenue is stored as notional rental value for canton and federal, with zero
                // rent and no expenses.
                var realEstateIncomeDetail = this.ConvertIncomeDetailRealEstate(ertragWohnlDritte.GetValueOrDefault(), ertragWohnlDritte.GetValueOrDefault(), 0, false, false, 0, 0, steuerwertDritte.GetValueOrDefault(), false, RealEstateType.FamilyHome, Resources.DescriptionNoExpensesNotTaxable);

                dwellingIncomeDomicile.IncomeDetails.RealEstates.Add(realEstateIncomeDetail);
                incomeVariant.TaxPayerLeading.Domiciles.Add(dwellingIncomeDomicile);
            }

            #endregion
        }

        /// <summary>
        /// Converts the <see cref="IncomeDetailRealEstate"/>
        /// </summary>
        /// <param name="costsCanton">The <see cref="decimal"/></param>
        /// <param name="costsFederal">The <see cref="decimal"/></param>
        /// <param name="rent">The <see cref="decimal"/></param>
        /// <param name="isCantonalAfterFlatrateLumpSum">The <see cref="bool"/></param>
        /// <param name="isFederalAfterFlatrateLumpSum">The <see cref="bool"/></param>
        /// <param name="cantonalAfterFlatrateLumpSum">The <see cref="decimal"/></param>
        /// <param name="federalAfterFlatrateLumpSum">The <see cref="decimal"/></param>
        /// <param name="estimatedValue">The <see cref="decimal"/></param>
        /// <param name="isForSale">The <see cref="bool"/></param>
        /// <param name="realEstateType">The <see cref="RealEstateType"/></param>
        /// <param name="description">The <see cref="string"/></param>
        /// <returns>The <see cref="IncomeDetailRealEstate"/></returns>
        private IncomeDetailRealEstate ConvertIncomeDetailRealEstate(decimal costsCanton, 
            decimal costsFederal, 
            decimal rent, 
            bool isCantonalAfterFlatrateLumpSum, 
            bool isFederalAfterFlatrateLumpSum, 
            decimal cantonalAfterFlatrateLumpSum, 
            decimal federalAfterFlatrateLumpSum, 
            decimal estimatedValue, 
            bool isForSale, 
            RealEstateType realEstateType, 
            string description)
        {
            // Parameters map by position, not by name: costsCanton and costsFederal become
            // notional rental values, and the after-lump-sum amounts become canton and federal
            // expenses. The owner-occupied share is computed by RealEstateHelper from rent alone.
            return new IncomeDetailRealEstate
            {
                NotionalRentalValueCanton = costsCanton,
                NotionalRentalValueFederal = costsFederal,
                RentalIncome = rent,
                ExpensesCanton = cantonalAfterFlatrateLumpSum,
                ExpensesFederal = federalAfterFlatrateLumpSum,
                ExpensesCantonLumpsum = isCantonalAfterFlatrateLumpSum,
                ExpensesFederalLumpsum = isFederalAfterFlatrateLumpSum,
                TaxablePropertyValue = estimatedValue,
                IsBusiness = isForSale,
                RealEstateType = realEstateType,
                Description = description,
                ShareOfPropertyOccupiedByOwner = Mapping.RealEstateHelper.GetShareOfPropertyOccupiedByOwner(rent)
            };
        }

        /// <summary>
        /// Sets the foreign income debts.
        /// </summary>
        /// <param name="listOfLiabilities">The <see cref="listOfLiabilitiesType"/></param>
        /// <param name="incomeDomicile">The <see cref="incomeDomicile"/></param>
        private void SetForeignIncomeDebts(listOfLiabilitiesType listOfLiabilities, IncomeDomicile incomeDomicile)
        {
            #region Debts private

            // Every private liability whose amount and interest parse as integers becomes a
            // PrivateCredit debt. A null or empty list adds nothing.
            var debtsList = listOfLiabilities?.privateLiabilities;

            if (debtsList != null && debtsList.Any())
            {
                var listOfLiabilitiesTypes = debtsList;

                for (var i = 0; i < listOfLiabilitiesTypes.Length; i++)
                {
                    var liabilities = listOfLiabilitiesTypes[i];

                    // A liability or interest that is not an integer skips only that entry. The
                    // remaining private liabilities and all business liabilities are still read.
                    if (int.TryParse(liabilities.liability, out int liability) == false)
                    {
                        continue;
                    }

                    if (int.TryParse(liabilities.liabilityInterest, out int liabilityInterest) == false)
                    {
                        continue;
                    }

                    // The identification text becomes the description, and the parsed integers
                    // become amount and interest.
                    var incomeDetailDebt = new IncomeDetailDebt
                    {
                        Description = liabilities.identification,
                        DebtType = DebtType.PrivateCredit,
                        Amount = liability,
                        Interests = liabilityInterest
                    };

                    incomeDomicile.IncomeDetails.Debts.Add(incomeDetailDebt);
                }
            }

            #endregion

            #region Debts business

            // Business liabilities are read independently of the private list. A missing private
            // list does not stop them.
            var businessLiabilities = listOfLiabilities?.businessLiabilities;

            if (businessLiabilities != null && businessLiabilities.Any())
            {
                var businessLiabilitiesArray = businessLiabilities;

                for (var i = 0; i < businessLiabilitiesArray.Length; i++)
                {
                    var liability = businessLiabilitiesArray[i];

                    // As with private debts, one unparsable value skips only that liability, so
                    // later business liabilities are still added.
                    if (int.TryParse(liability.liability, out int businessLiability) == false)
                    {
                        continue;
                    }

                    if (int.TryParse(liability.liabilityInterest, out int businessLiabilityInterest) == false)
                    {
                        continue;
                    }

                    // Business liabilities are stored as business entries with
                    // BusinessType.SoleProprietorship, not as debts, with the amount carried as outside
                    // capital.
                    var incomeDetailBusiness = new IncomeDetailBusiness
                    {
                        Description = liability.identification,
                        OutsideCapital = businessLiability,
                        InterestsOnDebts = businessLiabilityInterest,
                        BusinessType = BusinessType.SoleProprietorship
                    };

                    incomeDomicile.IncomeDetails.Business.Add(incomeDetailBusiness);
                }
            }

            #endregion
        }

        /// <summary>
        /// Sets the foreign income assets.
        /// </summary>
        /// <param name="message">The <see cref="message"/></param>
        /// <param name="incomeDomicile">The <see cref="incomeDomicile"/></param>
        private void SetForeignIncomeAssetsExceptRealEstate(message message, IncomeDomicile incomeDomicile)
        {
            // Movable property and securities both write into the main domicile's asset list. The
            // order matters for the financial-management cost lookup below.
            var asset = message.content?.mainForm?.asset;
            var revenue = message.content?.mainForm?.revenue;
            var fixtureIncomeDetailAsset = default(IncomeDetailAsset);

            #region movableProperty

            // Without an asset section, no movable-property entries are added. Securities and
            // financial-management costs are still processed.
            if (asset != null)
            {
                // Cash is recorded with AssetType.Securities and a resource description. Being
                // added first, its private entry is the one that later receives
                // financial-management costs when its fiscal value parses.
                AddAssetDetail(asset.movablePropertyCashValue, incomeDomicile, AssetType.Securities, null, Resources.DescriptionCash);

                // Only life insurances running in the domicile's start year are added.
                this.AddLifeInsuranceAssets(asset.movablePropertyLifeInsurances, incomeDomicile);

                // The vehicle description comes from the form's free text. The free-text amount is
                // stored as securities with its own free-text description.
                AddAssetDetail(asset.movablePropertyVehicle, incomeDomicile, AssetType.Vehicles, null, asset.moveablePropertyVehicleDescription);
                AddAssetDetail(asset.movablePropertyFreeTextAmount, incomeDomicile, AssetType.Securities, null, asset.movablePropertyFreeText);

                // Inheritance revenue is taken from the revenue section and passed as income. If
                // the fiscal value is unparsable, an income-only entry is still created.
                var restrevenueInheritanceEtc = DecimalNullConverter.Instance.GetDecimalValue(revenue?.restRevenueInheritanceEtc);

                AddAssetDetail(asset.movablePropertyHeritageEtc, incomeDomicile, AssetType.UndistributedInheritance, restrevenueInheritanceEtc);
            }

            #endregion

            #region securities

            // Each security entry becomes an asset according to its code. A missing list adds
            // nothing.
            var listOfSecurities = message.content?.listOfSecurities?.securityEntry;

            this.AddAssetDetailSecurities(listOfSecurities, incomeDomicile);
            // Picks the first private, non-participation asset, which may be a movable-property
            // entry rather than a security. Accounts are excluded because they are added with the
            // business flag set.
            fixtureIncomeDetailAsset = incomeDomicile.IncomeDetails.Assets.FirstOrDefault(s => s.AssetType != AssetType.Participation && s.IsBusinessAsset == false);

            var deductionFinancialManagement = message.content?.mainForm?.deduction?.furtherDeductionFinancialManagement;

            // Without this deduction section, no costs and no correction are added.
            if (deductionFinancialManagement != null)
            {
                var valueBackCantonal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionFinancialManagement.cantonalTax);
                var valueBackFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(deductionFinancialManagement.federalTax);

                if (fixtureIncomeDetailAsset != null)
                {
                    // Only the cantonal amount goes into the asset's costs. The federal amount
                    // enters only through the difference correction below.
                    fixtureIncomeDetailAsset.Costs += valueBackCantonal;
                }
                else
                {
                    // When no suitable asset exists, a securities asset is created that carries
                    // only the cantonal costs.
                    var itemsToAdd = this.ConvertIncomeDetailAsset(AssetType.Securities, Resources.DescriptionExpensesForFinancialManagement, null, null, valueBackCantonal, null, false);
                    incomeDomicile.IncomeDetails.Assets.Add(itemsToAdd);
                }

                // Records cantonal minus federal as a federal correction. Example: cantonal 500
                // and federal 300 give a correction of 200; equal values add none.
                this.SetForeignIncomeValueBack(incomeDomicile, valueBackCantonal, valueBackFederal, Resources.DescriptionFinancialManagementCosts);
            }

            #endregion
        }

        /// <summary>
        /// Adds the life insurances that are running in the tax year.
        /// </summary>
        /// <param name="movablePropertyLifeInsurances">The <see cref="moveablePropertyLifeInsuranceType"/> array</param>
        /// <param name="incomeDomicile">The <see cref="IncomeDomicile"/></param>
        private void AddLifeInsuranceAssets(moveablePropertyLifeInsuranceType[] movablePropertyLifeInsurances, IncomeDomicile incomeDomicile)
        {
            // Null or empty arrays add nothing.
            if (movablePropertyLifeInsurances == null || movablePropertyLifeInsurances.Length == 0)
            {
                return;
            }

            for (var i = 0; i < movablePropertyLifeInsurances.Length; i++)
            {
                var movablePropertyLifeInsuranceType = movablePropertyLifeInsurances[i];
                // Either year may fail to parse. A failed parse leaves its out value at zero,
                // which the branches below rely on.
                var isIntegereExpirationYear = int.TryParse(movablePropertyLifeInsuranceType.lifeInsuranceExpirationYear, out int expirationYear);
                var isIntegerFixtureYear = int.TryParse(movablePropertyLifeInsuranceType.lifeInsuranceFixtureYear, out int intFixtureYear);
                // Running is judged against the domicile's start year, which is the tax year.
                var startDateYear = incomeDomicile.StartDate.Year;
                bool isRunning;

                // Both parse: running means fixture year <= start year <= expiration year. With
                // start year Y, a policy from Y-5 to Y+3 counts, and one ending at Y-1 does not.
                if (isIntegerFixtureYear & isIntegereExpirationYear)
                {
                    isRunning = this.IsInclusiveBetween(startDateYear, intFixtureYear, expirationYear);
                }
                else if (isIntegereExpirationYear)
                {
                    // Only the expiration year parses: the policy counts while the start year has
                    // not passed it.
                    isRunning = startDateYear <= expirationYear;
                }
                else
                {
                    // This branch also covers neither year parsing. intFixtureYear is then zero,
                    // so the policy counts as running.
                    isRunning = startDateYear >= intFixtureYear;
                }

                if (isRunning)
                {
                    // The fiscal value must parse as an integer to be included, but the stored
                    // value is read again through DecimalNullConverter. A value such as "15000.5"
                    // fails the integer parse, so that policy is left out.
                    if (int.TryParse(movablePropertyLifeInsuranceType.lifeInsuranceFiscalValue, out int intLifeInsuranceFiscalValue))
                    {
                        var fixtureIncomeDetailAsset = new IncomeDetailAsset
                        {
                            AssetType = AssetType.LifeInsurance,
                            Value = DecimalNullConverter.Instance.GetDecimalValueOrZero(movablePropertyLifeInsuranceType.lifeInsuranceFiscalValue),
                            Description = movablePropertyLifeInsuranceType.lifeInsuranceCompany
                        };

                        incomeDomicile.IncomeDetails.Assets.Add(fixtureIncomeDetailAsset);
                    }
                }
            }
        }

        /// <summary>
        /// Each security is mapped by its code to an asset type. All entries are added to the same
        /// domicile in list order.
        /// </summary>
        private void AddAssetDetailSecurities(securityEntryType[] securities, IncomeDomicile incomeDomicile)
        {
            int index = default;
            securityEntryType securityEntryType = default;

            if (securities == null || securities.Length == 0)
            {
                return;
            }

            var securityEntryTypes = securities;

            while (index < securityEntryTypes.Length)
            {
                securityEntryType = securityEntryTypes[index];

                bool flag;

                // codeSpecified false means the serializer found no code. Such entries become
                // AssetType.Misc.
                if (!securityEntryType.codeSpecified)
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }

                if (flag == false)
                {
                    this.AddAssetIncomeDetail(incomeDomicile, AssetType.Misc, securityEntryType);
                }
                else
                {
                    // Item00 becomes an account flagged as business asset through isStock. Item01
                    // to Item03 become securities, and Item04 becomes a participation. Any other
                    // code adds nothing, because there is no default case.
                    switch (securityEntryType.code)
                    {
                        case securityEntryTypeCode.Item00:
                            this.AddAssetIncomeDetail(incomeDomicile, AssetType.Account, securityEntryType, true);
                            break;

                        case securityEntryTypeCode.Item01:
                            this.AddAssetIncomeDetail(incomeDomicile, AssetType.Securities, securityEntryType);
                            break;

                        case securityEntryTypeCode.Item02:
                            this.AddAssetIncomeDetail(incomeDomicile, AssetType.Securities, securityEntryType);
                            break;

                        case securityEntryTypeCode.Item03:
                            this.AddAssetIncomeDetail(incomeDomicile, AssetType.Securities, securityEntryType);
                            break;

                        case securityEntryTypeCode.Item04:
                            this.AddAssetIncomeDetail(incomeDomicile, AssetType.Participation, securityEntryType);
                            break;
                    }
                }

                index = index + 1;
            }
        }

        /// <summary>
        /// Stores the difference cantonal minus federal as a correction with zero for canton and
        /// the difference for federal. Example: cantonal 1000 and federal 1500 give -500; equal
        /// values add nothing.
        /// </summary>
        private void SetForeignIncomeValueBack(IncomeDomicile municipalityIncomeDomicile, decimal valueIncomeCanton, decimal valueIncomeFederal, string description)
        {
            var netProfit = valueIncomeCanton - valueIncomeFederal;

            if (netProfit != decimal.Zero)
            {
                this.AddIncomeReductions(municipalityIncomeDomicile, decimal.Zero, netProfit, description);
            }
        }

        /// <summary>
        /// Corrections are appended and never merged. Several calls with the same description
        /// produce separate entries.
        /// </summary>
        private void AddIncomeReductions(IncomeDomicile incomeDomicile, decimal valueIncomeCanton, decimal valueIncomeFederal, string description)
        {
            var incomeDetailCorrection = new IncomeDetailCorrection
            {
                Description = description,
                ValueIncomeCanton = valueIncomeCanton,
                ValueIncomeFederal = valueIncomeFederal
            };

            incomeDomicile.IncomeDetails.Corrections.Add(incomeDetailCorrection);
        }

        /// <summary>
        /// Sets the foreign income purchase.
        /// </summary>
        /// <param name="message">The <see cref="message"/></param>
        /// <param name="incomeDomicile">The <see cref="incomeDomicile"/></param>
        private void SetForeignIncomePurchase(message message, IncomeDomicile incomeDomicile)
        {
            // Without a revenue section, employment income, pension flags and the free-text
            // correction are all left unset.
            var revenue = message?.content?.mainForm?.revenue;

            if (revenue == null)
            {
                return;
            }

            // Main employment income maps to EmploymentNet and sideline income to OtherIncome, per
            // partner. Missing amounts become zero.
            incomeDomicile.IncomeDetails.Purchase.EmploymentNetLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.employedMainRevenue?.partnerAmount1);
            incomeDomicile.IncomeDetails.Purchase.EmploymentNetSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.employedMainRevenue?.partnerAmount2);
            incomeDomicile.IncomeDetails.Purchase.OtherIncomeLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.employedSidelineRevenue?.partnerAmount1);
            incomeDomicile.IncomeDetails.Purchase.OtherIncomeSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.employedSidelineRevenue?.partnerAmount2);
            // The flag is true only when paymentPension equals yesNoType.Item1. A missing partner
            // two gives false.
            incomeDomicile.IncomeDetails.Purchase.HasLobLeading = message?.content?.mainForm?.personDataPartner1?.paymentPension == yesNoType.Item1;
            incomeDomicile.IncomeDetails.Purchase.HasLobSecond = message?.content?.mainForm?.personDataPartner2?.paymentPension == yesNoType.Item1;

            var restRev = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenue.restRevenueFreeTextAmount);

            // Only a positive free-text amount is recorded, as a correction with the same value
            // for canton and federal. Zero or negative amounts are ignored.
            if (restRev > decimal.Zero)
            {
                var description = revenue.restRevenueFreeText;

                this.AddIncomeReductions(incomeDomicile, restRev, restRev, description);
            }
        }

        private void SetForeignIncomePurchaseOfTwoPersons(message message, IncomeDomicile incomeDomicile)
        {
            // With no job-expenses section, every amount below becomes zero. The
            // occupational-expense object is still replaced.
            var jobExpenses = message?.content?.jobExpenses;

            // Travel sums motor vehicle, bicycle and public transport; lunch sums the three
            // catering variants. Each partner is summed separately.
            var occupationalExpenses = new IncomeDetailOccupationalExpenses
            {
                TravelCostsLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.amountMotorvehicle?.partnerAmount1) +
                                     DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.bicycleOrSmallMotorbike?.partnerAmount1) +
                                     DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.ticketCostPublicTransport?.partnerAmount1),

                TravelCostsSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.amountMotorvehicle?.partnerAmount2) +
                                    DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.bicycleOrSmallMotorbike?.partnerAmount2) +
                                    DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.ticketCostPublicTransport?.partnerAmount2),

                LunchOutCostsLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.cateringNonSubsidized?.partnerAmount1) +
                                       DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.cateringSubsidized?.partnerAmount1) +
                                       DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.cateringShiftWork?.partnerAmount1),

                LunchOutCostsSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.cateringNonSubsidized?.partnerAmount2) +
                                       DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.cateringSubsidized?.partnerAmount2) +
                                       DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.cateringShiftWork?.partnerAmount2),

                WeeklyStayCostsLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.weekdayStay?.partnerAmount1),

                WeeklyStayCostsSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.weekdayStay?.partnerAmount2),
                TrainingCostsLeading = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.furtherEducationEffective?.partnerAmount1),
                TrainingCostsSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.furtherEducationEffective?.partnerAmount2)
            };

            // Replaces any occupational-expense object already on the purchase detail.
            incomeDomicile.IncomeDetails.Purchase.OccupationalExpenses = occupationalExpenses;

            #region trainingCostsFlatrate;

            var trainingCostsFlatrateMain = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.furtherEducationFlatrate?.partnerAmount1);
            var trainingCostsFlatrateSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.furtherEducationFlatrate?.partnerAmount2);

            // Training costs become the larger of effective and flat-rate costs. Example:
            // effective 1200 and flat rate 2000 give 2000.
            incomeDomicile.IncomeDetails.Purchase.OccupationalExpenses.TrainingCostsLeading = Math.Max(incomeDomicile.IncomeDetails.Purchase.OccupationalExpenses.TrainingCostsLeading, trainingCostsFlatrateMain);
            incomeDomicile.IncomeDetails.Purchase.OccupationalExpenses.TrainingCostsSecond = Math.Max(incomeDomicile.IncomeDetails.Purchase.OccupationalExpenses.TrainingCostsSecond, trainingCostsFlatrateSecond);

            #endregion

            #region occupationalExpenses

            var sidelineOccupationalExpenses = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.sidelineFlatrate?.partnerAmount1);
            var sidelineOccupationalExpensesFurther = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.sidelineEffective?.partnerAmount1);
            var sidelineOccupationalExpensesSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.sidelineFlatrate?.partnerAmount2);
            var sidelineOccupationalExpensesFurtherSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.sidelineEffective?.partnerAmount2);

            // First the larger of sideline flat rate and sideline effective costs. The remaining
            // job costs are added to this below, so the order of these two steps matters.
            incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesLeading = Math.Max(sidelineOccupationalExpenses, sidelineOccupationalExpensesFurther);
            incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesSecond = Math.Max(sidelineOccupationalExpensesSecond, sidelineOccupationalExpensesFurtherSecond);

            #endregion

            #region remaining occupationalExpensesRemaining

            var remainingOccupationalExpenses = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.remainingJobCostFlatrate?.partnerAmount1);
            var remainingOccupationalExpensesSecond = DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.remainingJobCostFlatrate?.partnerAmount2);

            var incomeDetailPurchase = incomeDomicile.IncomeDetails.Purchase;

            // Adds the larger of remaining flat-rate and remaining effective costs. Example:
            // sideline 800 versus 500 gives 800; remaining 2000 versus 2600 adds 2600, for 3400 in
            // total.
            incomeDetailPurchase.OccupationalExpensesLeading = incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesLeading.GetValueOrDefault()
                + Math.Max(remainingOccupationalExpenses, DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.remainingJobCostEffective?.partnerAmount1));

            incomeDetailPurchase.OccupationalExpensesSecond = incomeDomicile.IncomeDetails.Purchase.OccupationalExpensesSecond.GetValueOrDefault()
                + Math.Max(remainingOccupationalExpensesSecond, DecimalNullConverter.Instance.GetDecimalValueOrZero(jobExpenses?.remainingJobCostEffective?.partnerAmount2));

            #endregion
        }

        /// <summary>
        /// Sets the foreign income pensions.
        /// </summary>
        /// <param name="message">The <see cref="message"/></param>
        /// <param name="incomeDomicile">The <see cref="incomeDomicile"/></param>
        private void SetForeignIncomePensions(message message, IncomeDomicile incomeDomicile)
        {
            // A partner's amount is read only when that partner's insurance flag equals Item0.
            // When the flag is set, insuranceAHVIV100Amount must exist, because it is dereferenced
            // without ?. below.
            var pensionPartner1Active = message.content?.mainForm?.revenue?.insuranceAHVIV100?.partner1Insurance == insurance100TypePartner1Insurance.Item0;
            var pensionPartner2Active = message.content?.mainForm?.revenue?.insuranceAHVIV100?.partner2Insurance == insurance100TypePartner2Insurance.Item0;

            incomeDomicile.IncomeDetails.Pensions.OasiPensionLeading = pensionPartner1Active
                ? DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content.mainForm.revenue.insuranceAHVIV100Amount.partnerAmount1)
                : 0;

            incomeDomicile.IncomeDetails.Pensions.OasiPensionSecond = pensionPartner2Active
                ? DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content.mainForm.revenue.insuranceAHVIV100Amount.partnerAmount2)
                : 0;

            // Variables one and three hold partner one's pensions, and two and four hold partner
            // two's. The true and false arguments below follow that split.
            var pensionPartner1 = message.content?.mainForm?.revenue?.pension1Partner1;
            var pensionPartner3 = message.content?.mainForm?.revenue?.pension2FPartner1;
            var pensionPartner2 = message.content?.mainForm?.revenue?.pension1Partner2;
            var pensionPartner4 = message.content?.mainForm?.revenue?.pension2FPartner2;

            // These calls may already add to OtherPensionLeading and OtherPensionSecond. The +=
            // lines at the end keep those amounts.
            SetDetailPension(pensionPartner1, incomeDomicile.IncomeDetails.Pensions, true);
            SetDetailPension(pensionPartner3, incomeDomicile.IncomeDetails.Pensions, true);
            SetDetailPension(pensionPartner2, incomeDomicile.IncomeDetails.Pensions, false);
            SetDetailPension(pensionPartner4, incomeDomicile.IncomeDetails.Pensions, false);

            #region other pensions

            var unemployment = message.content?.mainForm?.revenue?.unemploymentInsurance;

            // Unemployment amounts are added to LossOfAcquisitionCompensation, not to
            // UnemploymentDailyAllowance, which this class never assigns.
            incomeDomicile.IncomeDetails.Pensions.LossOfAcquisitionCompensationLeading += DecimalNullConverter.Instance.GetDecimalValueOrZero(unemployment?.partnerAmount1);
            incomeDomicile.IncomeDetails.Pensions.LossOfAcquisitionCompensationSecond += DecimalNullConverter.Instance.GetDecimalValueOrZero(unemployment?.partnerAmount2);

            var childAllowance = message.content?.mainForm?.revenue?.childAllowances;

            // Both partners' child allowances go into one shared total.
            incomeDomicile.IncomeDetails.Pensions.DirectlyPaidOutChildrenAndFamilyAllowance += DecimalNullConverter.Instance.GetDecimalValueOrZero(childAllowance?.partnerAmount1);
            incomeDomicile.IncomeDetails.Pensions.DirectlyPaidOutChildrenAndFamilyAllowance += DecimalNullConverter.Instance.GetDecimalValueOrZero(childAllowance?.partnerAmount2);

            // The shared allowance total is added only to the leading partner's other pension.
            // Example: allowances 2400 and 1200 plus loss compensation 5000 raise
            // OtherPensionLeading by 8600, plus any unemployment daily allowance already present.
            incomeDomicile.IncomeDetails.Pensions.OtherPensionLeading += incomeDomicile.IncomeDetails.Pensions.DirectlyPaidOutChildrenAndFamilyAllowance
                                                                       + incomeDomicile.IncomeDetails.Pensions.UnemploymentDailyAllowanceLeading
                                                                       + incomeDomicile.IncomeDetails.Pensions.LossOfAcquisitionCompensationLeading;

            // The second partner's other pension gets only its own unemployment daily allowance
            // and loss compensation, without the child allowances.
            incomeDomicile.IncomeDetails.Pensions.OtherPensionSecond += incomeDomicile.IncomeDetails.Pensions.UnemploymentDailyAllowanceSecond
                                                                     + incomeDomicile.IncomeDetails.Pensions.LossOfAcquisitionCompensationSecond;

            #endregion
        }

        /// <summary>
        /// Sets the detail pension.
        /// </summary>
        /// <param name="pensionType">The <see cref="pensionType"/></param>
        /// <param name="pensionDetail">The <see cref="pensionDetail"/></param>
        /// <param name="isFirstPerson">The <see cref="bool"/></param>
        private void SetDetailPension(pensionType pensionType, IncomeDetailPension pensionDetail, bool isFirstPerson)
        {
            // A missing pension section adds nothing.
            if (pensionType == null)
            {
                return;
            }

            var amount = decimal.Zero;

            // Matches the exact percentage text. "40" adds amount100 to life annuities; "80" adds
            // amount100 to LobPension80; "60", "100", null and any other text add amountFinal to
            // other pension. A value such as " 40" falls to the default case.
            switch (pensionType.percentage)
            {
                case "40":

                    amount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pensionType.amount100);

                    if (isFirstPerson)
                    {
                        pensionDetail.LifeAnnuitiesLeading += amount;
                    }
                    else
                    {
                        pensionDetail.LifeAnnuitiesSecond += amount;
                    }
                    break;

                case "60":

                    amount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pensionType.amountFinal);

                    if (isFirstPerson)
                    {
                        pensionDetail.OtherPensionLeading += amount;
                    }
                    else
                    {
                        pensionDetail.OtherPensionSecond += amount;
                    }
                    break;

                case "80":

                    amount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pensionType.amount100);

                    if (isFirstPerson)
                    {
                        pensionDetail.LobPension80Leading += amount;
                    }
                    else
                    {
                        pensionDetail.LobPension80Second += amount;
                    }
                    break;

                case "100":

                    amount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pensionType.amountFinal);

                    if (isFirstPerson)
                    {
                        pensionDetail.OtherPensionLeading += amount;
                    }
                    else
                    {
                        pensionDetail.OtherPensionSecond += amount;
                    }
                    break;

                default:

                    amount = DecimalNullConverter.Instance.GetDecimalValueOrZero(pensionType.amountFinal);

                    if (isFirstPerson)
                    {
                        pensionDetail.OtherPensionLeading += amount;
                    }
                    else
                    {
                        pensionDetail.OtherPensionSecond += amount;
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the received alimonies.
        /// </summary>
        /// <param name="message">The <see cref="message"/></param>
        /// <param name="incomeDomicile">The <see cref="incomeDomicile"/></param>
        private void SetForeignIncomeAlimonies(message message, IncomeDomicile incomeDomicile)
        {
            // Alimony and child alimony received are both added onto any existing amount.
            incomeDomicile.IncomeDetails.Various.AlimoniesReceived += DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.mainForm?.revenue?.restRevenueAlimony);
            incomeDomicile.IncomeDetails.Various.AlimoniesReceived += DecimalNullConverter.Instance.GetDecimalValueOrZero(message.content?.mainForm?.revenue?.restRevenueAlimonyChild);
        }

        /// <summary>
        /// Converts the <see cref="IncomeDetailAsset"/>
        /// </summary>
        /// <param name="assetType">The <see cref="AssetType"/></param>
        /// <param name="description">The <see cref="string"/></param>
        /// <param name="value">The <see cref="decimal?"/></param>
        /// <param name="income">The <see cref="decimal?"/></param>
        /// <param name="costs">The <see cref="decimal?"/></param>
        /// <param name="participationPart">The <see cref="decimal?"/></param>
        /// <param name="isBusinessAsset">The <see cref="bool"/></param>
        /// <returns>The <see cref="IncomeDetailAsset"/></returns>
        private IncomeDetailAsset ConvertIncomeDetailAsset(AssetType assetType,
            string description,
            decimal? value,
            decimal? income,
            decimal? costs,
            decimal? participationPart,
            bool isBusinessAsset
            )
        {
            // Null inputs become zero. Passing null for costs or participation part yields 0
            // rather than leaving the value unset.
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
        /// Sets the foreign income private deduction.
        /// </summary>
        /// <param name="message">The <see cref="message"/></param>
        /// <param name="incomeDomicile">The <see cref="incomeDomicile"/></param>
        /// <param name="family">The <see cref="Family"/></param>
        private void SetForeignIncomePrivateDeduction(message message, IncomeDomicile incomeDomicile, Family family)
        {
            // Without an insurance-premiums section, the premium fields keep their previous
            // values.
            var insurancePremiums = message.content?.insurancePremiums;

            if (insurancePremiums != null)
            {
                incomeDomicile.IncomeDetails.Various.HealthInsurancePrimesReduction = DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiums.deductionsPremiumsReduction);
                // Health, accident and life-and-pension premiums are summed into one value.
                // Missing items count as zero.
                incomeDomicile.IncomeDetails.Various.HealthInsurancePrimes = DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiums.privateHealthInsurance) + DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiums.privateAccidentInsurance) + DecimalNullConverter.Instance.GetDecimalValueOrZero(insurancePremiums.privateLifeAndPensionInsurance);
            }

            var deductionType = message.content?.mainForm?.deduction;

            // Without a deduction section, none of the deduction fields or their corrections below
            // are written.
            if (deductionType != null)
            {
                var furtherDeductionPoliticalParty = deductionType.furtherDeductionPoliticalParty;
                var politicalDonation = DecimalNullConverter.Instance.GetDecimalValueOrZero(furtherDeductionPoliticalParty?.cantonalTax);
                var politicalDonationFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(furtherDeductionPoliticalParty?.federalTax);

                // Each cantonal and federal pair follows the same pattern: the cantonal amount
                // goes into the field, and SetForeignIncomeValueBack records the difference to the
                // federal amount.
                incomeDomicile.IncomeDetails.Various.DonationsPoliticalParties = politicalDonation;
                this.SetForeignIncomeValueBack(incomeDomicile, politicalDonation, politicalDonationFederal, Resources.DescriptionPoliticalParties);

                var paymentAlimony = deductionType.paymentAlimony;
                var paymentAlimonyChild = deductionType.paymentAlimonyChild;
                var paymentPensionDeduction = deductionType.paymentPensionDeduction;

                var paymentAlimonyCantonal = DecimalNullConverter.Instance.GetDecimalValueOrZero(paymentAlimony?.cantonalTax);
                var paymentAlimonyChildCantonal = DecimalNullConverter.Instance.GetDecimalValueOrZero(paymentAlimonyChild?.cantonalTax);
                var paymentPensionDeductionCantonal = DecimalNullConverter.Instance.GetDecimalValueOrZero(paymentPensionDeduction?.cantonalTax);

                var paymentAlimonyFed = DecimalNullConverter.Instance.GetDecimalValueOrZero(paymentAlimony?.federalTax);
                var paymentAlimonyChildFed = DecimalNullConverter.Instance.GetDecimalValueOrZero(paymentAlimonyChild?.federalTax);
                var paymentPensionDeductionFed = DecimalNullConverter.Instance.GetDecimalValueOrZero(paymentPensionDeduction?.federalTax);

                // Alimony, child alimony and pension deductions are summed per tax level before
                // comparing. Example: cantonal 6000 + 0 + 1000 = 7000 and federal 6000 + 0 + 0 =
                // 6000 give AlimoniesPayed 7000 and a correction of 1000.
                var paymentAlimonyValue = paymentAlimonyCantonal + paymentAlimonyChildCantonal + paymentPensionDeductionCantonal;
                var paymentAlimonyFederalValue = paymentAlimonyFed + paymentAlimonyChildFed + paymentPensionDeductionFed;

                incomeDomicile.IncomeDetails.Various.AlimoniesPayed = paymentAlimonyValue;

                this.SetForeignIncomeValueBack(incomeDomicile, paymentAlimonyValue, paymentAlimonyFederalValue, Resources.DescriptionContributionsMaintenanceRelatives);

                #region Furhter

                var furtherDeductionHandicap = deductionType.furtherDeductionHandicap;

                var handicap = DecimalNullConverter.Instance.GetDecimalValueOrZero(furtherDeductionHandicap?.cantonalTax);
                var handicapValueFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(furtherDeductionHandicap?.federalTax);

                incomeDomicile.IncomeDetails.Various.HandicapExpenses = handicap;

                this.SetForeignIncomeValueBack(incomeDomicile, handicap, handicapValueFederal, Resources.DescriptionHandicap);

                var furtherDeductionNonparentalSuperVision = deductionType.furtherDeductionNonparentalSuperVision;

                // Math.Abs times minus one stores the amount as negative whatever sign the input
                // had. Both 3000 and -3000 become -3000.
                incomeDomicile.IncomeDetails.Various.CareOfInfantsCanton = Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(furtherDeductionNonparentalSuperVision?.cantonalTax)) * decimal.MinusOne;
                incomeDomicile.IncomeDetails.Various.CareOfInfantsFederal = Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(furtherDeductionNonparentalSuperVision?.federalTax)) * decimal.MinusOne;

                //isQualified
                var qualifiedInvestments = message.content?.qualifiedInvestmentsPrivate;
                // The partial-taxation deduction is taken as a positive amount. It is added only
                // to the federal other payments.
                var taxAdjustment = Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(qualifiedInvestments?.deductionPartialTaxation));

                var furtherDeductionFreeTextAmount = deductionType.furtherDeductionFreeTextAmount;

                // Free-text deductions are made negative and added onto existing values. Example:
                // canton 500, federal 500 and partial taxation 1200 give -500 for canton and 700
                // for federal.
                incomeDomicile.IncomeDetails.Various.OtherPaymentsCanton += Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(furtherDeductionFreeTextAmount?.cantonalTax)) * decimal.MinusOne;
                incomeDomicile.IncomeDetails.Various.OtherPaymentsFederal += (Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(furtherDeductionFreeTextAmount?.federalTax)) * decimal.MinusOne) + taxAdjustment;

                var furtherDeductionProvision = deductionType.furtherDeductionProvision;

                // Only the cantonal provision amount is used, taken as positive and added to the
                // leading partner's payment.
                incomeDomicile.IncomeDetails.Various.PaymentLobLeading += Math.Abs(DecimalNullConverter.Instance.GetDecimalValueOrZero(furtherDeductionProvision?.cantonalTax));

                var provision3aPartner1Deduction = deductionType.provision3aPartner1Deduction;
                var provision3aPartner1CantonalTax = DecimalNullConverter.Instance.GetDecimalValueOrZero(provision3aPartner1Deduction?.cantonalTax);
                var provision3aPartner1FederalTax = DecimalNullConverter.Instance.GetDecimalValueOrZero(provision3aPartner1Deduction?.federalTax);

                // Each partner's pillar 3a cantonal amount is stored in the field, and the
                // correction description names that partner. A missing second person gives blanks
                // in the text.
                incomeDomicile.IncomeDetails.Various.Payment3ALeading = provision3aPartner1CantonalTax;

                this.SetForeignIncomeValueBack(incomeDomicile, provision3aPartner1CantonalTax, provision3aPartner1FederalTax, string.Format(CultureInfo.CurrentCulture, Resources.DescriptionProvision, family.PersonLeading?.FirstName, family.PersonLeading?.LastName));

                var provision3aPartner2Deduction = deductionType.provision3aPartner2Deduction;
                var provision3aPartner2CantonalTax = DecimalNullConverter.Instance.GetDecimalValueOrZero(provision3aPartner2Deduction?.cantonalTax);
                var provision3aPartner2FederalTax = DecimalNullConverter.Instance.GetDecimalValueOrZero(provision3aPartner2Deduction?.federalTax);

                incomeDomicile.IncomeDetails.Various.Payment3ASecond = provision3aPartner2CantonalTax;

                this.SetForeignIncomeValueBack(incomeDomicile, provision3aPartner2CantonalTax, provision3aPartner2FederalTax, string.Format(CultureInfo.CurrentCulture, Resources.DescriptionProvision, family.PersonSecond?.FirstName, family.PersonSecond?.LastName));

                #endregion
            }

            // mainForm is dereferenced without ?. here. When content exists, mainForm must exist
            // too, which GetFamily already requires.
            var revenueCalculation = message.content?.mainForm.revenueCalculation;

            if (revenueCalculation != null)
            {
                var charityCantonal = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.deductionCharity?.cantonalTax);
                var charityFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.deductionCharity?.federalTax);

                // Charity, supported persons and disease costs follow the same pattern: the
                // cantonal amount goes into the field and the difference to the federal amount
                // becomes a correction.
                incomeDomicile.IncomeDetails.Various.DonationsCharity = charityCantonal;
                this.SetForeignIncomeValueBack(incomeDomicile, charityCantonal, charityFederal, Resources.DescriptionCharity);

                var supportedPersonCantonal = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.socialDeductionSupportedPerson?.cantonalTax);
                var supportedPersonFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.socialDeductionSupportedPerson?.federalTax);

                incomeDomicile.IncomeDetails.Various.AssistancePayed = supportedPersonCantonal;
                this.SetForeignIncomeValueBack(incomeDomicile, supportedPersonCantonal, supportedPersonFederal, Resources.DescriptionSupportedPersons);

                var diseaseAndAccidentCantonal = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.deductionDiseaseAndAccident?.cantonalTax);
                var diseaseAndAccidentFederal = DecimalNullConverter.Instance.GetDecimalValueOrZero(revenueCalculation.deductionDiseaseAndAccident?.federalTax);

                incomeDomicile.IncomeDetails.Various.HealthExpenses = diseaseAndAccidentCantonal;
                this.SetForeignIncomeValueBack(incomeDomicile, diseaseAndAccidentCantonal, diseaseAndAccidentFederal, Resources.DescriptionDiseaseAndAccident);
            }
        }

        /// <summary>
        /// Gets the <see cref="IncomeDomicile"/>
        /// </summary>
        /// <param name="startDate">The <see cref="DateTime"/></param>
        /// <param name="endDate">The <see cref="DateTime"/></param>
        /// <param name="incomeDomicileType">The <see cref="IncomeDomicileType"/></param>
        /// <param name="canton">The <see cref="CantonType?"/></param>
        /// <param name="municipality">The <see cref="string"/></param>
        /// <returns>The <see cref="IncomeDomicile"/></returns>
        private IncomeDomicile ConvertIncomeDomicile(DateTime startDate, DateTime endDate, IncomeDomicileType incomeDomicileType, CantonType? canton, string municipality)
        {
            // Canton and municipality may be null, as for foreign domiciles.
            var domicileData = new DomicileData
            {
                Canton = canton,
                Municipality = municipality
            };

            // IsMainTaxDomicile is derived only from the type, so only IncomeDomicileType.Main
            // domiciles count as main. Each domicile gets a new, empty IncomeDetail.
            return new IncomeDomicile
            {
                DomicileData = domicileData,
                StartDate = startDate,
                EndDate = endDate,
                DomicileType = incomeDomicileType,
                IsMainTaxDomicile = incomeDomicileType == IncomeDomicileType.Main,
                IncomeDetails = new IncomeDetail()
            };
        }

        /// <summary>
        /// Creates the foreign income abroad.
        /// </summary>
        /// <param name="startDate">The <see cref="DateTime"/></param>
        /// <param name="endDate">The <see cref="DateTime"/></param>
        /// <param name="incomeDomicileType">The <see cref="IncomeDomicileType"/></param>
        /// <returns>The <see cref="IncomeDomicile"/></returns>
        private IncomeDomicile CreateForeignIncomeAbroad(DateTime startDate, DateTime endDate, IncomeDomicileType incomeDomicileType)
        {
            // Created with null canton and municipality and then flagged as foreign. Lookups by
            // canton and municipality therefore match it only when both searched values are null.
            var municipalityIncomeDomicile = this.ConvertIncomeDomicile(startDate, endDate, incomeDomicileType, null, null);
            municipalityIncomeDomicile.DomicileData.IsForeignCountry = true;

            return municipalityIncomeDomicile;
        }

        private void AddAssetIncomeDetail(IncomeDomicile incomeDomicile, AssetType assetType, securityEntryType securities, bool isStock = false)
        {
            // Only AssetType.Participation gets a participation part of one. Every other security type
            // gets zero.
            decimal endOfYearTaxable = assetType == AssetType.Participation ? decimal.One : decimal.Zero;

            // Missing tax value and revenues count as zero. Gross revenues A and B are summed into
            // one income.
            var taxValueEndOfYear = DecimalNullConverter.Instance.GetDecimalValueOrZero(securities.taxValueEndOfYear);
            var grossRevenue = DecimalNullConverter.Instance.GetDecimalValueOrZero(securities.grossRevenueA) + DecimalNullConverter.Instance.GetDecimalValueOrZero(securities.grossRevenueB);

            // isStock is passed as isBusinessAsset, and no costs are set.
            var incomeDetailAsset = this.ConvertIncomeDetailAsset(assetType, securities.detailedDescription, taxValueEndOfYear, grossRevenue, null, endOfYearTaxable, isStock);

            incomeDomicile.IncomeDetails.Assets.Add(incomeDetailAsset);
        }

        /// <summary>
        /// Adds the <see cref="IncomeDetailAsset"/>
        /// </summary>
        /// <param name="privateBusinessType">The <see cref="privateBusinessType"/></param>
        /// <param name="incomeDomicile">The <see cref="IncomeDomicile"/></param>
        /// <param name="assetType">The <see cref="AssetType"/></param>
        /// <param name="income">The <see cref="decimal?"/></param>
        /// <param name="description">The <see cref="string"/></param>
        private void AddAssetDetail(privateBusinessType privateBusinessType, IncomeDomicile incomeDomicile, AssetType assetType, decimal? income = null, string description = null)
        {
            // A null privateBusinessType makes both parses fail. Then only an income-only entry
            // can result, and only when income has a value.
            bool isInt32Fiscal = Int32.TryParse(privateBusinessType?.fiscalValue, out int fiscalValue);
            bool isInt32Business = Int32.TryParse(privateBusinessType?.businessPortion, out int businessPortion);

            if (isInt32Fiscal)
            {
                // The private entry carries the fiscal value less any business portion, together
                // with the income. When income is present without a fiscal value, the entry carries
                // the income only.
                var incomeDetailAsset = this.ConvertIncomeDetailAsset(assetType, description, fiscalValue - businessPortion, income, null, null, false);

                incomeDomicile.IncomeDetails.Assets.Add(incomeDetailAsset);
            }
            else if (income.HasValue)
            {
                var incomeDetailAssetIncome = this.ConvertIncomeDetailAsset(assetType, description, null, income, null, null, false);

                incomeDomicile.IncomeDetails.Assets.Add(incomeDetailAssetIncome);
            }

            // Independent of the fiscal branch: a parsable portion with an unparsable fiscal value
            // still yields this business entry alone. A portion of "0" adds a zero-valued business
            // entry.
            if (isInt32Business)
            {
                // The business-flagged entry stores the business portion. Example: fiscal 20000 and
                // portion 5000 gives 15000 private and 5000 business.
                var incomeDetailAssetForBusiness = this.ConvertIncomeDetailAsset(assetType, description, businessPortion, null, null, null, true);

                incomeDomicile.IncomeDetails.Assets.Add(incomeDetailAssetForBusiness);
            }
        }

        /// <summary>
        /// True when from &lt;= value &lt;= to, using the type's default comparer. Example: value 5
        /// with bounds 3 and 5 gives true, and 6 gives false.
        /// </summary>
        private bool IsInclusiveBetween<T>(T value, T from, T to)
        {
            return Comparer<T>.Default.Compare(value, from) < 0 ? false : (Comparer<T>.Default.Compare(value, to) <= 0);
        }
        #region TaxpayersFamily

        /// <summary>
        /// Converts the <see cref="mainFormType"/> to <see cref="Family"/>
        /// </summary>
        /// <param name="zipFile">The <see cref="mainFormType"/></param>
        /// <returns>The <see cref="Family"/></returns>
        private Family GetFamily(mainFormType zipFile)
        {
            // The partnership type is derived from partner one's tax marital status. That decides
            // later whether SetForeignIncomeBusiness adds the second partner's entries.
            var family = new Family
            {
                Partnership = Mapping.Cantons.VD._2022.VisitorAnswerConverter.Instance.ToPartnershipType(zipFile.personDataPartner1.maritalStatusTax),
                PersonLeading = this.GetPerson(zipFile.personDataPartner1)
            };

            // The second person is set only when partner two exists. Otherwise PersonSecond stays
            // null and the description formats show blanks.
            if (zipFile.personDataPartner2 != null)
            {
                family.PersonSecond = this.GetPerson(zipFile.personDataPartner2, zipFile.personDataPartner1);
            }

            var childs = zipFile.childData;

            if (childs != null && childs.Any())
            {
                var children = this.GetChildren(childs);

                family.Children.AddRange(children);
            }

            return family;
        }

        /// <summary>
        /// Gets the <see cref="List{T}"/> of <see cref="Child"/> from <see cref="childDataType"/>
        /// </summary>
        /// <param name="childs">The <see cref="childDataType"/></param>
        /// <returns>The <see cref="List{T}"/> of <see cref="Child"/></returns>
        private List<Child> GetChildren(childDataType[] childs)
        {
            var children = new List<Child>();

            foreach (var childItem in childs)
            {
                var child = childItem;

                // Children with homeOrExternal equal to Item1 are left out of the family entirely.
                if (child.homeOrExternal == childDataTypeHomeOrExternal.Item1)
                {
                    continue;
                }

                // personIdentification is dereferenced directly for the names, so a child entry
                // without it throws.
                var tempChild = new Child
                {
                    Firstname = child.personIdentification.firstName,
                    Lastname = child.personIdentification.officialName,
                    DateOfBirth = VisitorAnswerConverter.Instance.ToDateTime(child.personIdentification?.dateOfBirth?.Item, child.personIdentification?.dateOfBirth?.ItemElementName)
                };

                // Any homeOrExternal value other than the enum's zero value gives External; zero
                // gives Home.
                tempChild.ChildrenHabitationType = child.homeOrExternal != 0 ? ChildrenHabitationType.External : ChildrenHabitationType.Home;
                var dateOfBirth = tempChild.DateOfBirth;

                if (dateOfBirth.HasValue)
                {
                    dateOfBirth = tempChild.DateOfBirth;
                    var selectedDate = DateTime.MinValue;

                    var dateOfBirthYear = dateOfBirth.Value.Year;

                    // When correctTo is unset, the check compares MinValue with MinValue, which is
                    // false, and the current date is used. A set correctTo is used as given.
                    if (DateTime.MinValue < (child.correctTo == default(DateTime) ? selectedDate : child.correctTo))
                    {
                        selectedDate = child.correctTo;
                    }
                    else
                    {
                        selectedDate = DateTime.Now;
                    }

                    var selectedYear = selectedDate.Year;

                    // The age is counted inclusively. Example: born in year B with correctTo in
                    // year B + 17 gives 18.
                    tempChild.EducationUntilAge = (selectedYear - dateOfBirthYear) + 1;
                }

                children.Add(tempChild);
            }

            return children;
        }

        /// <summary>
        /// Converts <see cref="personDataPartner1Type"/> to <see cref="Person"/>
        /// </summary>
        /// <param name="partner1">The <see cref="personDataPartner1Type"/></param>
        /// <returns>The <see cref="Person"/></returns>
        private Person GetPerson(personDataPartner1Type partner1)
        {
            // The identification, the address and the full postal path down to the street must all
            // exist, because they are dereferenced without null checks.
            var person1Identification = partner1.partnerPersonIdentification;
            var person1Mailing = partner1.addressInformation;

            var person = new Person
            {
                FirstName = person1Identification.firstName,
                LastName = person1Identification.officialName,
                Employer = partner1.employer,
                EmployerCity = partner1.placeOfWork,
                Street = person1Mailing.postalAddress.addressInformation.street,
                PhonePrivate = partner1.phoneNumberPrivate,
                PhoneBusiness = partner1.phoneNumberBusiness,
                Denomination = DenominationConverter.Instance.GetDenominationType(partner1.religion),
                OasiNumber = person1Identification.vn.ToString(CultureInfo.CurrentCulture),
                Gender = Mapping.VD._2022.VisitorAnswerConverter.Instance.ToGenderType(partner1.partnerPersonIdentification.sex),
                DateOfBirth = VisitorAnswerConverter.Instance.ToDateTime(person1Identification?.dateOfBirth?.Item, person1Identification?.dateOfBirth?.ItemElementName)
            };

            return person;
        }

        /// <summary>
        /// Converts <see cref="personDataPartner2Type"/> to <see cref="Person"/>
        /// </summary>
        /// <param name="partner2">The <see cref="personDataPartner2Type"/></param>
        /// <param name="partner1">The <see cref="personDataPartner1Type"/></param>
        /// <returns>The <see cref="Person"/></returns>
        private Person GetPerson(personDataPartner2Type partner2, personDataPartner1Type partner1)
        {
            var person2Identification = partner2.personIdentification;
            // When partner two has no address of its own, partner one's address is used, so both
            // persons get the same street.
            var person2Mailing = partner2.addressInformation ?? partner1.addressInformation;

            var person = new Person
            {
                FirstName = person2Identification.firstName,
                LastName = person2Identification.officialName,
                Employer = partner2.employer,
                EmployerCity = partner2.placeOfWork,
                Street = person2Mailing.postalAddress.addressInformation.street,
                PhonePrivate = partner2.phoneNumberPrivate,
                PhoneBusiness = partner2.phoneNumberBusiness,
                Denomination = DenominationConverter.Instance.GetDenominationType(partner2.religion),
                OasiNumber = person2Identification.vn.ToString(CultureInfo.CurrentCulture),
                Gender = Mapping.VD._2022.VisitorAnswerConverter.Instance.ToGenderType(person2Identification.sex),
                DateOfBirth = VisitorAnswerConverter.Instance.ToDateTime(person2Identification?.dateOfBirth?.Item, person2Identification?.dateOfBirth?.ItemElementName)
            };

            return person;
        }

        #endregion
    }
    #endregion
}
