/*
 * Exports the PersonalSettings and ReportSettings singletons to Excel and lists their keywords,
 * using the "tw_settings" prefix throughout. Each method runs two passes, each with its own
 * ExportableObjectProcessor, and appends the second pass's output after the first in a single
 * list. The module is built in, always licensed and cannot be chosen as the startup module.
 */
using LorroTia.SelneRel.Config;
using LorroTia.SelneRel.Logic;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ModuleHandler.BasicModule;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.DataExport;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorroTia.SelneRel.Modules.ExcelIntegration
{
    public class PersonalizeSettingsExportModule : BasicTaxModule
    {
        private readonly Guid moduleId = new Guid("2E1CF3A3-76DE-4E15-880D-1F4EC2DBB6F6");

        private const string PERSONALIZE_SETTINGS_PREFIX = "tw_settings";
        private const string PERSONALIZE_SETTINGS = "personalize";
        private const string REPORT_SETTINGS = "report";

        public override string Title
        {
            get { return Properties.Resources.ModuleTitlePersonalSettingsExport; }
        }

        public override string Description
        {
            get { return Properties.Resources.ModuleDescriptionPersonalSettingsExport; }
        }

        public override Guid Id
        {
            get { return moduleId; }
        }

        public override bool IsBuiltIn
        {
            get { return true; }
        }

        public override bool IsModuleLicensed
        {
            get { return true; }
        }

        public override bool CanBeSetAsStartupModule
        {
            get { return false; }
        }

        public override ICollection<string> GetExcelExportKeywords()
        {
            // Keywords from both passes go into one List with no duplicate check, so a keyword
            // produced by both passes appears twice.
            var keywords = new List<string>();

            // This pass pairs the "report" name with the PersonalSettings type, and the next pass
            // pairs "personalize" with ReportSettings. The returned list keeps that order.
            var reportTransformed = new ExportableObjectProcessor(PERSONALIZE_SETTINGS_PREFIX)
                .GetAvailableKeywords(REPORT_SETTINGS, typeof (PersonalSettings), null, string.Empty);
            var reportKeywords = ExportableObjectExcelProcessor.Instance.BuildKeywordsList(reportTransformed);
            keywords.AddRange(reportKeywords);

            var personalizeTransformed = new ExportableObjectProcessor(PERSONALIZE_SETTINGS_PREFIX)
                .GetAvailableKeywords(PERSONALIZE_SETTINGS, typeof(ReportSettings), null, string.Empty);
            var personalizeKeywords = ExportableObjectExcelProcessor.Instance.BuildKeywordsList(personalizeTransformed);
            keywords.AddRange(personalizeKeywords);

            return keywords;
        }

        public override ICollection<ExportObject> GetExcelExportData()
        {
            // Both passes below use the "personalize" name. The first pass reads
            // PersonalSettings.Instance and the second reads ReportSettings.Instance, and their
            // entries are appended in that order.
            var exportObjects = new List<ExportObject>();

            HierarchicalExportEntry reportTransformed = new ExportableObjectProcessor(PERSONALIZE_SETTINGS_PREFIX)
                .ProcessHierarchicalObject(
                PERSONALIZE_SETTINGS,
                PersonalSettings.Instance,
                string.Empty,
                true);

            // ToList materializes the entries from BuildExportData before they are appended to the
            // result.
            var reportResults = ExportableObjectExcelProcessor.Instance.BuildExportData(reportTransformed).ExportEntries.Select(p => new ExportObject(p.Key, p.Value)).ToList();
            exportObjects.AddRange(reportResults);

            HierarchicalExportEntry personalizeTransformed = new ExportableObjectProcessor(PERSONALIZE_SETTINGS_PREFIX)
                .ProcessHierarchicalObject(
                PERSONALIZE_SETTINGS,
                ReportSettings.Instance,
                string.Empty,
                true);

            var personalizeResults = ExportableObjectExcelProcessor.Instance.BuildExportData(personalizeTransformed).ExportEntries.Select(p => new ExportObject(p.Key, p.Value)).ToList();
            exportObjects.AddRange(personalizeResults);
       
            return exportObjects;
        }
    }
}
