namespace LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ContentStyles.Edit
{
    #region ResourceDictionary Class

    /// <summary>
    /// Interaction logic for the EditCapitalPaymentContentStyle ResourceDictionary
    /// </summary>
    public partial class EditCapitalPaymentContentStyle : System.Windows.ResourceDictionary
    {
        #region Public Constructors

        /// <summary>
        /// EditCapitalPaymentContentStyle
        /// </summary>
        public EditCapitalPaymentContentStyle()
        {
        }

        #endregion
    }

    #endregion
}
