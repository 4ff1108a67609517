using System.Collections.Generic;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
	/// <summary>
	/// Contains the compare values of the graphic.
	/// </summary>
	public class IAVariantCompareGraphData : BasicCompareGraphicData<IAGraphicBlockData>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="IAVariantCompareGraphData" /> class.
		/// </summary>
		public IAVariantCompareGraphData(IEnumerable<IAGraphicBlockData> blocks)
			: base(blocks)
		{
		}
	} 
}
