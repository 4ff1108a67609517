using System.Collections.Generic;
namespace VelbeVik.Interface
{
    /// <summary>
    /// Класс с информацией по коэффициентам кантонов
    /// </summary>
    public class CoefficientCanton
    {
        /// <summary>
        /// Every coefficient is kept as a string, so any parsing into a number and its culture
        /// rules happen in the code that reads these values.
        /// </summary>
        private string _cantonName;

        private string _coefficient;

        private string _coefficientLegalBody;

        private List<CoefficientsMunicipality> _coefficientsMunicipalities;

        public CoefficientCanton()
        {
            // Starts with an empty list so callers can add municipalities at once; the public
            // setter can still replace it with null.
            CoefficientsMunicipalities = new List<CoefficientsMunicipality>();
        }

        /// <summary>
        /// Наименование кантона
        /// </summary>
        public string CantonName
        {
            get { return _cantonName; }
            set { _cantonName = value; }
        }

        /// <summary>
        /// Значение коэффициента кантона
        /// </summary>
        public string Coefficient
        {
            get { return _coefficient; }
            set { _coefficient = value; }
        }

        /// <summary>
        /// Значение коэффициента юр. лица
        /// </summary>
        public string CoefficientLegalBody
        {
            get { return _coefficientLegalBody; }
            set { _coefficientLegalBody = value; }
        }

        /// <summary>
        /// Список с информацией по коэффициентам муниципалитетов
        /// </summary>
        public List<CoefficientsMunicipality> CoefficientsMunicipalities
        {
            get { return _coefficientsMunicipalities; }
            set { _coefficientsMunicipalities = value; }
        }

    }
}
