using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance;
using System.Collections.Generic;
using System.Linq;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>Gender of the leading person.</summary>
    internal class GenderLeading : ControlBase
    {
        /// <summary>
        /// nameof ties the returned name to the class, so renaming it changes the control name.
        /// </summary>
        protected override string GetControlName()
        {
            return nameof(GenderLeading);
        }

        protected override string GetCellName()
        {
            return Resources.GenderLeadingCellName;
        }

        protected override KeywordFieldType GetKeywordFieldType()
        {
            return KeywordFieldType.GenderLeading;
        }

        protected override string GetLabelText()
        {
            return Resources.GenderLeadingLabelText;
        }

        protected override ControlKind GetControlKind()
        {
            return ControlKind.GenderLeading;
        }

        /// <summary>
        /// The gender list and persister are shared with the second person's control; only cell,
        /// keyword field, label and kind differ.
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
