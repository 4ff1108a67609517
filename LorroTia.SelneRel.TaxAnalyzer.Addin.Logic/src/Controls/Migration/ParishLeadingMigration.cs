using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using Microsoft.Vbe.Interop.Forms;
using System.Collections.Generic;



namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls.Migration
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für Parish führende Person nach einem Umzug
    /// </summary>
    internal class ParishLeadingMigration : ParishLeading
    {   
        /// <summary>
        /// Gibt den Namen des Controls als String zurück
        /// </summary>
        protected override string GetControlName()
        {
            // Fixed control name; the cell name and kind below also differ from ParishLeading.
            return "Kirchgde1";
        }

        /// <summary>
        /// Gibt die Exceldatei-Zell-Variable für den Wert als String zurück
        /// </summary>
        protected override string GetCellName()
        {
            return Resources.ParishLeadingMigrationCellName;
        }

        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            return ControlKind.ParishLeadingMigration;
        }

        /// <summary>
        /// Liefert die entsprechenden angezeigten Texte, wenn der Anwender in der Combobox auf dem GUI die vefügbaren Werte sieht.
        /// </summary>
        protected override IList<string> GetDisplayStringList()
        {
            // All four inputs are the relocation variants; mixing in a main control would pair a
            // parish with the wrong municipality.
            var cantonControl = GetControl(ControlKind.CantonMigration);
            var municipalityControl = GetControl(ControlKind.MunicipalityMigration);
            var denominationType = GetControl(ControlKind.DenominationTypeLeadingMigration);
            var year = GetControl(ControlKind.YearMigration);

            // Any missing input gives an empty list; null is checked before each cast.
            if (cantonControl.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)cantonControl.ComboBox).Text) ||
                municipalityControl.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)municipalityControl.ComboBox).Text) ||
                denominationType.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)denominationType.ComboBox).Text) ||
                year.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)year.ComboBox).Text))
            {
                return new List<string>();
            }

            // Denomination and year are passed as TryGetLocalizedComboBoxText members, as in
            // ParishLeading.
            return BusinessLogic.GetKirchgemeindeListe(((IMdcCombo)cantonControl.ComboBox).Text, 
                                                       ((IMdcCombo)municipalityControl.ComboBox).Text,
                                                       denominationType.TryGetLocalizedComboBoxText,
                                                       year.TryGetLocalizedComboBoxText);
        }
    }
}
