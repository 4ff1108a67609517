using System.Collections.Generic;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;

namespace LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain.Reporting
{
   /// <summary>
   /// Typed compare graph data for real estate gain variant blocks; all behaviour comes from the
   /// base class.
   /// </summary>
   public class RGVariantCompareGraphData : BasicCompareGraphicData<RGGraphicBlockData>
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="BasicCompareGraphicData{TGraphicBlockData}" /> class.
      /// </summary>
      /// <param name="blocks">The graphic blocks.</param>
      /// <remarks>
      /// Description copied from class: <see cref="BasicCompareGraphicData{TGraphicBlockData}" />
      /// </remarks>
      public RGVariantCompareGraphData(IEnumerable<RGGraphicBlockData> blocks)
         : base(blocks)
      {
      }
   }
}
