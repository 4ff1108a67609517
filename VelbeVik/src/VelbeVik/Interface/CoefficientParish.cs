using VelbeVik.Models;

namespace VelbeVik.Interface
{
    /// <summary>
    /// Класс с информацией по коэффициентам прихода
    /// </summary>
    public class CoefficientParish
    {
        private string _parishName;

        /// <summary>
        /// Defaults to the first member of EnmDenomination until it is set.
        /// </summary>
        private EnmDenomination _denomination;

        /// <summary>
        /// Kept as a string like the other coefficients, so parsing happens where it is read.
        /// </summary>
        private string _coefficient;

        /// <summary>
        /// Наименование прихода
        /// </summary>
        public string ParishName
        {
            get { return _parishName; }
            set { _parishName = value; }
        }

        /// <summary>
        /// Кодовое обозначения конфессии
        /// </summary>
        public EnmDenomination Denomination
        {
            get { return _denomination; }
            set { _denomination = value; }
        }

        /// <summary>
        /// Значения коэффициента прихода
        /// </summary>
        public string Coefficient
        {
            get { return _coefficient; }
            set { _coefficient = value; }
        }

    }
}
