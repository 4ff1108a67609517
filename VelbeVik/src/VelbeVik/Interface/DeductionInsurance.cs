namespace VelbeVik.Interface
{
    /// <summary>
    /// Класс с информацией о применяемых скидках на страховых премиях
    /// </summary>
    public class DeductionInsurance
    {
        /// <summary>
        /// Null means no value was given, which is not the same as a deduction of zero.
        /// </summary>
        private decimal? _primes3B;
        private decimal? _primesHealthInsurance;
        private decimal? _interestsOnSavings;
        /// <summary>
        /// Not nullable, so it stays zero until set, and it is never worked out from the three
        /// nullable parts here.
        /// </summary>
        private decimal _combinedDeduction;
        /// <summary>
        /// Скидка на 3б премиях
        /// </summary>
        public decimal? Primes3B
        {
            get { return _primes3B; }
            internal set { _primes3B = value; }
        }

        /// <summary>
        /// Сумма скидки за страховые 
        /// </summary>
        public decimal? PrimesHealthInsurance
        {
            get { return _primesHealthInsurance; }
            internal set { _primesHealthInsurance = value; }
        }

        /// <summary>
        /// Скидка на проценты по вкладам
        /// </summary>
        public decimal? InterestsOnSavings
        {
            get { return _interestsOnSavings; }
            internal set { _interestsOnSavings = value; }
        }

        /// <summary>
        /// Общая скидка
        /// </summary>
        public decimal CombinedDeduction
        {
            get
            {
                return _combinedDeduction;
            }
            internal set
            {
                _combinedDeduction = value;
            }
        }
    }
}
