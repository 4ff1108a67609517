using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.TestSupport.BusinessObjects
{
    /// <summary>
    /// The test cases of one test file, as <see cref="TestCaseHelper"/> loads and saves them (JSON).
    /// </summary>
    [Serializable]
    public class TestCaseContainer
    {
        public Collection<TestCase> TestCases { get; set; } = new Collection<TestCase>();
    }
}
