namespace LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting
{
    using LorroTia.SelneRel.BusinessObjects.Export;

    /// <summary>
    /// Contains graphic data for charts
    /// </summary>
    public class BasicGraphicBlockData
    {
        /// <summary>
        /// Description of a date block
        /// </summary>
        private string description;

        /// <summary>
        /// Local amount of income tax on capital
        /// </summary>
        private decimal cantonTax;

        /// <summary>
        /// Thrifty amount of income tax on capital
        /// </summary>
        private decimal municipalityTax;

        /// <summary>
        /// Church amount of income tax on capital
        /// </summary>
        private decimal parishTax;

        /// <summary>
        /// Federal amount of income tax on capital
        /// </summary>
        private decimal federalTax;

        /// <summary>
        /// Transfer seller amount of income tax on capital
        /// </summary>
        private decimal transferSellerTax;

        /// <summary>
        /// Total amount of income tax on capital
        /// </summary>
        private decimal totalTax;

        /// <summary>
        /// Gets or sets the description text
        /// </summary>
        [ExportableValue("description")]
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Gets or sets local amount of income tax on capital
        /// </summary>
        [ExportableValue("cantonTax")]
        public decimal CantonTax
        {
            get { return this.cantonTax; }
            set { this.cantonTax = value; }
        }

        /// <summary>
        /// Gets or sets thrifty amount of income tax on capital
        /// </summary>
        [ExportableValue("municipalityTax")]
        public decimal MunicipalityTax
        {
            get { return this.municipalityTax; }
            set { this.municipalityTax = value; }
        }

        /// <summary>
        /// Gets or sets church amount of income tax on capital
        /// </summary>
        [ExportableValue("parishTax")]
        public decimal ParishTaxTotal
        {
            // The property is named ParishTaxTotal but is exported under the key "parishTax"; the
            // export key, not the property name, is what the report reads.
            get { return this.parishTax; }
            set { this.parishTax = value; }
        }

        /// <summary>
        /// Gets or sets federal amount of income tax on capital
        /// </summary>
        [ExportableValue("federalTax")]
        public decimal FederalTax
        {
            get { return this.federalTax; }
            set { this.federalTax = value; }
        }

        /// <summary>
        /// Gets or sets transfer seller amount of income tax on capital
        /// </summary>
        [ExportableValue("transferSellerTax")]
        public decimal TransferSellerTax
        {
            get { return this.transferSellerTax; }
            set { this.transferSellerTax = value; }
        }

        /// <summary>
        /// Gets or sets total amount of income tax on capital
        /// </summary>
        [ExportableValue("totalTax")]
        public decimal TotalTax
        {
            // TotalTax is stored independently and is not computed from the other amounts; callers
            // must keep it consistent, and it drives MaxValue in the compare data.
            get { return this.totalTax; }
            set { this.totalTax = value; }
        }
    }
}
