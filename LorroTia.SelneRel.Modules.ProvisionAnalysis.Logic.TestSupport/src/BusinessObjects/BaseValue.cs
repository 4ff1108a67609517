/*
 * A named amount of a test case; TestLogic puts Amount into benefit formulas wherever its
 * non-blank Placeholder text occurs.
 */
using System;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.TestSupport.BusinessObjects
{
    [Serializable]
    public class BaseValue
    {
        public string Placeholder { get; set; }

        public string Name { get; set; }

        public decimal Amount { get; set; }
    }
}
