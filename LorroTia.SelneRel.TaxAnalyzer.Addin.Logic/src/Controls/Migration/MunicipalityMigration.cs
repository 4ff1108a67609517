using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using Microsoft.Vbe.Interop.Forms;
using System.Collections.Generic;



namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls.Migration
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für Municipality nach einem Umzug
    /// </summary>
    internal class MunicipalityMigration : Municipality
    {   
        /// <summary>
        /// Gibt den Namen des Controls als String zurück
        /// </summary>
        protected override string GetControlName()
        {
            return "Gemeinde";
        }

        /// <summary>
        /// Gibt die Exceldatei-Zell-Variable für den Wert als String zurück
        /// </summary>
        protected override string GetCellName()
        {
            return Resources.MunicipalityMigrationCellName;
        }

        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            // ParishLeadingMigration finds this control's municipality through this kind.
            return ControlKind.MunicipalityMigration;
        }

        /// <summary>
        /// Liefert die entsprechenden angezeigten Texte, wenn der Anwender in der Combobox auf dem GUI die vefügbaren Werte sieht.
        /// </summary>
        protected override IList<string> GetDisplayStringList()
        {
            // Relocation canton and relocation year replace Canton and Year from the base class.
            var cantonControl = GetControl(ControlKind.CantonMigration);
            var year = GetControl(ControlKind.YearMigration);

            // An empty or missing canton or year yields an empty dropdown instead of a lookup.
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
            // Must match the controls used for the list so the default is one of the shown
            // entries.
            var cantonControl = GetControl(ControlKind.CantonMigration);
            var year = GetControl(ControlKind.YearMigration);

            if (cantonControl.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)cantonControl.ComboBox).Text) ||
                year.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)year.ComboBox).Text))
            {
                return base.DefaultValue();
            }

            // The default comes from BusinessLogic.Principal for the relocation canton and year.
            return BusinessLogic.Principal(((IMdcCombo)cantonControl.ComboBox).Text, ((IMdcCombo)year.ComboBox).Text);
        }
    }
}
