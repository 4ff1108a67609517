/*
 * Holds a category ready for display. The constructor resolves the localizable caption and
 * description of a CategoryInfo into plain strings through LanguageHelper and copies its sequence.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.Modules.ExcelIntegration.Properties;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Pool
{
    using Resources = LorroTia.SelneRel.Modules.ExcelIntegration.Properties.Resources;

    public class Category
    {
        public Category(CategoryInfo categoryInfo)
        {
            if (categoryInfo.Caption != null)
            {
                Name = LanguageHelper.GetText(categoryInfo.Caption);
            }

            if (categoryInfo.Description != null)
            {
                Description = LanguageHelper.GetText(categoryInfo.Description);
            }

            // Name falls back to the UnnamedCategory resource when the caption is missing or its
            // text resolves to null. Description has no such fallback and stays null.
            if (Name == null)
            {
                Name = Resources.UnnamedCategory;
            }

            Sequence = categoryInfo.Sequence;
        }

        /// <summary>
        /// Leaves every property at its default, Name included, so the unnamed fallback does not
        /// apply here.
        /// </summary>
        public Category()
        {
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public int Sequence { get; set; }

        public string ImageXamlContent { get; set; }
        public string ImagePathJpeg { get; set; }
    }
}
