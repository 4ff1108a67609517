/*
 * Extends the basic graphic block data with a net gain amount, which the ExportableValue attribute
 * publishes for export under the keyword netGain.
 */
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;

namespace LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain.Reporting
{
    public class RGGraphicBlockData : BasicGraphicBlockData
    {
        private decimal _netGain;


        [ExportableValue("netGain")]
        public decimal NetGain
        {
            get { return _netGain; }
            set { _netGain = value; }
        }
    }
}
