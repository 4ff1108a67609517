namespace VelbeVik.Interface
{
    /// <summary>
    /// Коэффициент расчетной формулы налога
    /// </summary>
    public class TaxCoefficient
    {
        /// <summary>
        /// A new coefficient starts as a plain factor with Actual status and a null Factor.
        /// </summary>
        public TaxCoefficient()
        {
            IsPercent = false;
            Status = EnmCoefficientStatus.Actual;
        }

        /// <summary>
        /// Значение коэффициента исчисляется в процентах
        /// </summary>
        public bool IsPercent { get; set; }

        /// <summary>
        /// Статус значения коэффициента 
        /// </summary>
        public EnmCoefficientStatus Status { get; set; }

        /// <summary>
        /// Значение коэффициента
        /// </summary>
        public decimal? Factor { get; set; }
    }
}
