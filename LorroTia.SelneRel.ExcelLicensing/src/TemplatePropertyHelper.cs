/*
 * Signs template properties and stores them in an Excel file, then reads them back and checks the
 * signature. GenerateHash builds a SHA-1 hash of the serialized properties and signs it with a
 * private key. The serialized license goes into cell A1 of a very hidden, protected worksheet, and
 * the other values go into custom and package document properties. Reading rebuilds property
 * objects from the custom string properties plus that cell. Validation recomputes the hash and
 * verifies the stored signature with a public key. File-path overloads start their own Excel
 * instance through NetOffice, workbook overloads use an already open workbook, and public methods
 * log failures and rethrow.
 */
namespace LorroTia.SelneRel.ExcelLicensing
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using LorroTia.EvriVia.Logging;
    using LorroTia.EvriVia.Utilities.Cryptography;
    using LorroTia.EvriVia.Utilities.Hashing;
    using LorroTia.EvriVia.Utilities.Office;
    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.EvriVia.UtilitiesStandard.Serialization;
    using NetOffice.ExcelApi;
    using NetOffice.ExcelApi.Enums;
    using NetOffice.OfficeApi;

    #endregion Using Directives

    public static class TemplatePropertyHelper
    {
        #region Constants

        /// <summary>
        /// Names of the custom document properties. The tw_license key never reaches the custom
        /// properties: its value lives on the hidden sheet and is added to the dictionaries only in
        /// memory.
        /// </summary>
        private const string KEY_TITLE = "Title";
        private const string KEY_CREATOR = "Author";
        private const string KEY_COMPANY = "Company";
        private const string KEY_MODULEID = "ModuleId";
        private const string KEY_TWLICENSE = "tw_license";
        private const string KEY_TWID = "tw_id";
        /// <summary>
        /// The sheet name is the only thing used to find the license sheet, so renaming it in a
        /// workbook makes its license unreadable.
        /// </summary>
        private const string HIDDEN_SHEET_NAME = "LicenseDataHiddenSheet";
        /// <summary>
        /// Used both to unprotect and to reprotect, so a sheet or workbook protected with a
        /// different password makes SaveLicense fail.
        /// </summary>
        private const string HIDDEN_SHEET_PASSWORD = "<HIDDEN_SHEET_PASSWORD>";
        private const string TEMPLATE_WORKBOOK_PASSWORD = "<TEMPLATE_WORKBOOK_PASSWORD>";

        #endregion Constants

        #region Fields

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(TemplatePropertyHelper));

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// Flow: hash the properties, sign the hash, serialize the license (ModuleId and
        /// signature), then write everything to the file. The caller's properties object is changed
        /// too: its Hash and TwLicense are filled in.
        /// </summary>
        public static void GenerateHash(string privateKey, string excelFile, LicensedTemplateProperties properties)
        {
            try
            {
                // An empty string is rejected the same way as null, and these throws pass through
                // the catch below, so they are logged before they reach the caller.
                if (string.IsNullOrEmpty(privateKey))
                {
                    throw new ArgumentNullException("privateKey");
                }

                if (string.IsNullOrEmpty(excelFile))
                {
                    throw new ArgumentNullException("excelFile");
                }

                if (properties == null)
                {
                    throw new ArgumentNullException("properties");
                }

                Logger.DebugFormat("Generating Hash for file '{0}'.", excelFile);

                // The hash is taken before Hash is set. Validation must therefore rebuild an
                // object whose serialized form matches this one field for field.
                properties.TwLicenseObject.Hash =
                    Sha1DigitalSignatureHelper.CreateSha1Signature(GetHash(properties), privateKey);
                // The serialized license holds the ModuleId together with the signature. Readers
                // take ModuleId from here, not from the separate ModuleId custom property.
                properties.TwLicense = Serializer.Serialize(properties.TwLicenseObject);

                // Every key listed here is required: WritePropertiesToFile looks them up with
                // Single, which throws if one is missing.
                var strCustomProperties = new Collection<DocumentPropertyString>
                                             {
                                                 new DocumentPropertyString(KEY_TITLE, properties.Title),
                                                 new DocumentPropertyString(KEY_CREATOR, properties.Creator),
                                                 new DocumentPropertyString(KEY_COMPANY, properties.Company),
                                                 new DocumentPropertyString(KEY_MODULEID, 
                                                 properties.ModuleId.ToString()),
                                                 new DocumentPropertyString(KEY_TWLICENSE, properties.TwLicense),
                                                 new DocumentPropertyString(KEY_TWID, properties.TwId)
                                             };

                WritePropertiesToFile(excelFile, strCustomProperties);
            }
            catch (Exception ex)
            {
                Logger.Error("Hash could not be generated.", ex);
                throw;
            }
        }

        /// <summary>
        /// Builds unlicensed properties from the file's custom string properties alone, without
        /// starting Excel.
        /// </summary>
        public static TemplateProperties GetPropertiesObject(string excelFile)
        {
            try
            {
                Logger.DebugFormat("Get PropertiesObject for excel file '{0}'", excelFile);
                // ToDictionary throws if the file reports the same property name twice.
                var propertyStrings =
                    ExcelFileHelper.ReadCustomStringProperties(excelFile).ToDictionary(p => p.Key, p => p.Value);

                return GetPropertiesObject(propertyStrings);
            }
            catch (Exception ex)
            {
                Logger.Error("Could not get PropertiesObject", ex);
                throw;
            }
        }

        /// <summary>
        /// Combines the custom properties, read without Excel, with the license cell read through a
        /// new Excel instance.
        /// </summary>
        public static LicensedTemplateProperties GetLicensedPropertiesObject(string excelFile)
        {
            try
            {
                Logger.DebugFormat("Get LicensedPropertiesObject for excel file '{0}'", excelFile);
                var propertyStrings =
                    ExcelFileHelper.ReadCustomStringProperties(excelFile).ToDictionary(p => p.Key, p => p.Value);

                // Dictionary.Add throws if the custom properties already contain a tw_license
                // entry. WritePropertiesToFile leaves that key out of the custom properties, so
                // normally it is absent.
                propertyStrings.Add(KEY_TWLICENSE, GetLicense(excelFile));

                return GetLicensedPropertiesObject(propertyStrings);
            }
            catch (Exception ex)
            {
                Logger.Error("Could not get LicensedPropertiesObject", ex);
                throw;
            }
        }

        /// <summary>
        /// Expects the same keys as the constants above; missing keys become empty strings, and a
        /// missing or unreadable license leaves an empty license object.
        /// </summary>
        public static bool ValidateProperties(string publicKey, Dictionary<string, string> propertyStrings)
        {
            try
            {
                var properties = GetLicensedPropertiesObject(propertyStrings);
                return ValidateProperties(publicKey, properties);
            }
            catch (Exception ex)
            {
                Logger.Error("Could not validate properties", ex);
                throw;
            }
        }

        /// <summary>
        /// Checks if a license is available in the given workbook.
        /// </summary>
        /// <param name="workbook">Workbook to check</param>
        /// <returns>Is a license available?</returns>
        public static bool IsLicenseAvailable(Workbook workbook)
        {
            // True only when the hidden sheet exists and A1 holds a non-empty value.
            return !string.IsNullOrEmpty(GetLicense(workbook));
        }

        /// <summary>
        /// Validates the properties of the given workbook.
        /// </summary>
        /// <param name="publicKey">Public key to use to verify the workbook</param>
        /// <param name="workbook">Workbook to validate</param>
        /// <returns>Is the workbook license ok?</returns>
        public static bool ValidateProperties(string publicKey, Workbook workbook)
        {
            if (workbook == null)
            {
                throw new ArgumentNullException("workbook");
            }

            try
            {
                Logger.Debug("Getting document properties");
                // The workbook's custom properties are read directly here. The license itself
                // still comes from the hidden sheet through GetLicense.
                var documentProperties = (DocumentProperties)workbook.CustomDocumentProperties;
                // The ModuleId entry is not used by GetLicensedPropertiesObject; the validated
                // ModuleId comes from the deserialized license.
                var propertyStrings = new Dictionary<string, string>
                                          {
                                              { KEY_TITLE, documentProperties[KEY_TITLE].Value.ToString() 
                                              },
                                              {
                                                  KEY_CREATOR,
                                                  documentProperties[KEY_CREATOR].Value.ToString()
                                              },
                                              {
                                                  KEY_COMPANY,
                                                  documentProperties[KEY_COMPANY].Value.ToString()
                                              },
                                              {
                                                  KEY_TWID,
                                                  documentProperties[KEY_TWID].Value.ToString()
                                              },
                                              {
                                                  KEY_MODULEID,
                                                  documentProperties[KEY_MODULEID].Value.ToString()
                                              },
                                              { KEY_TWLICENSE, GetLicense(workbook) }
                                          };

                var properties = GetLicensedPropertiesObject(propertyStrings);
                return ValidateProperties(publicKey, properties);
            }
            catch (Exception ex)
            {
                Logger.Error("Could not validate properties", ex);
                throw;
            }
        }
        
        /// <summary>
        /// Reads the ModuleId of the workbook at the specified path.
        /// </summary>
        /// <param name="excelFile">Path to workbook file to read</param>
        /// <returns>ModuleId of the workbook</returns>
        public static Guid GetModuleGuid(string excelFile)
        {
            try
            {
                var propertyStrings = new Dictionary<string, string>();
                // Add throws on a duplicate property name, just like ToDictionary in the other
                // readers.
                ExcelFileHelper.ReadCustomStringProperties(excelFile).ForEach(p => propertyStrings.Add(p.Key, p.Value));

                return GetPropertiesObject(propertyStrings).ModuleId;
            }
            catch (Exception ex)
            {
                Logger.Error("Could not get ModuleId", ex);
                throw;
            }
        }

        /// <summary>
        /// Reads the ModuleId from the specified workbook.
        /// </summary>
        /// <param name="workbook">Workbook to read</param>
        /// <returns>ModuleId of the workbook</returns>
        public static Guid GetModuleGuid(_Workbook workbook)
        {
            if (workbook == null)
            {
                throw new ArgumentNullException("workbook");
            }

            try
            {
                var result = Guid.Empty;

                var moduleIdProperty = ((DocumentProperties)workbook.CustomDocumentProperties)[KEY_MODULEID];
                // A missing property or a null value yields Guid.Empty with a warning rather than
                // an exception.
                if (moduleIdProperty != null && moduleIdProperty.Value != null)
                {
                    var value = moduleIdProperty.Value.ToString();
                    // Example: a value of "abc" fails to parse, so a warning is logged and
                    // Guid.Empty is returned.
                    if (!Guid.TryParse(value, out result))
                    {
                        Logger.WarnFormat("Cannot read module id, value '{0}' is not a valid guid", value);
                        result = Guid.Empty;
                    }
                }
                else
                {
                    Logger.WarnFormat("No moduleId property found, cannot read moduleId");
                }

                return result;
            }
            catch (Exception ex)
            {
                Logger.Error("Could not get ModuleId", ex);
                throw;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Each absent key leaves its field as an empty string. For example, a dictionary with only
        /// Title produces empty Creator, Company and TwId and a Guid.Empty ModuleId.
        /// </summary>
        private static TemplateProperties GetPropertiesObject(Dictionary<string, string> propertyStrings)
        {
            string title = string.Empty;
            string creator = string.Empty;
            string company = string.Empty;
            string twId = string.Empty;

            // ContainsKey guards each Single call; dictionary keys are unique, so Single then
            // finds exactly one match.
            if (propertyStrings.ContainsKey(KEY_TITLE))
            {
                title = propertyStrings.Single(p => p.Key == KEY_TITLE).Value;
            }

            if (propertyStrings.ContainsKey(KEY_CREATOR))
            {
                creator = propertyStrings.Single(p => p.Key == KEY_CREATOR).Value;
            }

            if (propertyStrings.ContainsKey(KEY_COMPANY))
            {
                company = propertyStrings.Single(p => p.Key == KEY_COMPANY).Value;
            }

            if (propertyStrings.ContainsKey(KEY_TWID))
            {
                twId = propertyStrings.Single(p => p.Key == KEY_TWID).Value;
            }

            // A ModuleId that fails to parse falls back to Guid.Empty, so callers cannot tell a
            // bad value from a missing one.
            var moduleId = Guid.Empty;
            if (propertyStrings.ContainsKey(KEY_MODULEID))
            {
                var value = propertyStrings.Single(p => p.Key == KEY_MODULEID).Value;
                if (!Guid.TryParse(value, out moduleId))
                {
                    Logger.WarnFormat("Cannot read module guid, value '{0}' is not a valid Guid", value);
                    moduleId = Guid.Empty;
                }
            }

            return new TemplateProperties
                       {
                           Title = title,
                           Creator = creator,
                           Company = company,
                           TwId = twId,
                           ModuleId = moduleId
                       };
        }

        /// <summary>
        /// ModuleId is not taken from the dictionary here. It comes only from the deserialized
        /// license, and TwLicense keeps the raw license string.
        /// </summary>
        private static LicensedTemplateProperties GetLicensedPropertiesObject(
            Dictionary<string, string> propertyStrings)
        {
            string title = string.Empty;
            string creator = string.Empty;
            string company = string.Empty;
            string license = string.Empty;
            string twId = string.Empty;

            if (propertyStrings.ContainsKey(KEY_TITLE))
            {
                title = propertyStrings.Single(p => p.Key == KEY_TITLE).Value;
            }

            if (propertyStrings.ContainsKey(KEY_CREATOR))
            {
                creator = propertyStrings.Single(p => p.Key == KEY_CREATOR).Value;
            }

            if (propertyStrings.ContainsKey(KEY_COMPANY))
            {
                company = propertyStrings.Single(p => p.Key == KEY_COMPANY).Value;
            }

            if (propertyStrings.ContainsKey(KEY_TWLICENSE))
            {
                license = propertyStrings.Single(p => p.Key == KEY_TWLICENSE).Value;
            }

            if (propertyStrings.ContainsKey(KEY_TWID))
            {
                twId = propertyStrings.Single(p => p.Key == KEY_TWID).Value;
            }

            // The constructor has already created an empty TemplateLicense. If the license is
            // missing or cannot be deserialized, that empty object remains, with Guid.Empty
            // ModuleId and a null Hash.
            var licensedTemplatePropertiesObject = new LicensedTemplateProperties
                                                       {
                                                           Title = title,
                                                           Creator = creator,
                                                           Company = company,
                                                           TwLicense = license,
                                                           TwId = twId
                                                       };

            // CanDeserialize is checked first, so a malformed license string leaves the empty
            // license in place instead of throwing.
            if (!string.IsNullOrEmpty(license) && Serializer.CanDeserialize<TemplateLicense>(license))
            {
                var templateLicense = Serializer.Deserialize<TemplateLicense>(license);
                licensedTemplatePropertiesObject.TwLicenseObject = templateLicense;
            }

            return licensedTemplatePropertiesObject;
        }

        /// <summary>
        /// Recomputes the hash from the rebuilt properties and checks the stored signature against
        /// it with the public key. Any difference in a serialized field gives a different hash.
        /// </summary>
        private static bool ValidateProperties(string publicKey, LicensedTemplateProperties properties)
        {
            Logger.Debug("Validating properties");

            if (string.IsNullOrEmpty(publicKey))
            {
                throw new ArgumentNullException("publicKey");
            }

            return Sha1DigitalSignatureHelper.VerifySha1Signature(
                properties.TwLicenseObject.Hash, publicKey, GetHash(properties));
        }

        /// <summary>
        /// Order matters. First the license goes to the hidden sheet through Excel, which opens,
        /// saves and closes the file. Then the package properties and custom properties are written
        /// to the file through ExcelFileHelper.
        /// </summary>
        private static void WritePropertiesToFile(string excelFile, Collection<DocumentPropertyString> properties)
        {
            properties.ForEach(p => Logger.DebugFormat("Writing property: {0} => {1}", p.Key,p.Value));
            // Debug logging above prints every value, including the serialized license.
            SaveLicense(excelFile, properties.Single(p => p.Key == KEY_TWLICENSE).Value);

            // Only Title and Creator are copied to the package properties; the existing package
            // values are read first so the other fields are written back unchanged.
            var packageProperties = ExcelFileHelper.ReadPackageProperties(excelFile);
            packageProperties.Title = properties.Single(p => p.Key == KEY_TITLE).Value;
            packageProperties.Creator = properties.Single(p => p.Key == KEY_CREATOR).Value;
            WritePackageProperties(excelFile, packageProperties);

            // Title, Creator, Company, ModuleId and TwId also become custom string properties; the
            // license is excluded because it is already on the hidden sheet.
            var customProperties = properties.Where(p => p.Key != KEY_TWLICENSE).ToList();
            WriteCustomProperties(excelFile, customProperties);
        }

        private static void WriteCustomProperties(
            string excelFile, ICollection<DocumentPropertyString> properties)
        {
            ExcelFileHelper.WriteCustomStringProperties(excelFile, properties);
        }

        private static void WritePackageProperties(string excelFile, PackagePropertiesViewModel properties)
        {
            ExcelFileHelper.WritePackageProperties(excelFile, properties);
        }

        /// <summary>
        /// Serializes the whole properties object, encodes it as UTF-8 and hashes the bytes with
        /// SHA-1. Generation and validation both use this method, so the two hashes match only when
        /// the serialized text is identical.
        /// </summary>
        private static byte[] GetHash(LicensedTemplateProperties properties)
        {
            Logger.Debug("Getting hash from LicensedTemplateProperties");
            string content = Serializer.Serialize(properties);

            using (var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(content)))
            {
                return Hasher.BuildSha1HashedBytes(stream);
            }
        }

        /// <summary>
        /// Starts a separate Excel instance for each call. DisplayAlerts is turned off so opening
        /// and closing raise no prompts.
        /// </summary>
        private static string GetLicense(string excelFile)
        {
            Logger.Debug("Starting new Excel instance");
            string license;
            using (var excelApp = new Application())
            {
                string fullFilePath = new FileInfo(excelFile).FullName;

                excelApp.DisplayAlerts = false;
                Logger.DebugFormat("Opening workbook '{0}'", excelFile);
                using (var workbook = excelApp.Workbooks.Open(fullFilePath))
                {
                    license = GetLicense(workbook);
                    Logger.DebugFormat("Got license: '{0}'", license);
                    // Marking the workbook saved before Close(false) makes sure nothing is written
                    // back to the file that was only read.
                    workbook.Saved = true;

                    // close workbook
                    workbook.Close(false);
                }
                // close Excel
                excelApp.Quit();
            }

            return license;
        }

        /// <summary>
        /// Returns an empty string when the sheet is missing, which IsLicenseAvailable treats as no
        /// license.
        /// </summary>
        private static string GetLicense(Workbook workbook)
        {
            Logger.DebugFormat("Getting worksheet with name '{0}' from the workbook.", HIDDEN_SHEET_NAME);
            // The sheet is found by exact, case-sensitive name comparison over all worksheets.
            var worksheet = (Worksheet)workbook.Worksheets.FirstOrDefault(ws => ((Worksheet)ws).Name == HIDDEN_SHEET_NAME);
            if (worksheet == null)
            {
                Logger.Debug("Sheet is null => sheet doesn't exist. return string.empty");
                return string.Empty;
            }

            Logger.Debug("Get license data from cell 'A1'");
            return worksheet.Cells[1, 1].Value.ToString();
        }

        /// <summary>
        /// Opens the file in its own Excel instance, writes the license, saves and closes. Each
        /// GenerateHash call therefore starts Excel once here.
        /// </summary>
        private static void SaveLicense(string excelFile, string license)
        {
            Logger.Debug("Starting ExcelApplication");
            using (var excelApplication = new Application())
            {
                string fullFilePath = new FileInfo(excelFile).FullName;
                excelApplication.DisplayAlerts = false;

                Logger.DebugFormat("Opening workbook from file '{0}'.", fullFilePath);
                // The tenth Open argument is Editable. For an Excel template, true opens the
                // template file itself instead of a new workbook based on it, so Save writes back
                // to the same file.
                using (var workbook = excelApplication.Workbooks.Open(
                    fullFilePath, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, true))
                {
                    // The finally block closes the workbook even if writing or saving throws. The
                    // exception then still propagates, and Quit is not reached.
                    try
                    {
                        workbook.Activate();
                        SaveLicense(workbook, license);
                        workbook.Save();
                    }
                    finally
                    {
                        workbook?.Close();
                        Logger.Debug("Closing Workbook");
                    }
                }

                Logger.Debug("Quitting ExcelApplication");
                excelApplication.Quit();
            }
        }

        /// <summary>
        /// Temporarily lifts workbook protection, finds or creates the license sheet, writes A1
        /// under sheet protection, then restores the original protection flags and active sheet.
        /// </summary>
        private static void SaveLicense(Workbook workbook, string license)
        {
            Worksheet worksheet = null;

            try
            {
                // Captured up front because adding the license sheet makes the new sheet active;
                // it is reactivated at the end.
                var activeSheet = workbook.ActiveSheet as Worksheet;

                bool structureProtected = workbook.ProtectStructure;
                bool windowsProtected = workbook.ProtectWindows;

                // Structure protection blocks adding sheets, so the workbook is unprotected first
                // and reprotected later with the same structure and window flags.
                if (structureProtected || windowsProtected)
                {
                    workbook.Unprotect(TEMPLATE_WORKBOOK_PASSWORD);
                }

                Logger.DebugFormat("Finding Worksheet with name '{0}'.", HIDDEN_SHEET_NAME);
                worksheet =
                    (Worksheet)workbook.Worksheets.FirstOrDefault(ws => ((Worksheet)ws).Name == HIDDEN_SHEET_NAME);

                if (worksheet == null)
                {
                    Logger.DebugFormat("Worksheet with name '{0}' doesn't exist, creating it now.", HIDDEN_SHEET_NAME);
                    // The new sheet is added after the current last sheet, so existing sheet
                    // positions do not shift.
                    worksheet = (Worksheet)workbook.Worksheets.Add(Type.Missing, workbook.Worksheets[workbook.Worksheets.Count]);
                    // Very hidden sheets do not appear in Excel's Unhide dialog; they can be made
                    // visible only by changing the Visible property.
                    worksheet.Visible = XlSheetVisibility.xlSheetVeryHidden;
                    worksheet.Name = HIDDEN_SHEET_NAME;
                }

                Logger.Debug("Unprotecting Worksheet.");
                // Unprotecting first is needed for both a new and an existing sheet, since an
                // existing one was protected by an earlier save.
                worksheet.Unprotect(HIDDEN_SHEET_PASSWORD);

                Logger.DebugFormat("Writing license into field A1: '{0}'.", license);
                worksheet.Cells[1, 1].Value = license;

                Logger.Debug("Protecting Worksheet.");
                // The third Protect argument is Contents, so the license cell is locked against
                // editing again after the write.
                worksheet.Protect(HIDDEN_SHEET_PASSWORD, Type.Missing, true);

                if (structureProtected || windowsProtected)
                {
                    // Skipped when the workbook was unprotected at the start, so no protection is
                    // added to workbooks that had none.
                    workbook.Protect(TEMPLATE_WORKBOOK_PASSWORD, structureProtected, windowsProtected);
                }

                // When the active sheet was not a worksheet (for example a chart sheet), nothing
                // is reactivated and the license sheet's activation stands.
                if (activeSheet == null)
                {
                    return;
                }

                activeSheet.Activate();
            }
            finally
            {
                // Disposes the NetOffice proxy of the license sheet whether or not the steps above
                // throw; the workbook itself is closed by the caller.
                worksheet?.Dispose();
            }
        }

        #endregion Private Methods
    }
}
