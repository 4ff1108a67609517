namespace LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ContentStyles
{
    #region ResourceDictionary Class

    /// <summary>
    /// Interaction logic for the VariantContentStyle ResourceDictionary
    /// </summary>
    public partial class VariantContentStyle : System.Windows.ResourceDictionary
    {
        #region Public Constructors

        /// <summary>
        /// VariantContentStyle
        /// </summary>
        public VariantContentStyle()
        {
        }

        #endregion
    }

    #endregion
}
