using System.Collections.Generic;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using Microsoft.Vbe.Interop.Forms;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls.Migration
{
    /// <summary>Parish of the second person in an old template.</summary>
    internal class ParishSecondMigration : ParishSecond
    {
        /// <summary>
        /// A literal matching the control name in an old template; nameof would give the class name
        /// instead.
        /// </summary>
        protected override string GetControlName()
        {
            return "Kirchgde2";
        }

        protected override string GetCellName()
        {
            return Resources.ParishSecondMigrationCellName;
        }

        protected override ControlKind GetControlKind()
        {
            return ControlKind.ParishSecondMigration;
        }

        protected override IList<string> GetDisplayStringList()
        {
            // As for the leading person: the parishes need the old template's canton, municipality,
            // second denomination and year.
            var cantonControl = GetControl(ControlKind.CantonMigration);
            var municipalityControl = GetControl(ControlKind.MunicipalityMigration);
            var denominationType = GetControl(ControlKind.DenominationTypeSecondMigration);
            var year = GetControl(ControlKind.YearMigration);

            // Any missing control or blank text gives an empty list, so no lookup runs with
            // partial arguments.
            if (cantonControl?.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)cantonControl.ComboBox).Text) ||
                municipalityControl?.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)municipalityControl.ComboBox).Text) ||
                denominationType?.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)denominationType.ComboBox).Text) ||
                year?.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)year.ComboBox).Text))
            {
                return new List<string>();
            }

            // Canton and municipality pass their raw combo text, while denomination and year pass
            // TryGetLocalizedComboBoxText instead.
            return BusinessLogic.GetKirchgemeindeListe(((IMdcCombo)cantonControl.ComboBox).Text,
                                                       ((IMdcCombo)municipalityControl.ComboBox).Text,
                                                       denominationType.TryGetLocalizedComboBoxText,
                                                       year.TryGetLocalizedComboBoxText);
        }
    }
}
