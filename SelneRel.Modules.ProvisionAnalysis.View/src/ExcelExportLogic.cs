/*
 * Turns a collection of provision variants into Excel export data, and lists the keyword names
 * that such an export can fill. GetExportData checks each variant and calculates its result. One
 * processor, built with the module prefix and shared across the loop, turns each variant and its
 * result into a numbered entry. The entries are wrapped under a single variants node and handed to
 * the Excel processor. GetAvailableExportKeywords walks the same two types with the first suffix,
 * so its names match those of the first exported variant.
 */
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.DataExport;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View
{
    /// <summary>Class to handle the export to Excel.</summary>
    public class ExcelExportLogic
    {
        internal const string NUMBER_SUFFIX_PART = "_{0}";
        internal const string MODULE_PREFIX = "tw_pa";

        private const string VARIANT_NAME = "variant";
        private const string VARIANTS_NAME = "variants";

        /// <summary>Method to build the export data based on the passed variants.</summary>
        public static ExportData GetExportData(ICollection<ProvisionVariant> variants)
        {
            if (variants == null)
            {
                throw new ArgumentNullException(VARIANTS_NAME);
            }
            Collection<HierarchicalExportEntry> variantsList = new Collection<HierarchicalExportEntry>();
            ExportableObjectProcessor processor = new ExportableObjectProcessor(MODULE_PREFIX);
            int number = 1;
            foreach (ProvisionVariant variant in variants)
            {
                // Variants that fail the structure check are skipped without an error and do not
                // use up a number.
                if (!ProvisionAnalysisCalculator.IsValidDataStructure(variant, out var _))
                {
                    continue;
                }
                // The counter grows only for kept variants, so suffixes have no gaps: with valid
                // A, invalid B and valid C, A gets _1 and C gets _2.
                string numberSuffix = string.Format(CultureInfo.InvariantCulture, NUMBER_SUFFIX_PART, number);
                ProvisionVariantResult variantResult = ProvisionAnalysisCalculator.Calculate(
                    new ProvisionVariantAndPensionConversionRates(variant, null));
                // The last argument is true only for the first variant that passed the check.
                HierarchicalExportEntry variantExportData = processor.ProcessHierarchicalObject(VARIANT_NAME, variant, variantResult, numberSuffix, number == 1);
                variantsList.Add(variantExportData);
                number++;
            }
            HierarchicalExportEntry variantsExportData = new HierarchicalExportEntry(VARIANTS_NAME, variantsList, true);
            return ExportableObjectExcelProcessor.Instance.BuildExportData(variantsExportData);
        }

        /// <summary>Method to build a list of keywords that can be used as export fields.</summary>
        public static ICollection<string> GetAvailableExportKeywords()
        {
            HierarchicalExportEntry data = new ExportableObjectProcessor(MODULE_PREFIX)
                .GetAvailableKeywords(VARIANT_NAME, typeof(ProvisionVariant), typeof(ProvisionVariantResult), "_1");
            return ExportableObjectExcelProcessor.Instance.BuildKeywordsList(data);
        }
    }
}
