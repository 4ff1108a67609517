/*
 * Gathers the inputs for a participation calculation: tax year, canton code, business and
 * Swiss-citizen flags, holding share, and income and asset amounts. All of them are mutable
 * properties over private fields. Setters store values unchanged and make no range or null check,
 * so the caller must supply a canton code and a share on the scale the consuming calculation
 * expects.
 */
namespace VelbeVik.Interface
{
    public class ParticipationParams
    {
        private int _taxYear;
        /// <summary>
        /// Null until set, because no constructor assigns it.
        /// </summary>
        private string _canton;

        private bool _isBusiness;

        /// <summary>
        /// Stored as given; this class fixes no scale such as a fraction or a percent.
        /// </summary>
        private decimal _participationPart;

        private decimal _assetIncome;

        private decimal _assetAmount;

        private bool _isCH;
        private bool _isAssetTypeParticipation;
        /// <summary>
        /// Defaults to 0 when not set.
        /// </summary>
        public int TaxYear
        {
            get { return _taxYear; }
            set { _taxYear = value; }
        }
        /// <summary>
        /// Кодовое обозначение кантона
        /// </summary>
        public string Canton
        {
            get { return _canton; }
            set { _canton = value; }
        }
        /// <summary>
        /// Является юр.лицом
        /// </summary>
        public bool IsBusiness
        {
            get { return _isBusiness; }
            set { _isBusiness = value; }
        }

        /// <summary>
        /// Доля
        /// </summary>
        public decimal ParticipationPart
        {
            get { return _participationPart; }
            set { _participationPart = value; }
        }

        public decimal AssetIncome
        {
            get { return _assetIncome; }
            set { _assetIncome = value; }
        }

        public decimal AssetAmount
        {
            get { return _assetAmount; }
            set { _assetAmount = value; }
        }

        /// <summary>
        /// Является гражданином Швейцарии
        /// </summary>
        public bool IsCh
        {
            get { return _isCH; }
            set { _isCH = value; }
        }

        /// <summary>
        /// Тип налога с цены имущества на участие
        /// </summary>
        public bool IsAssetTypeParticipation
        {
            get { return _isAssetTypeParticipation; }
            set { _isAssetTypeParticipation = value; }
        }
    }
}
