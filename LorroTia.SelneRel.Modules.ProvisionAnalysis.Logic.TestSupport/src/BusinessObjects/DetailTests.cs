using System;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.TestSupport.BusinessObjects
{
    /// <summary>
    /// Expected earned-income details of a case; the verification does not check them yet.
    /// </summary>
    [Serializable]
    public class EarnedIncomeDetailTest
    {
    }

    /// <summary>
    /// Expected first-pillar details of a case; the verification does not check them yet.
    /// </summary>
    [Serializable]
    public class FirstPillarDetailTest
    {
    }

    /// <summary>
    /// Expected pension fund details of a case; the verification does not check them yet.
    /// </summary>
    [Serializable]
    public class LobDetailTest
    {
    }

    /// <summary>
    /// Expected third-pillar details of a case; the verification does not check them yet.
    /// </summary>
    [Serializable]
    public class ThirdPillarDetailTest
    {
    }
}
