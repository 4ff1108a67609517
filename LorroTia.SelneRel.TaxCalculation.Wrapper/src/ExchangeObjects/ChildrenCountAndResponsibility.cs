using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects
{
    /// <summary>
    /// Number of children counted for the tax (fully and half) and who is responsible for them.
    /// </summary>
    public class ChildrenCountAndResponsibility
    {
        public int ChildrenCount { get; set; }

        public int ChildrenHalfCount { get; set; }

        public ChildrenResponsibilityType ChildrenResponsibility { get; set; }
    }
}
