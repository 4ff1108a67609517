/*
 * Serves and edits the introduction items offered for reports, through one lazily created instance
 * backed by ProvisionSettingsHandler.Instance. Items come from three lists: predefined, shared and
 * user-defined. The flag HasOnlySharedSettingReportIntroductionItems limits reading to the shared
 * list and blocks saving user items. The default item is picked from the user-defined and shared
 * default ids, in an order set by LockDefaultReportIntroductionItem. Each save method first checks
 * its permission and throws InvalidConfigurationParameterException when it is not allowed. Only
 * after that check does it write the settings and call Save.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using LorroTia.EvriVia.Logging;
    using LorroTia.EvriVia.Logging.Exceptions;
    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.EvriVia.UtilitiesStandard.Localization;

    using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.ProvisionSettings;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Setting;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Exceptions;

 
    public class ReportIntroductionItemManager
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ReportIntroductionItemManager));

        private static readonly Lazy<ReportIntroductionItemManager> LazyInstance =
           new Lazy<ReportIntroductionItemManager>(
               () =>
               {
                   return new ReportIntroductionItemManager();
               },
              System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        private ReportIntroductionItemManager()
        {
        }

        public static ReportIntroductionItemManager Instance
        {
            get
            {
                return LazyInstance.Value;
            }
        }

        /// <summary>
        /// The result is always ordered predefined, then shared, then user-defined, whatever the
        /// argument order; items are not deduplicated across lists.
        /// </summary>
        public IList<IntroductionItem> GetIntroductionItems(
            bool predefinedIntroductionItems, bool userDefinedIntroductionItems, bool sharedSettingIntroductionItems)
        {
            var introductionItems = new List<IntroductionItem>();
            if (predefinedIntroductionItems)
            {
                introductionItems.AddRange(
                    ProvisionSettingsHandler.Instance.PredefinedIntroductionItems.IntroductionItems);
            }

            if (sharedSettingIntroductionItems)
            {
                introductionItems.AddRange(
                    ProvisionSettingsHandler.Instance.SharedIntroductionItems.IntroductionItems);
            }

            if (userDefinedIntroductionItems)
            {
                introductionItems.AddRange(
                    ProvisionSettingsHandler.Instance.UserDefinedIntroductionItems.IntroductionItems);
            }

            return introductionItems;
        }

        /// <summary>
        /// When only shared settings apply, the shared list alone is returned; otherwise all three
        /// lists are.
        /// </summary>
        public IList<IntroductionItem> GetIntroductionItems()
        {
            return
                this.GetIntroductionItems(!ProvisionSettingsHandler.Instance.HasOnlySharedSettingReportIntroductionItems, !ProvisionSettingsHandler.Instance.HasOnlySharedSettingReportIntroductionItems, true);
        }

        /// <summary>
        /// Unlocked, the user's id is preferred and the shared default is the fallback; locked, the
        /// order is reversed. With user id U and shared id S both present, unlocked returns U's
        /// item and locked returns S's. If neither id matches, the first item is used, and an empty
        /// list gives null.
        /// </summary>
        public IntroductionItem GetDefaultIntroductionItem()
        {
            var items = this.GetIntroductionItems();

            if (CanChangeDefaultIntroductionItem())
            {
                var defaultItem = items.FirstOrDefault(intro =>
                    intro.Id.Equals(ProvisionSettingsHandler.Instance.UserDefinedDefaultReportIntroductionItemId))
                                  ??
                                 items.FirstOrDefault(intro =>
                                    intro.Id.Equals(ProvisionSettingsHandler.Instance.SharedDefaultReportItroductionItemId));

                if (defaultItem == null)
                {
                    // if not defined use the first
                    defaultItem = items.FirstOrDefault();
                }

                return defaultItem;
            }

            // Locked branch: the shared default takes priority here.
            var oItem = items.FirstOrDefault(intro =>
                   intro.Id.Equals(ProvisionSettingsHandler.Instance.SharedDefaultReportItroductionItemId))
                                 ??
                                items.FirstOrDefault(intro =>
                                   intro.Id.Equals(ProvisionSettingsHandler.Instance.UserDefinedDefaultReportIntroductionItemId));

            if (oItem == null)
            {
                // if not defined use the first
                oItem = items.FirstOrDefault();
            }

            return oItem;
        }

        /// <summary>
        /// Check if default introduction item selection can be changed.
        /// </summary>
        /// <returns>
        /// Returns if default introduction item selection can be changed;
        /// </returns>
        public bool CanChangeDefaultIntroductionItem()
        {
            // if default item must not be changed return false
            return
                !ProvisionSettingsHandler.Instance.LockDefaultReportIntroductionItem;
        }

        /// <summary>
        /// Guid.Empty is stored without validation. Any other id must match an item from
        /// GetIntroductionItems(); SingleOrDefault throws if two items share that id.
        /// </summary>
        public void SaveDefaultIntroductionItem(Guid introductionId)
        {
            if (!this.CanChangeDefaultIntroductionItem())
            {
                throw new InvalidConfigurationParameterException(Properties.Resources.ExceptionInvalidSaveDefaultReportIntroductionItem);
            }

            if (!introductionId.Equals(Guid.Empty))
            {
                // check is new introduction id is a valid
                var changedItem = this.GetIntroductionItems().SingleOrDefault(intro => intro.Id == introductionId);
                if (changedItem == null)
                {
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.DebugFormat(
                        "Default Report Introduction Item with Id {0} couldn't be saved. It wasn't found.",
                        introductionId);
                    }

                    // The message is formatted with the current culture and carries the id that
                    // was not found.
                    throw new SaveDefaultReportSettingException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionSaveReportIntroductionItem, introductionId));
                }
            }

            // Only the user-defined id is written; the shared default id stays unchanged.
            ProvisionSettingsHandler.Instance.UserDefinedDefaultReportIntroductionItemId = introductionId;
            ProvisionSettingsHandler.Instance.Save();
        }

        /// <summary>
        /// Uses the same flag that narrows GetIntroductionItems() to shared items.
        /// </summary>
        public bool CanSaveUserDefinedReportIntroductionItems()
        {
            return
                !ProvisionSettingsHandler.Instance.HasOnlySharedSettingReportIntroductionItems;
        }

        /// <summary>
        /// The whole user list is replaced rather than merged. The permission check comes before
        /// the null check, so a blocked call throws the configuration exception even for a null
        /// argument.
        /// </summary>
        public void SaveUserDefinedReportIntroductionItemAndRemoveExisting(ICollection<IntroductionItem> reportIntroductionItems)
        {
            if (!this.CanSaveUserDefinedReportIntroductionItems())
            {
                throw new InvalidConfigurationParameterException(Properties.Resources.ExceptionInvalidSaveReportIntroductionItem);
            }

            if (reportIntroductionItems == null)
            {
                throw new ArgumentNullException("reportIntroductionItems");
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.DebugFormat(
                    "Add/save report introduction items {0}",
                    string.Concat(reportIntroductionItems.Select(p => p.LocalizableTitle.GetText() + ", ")));
            }

            ProvisionSettingsHandler.Instance.UserDefinedIntroductionItems.IntroductionItems.Clear();
            ProvisionSettingsHandler.Instance.UserDefinedIntroductionItems.IntroductionItems.AddRange(
                reportIntroductionItems);

            // Persists the replaced list in one Save.
            ProvisionSettingsHandler.Instance.Save();
        }
    }
}
