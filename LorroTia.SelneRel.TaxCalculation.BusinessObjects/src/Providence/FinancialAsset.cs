/*
 * Represents an asset of a person as a type, a description and the list of benefits expected from
 * it.
 */
#region Using Directives

using LorroTia.SelneRel.BusinessObjects;

using System;
using System.Collections.ObjectModel;

using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class FinancialAsset
    {
        #region constructor

        public FinancialAsset()
        {
            // Benefits is created once here and has a private setter, so callers add to this list
            // rather than replace it.
            Benefits = new Collection<FinancialAssetBenefit>();
        }
        #endregion

        #region public properties
        public FinancialAssetType FinancialAssetType { get; set; }

        public Collection<FinancialAssetBenefit> Benefits { get; private set; }

        public string Description { get; set; }

        #endregion
    }
}
