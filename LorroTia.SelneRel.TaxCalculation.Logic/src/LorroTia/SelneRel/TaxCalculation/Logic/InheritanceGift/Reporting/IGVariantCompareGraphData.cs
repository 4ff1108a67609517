using System.Collections.Generic;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;

namespace LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift.Reporting
{
    /// <summary>
    /// Graph data for multiple variants compare for inheritance/gift types.
    /// </summary>
    public class IGVariantCompareGraphData : BasicCompareGraphicData<IGGraphicBlockData>
    {
        #region __ Constructors __

        /// <summary>
        /// Initializes a new instance of the <see cref="IGVariantCompareGraphData"/> class.
        /// </summary>
        /// <param name="blocks">The blocks.</param>
        public IGVariantCompareGraphData(IEnumerable<IGGraphicBlockData> blocks) : base(blocks)
        {
        }

        #endregion
    }
}
