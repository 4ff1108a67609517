using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ValuePersistance;
using System.Collections.Generic;
using System.Linq;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>Canton of the variant (two-letter code).</summary>
    internal class Canton : ControlBase
    {
        protected override string GetControlName()
        {
            return nameof(Canton);
        }

        protected override string GetCellName()
        {
            return Resources.CantonCellName;
        }

        protected override KeywordFieldType GetKeywordFieldType()
        {
            return KeywordFieldType.Canton;
        }

        protected override string GetLabelText()
        {
            return Resources.CantonLabelText;
        }

        protected override ControlKind GetControlKind()
        {
            return ControlKind.Canton;
        }

        protected override IList<string> GetDisplayStringList()
        {
            return BusinessLogic.GetKantone().ToList();
        }

        protected override IValuePersister GetValuePersister()
        {
            return new ValuePersister();
        }
    }
}
