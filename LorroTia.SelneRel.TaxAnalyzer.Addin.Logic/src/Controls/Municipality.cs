using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance;
using Microsoft.Vbe.Interop.Forms;
using System.Collections.Generic;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für Municipality
    /// </summary>
    internal class Municipality : ControlBase
    {   
        /// <summary>
        /// Gibt den Namen des Controls als String zurück
        /// </summary>
        protected override string GetControlName()
        {
            return nameof(Municipality);
        }

        /// <summary>
        /// Gibt die Exceldatei-Zell-Variable für den Wert als String zurück
        /// </summary>
        protected override string GetCellName()
        {
            return Resources.MunicipalityCellName;
        }

        /// <summary>
        /// Gibt an, wie mit dem Feldtypen umzugehen ist
        /// </summary>
        protected override KeywordFieldType GetKeywordFieldType()
        {
            // The ListList field type sets how this value is written into the sheet cell; changing
            // it affects every subclass that does not override it.
            return KeywordFieldType.ListList;
        }

        /// <summary>
        /// Gibt den Benutzerschnittstellentext an, welcher durch das Label angezeigt wird.
        /// </summary>
        protected override string GetLabelText()
        {
            return Resources.MunicipalityLabelText;
        }

        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            return ControlKind.Municipality;
        }

        /// <summary>
        /// Liefert die entsprechenden angezeigten Texte, wenn der Anwender in der Combobox auf dem GUI die vefügbaren Werte sieht.
        /// </summary>
        protected override IList<string> GetDisplayStringList()
        {
            // The municipality list depends on both canton and year; if either combo box is
            // missing or still empty, no list is fetched and the dropdown stays empty.
            var cantonControl = GetControl(ControlKind.Canton);
            var year = GetControl(ControlKind.Year);

            // The null check must come before the cast and Text read, so a control whose combo box
            // is not yet built yields an empty list instead of failing.
            if (cantonControl.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)cantonControl.ComboBox).Text) ||
                year.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)year.ComboBox).Text))
            {
                return new List<string>();
            }

            return BusinessLogic.MunicipalityList(((IMdcCombo)cantonControl.ComboBox).Text, ((IMdcCombo)year.ComboBox).Text);
        }

        /// <summary>
        /// Gibt den Value Persister für das Control an 
        /// </summary>
        protected override IValuePersister GetValuePersister()
        {
            return new ValuePersister();
        }

        /// <summary>
        /// Die Werte als möglichen Defaultwert
        /// </summary>
        protected override string DefaultValue()
        {
            // Same canton and year preconditions as the list; without both, the base default is
            // used instead of asking the business logic.
            var cantonControl = GetControl(ControlKind.Canton);
            var year = GetControl(ControlKind.Year);

            if (cantonControl.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)cantonControl.ComboBox).Text) ||
                year.ComboBox == null || string.IsNullOrEmpty(((IMdcCombo)year.ComboBox).Text))
            {
                return base.DefaultValue();
            }

            // With canton and year chosen, the default is whatever BusinessLogic.Principal returns
            // for that pair, so changing either selection can change the default municipality.
            return BusinessLogic.Principal(((IMdcCombo)cantonControl.ComboBox).Text, ((IMdcCombo)year.ComboBox).Text);
        }
    }
}
