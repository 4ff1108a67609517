using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance;
using System.Collections.Generic;
using System.Linq;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>Denomination of the second person.</summary>
    internal class DenominationSecond : ControlBase
    {
        /// <summary>
        /// nameof ties the returned name to this class; renaming the class changes the control
        /// name.
        /// </summary>
        protected override string GetControlName()
        {
            return nameof(DenominationSecond);
        }

        protected override string GetCellName()
        {
            return Resources.DenominationSecondCellName;
        }

        protected override KeywordFieldType GetKeywordFieldType()
        {
            return KeywordFieldType.DenominationSecond;
        }

        protected override string GetLabelText()
        {
            return Resources.DenominationSecondLabelText;
        }

        protected override ControlKind GetControlKind()
        {
            return ControlKind.DenominationTypeSecond;
        }

        /// <summary>
        /// Same list and persister as the leading denomination, so both offer identical entries.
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
