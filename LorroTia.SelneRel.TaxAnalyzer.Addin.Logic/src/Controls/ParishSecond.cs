using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance;
using Microsoft.Vbe.Interop.Forms;
using System.Collections.Generic;



namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für Parish zweite Person
    /// </summary>
    internal class ParishSecond : ControlBase
    {   
        /// <summary>
        /// Gibt den Namen des Controls als String zurück
        /// </summary>
        protected override string GetControlName()
        {
            return nameof(ParishSecond);
        }

        /// <summary>
        /// Gibt die Exceldatei-Zell-Variable für den Wert als String zurück
        /// </summary>
        protected override string GetCellName()
        {
            return Resources.ParishSecondCellName;
        }

        /// <summary>
        /// Gibt an, wie mit dem Feldtypen umzugehen ist
        /// </summary>
        protected override SelneRel.TaxAnalyzer.Logic.Enums.KeywordFieldType GetKeywordFieldType()
        {
            return KeywordFieldType.Ext3TriListSecond;
        }

        /// <summary>
        /// Gibt den Benutzerschnittstellentext an, welcher durch das Label angezeigt wird.
        /// </summary>
        protected override string GetLabelText()
        {
            return Resources.ParishSecondLabelText;
        }
        
        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            return ControlKind.ParishSecond;
        }

        /// <summary>
        /// Liefert die entsprechenden angezeigten Texte, wenn der Anwender in der Combobox auf dem GUI die vefügbaren Werte sieht.
        /// </summary>
        protected override IList<string> GetDisplayStringList()
        {
            // Controls are fetched through VariantBase here; the other controls call GetControl
            // directly.
            var cantonControl = VariantBase.GetControl(ControlKind.Canton);
            var municipalityControl = VariantBase.GetControl(ControlKind.Municipality);
            // Uses the second person's denomination but the same canton, municipality and year as
            // the leading person, so both parishes lie in one municipality.
            var denominationType = VariantBase.GetControl(ControlKind.DenominationTypeSecond);
            var year = VariantBase.GetControl(ControlKind.Year);

            // All four inputs must be present, checked for null before the cast, or the dropdown
            // stays empty.
            if (cantonControl.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)cantonControl.ComboBox).Text) ||
                municipalityControl.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)municipalityControl.ComboBox).Text) ||
                denominationType.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)denominationType.ComboBox).Text) ||
                year.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)year.ComboBox).Text))
            {
                return new List<string>();
            }

            // Denomination and year are passed as TryGetLocalizedComboBoxText members rather than
            // plain text, as in ParishLeading.
            return BusinessLogic.GetKirchgemeindeListe(((IMdcCombo)cantonControl.ComboBox).Text,
                                                       ((IMdcCombo)municipalityControl.ComboBox).Text,
                                                       denominationType.TryGetLocalizedComboBoxText,
                                                       year.TryGetLocalizedComboBoxText);
        }

        /// <summary>
        /// Gibt den Value Persister für das Control an
        /// </summary>
        protected override IValuePersister GetValuePersister()
        {
            return new ValuePersister();
        }
    }
}
