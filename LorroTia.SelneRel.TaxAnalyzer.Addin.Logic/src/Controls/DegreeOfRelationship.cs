using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance;
using System.Collections.Generic;
using System.Linq;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>Degree of relationship of the heir or recipient.</summary>
    internal class DegreeOfRelationship : ControlBase
    {
        /// <summary>
        /// nameof ties the returned name to the class, so renaming the class changes this control
        /// name too.
        /// </summary>
        protected override string GetControlName()
        {
            return nameof(DegreeOfRelationship);
        }

        protected override string GetCellName()
        {
            return Resources.DegreeOfRelationshipCellName;
        }

        protected override KeywordFieldType GetKeywordFieldType()
        {
            return KeywordFieldType.DegreeOfRelationship;
        }

        protected override string GetLabelText()
        {
            return Resources.DegreeOfRelationshipLabelText;
        }

        protected override ControlKind GetControlKind()
        {
            return ControlKind.DegreeOfRelationship;
        }

        /// <summary>
        /// Each call asks the business logic for the list again; this class keeps no copy of it.
        /// </summary>
        protected override IList<string> GetDisplayStringList()
        {
            return BusinessLogic.GetDegreeOfRelationshipList();
        }

        protected override IValuePersister GetValuePersister()
        {
            return new DegreeOfRelationshipTypePersister();
        }
    }
}
