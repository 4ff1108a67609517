/*
 * Keeps one shared list of extra key/value entries for the open dossier and moves it in and out of
 * the persisted data objects. Restore clears the list and unpacks the common-settings object if
 * its version matches. It then reactivates the saved tax module, hands report settings to the
 * report handler and keeps the remaining entries, and fires AfterAdditionalDataLoaded last.
 * GetAdditionalData first raises BeforeAdditionalDataSave so subscribers can still add entries,
 * then packs module id, report settings and custom entries into one versioned data object. Between
 * the two, callers read, add and remove entries by key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.Utilities.FileArchive;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessLogic.Persistence;
using LorroTia.SelneRel.Logic;
using LorroTia.SelneRel.ModuleHandler;

namespace LorroTia.SelneRel.DataManager
{
    public class AdditionalDossierDataHandler
    {
        #region Static

        /// <summary>
        /// Identifies the common-settings object among the dossier's data objects, both when saving
        /// and when restoring.
        /// </summary>
        private const string COMMON_SETTINGS_KEY = "CommonSettings";
        /// <summary>
        /// Written on every save; on restore an object with any other version is ignored, leaving
        /// no entries, no module activation and no report settings.
        /// </summary>
        private const int CURRENT_COMMON_SETTINGS_VERSION = 1;
        private const string COMMON_SETTINGS_FILE_NAME = "commonSettings.xml";
        /// <summary>
        /// Reserved entry keys: on load these two are consumed by module and report handling and
        /// filtered out of the custom entry list.
        /// </summary>
        private const string LOADED_MODULE_KEY = "LoadedModuleId";
        private const string REPORT_SETTINGS_KEY = "ReportSettings";
        /// <summary>
        /// Created on the first read of Instance.
        /// </summary>
        private static AdditionalDossierDataHandler instance;

        #endregion

        #region Fields

        /// <summary>
        /// Custom entries only; module id and report settings are added at save time and stripped
        /// at load time, so they are not kept here.
        /// </summary>
        private readonly Collection<AdditionalDossierDataEntry> additionalDossierDataEntries =
            new Collection<AdditionalDossierDataEntry>();

        #endregion

        #region Constructors

        private AdditionalDossierDataHandler()
        {
            OnBeforeAdditionalDataSave(new EventArgs());
        }

        #endregion

        #region Events

        public event EventHandler AfterAdditionalDataLoaded;

        public event EventHandler BeforeAdditionalDataSave;

        #endregion

        #region Properties

        public static AdditionalDossierDataHandler Instance => instance ?? (instance = new AdditionalDossierDataHandler());

        #endregion

        #region Methods

        private void OnBeforeAdditionalDataSave(EventArgs eventArgs)
        {
            EventHandler eh = BeforeAdditionalDataSave;
            // The delegate is copied first so an unsubscribe between the null check and the call
            // cannot leave a null to invoke.
            eh?.Invoke(this, eventArgs);
        }

        private void OnAfterAdditionalDataLoaded(EventArgs eventArgs)
        {
            EventHandler eh = AfterAdditionalDataLoaded;
            eh?.Invoke(this, eventArgs);
        }

        public AdditionalDossierDataEntry GetAdditionalDossierDataEntry(string key)
        {
            // Returns null when no entry has the key; loading adds entries without a duplicate
            // check, so if stored data held two entries with one key this call throws instead of
            // picking one.
            return additionalDossierDataEntries.SingleOrDefault(p => p.Key == key);
        }

        public void Restore(ICollection<DataObject> additionalData)
        {
            // Cleared first so entries of a previously open dossier never carry over, also when
            // loading stops on a version mismatch.
            additionalDossierDataEntries.Clear();

            // A null collection or a missing common-settings object both lead to ResetCommonData;
            // two objects with this key make SingleOrDefault throw.
            DataObject commonData = additionalData?.SingleOrDefault(p => p.Key == COMMON_SETTINGS_KEY);
            if (commonData != null)
            {
                LoadCommonData(commonData);
            }
            else
            {
                ResetCommonData();
            }

            // Raised on both paths, after entries, module and report settings are in place.
            OnAfterAdditionalDataLoaded(new EventArgs());
        }

        public ICollection<DataObject> GetAdditionalData()
        {
            // Raised before the snapshot is built so subscribers can still add or update entries
            // and have them saved.
            OnBeforeAdditionalDataSave(new EventArgs());
            var additionalData = new List<DataObject> { GetCommonData() };
            return additionalData;
        }

        /// <summary>
        /// Returns false and keeps the old value when the key already exists; reserved keys are not
        /// checked, and a custom entry using one of them overrides the built-in value on save.
        /// </summary>
        public bool AddAdditionalDataEntry(string key, string value)
        {
            if (additionalDossierDataEntries.Any(e => e.Key == key))
            {
                return false;
            }

            additionalDossierDataEntries.Add(CreateEntry(key, value));
            return true;
        }

        /// <summary>
        /// Returns false when no entry has the key.
        /// </summary>
        public bool RemoveAdditionalDataEntry(string key)
        {
            var entryToRemove = additionalDossierDataEntries.SingleOrDefault(e => e.Key == key);
            if (entryToRemove == null)
            {
                return false;
            }

            return additionalDossierDataEntries.Remove(entryToRemove);
        }

        private void LoadCommonData(DataObject commonData)
        {
            if (commonData.Version == CURRENT_COMMON_SETTINGS_VERSION)
            {
                AdditionalDossierData additionalData = ArchiveHelper.ConvertToObject<AdditionalDossierData>(commonData.Data);
                // When the conversion yields null nothing is loaded, and the report handler is not
                // called.
                if (additionalData != null)
                {
                    LoadCommonSettings(additionalData);
                }
            }
        }

        /// <summary>
        /// Used when no common settings were stored: runs LoadCommonSettings with null, which
        /// activates no module, adds no entries and passes null report settings on.
        /// </summary>
        private void ResetCommonData()
        {
            additionalDossierDataEntries.Clear();
            LoadCommonSettings(null);
        }

        private DataObject GetCommonData()
        {
            // Key and version set here must match what Restore and LoadCommonData look for, or the
            // saved settings will not load.
            var commonData = new DataObject();
            AdditionalDossierData additionalData = SaveCommonSettings();
            commonData.Data = ArchiveHelper.ConvertToByteArray(additionalData);
            commonData.Version = CURRENT_COMMON_SETTINGS_VERSION;
            commonData.Key = COMMON_SETTINGS_KEY;
            commonData.FileName = COMMON_SETTINGS_FILE_NAME;
            return commonData;
        }

        private void LoadCommonSettings(AdditionalDossierData data)
        {
            // The module id must parse as a Guid and be registered; otherwise the active module is
            // left unchanged.
            if (TryReadValue(LOADED_MODULE_KEY, data, out Guid moduleId))
            {
                ITaxModule module = TaxModuleManager.Instance.GetRegisteredModule(moduleId);
                if (module != null)
                {
                    TaxModuleManager.Instance.ActivateModule(module, false);
                }
            }

            AdditionalDossierDataEntry reoprtSettingsEntry =
                data?.Entries.SingleOrDefault(p => p.Key == REPORT_SETTINGS_KEY);

            // Called even when no report entry exists, then with null.
            ReportParametersHandler.Instance.LoadData(reoprtSettingsEntry?.Value);

            // Reserved keys are dropped; kept as custom entries, a loaded module id would override
            // the currently active module on the next save.
            var additionalEntries = data?.Entries.Where(e => e.Key != REPORT_SETTINGS_KEY && e.Key != LOADED_MODULE_KEY);
            if (additionalEntries != null)
            {
                additionalDossierDataEntries.AddRange(additionalEntries);
            }
        }

        /// <summary>
        /// Built-in entries go in first; each custom entry then either appends or, on a key clash,
        /// overwrites the built-in value. Example: active module A plus a custom LoadedModuleId
        /// entry holding B saves B.
        /// </summary>
        private AdditionalDossierData SaveCommonSettings()
        {
            var additionalData = new AdditionalDossierData();
            if (TaxModuleManager.Instance.ActiveModule != null)
            {
                additionalData.Entries.Add(CreateEntry(LOADED_MODULE_KEY, TaxModuleManager.Instance.ActiveModule.Id.ToString()));
            }

            // Null or empty report data adds no entry, so the next load passes null to the report
            // handler.
            string reportSettingsData = ReportParametersHandler.Instance.GetSaveData();
            if (!string.IsNullOrEmpty(reportSettingsData))
            {
                additionalData.Entries.Add(CreateEntry(REPORT_SETTINGS_KEY, reportSettingsData));
            }

            foreach (AdditionalDossierDataEntry entry in additionalDossierDataEntries)
            {
                AdditionalDossierDataEntry existingEntry =
                    additionalData.Entries.SingleOrDefault(e => e.Key == entry.Key);

                if (existingEntry == null)
                {
                    // The stored entry object itself is added, not a copy.
                    additionalData.Entries.Add(entry);
                }
                else
                {
                    existingEntry.Value = entry.Value;
                }
            }

            return additionalData;
        }


        private bool TryReadValue<T>(string key, AdditionalDossierData data, out T value)
        {
            // Set up front so the out value is defined when the entry is missing and the parser is
            // never called.
            value = default(T);
            AdditionalDossierDataEntry entry = data?.Entries.SingleOrDefault(p => p.Key == key);
            return entry != null && LorroTia.EvriVia.Utilities.GenericParser.TryParse(entry.Value, out value);
        }

        private AdditionalDossierDataEntry CreateEntry(string key, string value)
        {
            return new AdditionalDossierDataEntry { Key = key, Value = value };
        }

        #endregion
    }
}
