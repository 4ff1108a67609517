/*
 * A serializable description with a list of bridging pension benefits. The constructor creates an
 * empty collection and the private setter keeps callers from replacing it, so Benefits is never
 * null.
 */
using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class BridgingPension
    {
        public BridgingPension()
        {
            Benefits = new Collection<BridgingPensionBenefit>();
        }

        public string Description { get; set; }
        public Collection<BridgingPensionBenefit> Benefits { get; private set; }
    }
}
