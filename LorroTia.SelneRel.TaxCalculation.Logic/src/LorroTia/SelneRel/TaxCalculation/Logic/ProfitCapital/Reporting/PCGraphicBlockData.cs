using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;

namespace LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital.Reporting
{
    /// <summary>
    /// Graphic block data for Profit Capital.
    /// </summary>
    [Serializable]
    public class PCGraphicBlockData : BasicGraphicBlockData
    {
        /// <summary>
        /// Block data is marked Serializable, so this field is part of the serialized form and
        /// renaming it can break stored or transferred data.
        /// </summary>
        private decimal _gainAfterTaxes;

        /// <summary>
        /// Gets or sets the gain after taxes.
        /// </summary>
        /// <value>
        /// The gain after taxes.
        /// </value>
        [ExportableValue("gainAfterTaxes")]
        public decimal GainAfterTaxes
        {
            get
            {
                return _gainAfterTaxes;
            }

            set
            {
                _gainAfterTaxes = value;
            }
        }
    }
}
