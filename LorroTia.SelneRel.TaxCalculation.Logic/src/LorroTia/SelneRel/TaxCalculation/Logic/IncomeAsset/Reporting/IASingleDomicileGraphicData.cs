/*
 * Holds the values for one single-domicile graphic as plain properties with no logic of their own:
 * a maximum and step, three blocks (lower, current, upper), marginal tax rates and axis top and
 * step. Each property carries an export attribute with the key under which it is exported. Only
 * the marginal rates are filled in by the constructor; callers must set everything else.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
    /// <summary>
    /// Contains data for a single domicile graphic.
    /// </summary>
    [Serializable]
    public class IASingleDomicileGraphicData : GraphicData
    {
        private decimal maxValue;
        private decimal step;
        /// <summary>
        /// The three block fields start as null, and nothing in this class assigns them.
        /// </summary>
        private IASingleDomicileGraphicBlock lowerBlock;
        private IASingleDomicileGraphicBlock currentBlock;
        private IASingleDomicileGraphicBlock upperBlock;
        private MarginalRates marginalTaxRates;
        private decimal axisTop;
        private decimal axisStep;

        /// <summary>
        /// Initializes a new instance of the <see cref="IASingleDomicileGraphicData"/> class.
        /// </summary>
        public IASingleDomicileGraphicData()
        {
            // MarginalRates creates its own empty RateValues collection, so a new instance has an
            // empty rate list rather than a null one.
            this.MarginalTaxRates = new MarginalRates();    
        }
        /// <summary>
        /// Gets or sets the max value.
        /// </summary>
        /// <value>The max value.</value>
        [ExportableValue("maxValue")]
        public decimal MaxValue
        {
            get { return this.maxValue; }
            set { this.maxValue = value; }
        }
        /// <summary>
        /// Gets or sets the step.
        /// </summary>
        /// <value>The step.</value>
        [ExportableValue("step")]
        public decimal Step
        {
            get { return this.step; }
            set { this.step = value; }
        }

        /// <summary>
        /// Each block also exports its own title and percent values next to the values it inherits.
        /// </summary>
        [ExportableChildObject("lowerBlock")]
        public IASingleDomicileGraphicBlock LowerBlock
        {
            get { return lowerBlock; }
            set { lowerBlock = value; }
        }

        [ExportableChildObject("currentBlock")]
        public IASingleDomicileGraphicBlock CurrentBlock
        {
            get { return currentBlock; }
            set { currentBlock = value; }
        }

        [ExportableChildObject("upperBlock")]
        public IASingleDomicileGraphicBlock UpperBlock
        {
            get { return upperBlock; }
            set { upperBlock = value; }
        }

        [ExportableChildObject("marginalTaxRates")]
        public MarginalRates MarginalTaxRates
        {
            get { return this.marginalTaxRates; }
            // The setter accepts null, which replaces the instance the constructor created.
            set { this.marginalTaxRates = value; }
        }

        [ExportableValue("axisTop")]
        public decimal AxisTop
        {
            get { return axisTop; }
            set { axisTop = value; }
        }


        [ExportableValue("axisStep")]
        public decimal AxisStep
        {
            get { return axisStep; }
            set { axisStep = value; }
        }
    }
}
