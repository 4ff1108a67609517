using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance;
using System.Collections.Generic;
using System.Linq;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>Legal form of the company.</summary>
    internal class LegalForm : ControlBase
    {
        /// <summary>
        /// nameof ties the returned name to the class, so renaming it changes the control name.
        /// </summary>
        protected override string GetControlName()
        {
            return nameof(LegalForm);
        }

        protected override string GetCellName()
        {
            return Resources.LegalFormCellName;
        }

        protected override KeywordFieldType GetKeywordFieldType()
        {
            return KeywordFieldType.LegalForm;
        }

        protected override string GetLabelText()
        {
            return Resources.LegalFormLabelText;
        }

        protected override ControlKind GetControlKind()
        {
            return ControlKind.LegalForm;
        }

        /// <summary>
        /// The list is fetched from the business logic on every call; this class keeps no copy.
        /// </summary>
        protected override IList<string> GetDisplayStringList()
        {
            return BusinessLogic.GetLegalFormTypeList();
        }

        protected override IValuePersister GetValuePersister()
        {
            return new LegalFormTypePersister();
        }
    }
}
