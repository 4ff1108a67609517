using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    /// <summary>
    /// Kind of occupational pension plan: the regular (mandatory) plan, a supplementary plan or an
    /// enclosing plan.
    /// </summary>
    [Serializable]
    public enum PensionFundPolicyType
    {
        Regular,
        Supplementary,
        Enclosing
    }
}
