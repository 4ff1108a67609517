/*
 * Extends Employment with a list of income amounts, each paired with the age from which it
 * applies. The constructor starts the list empty, and both types are marked serializable.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DetailCalculation
{
    [Serializable]
    public class DummyEmployment : Employment
    {
        public DummyEmployment()
        {
            IncomeAges = new Collection<IncomeFromAge>();
        }

        public Collection<IncomeFromAge> IncomeAges { get; set; }

        [Serializable]
        public class IncomeFromAge
        {
            public int FromAge { get; set; }
            public decimal Income { get; set; }
        }
    }
}
