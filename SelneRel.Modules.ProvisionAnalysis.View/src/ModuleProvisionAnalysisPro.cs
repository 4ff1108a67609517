/*
 * Builds the full provision analysis module, reporting that it is not the light version and
 * offering its own reporting logics, report files and settings pages. GetReportDefintion looks up
 * a reporting logic by id from GetValidReportingLogics and feeds it every stored provision
 * variant, each paired with the custom pension conversion rates. It then fills in the
 * custom-prepared introduction parameters, listing the introduction items and choosing the default
 * one. The same ModuleId is used as this module's Id and by the quick settings module's license
 * check.
 */
#region

using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.ProvisionSettings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Setting;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings.PensionConversionRates;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Options;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.Reporting.Exceptions;
using LorroTia.SelneRel.ReportingInterfaces.Caching;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;

#endregion

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View
{
    public class ModuleProvisionAnalysisPro : ModuleProvisionAnalysisBase
    {
        private const string PARAM_INTRODUCTION_TEMPLATE_SELECTOR = "IntroductionTemplateSelector";
        private const string PARAM_INTRODUCTION_TEXT = "IntroductionText";
        /// <summary>
        /// Exposed as internal static so other modules can test whether this module is licensed
        /// without creating an instance.
        /// </summary>
        internal static readonly Guid ModuleId = new Guid("21A291F5-9850-45A0-8900-25F7924A8709");
        /// <summary>
        /// One logger for the class, named after the declaring type found through reflection.
        /// </summary>
        private static readonly ILogger Logger =
            LogManager.GetLogger(System.Reflection.
                                     MethodBase.
                                     GetCurrentMethod().
                                     DeclaringType);

        /// <summary>
        /// Passed to ProvisionOptionsPage in GetSettingsPages, so the options page shows the full
        /// rather than the light variant.
        /// </summary>
        public override bool IsLightVersion
        {
            get { return false; }
        }

        public override string Title
        {
            get { return Properties.Resources.ModuleTitleProvisionAnalysisPro; }
        }

        public override string Description
        {
            get
            {
                return Properties.Resources.ModuleDescriptionProvisionAnalysisPro;
            }
        }

        /// <summary>
        /// The "as" cast yields null both when no logic has the id and when the logic works on
        /// other data than a list of ProvisionVariantAndPensionConversionRates. Both cases end in
        /// the logged DataProcessorNotFoundException. SingleOrDefault throws if more than one logic
        /// carries the same id.
        /// </summary>
        public override ReportDefinition GetReportDefintion(Guid archiveId,
                                                            Guid reportingLogicId)
        {
            //find the reporting logic with the given Id
            var reportingLogic =
                    GetValidReportingLogics().
                        SingleOrDefault(log => log.ReportingLogicId
                                               ==
                                               reportingLogicId) as
                        ReportingLogic
                            <IList<ProvisionVariantAndPensionConversionRates>>;
            //if the reporting logic does not fit to the IReportingLogicDataProcessor interface, it is not a valid reporting logic and we abort here
            if (reportingLogic == null)
            {
                Logger.ErrorFormat(
                                   "Invalid report with id {0}: cannot find processing logic for the selected report",
                                   reportingLogicId);
                throw new DataProcessorNotFoundException(
                                                         "Invalid report: cannot find processing logic for the selected report");
            }

            var provisionVariants = Repository.Instance.ProvisionVariants.GetProvisionVariants();
            var customPensionConversionRates = CustomPensionConversionRatesSettingsHandler.Instance.GetCustomPensionConversionRates();
            // Every variant gets the same custom rates object, so the report sees one rate set
            // across all variants.
            var provisionVariantAndCustomPensionConversionRates = provisionVariants.Select(v => new ProvisionVariantAndPensionConversionRates(v, customPensionConversionRates)).ToList();

            //ask the reporting logic for the report definition
            ReportDefinition definition =
                reportingLogic.GetReportDefinition((IList<ProvisionVariantAndPensionConversionRates>)provisionVariantAndCustomPensionConversionRates,
                                                   archiveId);

            // Only parameters marked Custom are touched here; any other parameter is returned as
            // the reporting logic built it.
            foreach (var parameterDefinition in
                definition.ReportParameter.Where(par =>
                                                 par.PreparingType ==
                                                 ReportParameterPreparingType
                                                     .
                                                     Custom))
            {
                if (parameterDefinition.ParameterKey.Equals(PARAM_INTRODUCTION_TEMPLATE_SELECTOR,
                                                            StringComparison
                                                                .
                                                                Ordinal))
                {
                    // localize the strings in the side menu
                    var introductionItems =
                        ReportIntroductionItemManager.Instance.
                                                      GetIntroductionItems();
                    var defaultIntroductionItem =
                        ReportIntroductionItemManager.Instance.
                                                      GetDefaultIntroductionItem
                            ();
                    // The list is rebuilt on each call, so entries from an earlier definition are
                    // never kept. Each entry pairs the localized title (the key shown in the side
                    // menu) with the item's description object (the value stored as the
                    // parameter's value).
                    parameterDefinition.AvailableListObjects.Clear();
                    parameterDefinition.AvailableListObjects.AddRange(
                                                                      introductionItems.Select(s => new KeyValuePair<string, object>(LanguageHelper.GetText(s.LocalizableTitle), s.LocalizableDescription)));
                    // bugfix TW-2039 Immer alle Unterlagen wurden angezeigt
                    // -> If the description is not translated to current language, no description was selected
                    KeyValuePair<string, object> defaultDescription = parameterDefinition.AvailableListObjects.FirstOrDefault(param => string.Equals(param.Key, defaultIntroductionItem?.LocalizableTitle.GetText(), StringComparison.InvariantCultureIgnoreCase));
                    // The default item is matched against the list keys by its localized title,
                    // ignoring case. A default KeyValuePair has a null Key, so the guard also
                    // covers a missing default item and a title with no matching entry;
                    // CurrentValue then keeps what the definition set.
                    if (!string.IsNullOrEmpty(defaultDescription.Key))
                    {
                        parameterDefinition.CurrentValue = defaultDescription.Value;
                    }
                }
                else if(parameterDefinition.ParameterKey.Equals(PARAM_INTRODUCTION_TEXT, StringComparison.Ordinal))
                {
                    // The introduction text offers no list choices, and it is shown read-only
                    // whenever the introduction item manager does not allow the default item to be
                    // changed.
                    var isReadOnly = !ReportIntroductionItemManager.Instance.CanChangeDefaultIntroductionItem();
                    parameterDefinition.AvailableListObjects.Clear();
                    parameterDefinition.IsReadOnlyOnDisplay = isReadOnly;
                }
            }

            //return the report definition
            return definition;
        }

        /// <summary>
        /// A new list with fresh instances of the three provision reporting logics is built on
        /// every call, so callers may not rely on getting the same objects back.
        /// </summary>
        public override IList<IReportingLogicDescriptor> GetValidReportingLogics()
        {
            return new List<IReportingLogicDescriptor>
                       {
                           new ProvisionReportingLogic(),
                           new ProvisionOasiReportingLogic(),
                           new ProvisionLobReportingLogic()
                       };
        }

        public override IList<ReportArchiveDescriptor> GetReportFiles()
        {
            // Report files are filtered by this module's Id, which is ModuleId.
            return LoadValidReportFiles(Id);
        }

        public override IEnumerable<IOptionsPage> GetSettingsPages()
        {
            return new Collection<IOptionsPage>
                {
                    new ProvisionOptionsPage(IsLightVersion),
                    new ProvisionReportOptionsPage()
                };
        }

        public override Guid Id { get; } = ModuleId;
    }
}
