/*
 * Keeps the in-memory list of variants for all open workbooks; each variant is identified by type,
 * key and owning workbook GUID. Variants are built by CreateVariant, which refuses a duplicate in
 * the active workbook. AddVariant then inserts new controls for the variant, while MapControls
 * rebuilds variants from the settings saved in the workbook and calls each one's MapControls.
 * Lookups match the key case-insensitively and only within the active workbook, whereas removal by
 * workbook GUID can target any workbook. A removed variant has its controls removed before it
 * leaves the list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Statistics.Client;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic
{
    public class VariantHandler
    {
        static readonly ILogger Logger = LogManager.GetLogger(typeof(VariantHandler));

        private static VariantHandler instance;

        /// <summary>
        /// Shared by all workbooks; each VariantBase carries its own Workbook GUID.
        /// </summary>
        private readonly List<VariantBase> variants = new List<VariantBase>();

        private VariantHandler()
        {
        }

        public static VariantHandler Instance
        {
            get
            {
                return instance ?? (instance = new VariantHandler());
            }
        }

        /// <summary>
        /// Uses the saved settings of the active workbook. Saved variants already in the list are
        /// skipped, so repeated calls do not duplicate them.
        /// </summary>
        public void MapControls()
		{
			var settings = SettingHandler.GetSetting();

			if (settings == null) return;

			foreach (var setting in settings.VariantSettings)
			{
				if (VariantAlreadyAdded(setting.VariantType, setting.VariantKey))
				{
					continue;
				}
				var newVariant = CreateVariant(setting.VariantType, setting.VariantKey);
				newVariant.MapControls();
				variants.Add(newVariant);
			}

            // The migration variant uses an empty key and is kept only when its MapControls call
            // leaves it mapped, as IsMapped reports.
            if (VariantAlreadyAdded(VariantType.Migration, "")) return;
        
            var migrationVariant = new MigrationVariant("");
            migrationVariant.MapControls();
            if (migrationVariant.IsMapped())
            {
                variants.Add(migrationVariant);
            }
        }


        public bool VariantAlreadyAdded(VariantType variantType, string key)
        {
            return GetVariant(variantType, key) != null;
        }

        public void AddVariant(VariantType variantType, string key)
        {
            string description = string.Format(CultureInfo.InvariantCulture, "Creating a variant in TaxAnalyzer: {0}", variantType);
            // The using block times only the creation of the variant and the insertion of its
            // controls; the debug log comes after it.
            using (StatisticsManager.Instance.LogStatisticsDuration(11000, description))
            {
                var variant = CreateVariant(variantType, key);
                variant.InsertControls();
                variants.Add(variant);
            }

            Logger.DebugFormat("Added variant {0} of type {1}", key, variantType);
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers see the handler's state and can change it.
        /// </summary>
        public IList<VariantBase> Variants
        {
            get
            {
                return variants;
            }
        }

        public IList<VariantBase> VariantsOfCurrentWorkbook
        {
            get
            {
                // Filters by the active workbook and copies the result into a new list, so later
                // changes to the variants are not reflected in it.
                return variants.Where(vb => vb.Workbook == ExcelHandler.Instance.ActiveWorkbookGuid).ToList();
            }
        }

        public VariantBase GetVariant(VariantType variantType, string key)
        {
            // SingleOrDefault throws if more than one variant matches. Keys compare
            // case-insensitively, so "a" and "A" name the same variant of a given type.
            return variants.SingleOrDefault(v => v.VariantKey.Equals(key, StringComparison.CurrentCultureIgnoreCase) && v.VariantType == variantType && v.Workbook == ExcelHandler.Instance.ActiveWorkbookGuid);
        }

        public void RemoveVariant(Guid workbook)
        {
            var variantsToRemove = new List<VariantBase>();
            foreach (var variant in variants.Where(v => v.Workbook == workbook))
            {
                variantsToRemove.Add(variant);
            }

            // Remove varaint removes the variant from the list "variants"
            // for this reason removing has to be done the iteration for loop above only prepares this
            foreach (var variant in variantsToRemove)
            {
                RemoveVariant(variant);
            }
        }

        public void RemoveVariant(VariantType variantType, string key)
        {
            // Does nothing when no such variant exists in the active workbook.
            if (!VariantAlreadyAdded(variantType, key))
            {
                return;
            }
            RemoveVariant(GetVariant(variantType, key));
        }
        public void RemoveVariant(VariantBase variant)
        {
            // A null variant is ignored.
            if (variant == null) return;

            // Controls are removed before the variant leaves the list.
            variant.RemoveControls();
            variants.Remove(variant);

            Logger.DebugFormat("Removed variant {0} of type {1}", variant.VariantKey, variant.VariantType);
        }

        private VariantBase CreateVariant(VariantType variantType, string key)
        {
            // The duplicate check looks only at the active workbook, so the same type and key may
            // still exist in other workbooks.
            if (VariantAlreadyAdded(variantType, key))
            {
                throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, @"Variant of type '{0}' with key '{1}' already exists", variantType, key));
            }

            VariantBase variant;
            switch (variantType)
            {
                case VariantType.IncomeAsset:
                    variant = new IncomeAssetVariant(key);
                    break;
                case VariantType.InheritanceGift:
                    variant = new InheritanceGiftVariant(key);
                    break;
                case VariantType.RealestateGain:
                    variant = new RealestateGainVariant(key);
                    break;
                case VariantType.ProfitCapital:
                    variant = new ProfitCapitalVariant(key);
                    break;
                case VariantType.ProvidenceCapital:
                    variant = new ProvidenceCapitalVariant(key);
                    break;
                case VariantType.Migration:
                    variant = new MigrationVariant(key);
                    break;
                // Any VariantType without a case here throws.
                default:
                    throw new NotImplementedException();
            }

            return variant;
        }
    }
}
