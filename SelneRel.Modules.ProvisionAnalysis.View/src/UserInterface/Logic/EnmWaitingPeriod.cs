namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Logic
{
    /// <summary>
    /// The choices of a daily allowance's payment period; the code offers none yet, so it has no members.
    /// </summary>
    public enum EnmWaitingPeriod
    {
    }
}
