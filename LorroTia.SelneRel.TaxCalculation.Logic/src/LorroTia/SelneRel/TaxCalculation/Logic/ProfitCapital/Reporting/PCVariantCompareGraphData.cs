using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;
using System;
using System.Collections.Generic;

namespace LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital.Reporting
{
    /// <summary>
    /// Object containing the data of the graphs.
    /// </summary>
    public class PCVariantCompareGraphData : BasicCompareGraphicData<PCGraphicBlockData>
    {
        #region ctors

        /// <summary>
        /// initializes a new instance of PCVariantCompareGraphData 
        /// </summary>
        /// <param name="blocks">results for the block on the report</param>
        public PCVariantCompareGraphData(IEnumerable<PCGraphicBlockData> blocks) : 
            base(blocks)
        {
        }
        #endregion    
    }
}
