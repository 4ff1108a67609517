using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance;
using System.Collections.Generic;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für Zweite Säule
    /// </summary>
    internal class WithSecondPillar : ControlBase
    {   
        /// <summary>
        /// Gibt den Namen des Controls als String zurück
        /// </summary>
        protected override string GetControlName()
        {
            return nameof(WithSecondPillar);
        }

        /// <summary>
        /// Gibt die Exceldatei-Zell-Variable für den Wert als String zurück
        /// </summary>
        protected override string GetCellName()
        {
            return Resources.WithSecondPillarCellName;
        }

        /// <summary>
        /// Gibt an, wie mit dem Feldtypen umzugehen ist
        /// </summary>
        protected override KeywordFieldType GetKeywordFieldType()
        {
            // YesNoList sets how the chosen yes/no value is treated when written to the sheet.
            return KeywordFieldType.YesNoList;
        }

        /// <summary>
        /// Gibt den Benutzerschnittstellentext an, welcher durch das Label angezeigt wird.
        /// </summary>
        protected override string GetLabelText()
        {
            return Resources.WithSecondPillarLabelText;
        }
        
        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            return ControlKind.WithSecondPillar;
        }

        /// <summary>
        /// Liefert die entsprechenden angezeigten Texte, wenn der Anwender in der Combobox auf dem GUI die vefügbaren Werte sieht. 
        /// Hier enspricht der angezeigte Text dem Wert der in Excel übertragen wird, daher wird der angezeigte und der persistierende Text gleich gewählt. 
        /// </summary>
        protected override IList<string> GetDisplayStringList()
        {
            // Fixed list with no dependency on other selections.
            return BusinessLogic.GetWithSecondPillarTypeList();
        }

        /// <summary>
        /// Gibt den Value Persister für das Control an 
        /// </summary>
        protected override IValuePersister GetValuePersister()
        {
            // A dedicated persister for this yes/no field; the generic ValuePersister is not used
            // here.
            return new WithSecondPillarTypePersister();
        }
    }
}
