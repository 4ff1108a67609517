/*
 * Bar item for a benefit chart that adds, to the OxyPlot bar data, the benefit's period, pillar,
 * age, amounts and the other benefits at the same point in time, with exact age and amount shown
 * in the debugger.
 */
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics
{
    [System.Diagnostics.DebuggerDisplay("{AgeExact}: {Amount}")]
    public class BenefitDetailGraphic : OxyPlot.Series.BarItem
    {
        public int Year { get; set; }

        public int? Month { get; set; } // null if year is selected

        public string MonthDescription
        {
            get
            {
                if (Month is null)
                {
                    return null;
                }
                // The month name comes from the current culture; GetMonthName accepts only 1 to
                // 13, so Month must stay in that range.
                var dateFormat = DateTimeFormatInfo.GetInstance(CultureInfo.CurrentCulture);
                return dateFormat?.GetMonthName(Month.Value);
            }
        }
        public bool IsCapital { get; set; }
        public PillarType PillarType { get; set; }
        public bool IsSelected { get; set; }

        public int Age { get; set; }
        public double AgeExact { get; set; }

        public decimal Amount { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal AmountAbsolut { get; set; }

        public string Title { get; set; }

        public List<BenefitDetailGraphic> AllBenefitsAtPointOfTime { get; set; }

        public decimal Need { get; internal set; }
        public decimal GapOverage { get; internal set; }
    }
}
