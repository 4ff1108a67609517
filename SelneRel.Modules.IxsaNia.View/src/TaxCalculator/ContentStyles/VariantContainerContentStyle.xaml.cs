using DevExpress.Xpf.Bars;



namespace LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ContentStyles
{
    #region ResourceDictionary Class

    /// <summary>
    /// Interaction logic for the VariantContainerContentStyle ResourceDictionary
    /// </summary>
    public partial class VariantContainerContentStyle : System.Windows.ResourceDictionary
    {
        #region Public Constructors

        /// <summary>
        /// VariantContainerContentStyle
        /// </summary>
        public VariantContainerContentStyle()
        {
        }

        #endregion
    }

    #endregion
}
