using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance;
using System.Collections.Generic;
using System.Linq;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für Year
    /// </summary>
    internal class Year : ControlBase
    {   
        /// <summary>
        /// Gibt den Namen des Controls als String zurück
        /// </summary>
        protected override string GetControlName()
        {
            // Name from nameof, so a class rename also renames the control; YearLegalBody inherits
            // this name.
            return nameof(Year);
        }

        /// <summary>
        /// Gibt die Exceldatei-Zell-Variable für den Wert als String zurück
        /// </summary>
        protected override string GetCellName()
        {
            return Resources.YearCellName;
        }

        /// <summary>
        /// Gibt an, wie mit dem Feldtypen umzugehen ist
        /// </summary>
        protected override KeywordFieldType GetKeywordFieldType()
        {
            // AllReplacement is the field type inherited by YearLegalBody as well.
            return KeywordFieldType.AllReplacement;
        }

        /// <summary>
        /// Gibt den Benutzerschnittstellentext an, welcher durch das Label angezeigt wird.
        /// </summary>
        protected override string GetLabelText()
        {
            return Resources.YearLabelText;
        }
        
        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            return ControlKind.Year;
        }

        /// <summary>
        /// Liefert die entsprechenden angezeigten Jahre, wenn der Anwender in der Combobox auf dem GUI die vefügbaren Werte sieht. 
        /// Hier enspricht der angezeigte Text dem Wert der in Excel übertragen wird, daher wird der angezeigte und der persistierende Text gleich gewählt. 
        /// </summary>
        protected override IList<string> GetDisplayStringList()
        {
            // Years for individuals; ToList copies the sequence so the combo box gets a fixed
            // list.
            return BusinessLogic.GetFiscalYearsIndividuals().ToList();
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
