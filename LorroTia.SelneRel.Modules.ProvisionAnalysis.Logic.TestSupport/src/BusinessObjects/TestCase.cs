using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.TestSupport.BusinessObjects
{
    /// <summary>
    /// One test case: its name, the base values its formulas refer to and the benefits it expects.
    /// </summary>
    [Serializable]
    public class TestCase
    {
        public string Name { get; set; }

        public Collection<BaseValue> BaseValues { get; set; } = new Collection<BaseValue>();

        public Collection<BenefitResultTest> BenefitResultTests { get; set; } = new Collection<BenefitResultTest>();
    }
}
