/*
 * Supplies the third pillar options pages for the settings dialog and exports the current options
 * to Excel. GetExcelExportData works on a Clone of the options from SettingsHelper and drops every
 * ThirdPillarA product. It then flattens the object with the "tw_settings" processor under the
 * "Options" name, and GetExcelResults turns each resulting key and value into an ExportObject.
 * GetExcelExportKeywords lists keywords with the same prefix and name, but it works from the
 * Options type rather than from an options instance.
 */
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using LorroTia.SelneRel.Config.ThirdPillarSettings;
using LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ModuleHandler.BasicModule;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.DataExport;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LorroTia.SelneRel.Modules.ExcelIntegration
{
    public class OptionsModule : BasicTaxModule
    {
        private readonly Guid modulIdGuid = new Guid("{E1DC7536-1E46-4A57-9EB8-21652B78FF54}");

        private const string SETTINGSPREFIX = "tw_settings";
        private const string OPTIONSPREFIX = "Options";

        /// <summary>
        /// This field is overwritten by each GetSettingsPages call, and nothing else in this class
        /// reads it.
        /// </summary>
        private ICollection<IOptionsPage> pages;

        public override string Title
        {
            get { return Properties.Resources.ModuleTitle; }
        }

        public override Guid Id
        {
            get { return modulIdGuid; }
        }

        public override object View
        {
            get { return null; }
        }

        public override bool IsBuiltIn
        {
            get { return true; }
        }

        public override string Description
        {
            get { return Properties.Resources.ModuleDescription; }
        }

        public override bool IsModuleLicensed
        {
            get { return true; }
        }

        public override IEnumerable<IOptionsPage> GetSettingsPages()
        {
            // New page objects are created on every call, so a caller never receives pages left
            // over from an earlier call.
            pages = new Collection<IOptionsPage>
                {
                    new ProductOptionsPage(),
                    new HouseAndLiveOptionsPage(),
                    new BankAndInsuranceOptionsPage(),
                    new CustomExcelTemplateOptionsPage()
                };
            return pages;
        }

        public override ICollection<ExportObject> GetExcelExportData()
        {
            ExportableObjectProcessor preferenceExport = new ExportableObjectProcessor(SETTINGSPREFIX);
            var options = Config.ThirdPillarSettings.SettingsHelper.Instance.Options.Clone();

            // Products of pillar type 1 are not exported to excel
            if (options.Products != null)
            {
                // The matches are materialized with ToList before removal, so Products is not
                // changed while the Where query is still enumerating it.
                var productsToRemove = options.Products.Where(p => p.PillarType == ThirdPillarType.ThirdPillarA)
                                                       .ToList();

                // Removal acts on the object returned by Clone, not on the Options instance held
                // by SettingsHelper.
                options.Products.RemoveRange(productsToRemove);
            }

            HierarchicalExportEntry transformed = preferenceExport.ProcessHierarchicalObject(
                OPTIONSPREFIX,
                options,
                String.Empty,
                true);
            return this.GetExcelResults(transformed);
        }

        public override ICollection<string> GetExcelExportKeywords()
        {
            ExportableObjectProcessor preferenceTransformation = new ExportableObjectProcessor(SETTINGSPREFIX);
            IList<string> keywords = new List<string>();
            // Only the Options type is passed, with no options instance, and the ThirdPillarA
            // filter used by GetExcelExportData is not applied here.
            var transformed = preferenceTransformation.GetAvailableKeywords(OPTIONSPREFIX, typeof(Options), null, String.Empty);
            var output = ExportableObjectExcelProcessor.Instance.BuildKeywordsList(transformed);
            keywords.AddRange(output);
            return keywords;
        }
        
        private Collection<ExportObject> GetExcelResults(HierarchicalExportEntry transformed)
        {
            ExportData data = ExportableObjectExcelProcessor.Instance.BuildExportData(transformed);
            Collection<ExportObject> result = new Collection<ExportObject>();
            // Each key and value pair in ExportEntries becomes one ExportObject, in the order
            // ExportEntries yields them.
            result.AddRange(data.ExportEntries.Select(p => new ExportObject(p.Key, p.Value)).ToList());
            return result;
        }
    }
}
