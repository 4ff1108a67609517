/*
 * Supplies the light variant of the provision analysis module, which reuses the shared base and
 * narrows it. It counts as licensed only when its own licence is present and the pro module's
 * licence is absent. It offers two reporting logics and lists the pro module's report archives,
 * minus the provision report. Report definitions are built from the current provision variants
 * paired with the custom pension conversion rates, in the same way the base pairs them for report
 * execution.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using LorroTia.EvriVia.Licensing.Client.FlowControl;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Options;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Caching;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings.PensionConversionRates;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.Reporting.Exceptions;
using LorroTia.SelneRel.DataManager;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View
{
    public class ModuleProvisionAnalysisLight : ModuleProvisionAnalysisBase
    {
        private static readonly ILogger Logger =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Fixed module identifier; the pro module reads it for its own licence check.
        /// </summary>
        internal static readonly Guid ModuleId = new Guid("8E9DF3BE-EF8B-4A36-AE53-A3EE709F0C84");

        /// <inheritdoc />
        public override Guid Id { get; } = ModuleId;

        public override bool IsLightVersion => true;

        /// <inheritdoc />
        public override string Title => Properties.Resources.ModuleTitleProvisionAnalysisLight;

        /// <inheritdoc />
        public override string Description => Properties.Resources.ModuleDescriptionProvisionAnalysisLight;

        /// <summary>
        /// Licensed only when this module is licensed and the pro module is not.
        /// </summary>
        public override bool IsModuleLicensed => Controller.IsModuleLicensed(Id) &&
                                                 !Controller.IsModuleLicensed(ModuleProvisionAnalysisPro.ModuleId);

        /// <inheritdoc />
        public override IList<IReportingLogicDescriptor> GetValidReportingLogics()
        {
            // Builds new logic instances on each call; these two ids are the only ones that
            // GetReportDefintion and the base ExecuteReport accept.
            return new List<IReportingLogicDescriptor>
            {
                new ProvisionOasiReportingLogic(),
                new ProvisionLobReportingLogic()
            };
        }

        /// <inheritdoc />
        public override ReportDefinition GetReportDefintion(Guid archiveId, Guid reportingLogicId)
        {
            // Same lookup and rejection rule as the base ExecuteReport, keyed on the requested
            // reporting logic id instead of a definition.
            if (GetValidReportingLogics().SingleOrDefault(log => log.ReportingLogicId == reportingLogicId)
                is not ReportingLogic<IList<ProvisionVariantAndPensionConversionRates>> reportingLogic)
            {
                Logger.ErrorFormat("Invalid report with id {0}: cannot find processing logic for the selected report",
                    reportingLogicId);
                throw new DataProcessorNotFoundException(
                    "Invalid report: cannot find processing logic for the selected report");
            }

            var provisionVariants = Repository.Instance.ProvisionVariants.GetProvisionVariants();

            var customPensionConversionRatesForThisProcedure =
                BusinessLogic.ProvisionSettings.CustomPensionConversionRatesSettingsHandler.Instance
                    .GetCustomPensionConversionRates();
            // Unlike the base ExecuteReport, no report parameters are processed here; the pairs go
            // straight to the logic together with the archive id.
            var provisionVariantAndPensionConversionRates = provisionVariants
                .Select(provisionVariant => new ProvisionVariantAndPensionConversionRates(provisionVariant,
                    customPensionConversionRatesForThisProcedure)).ToList();

            return reportingLogic.GetReportDefinition(provisionVariantAndPensionConversionRates, archiveId);
        }

        /// <inheritdoc />
        public override IList<ReportArchiveDescriptor> GetReportFiles()
        {
            // The archive list is loaded under the pro module's id, so both modules list the same
            // archives before filtering.
            var reportArchiveDescriptors = LoadValidReportFiles(ModuleProvisionAnalysisPro.ModuleId);
            var provisionReportingLogic = new ProvisionReportingLogic().ReportingLogicId;
            // When LoadValidReportFiles returns an empty list for invalid data, or the archive holds
            // no provision report, nothing is removed and the remaining reports are returned.
            reportArchiveDescriptors.Remove(reportArchiveDescriptors.SingleOrDefault(rep =>
                rep.ProcessingLogicId == provisionReportingLogic));

            return reportArchiveDescriptors;
        }

        /// <summary>
        /// A single options page, built with IsLightVersion, which is always true here.
        /// </summary>
        public override IEnumerable<IOptionsPage> GetSettingsPages()
        {
            return new Collection<IOptionsPage>
            {
                new ProvisionOptionsPage(IsLightVersion)
            };
        }
    }
}
