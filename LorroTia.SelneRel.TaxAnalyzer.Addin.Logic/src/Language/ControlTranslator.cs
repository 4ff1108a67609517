/*
 * For each control, finds the cell names the control would use in the other UI languages. Any of
 * those names found in the workbook is renamed back to the control's name in the current language.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls;
using LorroTia.EvriVia.UtilitiesStandard.Localization;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Language
{
    public static class ControlTranslator
    {
        public static void Translate(IEnumerable<ControlBase> controls)
        {
            // A null sequence is ignored.
            if (controls == null)
            {
                return;
            }

            foreach (var c in controls)
            {
                // Captured under the current culture. Inside the loop CellName is read again under
                // each language, so it can differ from this value.
                var oldName = c.CellName;
                foreach (var l in LanguageHandler.GetAllLanguages())
                {
                    using (new TemporaryLanguageSwitcher(LanguageHandler.GetCultureInfo(l)))
                    {
                        // Renames only when the other language gives a different name that exists
                        // in the workbook.
                        if (oldName != c.CellName && ExcelHandler.Instance.HasCellName(c.CellName))
                        {
                            ExcelHandler.Instance.RenameCellName(c.CellName, oldName);
                        }
                    }
                }
            }
        }
    }
}
