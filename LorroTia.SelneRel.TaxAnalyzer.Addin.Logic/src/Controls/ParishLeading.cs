using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance;
using Microsoft.Vbe.Interop.Forms;
using System.Collections.Generic;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für Parish führende Person
    /// </summary>
    internal class ParishLeading : ControlBase
    {   
        /// <summary>
        /// Gibt den Namen des Controls als String zurück
        /// </summary>
        protected override string GetControlName()
        {
            return nameof(ParishLeading);
        }

        /// <summary>
        /// Gibt die Exceldatei-Zell-Variable für den Wert als String zurück
        /// </summary>
        protected override string GetCellName()
        {
            return Resources.ParishLeadingCellName;
        }

        /// <summary>
        /// Gibt an, wie mit dem Feldtypen umzugehen ist
        /// </summary>
        protected override KeywordFieldType GetKeywordFieldType()
        {
            // Ext3TriList is the leading person's field type; the second person uses
            // Ext3TriListSecond so both write distinct values.
            return KeywordFieldType.Ext3TriList;
        }

        /// <summary>
        /// Gibt den Benutzerschnittstellentext an, welcher durch das Label angezeigt wird.
        /// </summary>
        protected override string GetLabelText()
        {
            return Resources.ParishLeadingLabelText;
        }

        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            return ControlKind.ParishLeading;
        }

        /// <summary>
        /// Liefert die entsprechenden angezeigten Texte, wenn der Anwender in der Combobox auf dem GUI die vefügbaren Werte sieht.
        /// </summary>
        protected override IList<string> GetDisplayStringList()
        {
            var cantonControl = GetControl(ControlKind.Canton);
            var municipalityControl = GetControl(ControlKind.Municipality);
            // The parish list needs canton, municipality, the leading person's denomination and
            // the year; any one missing gives an empty list.
            var denominationType = GetControl(ControlKind.DenominationTypeLeading);
            var year = GetControl(ControlKind.Year);

            if (cantonControl.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)cantonControl.ComboBox).Text) ||
                municipalityControl.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)municipalityControl.ComboBox).Text) ||
                denominationType.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)denominationType.ComboBox).Text) ||
                year.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)year.ComboBox).Text))
            {
                return new List<string>();
            }

            // Canton and municipality are passed as raw text, while denomination and year are
            // passed as their TryGetLocalizedComboBoxText members, leaving the text lookup to the
            // business logic.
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
