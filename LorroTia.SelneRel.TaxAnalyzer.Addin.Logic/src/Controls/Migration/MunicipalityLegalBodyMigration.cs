using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using Microsoft.Vbe.Interop.Forms;
using System.Collections.Generic;



namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls.Migration
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls Gemeinde nach einem Umzug bzw. juristischen Personen
    /// </summary>
    internal class MunicipalityLegalBodyMigration : Municipality
    {   
        /// <summary>
        /// Gibt den Namen des Controls als String zurück
        /// </summary>
        protected override string GetControlName()
        {
            // Fixed name; must differ from "Gemeinde" of MunicipalityMigration.
            return "GemeindeU";
        }

        /// <summary>
        /// Gibt die Exceldatei-Zell-Variable für den Wert als String zurück
        /// </summary>
        protected override string GetCellName()
        {
            // Own cell so this value does not overwrite the other municipality cells.
            return Resources.MunicipalityLegalBodyMigrationCellName;
        }

        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            return ControlKind.MunicipalityLegalBodyMigration;
        }

        /// <summary>
        /// Liefert die entsprechenden angezeigten Texte, wenn der Anwender in der Combobox auf dem GUI die vefügbaren Werte sieht.
        /// </summary>
        protected override IList<string> GetDisplayStringList()
        {
            // Uses the legal-entity relocation canton and the relocation year, not the main Canton
            // and Year controls.
            var cantonControl = GetControl(ControlKind.CantonLegalBodyMigration);
            var year = GetControl(ControlKind.YearMigration);

            // Both inputs must be set, checked for null before the cast, or the list stays empty.
            if (cantonControl.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)cantonControl.ComboBox).Text) ||
                year.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)year.ComboBox).Text))
            {
                return new List<string>();
            }

            return BusinessLogic.MunicipalityList(((IMdcCombo)cantonControl.ComboBox).Text, ((IMdcCombo)year.ComboBox).Text);
        }

        /// <summary>
        /// Die Werte als möglichen Defaultwert
        /// </summary>
        protected override string DefaultValue()
        {
            // Same controls as the list, so the default matches the shown municipalities.
            var cantonControl = GetControl(ControlKind.CantonLegalBodyMigration);
            var year = GetControl(ControlKind.YearMigration);

            if (cantonControl.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)cantonControl.ComboBox).Text) ||
                year.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)year.ComboBox).Text))
            {
                return base.DefaultValue();
            }

            // The default municipality comes from BusinessLogic.Principal for the relocation
            // canton and year.
            return BusinessLogic.Principal(((IMdcCombo)cantonControl.ComboBox).Text, ((IMdcCombo)year.ComboBox).Text);
        }
    }
}
