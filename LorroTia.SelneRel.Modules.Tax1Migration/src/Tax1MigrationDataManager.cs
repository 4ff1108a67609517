namespace LorroTia.SelneRel.Modules.Tax1Migration
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    using LorroTia.EvriVia.Logging;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.Modules.Tax1Migration.BusinessObjects;
    using LorroTia.SelneRel.Modules.Tax1Migration.Exceptions;
    using LorroTia.SelneRel.Modules.Tax1Migration.Logic;
    using LorroTia.SelneRel.Modules.Tax1Migration.Mapping;
    using LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums;
    using LorroTia.SelneRel.Modules.TaxMigration;
    using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
    using LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain;

    /// <summary>
    /// Responsible for reading and converting Tax 1 data
    /// </summary>
    public class Tax1MigrationDataManager : IMigrationSource
    {
        /// <summary>
        /// filters only files with corresponding extension
        /// </summary>
        private const string FILE_FILTER = "*.tax";

        /// <summary>
        /// the logger
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(Tax1MigrationDataManager));

        /// <summary>
        /// access to tax1 tools converter
        /// </summary>
        private Tax1ToolsMigration tax1ToolsMigration;

        /// <summary>
        /// the data of the tax
        /// </summary>
        private SelneRelData tax1Data;

        /// <summary>
        /// the data of the persons
        /// </summary>
        private SelneRelDataPersonalien familie;

        /// <summary>
        /// cultuer info which represents the locale of the converted files
        /// </summary>
        private readonly CultureInfo importCultureInfo = new CultureInfo("de-CH");

        /// <summary>
        /// data of the assessments
        /// </summary>
        private readonly SortedList<int, SelneRelDataSteuerdaten> steuerdaten = new SortedList<int, SelneRelDataSteuerdaten>();

        /// <summary>
        /// data of the declarations
        /// </summary>
        private readonly SortedList<int, SelneRelDataSteuererklaerung> erklaerungen = new SortedList<int, SelneRelDataSteuererklaerung>();

        /// <summary>
        /// data of the real estate
        /// </summary>
        private readonly SortedList<int, SelneRelDataImmobilien> immobilien = new SortedList<int, SelneRelDataImmobilien>();

        /// <summary>
        /// data of the companies
        /// </summary>
        private readonly SortedList<int, SelneRelDataUnternehmen> unternehmensDaten = new SortedList<int, SelneRelDataUnternehmen>();

        /// <summary>
        /// Gets the filter string
        /// </summary>
        public string FileFilter
        {
            get
            {
                return FILE_FILTER;
            }
        }

        /// <summary>
        /// Gets the name of the filter to use in open file dialog
        /// </summary>
        public string FilterName
        {
            get
            {
                return Properties.Resources.FileFilterName;
            }
        }

        /// <summary>
        /// Gets the children count
        /// </summary>
        public int ChildrenCount
        {
            get
            {
                return this.CountChildren();
            }
        }

        /// <summary>
        /// Gets a value indicating whether there is family data
        /// </summary>
        public bool HasFamily
        {
            get
            {
                return this.HasFamilyData();
            }
        }

        /// <summary>
        /// Gets a value indicating whether there is enterprise data
        /// </summary>
        public bool HasEnterprise
        {
            get
            {
                return this.HasEnterpriseData();
            }
        }

        /// <summary>
        /// Gets a value indicating whether there is income data
        /// </summary>
        public bool HasIncomeAssets
        {
            get
            {
                bool result = false;
                // True as soon as one tax data record has income data. Declarations are matched to
                // tax data by position where their ids differ (see GetIncomeVariantData).
                foreach (var key in this.steuerdaten.Keys)
                {
                    result |= this.HasIncomeData(key);
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the income and assets count of the tax migration
        /// </summary>
        public int IncomeAssetsCount
        {
            get
            {
                return this.IncomeDeclarationsCountData();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the tax migration has providence capital with data
        /// </summary>
        public bool HasProvidenceCapital
        {
            get
            {
                bool result = false;
                foreach (var key in this.steuerdaten.Keys)
                {
                    result |= this.HasProvidenceCapitalData(key);
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the count of providence capitals in the tax migration
        /// </summary>
        public int ProvidenceCapitalCounts
        {
            get
            {
                return this.ProvidenceCapitalCountsData();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the tax migration has inheritence gift versions with data
        /// </summary>
        public bool HasInheritenceGift
        {
            get
            {
                bool result = false;
                foreach (var key in this.steuerdaten.Keys)
                {
                    result |= this.HasInheritenceGiftData(key);
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the count of inheritence gift versions in the tax migration
        /// </summary>
        public int InheritenceGiftCount
        {
            get
            {
                return this.InheritenceGiftCountData();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the tax migration has realestate gain data
        /// </summary>
        public bool HasRealestateGain
        {
            get
            {
                return this.HasRealestatGainData();
            }
        }

        /// <summary>
        /// Gets the count of realestate gains in the tax migration
        /// </summary>
        public int RealestateGainCount
        {
            get
            {
                return this.RealestateGainCountData();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the versions has investments indiactions
        /// </summary>
        /// <param name="index">the version index</param>
        /// <returns>true if the version has investments indications otherwise false</returns>
        public bool HasRGInvestmentsData(int index)
        {
            Logger.Debug("HasRGInvestmentsData");
            // The index is a position among the real-estate records in id order. An index out of
            // range throws.
            int immobilienKey = this.immobilien.Keys[index];
            bool result = !string.IsNullOrEmpty(this.immobilien[immobilienKey].Wertverm);
            Logger.Debug(result ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Gets a value indicating whether the tax migration has legal bodies with data
        /// </summary>
        public bool HasLegalBodies
        {
            get
            {
                bool result = false;
                foreach (var key in this.unternehmensDaten.Keys)
                {
                    result |= this.HasLegalBodiesData(key);
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the legalbodies count of the tax migration
        /// </summary>
        public int LegalBodiesCount
        {
            get
            {
                return this.LegalBodiesCountData();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the tax migration has life annuity withdrawal plan data
        /// </summary>
        public bool HasLifeAnnuityWithdrawalPlan
        {
            get
            {
                return this.HasLifeAnnuityWithdrawalPlanData();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the tax migration has light lob data
        /// </summary>
        public bool HasLobLight
        {
            get
            {
                return this.HasLobData(true);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the tax migration has professional lob data
        /// </summary>
        public bool HasLobPro
        {
            get
            {
                return this.HasLobData(false);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the tax migration has oasi benefit data
        /// </summary>
        public bool HasOasiBenefit
        {
            get
            {
                return this.HasOasiBenefitData();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the tax migration has oasi non gainfull data
        /// </summary>
        public bool HasOasiNonGainful
        {
            get
            {
                return this.HasOasiNonGainfulData();
            }
        }

        /// <summary>
        /// Loads a file from a specific file name
        /// </summary>
        /// <param name="fileName">the name of the file</param>
        /// <returns>true if the file could be loaded otherwise false</returns>
        public bool LoadFile(string fileName)
        {
            Logger.DebugFormat("load file {0}", fileName);

            // Loading a second file into the same instance first drops every list from the
            // previous file, so records from two files are never mixed.
            if (this.tax1Data != null)
            {
                this.ClearData();
            }

            // A missing file is reported through the return value, while a file that exists but
            // cannot be read ends in an exception.
            if (!File.Exists(fileName))
            {
                Logger.ErrorFormat("File {0} not found", fileName);
                return false;
            }

            Logger.Debug("open data file");
            try
            {
                // Read order matters: the four keyed lists must be filled before the tools
                // converter is built, and everything after this line relies on tax1Data and
                // familie being set.
                this.tax1Data = Tax1DataReader.ReadSelneRelData(fileName);
                this.familie = this.tax1Data.Personalien;

                this.LoadSteuerdaten();
                this.LoadErklaerungen();
                this.LoadUnternehmen();
                this.LoadImmobilien();

                // The calculator readers below (LOB, annuity plan, OASI) go through this
                // converter, so they can only be called after a successful LoadFile.
                this.tax1ToolsMigration = new Tax1ToolsMigration(this.tax1Data);

                return true;
            }
            catch (Exception exception)
            {
                // Any other failure is wrapped in a Tax1MigrationException, so callers only need
                // to catch that type. This includes a non-numeric record id or a duplicate id,
                // which SortedList.Add rejects. A Tax1MigrationException raised further down is
                // rethrown unchanged, keeping its stack trace.
                if (!(exception is Tax1MigrationException))
                {
                    Logger.Error("failed deserializing data", exception);
                    throw new Tax1MigrationException("failed deserializing data", exception);
                }

                throw;
            }
        }

        /// <summary>
        /// Clears all loaded data
        /// </summary>
        public void ClearData()
        {
            Logger.Debug("clear data");

            this.tax1Data = null;
            this.familie = null;
            this.steuerdaten.Clear();
            this.erklaerungen.Clear();
            this.immobilien.Clear();
            this.unternehmensDaten.Clear();
        }

        /// <summary>
        /// Gets the data of the family
        /// </summary>
        /// <param name="family">the family object</param>
        public void GetFamilyData(Family family)
        {
            Logger.Debug("get family data");
            if (family == null)
            {
                throw new ArgumentNullException("family");
            }

            if (this.familie != null)
            {
                SelneRelDataPersonalienPerson leadingTaxpayer = this.familie.Person[0];
                // Civil state and denominations come from the first tax data record in id order,
                // so this relies on at least one Steuerdaten record being present.
                int steuerdatenKey = this.steuerdaten.Keys[0];
                CivilStateType? civilState = CivilStateMapper.Map(this.steuerdaten[steuerdatenKey].Zivilstand);

                // in the migration the partnerShip can exists for non family versions -> don't use the family mapper
                family.Partnership = PartnershipTypeMapper.Map(this.steuerdaten[steuerdatenKey].Zivilstand) ?? PartnershipType.Single;
                family.Name = leadingTaxpayer.Name;
                // Only the marriage year is stored, so the partnership start is set to 1 January
                // of that year. An empty year leaves it null.
                family.PartnershipSince = !string.IsNullOrEmpty(leadingTaxpayer.Heiratsjahr) ? new DateTime(int.Parse(leadingTaxpayer.Heiratsjahr, CultureInfo.InvariantCulture), 1, 1) : (DateTime?)null;
                // "0" marks an owner. Any other value, including an empty one, counts as renter.
                family.ResidenceType = leadingTaxpayer.Mieter == "0" ? ResidenceType.Owner : ResidenceType.Tenant;

                this.MapPerson(leadingTaxpayer, family.PersonLeading, civilState, DenominationTypeMapper.Map(this.steuerdaten[steuerdatenKey].Konfession));
                // A second person is mapped for a registered partnership, or for a marriage when a
                // second person record exists.
                if (civilState == CivilStateType.Regpartnership || (civilState == CivilStateType.Married && this.familie.Person[1] != null))
                {
                    this.MapPerson(this.familie.Person[1], family.PersonSecond, civilState, DenominationTypeMapper.Map(this.steuerdaten[steuerdatenKey].KonfessionPartner));
                }
            }
        }

        /// <summary>
        /// Gets the data of a child
        /// </summary>
        /// <param name="index">the index of the child</param>
        /// <param name="child">the child object</param>
        public void GetChildData(int index, Child child)
        {
            Logger.DebugFormat("get child data of child id = {0}", index);

            if (this.tax1Data.Personalien != null && this.tax1Data.Personalien.Kinder != null && index < this.tax1Data.Personalien.Kinder.Count)
            {
                // Children take the leading taxpayer's family name. They get an empty name if
                // there is no first person record.
                string familyName = this.tax1Data.Personalien.Person.Count > 0 && (this.tax1Data.Personalien.Person[0] != null) ? this.tax1Data.Personalien.Person[0].Name : string.Empty;
                this.MapChild(this.tax1Data.Personalien.Kinder[index], child, familyName);
            }
        }

        /// <summary>
        /// Gets the data of the enterprise
        /// </summary>
        /// <param name="company">the enterprise object to fill</param>
        public void GetEnterpriseData(Enterprise company)
        {
            Logger.Debug("get enterprise data");
            if (company != null)
            {
                SelneRelDataUnternehmensdaten sourceData = this.tax1Data.Unternehmensdaten;
                // The legal form always comes from the company record with id 1, not from the
                // first record in sorted order.
                SelneRelDataUnternehmen legalBody = this.unternehmensDaten[1];
                company.Address = sourceData.Addresse;
                company.Fax = sourceData.Fax;
                company.LegalForm = LegalFormTypeMapper.Map(int.Parse(legalBody.Gesellschaftsform, CultureInfo.InvariantCulture));
                company.Name = sourceData.Unternehmen;
                company.Phone = sourceData.Telefon;
                int zipAsInt;
                // A postal code that is not numeric is skipped, and the enterprise keeps its
                // previous Zip.
                if (int.TryParse(sourceData.PLZ, NumberStyles.Number, CultureInfo.InvariantCulture, out zipAsInt))
                {
                    company.Zip = zipAsInt;
                }

                company.Town = sourceData.Ort;
            }
        }

        /// <summary>
        /// Gets a value indicating whether an income declaration variant has details
        /// </summary>
        /// <param name="index">the index of the income declaration</param>
        /// <returns>true if the declaration has details otherwise false</returns>
        public bool HasIADetails(int index)
        {
            Logger.DebugFormat("HasIADetails for index {0}?", index);
            int steuerdatenKey = this.steuerdaten.Keys[index];
            bool result = this.steuerdaten[steuerdatenKey].SteuerwerteErmitteln != "0";
            Logger.Debug(result ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Gets a value indicating whether an income declaration variant has asset details
        /// </summary>
        /// <param name="index">the index of the income declaration</param>
        /// <returns>true if the declaration has asset details otherwise false</returns>
        public bool HasIAAssetData(int index)
        {
            Logger.DebugFormat("HasIAAssetData for index {0}?", index);
            int erklaerungsKey = this.erklaerungen.Keys[index];
            bool result = this.erklaerungen[erklaerungsKey].Vermoegen != "0";
            Logger.Debug(result ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Gets a value indicating whether an income declaration variant has debt details
        /// </summary>
        /// <param name="index">the index of the income declaration</param>
        /// <returns>true if the declaration has debt details otherwise false</returns>
        public bool HasIADebtData(int index)
        {
            Logger.DebugFormat("HasIADebtData for index {0}?", index);
            int erklaerungsKey = this.erklaerungen.Keys[index];
            bool result = this.erklaerungen[erklaerungsKey].Schulden != "0";
            Logger.Debug(result ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Gets a value indicating whether an income declaration variant has real estate details
        /// </summary>
        /// <param name="index">the index of the income declaration</param>
        /// <returns>true if the declaration has real estate details otherwise false</returns>
        public bool HasIARealEstateData(int index)
        {
            Logger.DebugFormat("HasIARealEstateData for index {0}?", index);
            int erklaerungsKey = this.erklaerungen.Keys[index];
            bool result = this.erklaerungen[erklaerungsKey].LSSteuerwert != "0";
            Logger.Debug(result ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Gets the number of businesses of an income declaration version
        /// </summary>
        /// <param name="index">the index of the income declaration version</param>
        /// <returns>the number of businesses</returns>
        public int IABusinessDataCount(int index)
        {
            Logger.DebugFormat("HasIABusinessData for index {0}?", index);
            int erklaerungsKey = this.erklaerungen.Keys[index];

            // Counts at most two businesses: one for the leading person and one for the second.
            // The second person's value only counts when the field is present and not "0".
            int result = this.erklaerungen[erklaerungsKey].EinkBruttoSelbP1 != "0" ? 1 : 0;

            if (!string.IsNullOrEmpty(this.erklaerungen[erklaerungsKey].EinkBruttoSelbP2))
            {
                result += this.erklaerungen[erklaerungsKey].EinkBruttoSelbP2 != "0" ? 1 : 0;
            }

            Logger.Debug(result != 0 ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Gets a value indicating whether an income declaration variant has qualified participation details
        /// </summary>
        /// <param name="index">the index of the income declaration</param>
        /// <returns>true if the declaration has qualified participation otherwise false</returns>
        public bool HasIAQalifiedParticipationsData(int index)
        {
            Logger.DebugFormat("HasIAQalifiedParticipationsData for index {0}?", index);
            int erklaerungsKey = this.erklaerungen.Keys[index];
            bool result = this.erklaerungen[erklaerungsKey].BeteiligungenVorhanden != "0";
            Logger.Debug(result ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Gets a value indicating whether an income declaration variant has corrections
        /// </summary>
        /// <param name="index">the index of the income declaration</param>
        /// <returns>true if the declaration has corrections otherwise false</returns>
        public bool HasIACorrectionsData(int index)
        {
            Logger.DebugFormat("HasIACorrectionsData for index {0}?", index);
            int erklaerungsKey = this.erklaerungen.Keys[index];
            bool result = this.erklaerungen[erklaerungsKey].KorrekturenVorhanden != "0";
            Logger.Debug(result ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Gets the data of an income declaration variant
        /// </summary>
        /// <param name="index">the index of the income declaration</param>
        /// <param name="variant">the income declaration variant object</param>
        public void GetIncomeVariantData(int index, IncomeVariant variant)
        {
            Logger.Debug("GetIncomeVariantData of variant " + index);
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            // The index is a position in the id-sorted list, not a record id. An index past the
            // end leaves the variant untouched.
            if (index < this.steuerdaten.Count)
            {
                int steuerdatenKey = this.steuerdaten.Keys[index];
                SelneRelDataSteuerdaten steuerData = this.steuerdaten[steuerdatenKey];
                // Keys are record ids, and a declaration normally shares its id with the tax data
                // record. When it does not, the declaration at the same sorted position is used
                // instead.
                if (!this.erklaerungen.ContainsKey(steuerdatenKey))
                {
                    steuerdatenKey = this.erklaerungen.Keys[index];
                }

                SelneRelDataSteuererklaerung erklaerung = this.erklaerungen[steuerdatenKey];

                // When family data exists, partnership and denominations come from the family, so
                // the version-level values here are used only without it.
                if (!this.HasFamily)
                {
                    variant.Partnership = PartnershipTypeMapper.Map(steuerData.Zivilstand);
                }

                variant.Year = int.Parse(steuerData.Steuerjahr, CultureInfo.InvariantCulture);
                variant.TaxPayerLeading.AssignedPersons = CommonHelper.GetAssignedPersonForLeadingTaxPayer(variant.Family, variant.Partnership);

                if (!this.HasFamily)
                {
                    variant.TaxPayerLeading.DenominationLeading = DenominationTypeMapper.Map(steuerData.Konfession);
                    variant.TaxPayerLeading.DenominationSecond = DenominationTypeMapper.Map(steuerData.KonfessionPartner);
                    variant.TaxPayerLeading.ChildrenCount = MappingHelper.ParseNullableIntValue(steuerData.AnzahlKinder);
                }
                else
                {
                    // With family data, the child count from the file is used only when the family
                    // has no child records and the file gives a count above zero. Otherwise, the
                    // count follows the migrated children.
                    if (variant.Family != null && variant.Family.Children != null && variant.Family.Children.Count == 0)
                    {
                        int? steuerdatenKids = MappingHelper.ParseNullableIntValue(steuerData.AnzahlKinder);
                        if (steuerdatenKids > 0)
                        {
                            variant.TaxPayerLeading.ChildrenCount = steuerdatenKids;
                        }
                    }
                }

                this.MapIADomicile(steuerData, erklaerung, variant.TaxPayerLeading.Domiciles[0], index);
            }
        }

        /// <summary>
        /// Gets the number of participations in an income declaration version
        /// </summary>
        /// <param name="index">the index of the income declaration version</param>
        /// <returns>the number of participation</returns>
        public int ParticipationsCount(int index)
        {
            Logger.Debug("ParticipationsCount");
            int result = 0;
            int erklaerungsKey = this.erklaerungen.Keys[index];
            if (this.HasIAQalifiedParticipationsData(index))
            {
                result += this.erklaerungen[erklaerungsKey].Beteiligungen.Count;
            }

            Logger.Debug("There are" + result + " items");
            return result;
        }

        /// <summary>
        /// Gets the number of corrections in an income declaration version
        /// </summary>
        /// <param name="index">the index of the income declaration version</param>
        /// <returns>the number of correction</returns>
        public int CorrectionsCount(int index)
        {
            Logger.Debug("CorrectionsCount");
            int result = 0;
            if (this.HasIACorrectionsData(index))
            {
                int erklaerungsKey = this.erklaerungen.Keys[index];
                foreach (SelneRelDataSteuererklaerungKorrekturenKorrektur korrektur in this.erklaerungen[erklaerungsKey].Korrekturen)
                {
                    // Only records with at least one filled field count. This must match the
                    // filter in MapIACorrections, which writes one target slot per counted record.
                    if (!string.IsNullOrEmpty(korrektur.Bund) || !string.IsNullOrEmpty(korrektur.Kanton) || !string.IsNullOrEmpty(korrektur.Text) || !string.IsNullOrEmpty(korrektur.Vermoegen))
                    {
                        result++;
                    }
                }
            }

            Logger.Debug("There are" + result + " items");
            return result;
        }

        /// <summary>
        /// Gets a value indicating whether the version has a providence capital value
        /// </summary>
        /// <param name="index">the index of the version</param>
        /// <returns>true if the version has a providence capital value otherwise false</returns>
        public bool HasPCValue(int index)
        {
            Logger.Debug("HasPCValue?");
            bool result = false;
            int steuerdatenKey = this.steuerdaten.Keys[index];
            // The index is looked up before this check, so an out-of-range index throws.
            if (this.steuerdaten != null)
            {
                result = this.steuerdaten[steuerdatenKey].Kapitalbetrag != "0";
            }

            Logger.Debug(result ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Gets a value indicating whether the version has rate definings
        /// </summary>
        /// <param name="index">the index of the version</param>
        /// <returns>true if the version has rate definings otherwise false</returns>
        public bool HasPCRateDefiningsData(int index)
        {
            Logger.Debug("HasPCRateDefiningsData?");
            bool result = false;
            int steuerdatenKey = this.steuerdaten.Keys[index];
            if (this.steuerdaten != null)
            {
                result = this.steuerdaten[steuerdatenKey].Kapitalweitere != "0";
            }

            Logger.Debug(result ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Gets a value indicating whether the version has rate definings for spouse
        /// </summary>
        /// <param name="index">the index of the version</param>
        /// <returns>true if the version has rate definings otherwise false</returns>
        public bool HasPCRateDefiningSpouse(int index)
        {
            Logger.Debug("HasPCRateDefiningSpouse?");
            bool result = false;
            int steuerdatenKey = this.steuerdaten.Keys[index];
            if (this.steuerdaten != null)
            {
                result = this.steuerdaten[steuerdatenKey].KapitalweiterePartner != "0";
            }

            Logger.Debug(result ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Gets the data of a providence capital variant
        /// </summary>
        /// <param name="index">the index of the providence capital</param>
        /// <param name="variant">the providence capital variant object</param>
        public void GetProvidenceCapitalVariantData(int index, ProvidenceCapitalVariant variant)
        {
            Logger.DebugFormat("GetProvidenceCapitalVariantData of variant {0}", index);

            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            if (index < this.steuerdaten.Count)
            {
                int steuerdatenKey = this.steuerdaten.Keys[index];
                SelneRelDataSteuerdaten steuerData = this.steuerdaten[steuerdatenKey];

                variant.TaxPayerLeading.AssignedPersons = CommonHelper.GetAssignedPersonForLeadingTaxPayer(variant.Family, variant.Partnership);

                if (!this.HasFamily)
                {
                    variant.Partnership = PartnershipTypeMapper.Map(steuerData.Zivilstand);
                }

                if (!this.HasFamily)
                {
                    variant.TaxPayerLeading.DenominationLeading = DenominationTypeMapper.Map(steuerData.Konfession);
                    variant.TaxPayerLeading.DenominationSecond = DenominationTypeMapper.Map(steuerData.KonfessionPartner);
                }

                this.MapPCDomicile(steuerData, variant.TaxPayerLeading.Domiciles[0], index);
            }
        }

        /// <summary>
        /// Gets the data of an inheritence gift variant
        /// </summary>
        /// <param name="index">the index of the inheritence gift variant</param>
        /// <param name="variant">the inheritence gift variant object</param>
        public void GetInheritenceGiftVariantData(int index, InheritanceGiftVariant variant)
        {
            Logger.DebugFormat("GetInheritenceGiftVariantData of variant {0}", index);

            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            if (index < this.steuerdaten.Count)
            {
                int steuerdatenKey = this.steuerdaten.Keys[index];
                SelneRelDataSteuerdaten steuerData = this.steuerdaten[steuerdatenKey];

                variant.Canton = CantonTypeMapper.Map(steuerData.KantonErbSch);
                variant.IsGift = steuerData.Schenkung == "1";
                variant.Municipality = steuerData.GemeindeErbSch;
                variant.Year = int.Parse(steuerData.SteuerjahrErbSch, CultureInfo.InvariantCulture);

                variant.TaxPayers[0].RelationshipType = BeneficiaryTypeMapper.Map(steuerData.Verwandtschaftsgrad);

                this.MapIGDomicile(steuerData, variant.TaxPayers[0].Domiciles[0]);
            }
        }

        /// <summary>
        /// Gets the data of a realestate gain variant
        /// </summary>
        /// <param name="index">the index of the realestate gain variant</param>
        /// <param name="variant">the realestate gain variant object</param>
        public void GetRealestateGainVariantData(int index, RealestateSaleVariant variant)
        {
            Logger.DebugFormat("GetRealestateGainVariantData of variant {0}", index);

            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            if (index < this.immobilien.Count)
            {
                int immobilienKey = this.immobilien.Keys[index];
                SelneRelDataImmobilien immobilienData = this.immobilien[immobilienKey];

                // use steuerdaten with an index of immobilien - not with the direct index of the loop. Normally the associated Id in both lists is the same
                // but the test data has this unexpected cases
                if (!this.steuerdaten.ContainsKey(immobilienKey))
                {
                    // If the position is also out of range, the first tax data record is used, so
                    // a variant always gets a header record as long as any exist.
                    immobilienKey = index < this.steuerdaten.Count ? this.steuerdaten.Keys[index] : this.steuerdaten.Keys[0];
                }

                SelneRelDataSteuerdaten steuerData = this.steuerdaten[immobilienKey];

                if (!this.HasFamily)
                {
                    PartnershipType? map = PartnershipTypeMapper.Map(steuerData.Zivilstand);
                    if (map.HasValue)
                    {
                        variant.RealEstatePartnership = RGLogic.ConvertPartnership(map.Value);
                    }
                }

                // A partnership of type Partner is always stored as PartnerSonstige for property
                // sales, whether it comes from the file or from the family.
                if (variant.RealEstatePartnership == RealEstatePartnershipType.Registered || (this.HasFamily && variant.Family.Partnership == PartnershipType.Registered))
                {
                    variant.RealEstatePartnership = RealEstatePartnershipType.Concubinage;
                }

                // The property sale is always assigned to the leading family person, who is marked
                // as the leading taxpayer.
                variant.TaxPayerLeading.AssignedPersons = AssignedPersonsType.Leading;
                if (!this.HasFamily)
                {
                    variant.TaxPayerLeading.DenominationLeading = DenominationTypeMapper.Map(steuerData.Konfession);
                }

                variant.TaxPayerLeading.IsLeading = true;

                this.MapRGDomicile(steuerData, immobilienData, variant.TaxPayerLeading.Domiciles[0], index);
            }
        }

        /// <summary>
        /// Gets the data of a legal body variant
        /// </summary>
        /// <param name="index">the index of the legal body</param>
        /// <param name="variant">the legal body variant object</param>
        public void GetLegalBody(int index, ProfitCapitalVariant variant)
        {
            Logger.Debug("get enterprise data");

            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            int unternehmensKey = this.unternehmensDaten.Keys[index];
            SelneRelDataUnternehmen legalBody = this.unternehmensDaten[unternehmensKey];

            variant.Year = int.Parse(legalBody.Jahr, CultureInfo.InvariantCulture);

            // Without enterprise data, the legal form is set on the taxpayer. With it, the form is
            // set on the shared enterprise object.
            if (!this.HasEnterprise)
            {
                variant.TaxPayers[0].LegalForm = LegalFormTypeMapper.Map(int.Parse(legalBody.Gesellschaftsform, CultureInfo.InvariantCulture));
            }
            else
            {
                variant.Enterprise.LegalForm = LegalFormTypeMapper.Map(int.Parse(legalBody.Gesellschaftsform, CultureInfo.InvariantCulture));
            }

            this.MapLBDomiciles(legalBody, variant.TaxPayers[0].Domiciles[0]);
        }

        /// <summary>
        /// Reads the lob calculator data
        /// </summary>
        /// <param name="isLight">true if lob calculatorLite should be read otherwise false for lob calculatorPro</param>
        /// <returns>lob calulator object</returns>
        public LobCalculator ReadLobCalculatorData(bool isLight)
        {
            return this.tax1ToolsMigration.ReadLobCalculatorData(isLight);
        }

        /// <summary>
        /// Reads the life annuity withdrawal plan calculator data
        /// </summary>
        /// <returns>life annuity withdrawal plan calculator object</returns>
        public LifeAnnuityWithdrawalPlanCalculator ReadLifeAnnuityWithdrawalPlanCalculatorData()
        {
            return this.tax1ToolsMigration.ReadLifeAnnuityWithdrawalPlanCalculatorData();
        }

        /// <summary>
        /// Reads the oasi non gainful calculator data
        /// </summary>
        /// <returns>oasi non gainful calculator object</returns>
        public OasiNonGainful ReadOasiNonGainfulCalculatorData()
        {
            return this.tax1ToolsMigration.ReadOasiNonGainfulCalculatorData();
        }

        /// <summary>
        /// Reads the oasi benefit calculator data
        /// </summary>
        /// <returns>oasi benefit calculator object</returns>
        public OasiBenefitCalculator ReadOasiBenefitCalculatorData()
        {
            return this.tax1ToolsMigration.ReadOasiBenefitCalculatorData();
        }

        /// <summary>
        /// Counts the number of children of the person
        /// </summary>
        /// <returns>the number of children</returns>
        private int CountChildren()
        {
            Logger.Debug("count children");
            if (this.tax1Data.Personalien != null && this.tax1Data.Personalien.Kinder != null)
            {
                Logger.DebugFormat("source contains {0} children", this.tax1Data.Personalien.Kinder.Count);
                return this.tax1Data.Personalien.Kinder.Count;
            }

            Logger.Debug("there are no children in this data file");
            return 0;
        }

        /// <summary>
        /// Maps child data from file to child object
        /// </summary>
        /// <param name="source">child data source</param>
        /// <param name="target">child object target</param>
        /// <param name="familyName">the family name of the leading taxpayer</param>
        private void MapChild(SelneRelDataPersonalienKinderKind source, Child target, string familyName)
        {
            Logger.Debug("map child data to child object");

            DateTime resultDate;
            if (DateTime.TryParse(source.GebDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out resultDate))
            {
                target.DateOfBirth = resultDate;
            }

            int intValue;
            if (int.TryParse(source.EndalterKinderabzug, NumberStyles.Number, CultureInfo.InvariantCulture, out intValue))
            {
                target.EducationUntilAge = intValue;
            }

            target.Firstname = source.Vorname;
            target.Gender = GenderTypeMapper.Map(source.Geschlecht);
            target.Lastname = familyName;
        }

        /// <summary>
        /// Maps person data from file to person object
        /// </summary>
        /// <param name="source">person data source</param>
        /// <param name="target">person object target</param>
        /// <param name="zivilstand">the civil state which was taken from account data</param>
        /// <param name="konfession">the denomination which was taken from the account data</param>
        private void MapPerson(SelneRelDataPersonalienPerson source, Person target, CivilStateType? zivilstand, DenominationType? konfession)
        {
            Logger.Debug("map tax1 person to person object");
            target.City = source.Ort;
            target.CivilState = zivilstand;

            DateTime resultDate;
            if (DateTime.TryParse(source.Geburtsdatum, CultureInfo.InvariantCulture, DateTimeStyles.None, out resultDate))
            {
                target.DateOfBirth = resultDate;
            }

            target.Denomination = konfession;
            target.Employer = source.Firma;
            target.FaxBusiness = source.FaxGesch;
            target.FaxPrivate = source.FaxPrivat;
            target.FirstName = source.Vorname;
            target.Gender = GenderTypeMapper.Map(source.Geschlecht);
            target.LastName = source.Name;
            target.OasiNumber = source.AHVNr;
            target.PhoneBusiness = source.TelGesch;
            target.PhonePrivate = source.TelPrivat;
            target.PhoneMobile = source.Mobile;
            target.Street = source.Adresse;
            short shortValue;
            // The postal code is kept only if it fits a short. Otherwise the person's Zip stays as
            // it was.
            if (short.TryParse(source.PLZ, NumberStyles.Number, CultureInfo.InvariantCulture, out shortValue))
            {
                target.Zip = shortValue;
            }
        }

        /// <summary>
        /// Checks if there are person data
        /// </summary>
        /// <returns>true if at least one person data section was set - otherwise false</returns>
        private bool HasFamilyData()
        {
            Logger.Debug("HasFamilyData?");
            // familie is null before a file is loaded and after ClearData, and then there is no
            // family.
            if (this.tax1Data != null && this.familie != null)
            {
                bool result = this.HasLeadingPerson() || this.HasSecondPerson();
                Logger.Debug(result ? "Yes it has" : "No it does not");
                return result;
            }

            return false;
        }

        /// <summary>
        /// Checks if there is a leading taxpayer
        /// </summary>
        /// <returns>true if there are a leading taxpayer - otherwise false</returns>
        private bool HasLeadingPerson()
        {
            Logger.Debug("HasLeadingPerson?");
            bool result = false;
            if (this.familie.Person.Count > 0)
            {
                SelneRelDataPersonalienPerson person = this.familie.Person[0];
                // A person counts as present if the name, first name or firm is filled in. A
                // record with only other fields counts as absent.
                result = !string.IsNullOrEmpty(person.Name) || !string.IsNullOrEmpty(person.Vorname) || !string.IsNullOrEmpty(person.Firma);
            }

            Logger.Debug(result ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Checks if there is a second taxpayer
        /// </summary>
        /// <returns>true if there are a second taxpayer - otherwise false</returns>
        private bool HasSecondPerson()
        {
            Logger.Debug("HasSecondPerson?");
            bool result = false;
            if (this.familie.Person.Count > 1)
            {
                SelneRelDataPersonalienPerson person = this.familie.Person[1];
                result = !string.IsNullOrEmpty(person.Name) || !string.IsNullOrEmpty(person.Vorname) || !string.IsNullOrEmpty(person.Firma);
            }

            Logger.Debug(result ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Checks if the data contains any enterprise (not legal body) data
        /// </summary>
        /// <returns>true if there are data - otherwise false</returns>
        private bool HasEnterpriseData()
        {
            Logger.Debug("HasEnterpriseData?");
            bool result = false;
            if (this.tax1Data.Unternehmensdaten != null)
            {
                result = !string.IsNullOrEmpty(this.tax1Data.Unternehmensdaten.Unternehmen);
            }

            Logger.Debug(result ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Checks if a version has any income and assets data
        /// </summary>
        /// <param name="key">the key of the version</param>
        /// <returns>true if there are data - otherwise false</returns>
        private bool HasIncomeData(int key)
        {
            Logger.Debug("HasIncomeData?");
            bool result = false;
            if (this.steuerdaten != null)
            {
                // Data exists when value detection is switched on ("1") or any rate-defining
                // amount is not "0". Any other detection value, such as an empty one, does not
                // count on its own.
                result = this.steuerdaten[key].SteuerwerteErmitteln == "1" ||
                    this.steuerdaten[key].EinkommenBundSatzbest != "0" ||
                    this.steuerdaten[key].EinkommenKtGdeSatzbest != "0" ||
                    this.steuerdaten[key].VermoegenSatzbest != "0";
            }

            Logger.Debug(result ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Counts the numnber of income and assets variants
        /// </summary>
        /// <returns>the number of income and assets variants</returns>
        private int IncomeDeclarationsCountData()
        {
            Logger.Debug("IncomeDeclarationsCountData");
            // The count is all declarations as soon as any tax data record has income data.
            // Otherwise it is 0.
            if (!this.HasIncomeAssets)
            {
                return 0;
            }

            return this.erklaerungen.Count;
        }

        /// <summary>
        /// Maps the domicle data from file to object
        /// </summary>
        /// <param name="daten">the tax file data</param>
        /// <param name="erklaerung">the declaration data</param>
        /// <param name="domicile">the domicile object</param>
        /// <param name="index">the index of the declaration</param>
        private void MapIADomicile(SelneRelDataSteuerdaten daten, SelneRelDataSteuererklaerung erklaerung, IncomeDomicile domicile, int index)
        {
            Logger.Debug("MapIADomicile");
            domicile.DomicileData.Canton = CantonTypeMapper.Map(daten.Kanton);
            domicile.DomicileData.City = daten.Gemeinde;
            domicile.DomicileData.Municipality = daten.Gemeinde;
            domicile.DomicileData.ParishLeading = daten.Kirchgemeinde;
            domicile.DomicileData.ParishSecond = daten.KirchgemeindePartner;

            int intValue;
            // The postal code of the domicile comes from the leading person, not from the tax data
            // record.
            if (this.HasLeadingPerson() && int.TryParse(this.familie.Person[0].PLZ, NumberStyles.Number, CultureInfo.InvariantCulture, out intValue))
            {
                domicile.DomicileData.ZipCode = intValue;
            }

            // A version with details gets its income details mapped. Otherwise, only the summary
            // taxable values are taken from the tax data record.
            if (this.HasIADetails(index) && domicile.IncomeDetails != null)
            {
                this.MapIncomeDetails(erklaerung, domicile.IncomeDetails, index);
            }
            else
            {
                domicile.TaxableValues.TaxableIncomeCanton = MappingHelper.ParseNullableDecimalValue(daten.EinkommenKantonGemeinde);
                domicile.TaxableValues.TaxableIncomeFederation = MappingHelper.ParseNullableDecimalValue(daten.EinkommenBund);
                domicile.TaxableValues.TaxableAssets = MappingHelper.ParseNullableDecimalValue(daten.Vermoegen);
            }

            // Rate-defining values are copied only when the Satzbestimmend flag parses as true. A
            // missing or unparsable flag counts as false.
            if (MappingHelper.ParseBool(daten.Satzbestimmend, false))
            {
                domicile.TaxableValues.RatedefIncomeCanton = MappingHelper.ParseNullableDecimalValue(daten.EinkommenKtGdeSatzbest);
                domicile.TaxableValues.RatedefIncomeFederation = MappingHelper.ParseNullableDecimalValue(daten.EinkommenBundSatzbest);
                domicile.TaxableValues.RatedefAssets = MappingHelper.ParseNullableDecimalValue(daten.VermoegenSatzbest);
            }

            // The coded extra values are read only when there is no details object, because with
            // details the detailed values replace them.
            if (domicile.IncomeDetails == null)
            {
                this.ReadSpecialValues(daten, domicile);
            }
        }

        /// <summary>
        /// Reads the special values (from zusatz) from income declaration versions without details
        /// </summary>
        /// <param name="daten">the versions data</param>
        /// <param name="domicile">the versions domicile</param>
        private void ReadSpecialValues(SelneRelDataSteuerdaten daten, IncomeDomicile domicile)
        {
            decimal? cleanValue;
            string zusatzCode;

            if (daten.EinkommenKantonGemeindeZusatz != null && !string.IsNullOrEmpty(daten.EinkommenKantonGemeindeZusatz.Value))
            {
                // income canton/municipality
                cleanValue = MappingHelper.ParseNullableDecimalValue(daten.EinkommenKantonGemeindeZusatz.Value);
                if (cleanValue.HasValue)
                {
                    zusatzCode = daten.EinkommenKantonGemeindeZusatz.code.ToLowerInvariant();
                    // Codes are compared in lower case. A code not listed here is ignored, and its
                    // value is dropped.
                    switch (zusatzCode)
                    {
                        // netto income
                        case "kein":
                            domicile.TaxableValues.NetIncome = cleanValue;
                            break;

                        // second income
                        case "zweitverdiener":
                            domicile.TaxableValues.SecondIncome = cleanValue;
                            break;

                        // social deductions
                        case "sozialabzug":
                            domicile.TaxableValues.TotalSocialDeductions = cleanValue;
                            break;

                        // rate deductions taxable amount
                        case "rabattbestbetrag":
                            domicile.TaxableValues.RebateGe = cleanValue;
                            break;
                    }
                }
            }

            if (daten.VermoegenZusatz != null && !string.IsNullOrEmpty(daten.VermoegenZusatz.Value))
            {
                // assets
                cleanValue = MappingHelper.ParseNullableDecimalValue(daten.VermoegenZusatz.Value);
                if (cleanValue.HasValue)
                {
                    zusatzCode = daten.VermoegenZusatz.code.ToLowerInvariant();
                    // Both "kein" and "vermoegensertrag" mean investment income for the asset
                    // add-on value.
                    if (zusatzCode == "kein" || zusatzCode == "vermoegensertrag")
                    {
                        domicile.TaxableValues.InvestmentIncome = cleanValue;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the income details taken from declaration data to the object
        /// </summary>
        /// <param name="erklaerung">the declaration data</param>
        /// <param name="details">the income details object</param>
        /// <param name="index">the index of the declaration</param>
        private void MapIncomeDetails(SelneRelDataSteuererklaerung erklaerung, IncomeDetail details, int index)
        {
            Logger.Debug("MapIncomeDetails");
            this.MapIAPurchases(erklaerung, details.Purchase);
            this.MapIAPensions(erklaerung, details.Pensions);
            this.MapIAVarious(erklaerung, details.Various);

            if (this.IABusinessDataCount(index) > 0)
            {
                this.MapIABusinesses(erklaerung, details.Business);
            }

            if (this.HasIARealEstateData(index))
            {
                this.MapIARealEstate(erklaerung, details.RealEstates[0]);
            }

            if (this.HasIAAssetData(index))
            {
                this.MapIAAssets(erklaerung, details.Assets[0]);
            }

            if (this.HasIADebtData(index))
            {
                this.MapIADebt(erklaerung, details.Debts[0]);
            }

            if (this.HasIACorrectionsData(index))
            {
                this.MapIACorrections(erklaerung.Korrekturen, details.Corrections);
            }

            if (this.HasIAQalifiedParticipationsData(index))
            {
                this.MapIAParticipations(erklaerung.Beteiligungen, details.Assets, this.HasIAAssetData(index));
            }
        }

        /// <summary>
        /// Maps the purchase data taken from declaration data to the object
        /// </summary>
        /// <param name="erklaerung">the declaration data</param>
        /// <param name="detail">the purchases object</param>
        private void MapIAPurchases(SelneRelDataSteuererklaerung erklaerung, IncomeDetailPurchase detail)
        {
            Logger.Debug("MapIAPurchases");
            detail.EmploymentGrossLeading = this.GetDecimalValue(erklaerung.EinkBruttoUnselbP1);
            detail.EmploymentGrossSecond = this.GetDecimalValue(erklaerung.EinkBruttoUnselbP2);

            detail.SocialDeductionsLeading = this.GetDecimalValue(erklaerung.AbzugAHVP1);
            detail.SocialDeductionsSecond = this.GetDecimalValue(erklaerung.AbzugAHVP2);

            detail.LobContributionsLeading = this.GetDecimalValue(erklaerung.AbzugBVGP1);
            detail.LobContributionsSecond = this.GetDecimalValue(erklaerung.AbzugBVGP2);
            detail.OccupationalExpensesLeading = this.GetDecimalValue(erklaerung.BerufsauslagenP1);
            detail.OccupationalExpensesSecond = this.GetDecimalValue(erklaerung.BerufsauslagenP2);
            detail.OtherIncomeLeading = this.GetDecimalValue(erklaerung.UebrigerErtragP1);
            detail.OtherIncomeSecond = this.GetDecimalValue(erklaerung.UebrigerErtragP2);
        }

        /// <summary>
        /// Maps the pensions data taken from declaration data to the object
        /// </summary>
        /// <param name="erklaerung">the declaration data</param>
        /// <param name="detail">the pensions object</param>
        private void MapIAPensions(SelneRelDataSteuererklaerung erklaerung, IncomeDetailPension detail)
        {
            Logger.Debug("MapIAPensions");
            detail.LifeAnnuitiesLeading = this.GetDecimalValue(erklaerung.LeibrenteP1);
            detail.LifeAnnuitiesSecond = this.GetDecimalValue(erklaerung.LeibrenteP2);

            detail.LobPensionLeading = this.GetDecimalValue(erklaerung.RenteBVGP1);
            detail.LobPensionSecond = this.GetDecimalValue(erklaerung.RenteBVGP2);

            detail.OasiPensionLeading = this.GetDecimalValue(erklaerung.RenteAHVP1);
            detail.OasiPensionSecond = this.GetDecimalValue(erklaerung.RenteAHVP2);

            detail.OtherPensionLeading = this.GetDecimalValue(erklaerung.UebrRenteP1);
            detail.OtherPensionSecond = this.GetDecimalValue(erklaerung.UebrRenteP2);
        }

        /// <summary>
        /// Maps the various data taken from declaration data to the object
        /// </summary>
        /// <param name="erklaerung">the declaration data</param>
        /// <param name="detail">the various object</param>
        private void MapIAVarious(SelneRelDataSteuererklaerung erklaerung, IncomeDetailVarious detail)
        {
            Logger.Debug("MapIAVarious");
            detail.HealthInsurancePrimes = this.GetDecimalValue(erklaerung.Versicherungspraemien_Bund);
            // The file stores the cantonal premiums as a total that includes the federal (health)
            // premiums, so the difference is the other premiums. For example, 6000 - 2500 gives
            // 3500.
            detail.OtherInsurancePrimes = this.GetDecimalValue(erklaerung.Versicherungspraemien_Kanton) - detail.HealthInsurancePrimes;

            if (erklaerung.Unterhaltsbeitraege != "0")
            {
                detail.AlimoniesPayed = this.GetDecimalValue(erklaerung.Unterhaltsbeitraege);
            }

            detail.Payment3ALeading = this.GetDecimalValue(erklaerung.Abzug3aP1);
            detail.Payment3ASecond = this.GetDecimalValue(erklaerung.Abzug3aP2);
        }

        /// <summary>
        /// Maps the businesses data taken from declaration data to the object
        /// </summary>
        /// <param name="erklaerung">the declaration data</param>
        /// <param name="businesses">the businesses object</param>
        private void MapIABusinesses(SelneRelDataSteuererklaerung erklaerung, Collection<IncomeDetailBusiness> businesses)
        {
            Logger.Debug("MapIABusinesses");

            // If the leading person has no self-employed income, the first slot is filled with the
            // second person's income and IsLeading is set to false.
            if (businesses.Count > 0)
            {
                IncomeDetailBusiness business = businesses[0];
                if (erklaerung.EinkBruttoSelbP1 != "0")
                {
                    business.IsLeading = true;
                    business.Profit = this.GetDecimalValue(erklaerung.EinkBruttoSelbP1);
                }
                else if (erklaerung.EinkBruttoSelbP2 != "0")
                {
                    business.IsLeading = false;
                    business.Profit = this.GetDecimalValue(erklaerung.EinkBruttoSelbP2);
                }
            }

            if (businesses.Count > 1)
            {
                IncomeDetailBusiness business = businesses[1];

                if (erklaerung.EinkBruttoSelbP2 != "0")
                {
                    business.IsLeading = false;
                    business.Profit = this.GetDecimalValue(erklaerung.EinkBruttoSelbP2);
                }
            }
        }

        /// <summary>
        /// Maps the real estate data taken from declaration data to the object
        /// </summary>
        /// <param name="erklaerung">the declaration data</param>
        /// <param name="realEstate">the real estate object</param>
        private void MapIARealEstate(SelneRelDataSteuererklaerung erklaerung, IncomeDetailRealEstate realEstate)
        {
            Logger.Debug("MapIARealEstate");
            realEstate.ExpensesCanton = this.GetDecimalValue(erklaerung.Unterhaltskosten_Kanton);
            realEstate.ExpensesFederal = this.GetDecimalValue(erklaerung.Unterhaltskosten_Bund);
            realEstate.Mortgage = this.GetDecimalValue(erklaerung.LSSchulden);
            realEstate.MortgageInterests = this.GetDecimalValue(erklaerung.HypoZinsen);
            realEstate.NotionalRentalValueCanton = this.GetDecimalValue(erklaerung.Eigenmietwert_Kanton);
            realEstate.NotionalRentalValueFederal = this.GetDecimalValue(erklaerung.Eigenmietwert_Bund);
            realEstate.RentalIncome = this.GetDecimalValue(erklaerung.MietzinsEinnahmen);
            realEstate.TaxablePropertyValue = this.GetDecimalValue(erklaerung.LSSteuerwert);
            realEstate.ExpensesCantonLumpsum = false;
            realEstate.ExpensesFederalLumpsum = false;
        }

        /// <summary>
        /// Maps the assets data taken from declaration data to the object
        /// </summary>
        /// <param name="erklaerung">the declaration data</param>
        /// <param name="asset">the asset object</param>
        private void MapIAAssets(SelneRelDataSteuererklaerung erklaerung, IncomeDetailAsset asset)
        {
            Logger.Debug("MapIAAssets");
            asset.AssetType = AssetType.Misc;
            asset.Income = this.GetDecimalValue(erklaerung.Vermoegensertrag);
            asset.Value = this.GetDecimalValue(erklaerung.Vermoegen);
        }

        /// <summary>
        /// Maps the debt data taken from declaration data to the object
        /// </summary>
        /// <param name="erklaerung">the declaration data</param>
        /// <param name="debt">the debt object</param>
        private void MapIADebt(SelneRelDataSteuererklaerung erklaerung, IncomeDetailDebt debt)
        {
            Logger.Debug("MapIADebt");
            debt.Amount = this.GetDecimalValue(erklaerung.Schulden);
            debt.Interests = this.GetDecimalValue(erklaerung.Schuldzinsen);
            debt.DebtType = DebtType.Misc;
        }

        /// <summary>
        /// Maps the corrections data taken from declaration data to the object
        /// </summary>
        /// <param name="korrekturen">the corrections data</param>
        /// <param name="corrections">the corrections object</param>
        private void MapIACorrections(IEnumerable<SelneRelDataSteuererklaerungKorrekturenKorrektur> korrekturen, Collection<IncomeDetailCorrection> corrections)
        {
            Logger.Debug("MapIACorrections");
            int datasetsCount = 0;
            foreach (SelneRelDataSteuererklaerungKorrekturenKorrektur korrektur in korrekturen)
            {
                if (!string.IsNullOrEmpty(korrektur.Bund) || !string.IsNullOrEmpty(korrektur.Kanton) || !string.IsNullOrEmpty(korrektur.Text) || !string.IsNullOrEmpty(korrektur.Vermoegen))
                {
                    // Empty correction records are skipped without using a slot, so the target
                    // slots stay packed. The filter must stay identical to the one in
                    // CorrectionsCount, which sizes the collection.
                    IncomeDetailCorrection correction = corrections[datasetsCount];
                    correction.Description = korrektur.Text;
                    correction.ValueIncomeCanton = this.GetDecimalValue(korrektur.Kanton);
                    correction.ValueIncomeFederal = this.GetDecimalValue(korrektur.Bund);

                    datasetsCount++;
                }
            }
        }

        /// <summary>
        /// Maps the participation data taken from declaration data to the object
        /// </summary>
        /// <param name="beteiligungen">the participation data</param>
        /// <param name="assets">the assets object</param>
        /// <param name="hasIaAsset">true if the corresponding version has asset data otherwise false</param>
        private void MapIAParticipations(IEnumerable<SelneRelDataSteuererklaerungBeteiligungenBeteiligung> beteiligungen, Collection<IncomeDetailAsset> assets, bool hasIaAsset)
        {
            Logger.Debug("MapIACorrections");
            // When the version also has common asset data, slot 0 already holds that asset
            // (MapIAAssets), so participations start at slot 1. The assets collection must
            // therefore hold at least participations + 1 entries.
            int datasetsCount = hasIaAsset ? 1 : 0;

            foreach (SelneRelDataSteuererklaerungBeteiligungenBeteiligung beteiligung in beteiligungen)
            {
                IncomeDetailAsset asset = assets[datasetsCount];
                asset.AssetType = AssetType.Participation;
                asset.Description = beteiligung.Text;
                asset.Income = this.GetDecimalValue(beteiligung.Dividende);
                asset.IsBusinessAsset = beteiligung.GeschaeftsVermoegen == "1";
                asset.ParticipationPart = this.GetDecimalValue(beteiligung.Anteil);
                asset.Value = this.GetDecimalValue(beteiligung.VerkWert);

                datasetsCount++;
            }
        }

        /// <summary>
        /// Checks if there are any providence capital data of a version exists
        /// </summary>
        /// <param name="key">the key of the version</param>
        /// <returns>true if there are data otherwise false</returns>
        private bool HasProvidenceCapitalData(int key)
        {
            bool result = false;
            Logger.Debug("HasProvidenceCapitalData?");

            if (this.steuerdaten != null && this.steuerdaten.ContainsKey(key))
            {
                result = this.steuerdaten[key].Kapitalbetrag != "0";
            }

            Logger.Debug(result ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Counts the number of providence capitals of the tax file
        /// </summary>
        /// <returns>the number of providence capitals</returns>
        private int ProvidenceCapitalCountsData()
        {
            Logger.Debug("ProvidenceCapitalCountsData");
            // If any version has a capital amount, every version is counted, including versions
            // whose amount is "0".
            if (!this.HasProvidenceCapital)
            {
                return 0;
            }

            return this.steuerdaten.Count;
        }

        /// <summary>
        /// Checks if the spouse of a providence capital version has rate definings
        /// </summary>
        /// <param name="index">the index of the version</param>
        /// <returns>true if the spouse has rate definings otherwise false</returns>
        private bool HasPCPaymentSpouse(int index)
        {
            Logger.Debug("HasPCRateDefiningsData?");
            bool result = false;
            int steuerdatenKey = this.steuerdaten.Keys[index];
            if (this.steuerdaten != null)
            {
                result = this.steuerdaten[steuerdatenKey].KapitalweiterePartner != "0";
            }

            Logger.Debug(result ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Maps the domicile data taken from tax file data to the providence cpital domicile object
        /// </summary>
        /// <param name="daten">the tax file data</param>
        /// <param name="domicile">the providence capital domicile object</param>
        /// <param name="index">the index of the tax file data</param>
        private void MapPCDomicile(SelneRelDataSteuerdaten daten, ProvidenceCapitalDomicile domicile, int index)
        {
            Logger.Debug("MapPCDomicile");

            domicile.Year = int.Parse(daten.Steuerjahr, CultureInfo.InvariantCulture);
            domicile.DomicileData.Canton = CantonTypeMapper.Map(daten.Kanton);
            domicile.DomicileData.City = daten.Gemeinde;
            domicile.DomicileData.Municipality = daten.Gemeinde;
            domicile.DomicileData.ParishLeading = daten.Kirchgemeinde;
            domicile.DomicileData.ParishSecond = daten.KirchgemeindePartner;

            // The main capital amount is a taxable payment. Further amounts, for the leading
            // person and the spouse, only set the tax rate.
            this.MapPCPayment(domicile.PaymentsLeading[0], daten.Kapitalbetrag, false);

            // The further payment of the leading person is written only when the domicile provides
            // a second payment slot.
            if (domicile.PaymentsLeading.Count == 2)
            {
                this.MapPCPayment(domicile.PaymentsLeading[1], daten.Kapitalweitere, true);
            }

            if (this.HasPCPaymentSpouse(index))
            {
                this.MapPCPayment(domicile.PaymentsSecond[0], daten.KapitalweiterePartner, true);
            }

            // Tax at source is set only when the flag parses as true. The canton is then required
            // through CantonTypeMapper.
            if (MappingHelper.ParseBool(daten.QuellensteuerVorsorge, false))
            {
                domicile.TaxAtSource = true;
                CantonType quellenStKanton = CantonTypeMapper.Map(daten.QuellensteuerVorsorgeKanton);
                domicile.TaxAtSourceCanton = quellenStKanton;
            }
        }

        /// <summary>
        /// Maps the payment data taken from data to providence capital payment object
        /// </summary>
        /// <param name="payment">the container for the payment</param>
        /// <param name="kapitalbetrag">the payment data</param>
        /// <param name="onlyRateDef">the rate definings mode</param>
        private void MapPCPayment(ProvidenceCapitalPayment payment, string kapitalbetrag, bool onlyRateDef)
        {
            Logger.Debug("MapPCPayment");

            payment.Amount = this.GetDecimalValue(kapitalbetrag);
            payment.OnlyRatedefining = onlyRateDef;
            payment.ProvidencecapitalType = ProvidenceCapitalType.Retirement;
        }

        /// <summary>
        /// Checks if any inheritence gift data exists
        /// </summary>
        /// <param name="key">the version key</param>
        /// <returns>true if any data exists otherwise false</returns>
        private bool HasInheritenceGiftData(int key)
        {
            bool result = false;
            Logger.Debug("HasInheritenceGiftData?");

            if (this.steuerdaten != null && this.steuerdaten.ContainsKey(key))
            {
                result = this.steuerdaten[key].ErbeBetrag != "0";
            }

            Logger.Debug(result ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Counts the number of inheritence gifts
        /// </summary>
        /// <returns>the number of inheritence gifts</returns>
        private int InheritenceGiftCountData()
        {
            Logger.Debug("InheritenceGiftCountData");
            // As for capital payouts, one version with an inherited amount makes all versions
            // count.
            if (!this.HasInheritenceGift)
            {
                return 0;
            }

            return this.steuerdaten.Count;
        }

        /// <summary>
        /// Maps the inheritence gift variants data taken from tax file to inheritence gift domicile object
        /// </summary>
        /// <param name="daten">the tax file data</param>
        /// <param name="domicile">the domicile object</param>
        private void MapIGDomicile(SelneRelDataSteuerdaten daten, InheritanceGiftDomicile domicile)
        {
            Logger.Debug("MapIGDomicile");
            this.MapIGTaxableValues(daten, domicile.TaxableValue);
        }

        /// <summary>
        /// Maps the inheritence gift taxable values taken from tax file to inheritence gift taxable value object
        /// </summary>
        /// <param name="daten">the inheritence gift data</param>
        /// <param name="value">the taxable value object</param>
        private void MapIGTaxableValues(SelneRelDataSteuerdaten daten, InheritanceGiftTaxableValue value)
        {
            Logger.Debug("MapIGTaxableValues");
            value.InheritedAmount = this.GetDecimalValue(daten.ErbeBetrag);
        }

        /// <summary>
        /// Checks if any realestate gain data is set
        /// </summary>
        /// <returns>true if any realstate gain data is set otherwise false</returns>
        private bool HasRealestatGainData()
        {
            Logger.Debug("HasRealestatGainData?");
            // Only the first two real-estate records (in id order) are checked here, while
            // RealestateGainCountData counts all of them.
            bool result = (this.immobilien.Count > 0 && this.HasRealEstateGainData(this.immobilien.Keys[0])) || (this.immobilien.Count > 1 && this.HasRealEstateGainData(this.immobilien.Keys[1]));
            Logger.Debug(result ? "Yes it has" : "No it does not");
            return result;
        }

        /// <summary>
        /// Checks if the selected realestate gain version variant has realestate gain data
        /// </summary>
        /// <param name="key">the selected version variant key</param>
        /// <returns>true if any realestate gain data was set otherwise false</returns>
        private bool HasRealEstateGainData(int key)
        {
            // A record counts as a property sale only when it has a purchase date. The other
            // fields are not looked at.
            return !string.IsNullOrEmpty(this.immobilien[key].Kaufdatum);
        }

        /// <summary>
        /// Counts the number of realestate gain variants
        /// </summary>
        /// <returns>the number of real estate gain variants</returns>
        private int RealestateGainCountData()
        {
            int result = 0;

            for (int i = 0; i < this.immobilien.Count; i++)
            {
                result += this.HasRealEstateGainData(this.immobilien.Keys[i]) ? 1 : 0;
            }

            return result;
        }

        /// <summary>
        /// Maps the realestate gain domicile data taken from tax file to realestate gain domicile object
        /// </summary>
        /// <param name="kopf">the tax file header data</param>
        /// <param name="daten">the tax file realestate gain data</param>
        /// <param name="domicile">the domicile object</param>
        /// <param name="index">the variant index</param>
        private void MapRGDomicile(SelneRelDataSteuerdaten kopf, SelneRelDataImmobilien daten, RealestateSaleDomicile domicile, int index)
        {
            domicile.DomicileData.Canton = CantonTypeMapper.Map(kopf.Kanton);
            domicile.DomicileData.City = kopf.Gemeinde;
            domicile.DomicileData.Municipality = kopf.Gemeinde;
            domicile.DomicileData.ParishLeading = kopf.Kirchgemeinde;
            domicile.DomicileData.ParishSecond = kopf.KirchgemeindePartner;

            DateTime resultDate;
            // The sale date is parsed with en-US rules, while the purchase date in
            // MapRGTaxableValues uses the invariant culture. The two date fields are read under
            // different culture settings.
            if (DateTime.TryParse(daten.Verkaufsdatum, CultureInfo.CreateSpecificCulture("en-US"), DateTimeStyles.None, out resultDate))
            {
                domicile.SaleDate = resultDate;
            }

            this.MapRGTaxableValues(daten, domicile.TaxableValue, index);
        }

        /// <summary>
        /// Maps the realestate gain taxable values data taken from tax file to realestate gain taxable values object
        /// </summary>
        /// <param name="daten">the tax file realestate gain data</param>
        /// <param name="values">the taxable value object</param>
        /// <param name="index">the variant index</param>
        private void MapRGTaxableValues(SelneRelDataImmobilien daten, RealestateSaleTaxableValue values, int index)
        {
            DateTime resultDate;
            if (DateTime.TryParse(daten.Kaufdatum, CultureInfo.InvariantCulture, DateTimeStyles.None, out resultDate))
            {
                values.AcquisitionDate = resultDate;
            }

            values.AcquisitionPrice = this.GetDecimalValue(daten.Kaufpreis);

            // The investment takes the acquisition date as its date, so it must be mapped after
            // AcquisitionDate is set above.
            if (this.HasRGInvestmentsData(index))
            {
                this.MapRGInvestment(daten, values.Investments[0], values.AcquisitionDate);
            }

            values.SaleCosts = this.GetDecimalValue(daten.Anlagekosten);
            values.SalePrice = this.GetDecimalValue(daten.Verkaufspreis);
        }

        /// <summary>
        /// Maps the investment data taken from tax file to investment object
        /// </summary>
        /// <param name="daten">the tax file investment data</param>
        /// <param name="investment">the investment object</param>
        /// <param name="date">the investment date</param>
        private void MapRGInvestment(SelneRelDataImmobilien daten, RealestateInvestment investment, DateTime? date)
        {
            investment.Amount = this.GetDecimalValue(daten.Wertverm);
            investment.Date = date;
        }

        /// <summary>
        /// Checks if any legal body data exists
        /// </summary>
        /// <param name="key">the version key</param>
        /// <returns>true if any data exists otherwise false</returns>
        private bool HasLegalBodiesData(int key)
        {
            if (this.unternehmensDaten.ContainsKey(key))
            {
                SelneRelDataUnternehmen legalBody = this.unternehmensDaten[key];
                // A legal body counts as present when its legal form is anything other than "1",
                // or when any profit or capital field is not "0".
                return legalBody.Gesellschaftsform != "1" || (legalBody.GewinnBund != "0" || legalBody.GewinnKtGde != "0" || legalBody.Kapital != "0");
            }

            return false;
        }

        /// <summary>
        /// Counts the number of legal bodies
        /// </summary>
        /// <returns>the number of legal bodies</returns>
        private int LegalBodiesCountData()
        {
            // One legal body with data makes all legal-body records count.
            if (!this.HasLegalBodies)
            {
                return 0;
            }

            return this.unternehmensDaten.Count;
        }

        /// <summary>
        /// Maps legal body domicile data taken from tax file to legal body domicile object
        /// </summary>
        /// <param name="company">the legal body data taken from tax file</param>
        /// <param name="domicile">the domicile data</param>
        private void MapLBDomiciles(SelneRelDataUnternehmen company, ProfitCapitalDomicile domicile)
        {
            domicile.DomicileData.Canton = CantonTypeMapper.Map(company.Kanton);
            domicile.DomicileData.City = company.Gemeinde;
            domicile.DomicileData.Municipality = company.Gemeinde;

            // Each boundary is a day and month from the file joined with the year and parsed as
            // de-CH. For example "01.07" + "." + "2020" gives 1 July 2020.
            domicile.StartDate = DateTime.Parse(company.BerechnungsBeginn + "." + company.Jahr, this.importCultureInfo);
            domicile.EndDate = DateTime.Parse(company.BerechnungsEnde + "." + company.Jahr, this.importCultureInfo);

            // A start after the end means the business year crosses the calendar year. For
            // example, with start 01.07 and end 30.06 in 2020, the start is moved back to 1 July
            // 2019.
            if (domicile.StartDate > domicile.EndDate)
            {
                domicile.StartDate = new DateTime(domicile.StartDate.Year - 1, domicile.StartDate.Month, Math.Min(domicile.StartDate.Day, DateTime.DaysInMonth(domicile.StartDate.Year - 1, domicile.StartDate.Month)));
            }

            domicile.IsMainTaxDomicile = true;

            this.MapLBDomicileDetails(company, domicile.ProfitCapitalDetails, domicile.ProfitCapitalTaxableValues);
        }

        /// <summary>
        /// Maps legal body domicile details taken from tax file to legal body details object
        /// </summary>
        /// <param name="company">the legal body data</param>
        /// <param name="lbDetail">the legal body entry details</param>
        /// <param name="taxableValue">the legal body taxable values</param>
        private void MapLBDomicileDetails(SelneRelDataUnternehmen company, ProfitCapitalDetail lbDetail, ProfitCapitalTaxableValue taxableValue)
        {
            lbDetail.ProfitFederation = this.GetDecimalValue(company.GewinnBundVorSteuern);
            lbDetail.ProfitCanton = this.GetDecimalValue(company.GewinnKtGdeVorSteuern);
            decimal kapitalVorSteuer = this.GetDecimalValue(company.KapitalVorSteuern);

            // Capital is taken as the pre-tax capital minus the cantonal pre-tax profit. For
            // example, 500000 - 80000 gives 420000.
            lbDetail.Capital = kapitalVorSteuer - lbDetail.ProfitCanton;

            if (MappingHelper.ParseBool(company.Satzbestimmend, false))
            {
                taxableValue.RatedefProfitCanton = MappingHelper.ParseNullableDecimalValue(company.GewinnKtGdeSatzbest);
                taxableValue.RatedefProfitFederation = MappingHelper.ParseNullableDecimalValue(company.GewinnBundSatzbest);
                taxableValue.RatedefCapital = MappingHelper.ParseNullableDecimalValue(company.KapitalSatzbest);
            }

            // Each net participation is the profit or capital multiplied by its deduction factor.
            // For example, 100000 * 0.3 gives 30000. If either string cannot be parsed,
            // GetDecimalValue gives 0, so the product is 0.
            lbDetail.NetParticipationCanton = this.GetDecimalValue(company.GewinnKtGde) * this.GetDecimalValue(company.GewinnBetAbzugKtGde);
            lbDetail.NetParticipationFederation = this.GetDecimalValue(company.GewinnBund) * this.GetDecimalValue(company.GewinnBetAbzugBund);
            lbDetail.NetParticipationCapital = this.GetDecimalValue(company.Kapital) * this.GetDecimalValue(company.KapitalBetAbzugKtGde);
        }

        /// <summary>
        /// Gets the decimal value of a string
        /// </summary>
        /// <param name="input">the string to convert</param>
        /// <returns>the decimal value - or 0</returns>
        private decimal GetDecimalValue(string input)
        {
            decimal output;
            // Parsed invariantly with NumberStyles.Number, so "1,234.50" gives 1234.50. A null,
            // empty or unparsable string gives 0, so missing amounts cannot be told apart from
            // zero.
            if (decimal.TryParse(input, NumberStyles.Number, CultureInfo.InvariantCulture, out output))
            {
                return output;
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Loads the "Steuerdaten" and maps them into a sorted list with key = record id and value = data
        /// </summary>
        private void LoadSteuerdaten()
        {
            this.steuerdaten.Clear();

            foreach (SelneRelDataSteuerdaten item in this.tax1Data.Steuerdaten)
            {
                // The id must be a unique integer. A duplicate or non-numeric id stops the whole
                // load and is wrapped in LoadFile.
                this.steuerdaten.Add(int.Parse(item.id, CultureInfo.InvariantCulture), item);
            }
        }

        /// <summary>
        /// Loads the "Steuererklaerung" and maps them into a sorted list with key = record id and value = data
        /// </summary>
        private void LoadErklaerungen()
        {
            this.erklaerungen.Clear();

            foreach (SelneRelDataSteuererklaerung item in this.tax1Data.Steuererklaerung)
            {
                this.erklaerungen.Add(int.Parse(item.id, CultureInfo.InvariantCulture), item);
            }
        }

        /// <summary>
        /// Loads the "Immobilien" and maps them into a sorted list with key = record id and value = data
        /// </summary>
        private void LoadImmobilien()
        {
            this.immobilien.Clear();
            foreach (SelneRelDataImmobilien item in this.tax1Data.Immobilien)
            {
                this.immobilien.Add(int.Parse(item.id, CultureInfo.InvariantCulture), item);
            }
        }

        /// <summary>
        /// Loads the "Unternehmen" and maps them into a sorted list with key = record id and value = data
        /// </summary>
        private void LoadUnternehmen()
        {
            this.unternehmensDaten.Clear();
            foreach (SelneRelDataUnternehmen item in this.tax1Data.Unternehmen)
            {
                this.unternehmensDaten.Add(int.Parse(item.id, CultureInfo.InvariantCulture), item);
            }
        }

        /// <summary>
        /// Checks if there are any life annuity withdrawal plan data
        /// </summary>
        /// <returns>true if any data exists otherwise false</returns>
        private bool HasLifeAnnuityWithdrawalPlanData()
        {
            return this.tax1Data.LeibrenteEntnahmeplan != null;
        }

        /// <summary>
        /// Checks if there are any lob data specified
        /// </summary>
        /// <param name="isLight">true if it should be checked the easy version otherwise false for the professional version</param>
        /// <returns>true if data exists otherwise false</returns>
        private bool HasLobData(bool isLight)
        {
            // light version
            if (isLight)
            {
                return this.tax1Data.BVGRechnerLight != null;
            }

            // professional version
            if (this.tax1Data.BVGRechnerPro != null)
            {
                // The professional LOB calculator counts only when both conversion rates are
                // filled in. The light one counts as soon as its section exists.
                if (!string.IsNullOrEmpty(this.tax1Data.BVGRechnerPro.UmwSatzObli) && !string.IsNullOrEmpty(this.tax1Data.BVGRechnerPro.UmwSatzUeberObli))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if there are any oasi (ahv) benefit data specified
        /// </summary>
        /// <returns>true if version has any oasi benefit otherwise false</returns>
        private bool HasOasiBenefitData()
        {
            if (this.tax1Data.AHVRechner != null)
            {
                // Benefit data exists when at least one OASI record has a gainful-income entry. An
                // empty record list gives false.
                return !this.tax1Data.AHVRechner.All(p => string.IsNullOrEmpty(p.AHVEinkErf));
            }

            return false;
        }

        /// <summary>
        /// Checks if there are any oasi (ahv) non gainful data
        /// </summary>
        /// <returns>true if there are any oasi non gainful data otherwise false</returns>
        private bool HasOasiNonGainfulData()
        {
            return this.tax1Data.AHVnichtErwerb != null;
        }
    }
}
