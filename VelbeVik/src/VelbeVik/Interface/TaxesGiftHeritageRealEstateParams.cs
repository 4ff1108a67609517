namespace VelbeVik.Interface
{
    public class TaxesGiftHeritageRealEstateParams
    {
        /// <summary>
        /// Both parameter objects stay null until set, since there is no constructor.
        /// </summary>
        private TaxesGiftHeritageParams _taxesGiftHeritage;
        private TaxesRealEstateTransferParams _taxesRealEstateTransfer;
        /// <summary>
        /// Defaults to false.
        /// </summary>
        private bool _isInitialMunicipality;
        /// <summary>
        /// Информация о налоге на дарение и наследование
        /// </summary>
        public TaxesGiftHeritageParams TaxesGiftHeritage
        {
            get { return _taxesGiftHeritage; }
            set { _taxesGiftHeritage = value; }
        }

        /// <summary>
        /// Информация о налоге на трансфер недвижимости
        /// </summary>
        public TaxesRealEstateTransferParams TaxesRealEstateTransfer
        {
            get { return _taxesRealEstateTransfer; }
            set { _taxesRealEstateTransfer = value; }
        }

        /// <summary>
        /// Использовать последний год базу для расчета коэффициентов
        /// </summary>
        public bool IsInitialMunicipality
        {
            get { return _isInitialMunicipality; }
            set { _isInitialMunicipality = value; }
        }
    }
}
