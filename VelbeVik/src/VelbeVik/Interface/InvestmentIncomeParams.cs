using System.Collections.Generic;
namespace VelbeVik.Interface
{
    /// <summary>
    /// Groups domicile ids by canton and holds the taxable value and income for each id.
    /// </summary>
    public class InvestmentIncomeParams
    {
        /// <summary>
        /// Ids in these lists are expected to be keys of DomicileIdTaxableValues; no check here
        /// makes sure of it.
        /// </summary>
        private Dictionary<string, List<int>> _cantonDomicileId;

        /// <summary>
        /// Both dictionaries stay null until set, since no constructor creates them.
        /// </summary>
        private Dictionary<int, (decimal InvestmentTaxableValue, decimal InvestmentIncome)> _domicileIdtaxableValues;

        private int _taxYear;

        /// <summary>
        /// Словарь группы с ключом - Кантон налогоплательщика, значением - Список сгрупированных номидклатур видов поступления по кантону с одинаковой налогоблагаемой базой
        /// </summary>
        public Dictionary<string, List<int>> CantonDomicileId
        {
            get { return _cantonDomicileId; }
            set { _cantonDomicileId = value; }
        }

        /// <summary>
        /// Налогоблагаемая база по номенклатуре (ключ - идентификатор)
        /// </summary>
        public Dictionary<int, (decimal InvestmentTaxableValue, decimal InvestmentIncome)> DomicileIdTaxableValues
        {
            get { return _domicileIdtaxableValues; }
            set { _domicileIdtaxableValues = value; }
        }

        /// <summary>
        /// Налоговый год
        /// </summary>
        public int TaxYear
        {
            get
            {
                return _taxYear;
            }
            set
            {
                _taxYear = value;
            }
        }
    }
}
