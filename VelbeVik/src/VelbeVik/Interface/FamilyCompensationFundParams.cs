using VelbeVik.TextLookup;

namespace VelbeVik.Interface
{
    /// <summary>
    /// Input and output for the family compensation fund contribution.
    /// </summary>
    public class FamilyCompensationFundParams
    {
        private EnmLanguage _language;

        private int _taxYear;

        private string _shortNameCanton;

        private decimal? _contributionNonGainfulRate;

        /// <summary>
        /// Nullable amounts mean no value was given, which is not the same as zero.
        /// </summary>
        private decimal? _contributionNonGainfulAmount;

        private decimal? _realOasiContributionAmount;

        private decimal? _minimumContribution;

        /// <summary>
        /// Not nullable, so it reads zero until the calculation sets it.
        /// </summary>
        private decimal _netContribution;

        /// <summary>
        /// Язык расчета
        /// </summary>
        public EnmLanguage Language
        {
            get { return _language; }
            set { _language = value; }
        }

        /// <summary>
        /// Налоговый период
        /// </summary>
        public int TaxYear
        {
            get { return _taxYear; }
            set { _taxYear = value; }
        }

        /// <summary>
        /// Кодовое обозначение кантона
        /// </summary>
        public string ShortNameCanton
        {
            get { return _shortNameCanton; }
            set { _shortNameCanton = value; }
        }

        /// <summary>
        /// Ставка процента взноса в фонд для неработающих трудоспособных лиц(не платящих судебные сборы)
        /// </summary>
        public decimal? ContributionNonGainfulRate
        {
            get { return _contributionNonGainfulRate; }
            set { _contributionNonGainfulRate = value; }
        }

        /// <summary>
        /// Сумма взноса в фонд для неработающих трудоспособных лиц
        /// </summary>
        public decimal? ContributionNonGainfulAmount
        {
            get { return _contributionNonGainfulAmount; }
            set { _contributionNonGainfulAmount = value; }
        }

        /// <summary>
        /// Невыплаченная сумма взноса в фонд для неработающих трудоспособных лиц
        /// </summary>
        public decimal? RealOasiContributionAmount
        {
            get { return _realOasiContributionAmount; }
            set { _realOasiContributionAmount = value; }
        }

        /// <summary>
        /// Минимальная сумма взносов в фонд для неработающих трудоспособных лиц (без учета RealOasiContributionAmount)
        /// </summary>
        public decimal? MinimumContribution
        {
            get { return _minimumContribution; }
            set { _minimumContribution = value; }
        }

        /// <summary>
        /// Сумма взноса в Fond без RealOasiContributionAmount
        /// </summary>
        public decimal NetContribution
        {
            get { return _netContribution; }
            set { _netContribution = value; }
        }
    }
}
