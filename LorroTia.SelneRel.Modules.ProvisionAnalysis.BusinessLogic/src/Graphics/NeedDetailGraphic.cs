/*
 * One point of a need line: exact age and amount.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics
{
    public class NeedDetailGraphic
    {
        public double AgeExact { get; set; }

        public decimal Amount { get; set; }
    }
}
