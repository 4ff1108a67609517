using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance;
using System.Collections.Generic;
using System.Linq;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>Number of children (0 to 10).</summary>
    internal class ChildrenCount : ControlBase
    {
        /// <summary>
        /// nameof ties the ActiveX name to the class name, so renaming the class changes
        /// ControlName.
        /// </summary>
        protected override string GetControlName()
        {
            return nameof(ChildrenCount);
        }

        protected override string GetCellName()
        {
            return Resources.ChildrenCountCellName;
        }

        protected override KeywordFieldType GetKeywordFieldType()
        {
            return KeywordFieldType.ChildrenCount;
        }

        protected override string GetLabelText()
        {
            return Resources.ChildrenCountLabelText;
        }

        protected override ControlKind GetControlKind()
        {
            return ControlKind.ChildrenCount;
        }

        protected override IList<string> GetDisplayStringList()
        {
            // Range(0, 11) gives the 11 entries "0" to "10". InvariantCulture keeps the digits the
            // same in every language, so a kept value still matches the list after a reload.
            return Enumerable.Range(0, 11).Select(i => i.ToString(System.Globalization.CultureInfo.InvariantCulture)).ToList();
        }

        protected override IValuePersister GetValuePersister()
        {
            return new ValuePersister();
        }
    }
}
