using System.Collections.Generic;

namespace Providence.Calculation.Data.BusinessObjects
{
    /// <summary>
    /// Rates of the OASI 21 reform: reductions for early and increases for deferred retirement,
    /// and the measures for women of the transition generation.
    /// </summary>
    public class Oasi21
    {
        public List<MonthRates> IncreaseRates { get; set; }
        public List<MonthRates> ShortageRates { get; set; }
        public List<TransitionShortageRates> TransitionShortageRates { get; set; }
        public PensionAddition PensionAddition { get; set; }
    }

    public class MonthRates
    {
        /// <summary>
        /// In this file only these lists carry a ValidFrom. TransitionShortageRates and
        /// PensionAddition have none.
        /// </summary>
        public int ValidFrom { get; set; }
        public List<MonthRate> Rates { get; set; }
    }

    public class MonthRate
    {
        public int Month { get; set; }
        public decimal Amount { get; set; }
    }

    public class TransitionShortageRates
    {
        public List<TransitionRate> TransitionRates { get; set; }
    }

    public class TransitionRate
    {
        public int Month { get; set; }
        /// <summary>
        /// There is one amount per income band of PensionShortageRateHeightType. Its Unknown member
        /// has no amount here.
        /// </summary>
        public decimal AmountLow { get; set; }
        public decimal AmountMiddle { get; set; }
        public decimal AmountHigh { get; set; }
    }

    public class PensionAddition
    {
        public BasicAddition BasicAddition { get; set; }
        public List<BasicAdditionFactor> FactorOfTheBasicAddition { get; set; }
    }

    public class BasicAddition
    {
        /// <summary>
        /// These three fields line up with the bands of BasicAdditionHeightType. Unknown has no
        /// matching field.
        /// </summary>
        public decimal LowIncomeAddition { get; set; }
        public decimal MiddleIncomeAddition { get; set; }
        public decimal HighIncomeAddition { get; set; }
    }

    public class BasicAdditionFactor
    {
        /// <summary>
        /// Entries are keyed by year of birth. Nothing here keeps them unique or ordered.
        /// </summary>
        public int YearOfBirth { get; set; }
        public decimal Factor { get; set; }
    }
}
