using System.Collections.Generic;
namespace VelbeVik.Interface
{
    /// <summary>
    /// Класс с информацией по коэффициентам муниципалитетов
    /// </summary>
    public class CoefficientsMunicipality
    {
        /// <summary>
        /// All coefficients here are strings; a parish value that is unset stays null rather than
        /// zero.
        /// </summary>
        private string _municipalityName;

        private string _coefficient;

        private string _coefficientLegalBody;

        private string _coefficientParishLegalBody;

        private List<CoefficientParish> _coefficientParishes;

        /// <summary>
        /// Starts with an empty parish list so callers can add at once, though the public setter
        /// can still put null in its place.
        /// </summary>
        public CoefficientsMunicipality()
        {
            CoefficientParishes = new List<CoefficientParish>();
        }

        /// <summary>
        /// Наименование муниципалитета
        /// </summary>
        public string MunicipalityName
        {
            get { return _municipalityName; }
            set { _municipalityName = value; }
        }

        /// <summary>
        /// Значение коэффициента муниципалитета (физ. лицо, код 1)
        /// </summary>
        public string Coefficient
        {
            get { return _coefficient; }
            set { _coefficient = value; }
        }

        /// <summary>
        /// Значение коэффициента муниципалитета (юр. лицо)
        /// </summary>
        public string CoefficientLegalBody
        {
            get { return _coefficientLegalBody; }
            set { _coefficientLegalBody = value; }
        }

        /// <summary>
        /// Значение коэффициента муниципалитета для конфессиональных приходов
        /// </summary>
        public string CoefficientParishLegalBody
        {
            get { return _coefficientParishLegalBody; }
            set { _coefficientParishLegalBody = value; }
        }

        /// <summary>
        /// Список с информацией по коэффициентам приходов
        /// </summary>
        public List<CoefficientParish> CoefficientParishes
        {
            get { return _coefficientParishes; }
            set { _coefficientParishes = value; }
        }

    }
}
