using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance;
using System.Collections.Generic;
using System.Linq;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>Gender of the second person.</summary>
    internal class GenderSecond : ControlBase
    {
        /// <summary>
        /// nameof ties the returned name to the class, so renaming it changes the control name.
        /// </summary>
        protected override string GetControlName()
        {
            return nameof(GenderSecond);
        }

        protected override string GetCellName()
        {
            return Resources.GenderSecondCellName;
        }

        protected override KeywordFieldType GetKeywordFieldType()
        {
            return KeywordFieldType.GenderSecond;
        }

        protected override string GetLabelText()
        {
            return Resources.GenderSecondLabelText;
        }

        protected override ControlKind GetControlKind()
        {
            return ControlKind.GenderSecond;
        }

        /// <summary>
        /// Same list and persister as GenderLeading, so both persons choose from identical entries.
        /// </summary>
        protected override IList<string> GetDisplayStringList()
        {
            return BusinessLogic.GetGenderTypeList();
        }

        protected override IValuePersister GetValuePersister()
        {
            return new GenderTypePersister();
        }
    }
}
