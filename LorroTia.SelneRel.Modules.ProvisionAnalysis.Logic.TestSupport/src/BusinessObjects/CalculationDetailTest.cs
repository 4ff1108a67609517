/*
 * Groups the expected detail figures of a test case by area, from earned income and first pillar
 * to assets; each part is a nullable reference, so any of them may be left unset.
 */
using System;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.TestSupport.BusinessObjects
{
    [Serializable]
    public class CalculationDetailTest
    {
        public EarnedIncomeDetailTest EarnedIncomeDetailTest { get; set; }

        public FirstPillarDetailTest FirstPillarDetailTest { get; set; }

        public AccidentInsuranceDetailTest AccidentInsuranceDetailTest { get; set; }

        public LobDetailTest LobDetailTest { get; set; }

        public ThirdPillarDetailTest ThirdPillarDetailTest { get; set; }

        public AssetDetailTest AssetDetailTest { get; set; }
    }
}
