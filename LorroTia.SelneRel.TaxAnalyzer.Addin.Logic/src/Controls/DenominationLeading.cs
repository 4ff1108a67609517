using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance;
using System.Collections.Generic;
using System.Linq;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>Denomination of the leading person.</summary>
    internal class DenominationLeading : ControlBase
    {
        /// <summary>
        /// nameof gives the literal "DenominationLeading", so the Denomination subclass reports
        /// this same name.
        /// </summary>
        protected override string GetControlName()
        {
            return nameof(DenominationLeading);
        }

        protected override string GetCellName()
        {
            return Resources.DenominationLeadingCellName;
        }

        protected override KeywordFieldType GetKeywordFieldType()
        {
            return KeywordFieldType.DenominationLeading;
        }

        protected override string GetLabelText()
        {
            return Resources.DenominationLeadingLabelText;
        }

        protected override ControlKind GetControlKind()
        {
            return ControlKind.DenominationTypeLeading;
        }

        /// <summary>
        /// Leading and second denominations share this list and persister; they differ only in
        /// cell, keyword field, label and kind.
        /// </summary>
        protected override IList<string> GetDisplayStringList()
        {
            return BusinessLogic.GetDenominationList();
        }

        protected override IValuePersister GetValuePersister()
        {
            return new DenominationTypePersister();
        }
    }
}
