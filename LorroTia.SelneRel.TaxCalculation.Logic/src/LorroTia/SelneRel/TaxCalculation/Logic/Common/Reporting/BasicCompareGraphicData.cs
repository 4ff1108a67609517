namespace LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting
{
    using System.Collections.Generic;
    using System.Linq;
    using LorroTia.SelneRel.BusinessObjects.Export;

    /// <summary>
    /// Basic graphic data for charts
    /// </summary>
    /// <typeparam name="T">type of graphic block</typeparam>
    public class BasicCompareGraphicData<T> : GraphicData where T : BasicGraphicBlockData
    {
        /// <summary>
        /// Max value on the axis
        /// </summary>
        private decimal maxValue;

        /// <summary>
        /// Distance between two values on the axis
        /// </summary>
        private decimal step;

        /// <summary>
        /// Data block in the graph
        /// </summary>
        private List<T> blocks;

        /// <summary>
        /// top distance
        /// </summary>
        private decimal axisTop;

        /// <summary>
        /// Axis step
        /// </summary>
        private decimal axisStep;

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicCompareGraphicData{T}"/> class.
        /// </summary>
        /// <param name="blocks">graphic block</param>
        public BasicCompareGraphicData(IEnumerable<T> blocks)
        {
            // The blocks are copied into a new list, so later changes to the passed sequence do
            // not affect this instance.
            this.Blocks = new List<T>(blocks);

            // MaxValue starts as the largest block total, e.g. totals 1200, 3400 and 800 give
            // 3400. Max throws on an empty sequence, so at least one block is required. Step,
            // AxisTop and AxisStep stay zero until they are set.
            this.MaxValue = this.Blocks.Max(x => x.TotalTax);
        }

        /// <summary>
        /// Gets or sets max value on the axis
        /// </summary>
        [ExportableValue("maxValue")]
        public decimal MaxValue
        {
            get { return this.maxValue; }
            set { this.maxValue = value; }
        }

        /// <summary>
        /// Gets or sets distance between the two values on the axis.
        /// </summary>
        [ExportableValue("step")]
        public decimal Step
        {
            get { return this.step; }
            set { this.step = value; }
        }

        /// <summary>
        /// Gets data blocks in the graph
        /// </summary>
        [ExportableChildList("blocks", "block")]
        public List<T> Blocks
        {
            get { return this.blocks; }
            // The setter is private so the list reference is fixed after construction, though its
            // items can still be changed.
            private set { this.blocks = value; }
        }

        /// <summary>
        /// Gets or sets the top distance
        /// </summary>
        [ExportableValue("axisTop")]
        public decimal AxisTop
        {
            get { return this.axisTop; }
            set { this.axisTop = value; }
        }

        /// <summary>
        /// Gets or sets the axis step
        /// </summary>
        [ExportableValue("axisStep")]
        public decimal AxisStep
        {
            get { return this.axisStep; }
            set { this.axisStep = value; }
        }
    }
}
