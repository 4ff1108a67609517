using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance;
using System.Collections.Generic;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für Partnership
    /// </summary>
    internal class Partnership : ControlBase
    {   
        /// <summary>
        /// Gibt den Namen des Controls als String zurück
        /// </summary>
        protected override string GetControlName()
        {
            // The control name is a fixed string, not nameof(Partnership), so renaming the class
            // does not change it.
            return "PartnershipType";
        }

        /// <summary>
        /// Gibt die Exceldatei-Zell-Variable für den Wert als String zurück
        /// </summary>
        protected override string GetCellName()
        {
            return Resources.PartnershipTypeCellName;
        }

        /// <summary>
        /// Gibt an, wie mit dem Feldtypen umzugehen ist
        /// </summary>
        protected override KeywordFieldType GetKeywordFieldType()
        {
            // Plain List field type: the chosen text goes to the cell as it is.
            return KeywordFieldType.List;
        }

        /// <summary>
        /// Gibt den Benutzerschnittstellentext an, welcher durch das Label angezeigt wird.
        /// </summary>
        protected override string GetLabelText()
        {
            return Resources.PartnershipTypeLabelText;
        }
        
        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            return ControlKind.PartnershipType;
        }

        /// <summary>
        /// Liefert die entsprechenden angezeigten Texte, wenn der Anwender in der Combobox auf dem GUI die vefügbaren Werte sieht. 
        /// Hier enspricht der angezeigte Text dem Wert der in Excel übertragen wird, daher wird der angezeigte und der persistierende Text gleich gewählt. 
        /// </summary>
        protected override IList<string> GetDisplayStringList()
        {
            // The list does not depend on any other control, so it is the same for every canton
            // and year.
            return BusinessLogic.GetPartnershipTypeList();
        }

        /// <summary>
        /// Gibt den Value Persister für das Control an 
        /// </summary>
        protected override IValuePersister GetValuePersister()
        {
            // PartnershipTypePersister handles writing and reading this value, unlike the plain
            // ValuePersister of the location fields.
            return new PartnershipTypePersister();
        }
    }
}
