using System;

namespace VelbeVik.Interface
{
    /// <summary>
    /// Класс, содержащий информацию о налоговой скидке для детей
    /// </summary>
    [Serializable]
    public class DeductionChild
    {
        /// <summary>
        /// Идентификатор (кол.во скинок)
        /// </summary>
        public int Id { get; internal set; }


        /// <summary>
        /// Социальный вычит
        /// </summary>
        public decimal SocialDeduction { get; internal set; }

        /// <summary>
        /// Воспитательный вычет
        /// </summary>
        public decimal CareDeduction { get; internal set; }

        /// <summary>
        /// Доля налогоплательщика при разводе (по умолчанию 100%), между 0.01 и 1
        /// </summary>
        public decimal DeductionPart { get; internal set; }
    }
}
