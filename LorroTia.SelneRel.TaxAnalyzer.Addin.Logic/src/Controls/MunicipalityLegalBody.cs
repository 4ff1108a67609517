using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance;
using Microsoft.Vbe.Interop.Forms;
using System.Collections.Generic;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für Gemeinde bei juristischen Personen
    /// </summary>
    internal class MunicipalityLegalBody : Municipality
    {   
        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            // Only the kind changes here; name, cell and label stay those of Municipality.
            return ControlKind.MunicipalityLegalBody;
        }

        /// <summary>
        /// Liefert die entsprechenden angezeigten Texte, wenn der Anwender in der Combobox auf dem GUI die vefügbaren Werte sieht.
        /// </summary>
        protected override IList<string> GetDisplayStringList()
        {
            var cantonControl = GetControl(ControlKind.Canton);
            // Legal entities read their year from the YearLegalBody control, not Year; the canton
            // is still the shared Canton control.
            var year = GetControl(ControlKind.YearLegalBody);

            if (cantonControl.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)cantonControl.ComboBox).Text) ||
                year.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)year.ComboBox).Text))
                return new List<string>();

            return BusinessLogic.MunicipalityList(((IMdcCombo)cantonControl.ComboBox).Text, ((IMdcCombo)year.ComboBox).Text);
        }

        /// <summary>
        /// Die Werte als möglichen Defaultwert
        /// </summary>
        protected override string DefaultValue()
        {
            var cantonControl = GetControl(ControlKind.Canton);
            // Must use the same year control as the list above, otherwise the default could come
            // from a year whose municipality list is not shown.
            var year = GetControl(ControlKind.YearLegalBody);

            if (cantonControl.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)cantonControl.ComboBox).Text) ||
                year.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)year.ComboBox).Text))
            {
                return base.DefaultValue();
            }

            return BusinessLogic.Principal(((IMdcCombo)cantonControl.ComboBox).Text, ((IMdcCombo)year.ComboBox).Text);
        }
    }
}
