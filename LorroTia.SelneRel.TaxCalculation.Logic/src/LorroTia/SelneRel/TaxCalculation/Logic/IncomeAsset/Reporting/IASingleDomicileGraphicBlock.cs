using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
    /// <summary>
    /// Block for a single domicile graphic; it adds a title and a percent to the tax sums of the
    /// base block, and both are exported under the names given in their attributes.
    /// </summary>
    [Serializable]
    public class IASingleDomicileGraphicBlock : IAGraphicBlockData
    {
        private decimal title;
        /// <summary>
        /// Held as text, so any formatting of the percent is done before it is set here.
        /// </summary>
        private string percent;

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        [ExportableValue("title")]
        public decimal Title
        {
            get { return title; }
            set { title = value; }
        }
        /// <summary>
        /// Gets or sets the percent.
        /// </summary>
        /// <value>The percent.</value>
        [ExportableValue("percent")]
        public string Percent
        {
            get { return percent; }
            set { percent = value; }
        }
    } 
}
