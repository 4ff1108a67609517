using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using Microsoft.Vbe.Interop.Forms;
using System.Collections.Generic;
using System.Linq;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für Year bei juristischen Personen
    /// </summary>
    internal class YearLegalBody : Year
    {   
        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            return ControlKind.YearLegalBody;
        }
        
        /// <summary>
        /// Liefert die entsprechenden angezeigten Jahre, wenn der Anwender in der Combobox auf dem GUI die vefügbaren Werte sieht. 
        /// </summary>
        protected override IList<string> GetDisplayStringList()
        {
            // Legal entities get their own year range from GetFiscalYearsLegalBodies.
            return BusinessLogic.GetFiscalYearsLegalBodies().ToList();
        }

        /// <summary>
        /// Die Werte als möglichen Defaultwert
        /// </summary>
        protected override string DefaultValue()
        {
            var cantonControl = GetControl(ControlKind.Canton);
            // Reads this control's own combo box; if it is not yet filled, the base default is
            // returned.
            var year = GetControl(ControlKind.YearLegalBody);

            if (cantonControl.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)cantonControl.ComboBox).Text) ||
                year.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)year.ComboBox).Text))
            {
                return base.DefaultValue();
            }

            // With canton and year set, the default is the Principal value of that canton and
            // year.
            return BusinessLogic.Principal(((IMdcCombo)cantonControl.ComboBox).Text, ((IMdcCombo)year.ComboBox).Text);
        }
    }
}
