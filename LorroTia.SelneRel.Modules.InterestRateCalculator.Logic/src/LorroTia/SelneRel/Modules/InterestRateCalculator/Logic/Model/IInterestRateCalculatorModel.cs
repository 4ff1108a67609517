using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Enums;

namespace LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Model {
	/// <summary>
	/// Die Eingaben und Ergebnisse des Zins-Rechners.
	/// </summary>
	public interface IInterestRateCalculatorModel {
		decimal PresentCashValue { get; set; }

		/// <summary>
		/// Trial rates in the search stay within -1 to +1, in the unit given by
		/// SelectedDurationInterestRate.
		/// </summary>
		decimal InterestRate { get; set; }

		decimal Duration { get; set; }

		decimal PeriodicPayment { get; set; }

		decimal FutureCashValue { get; set; }

		Duration SelectedDurationInterestRate { get; set; }

		/// <summary>
		/// Must hold a single flag; a combined value yields a payment day count of 0.
		/// </summary>
		PeriodicPayments SelectedPeriodicPayment { get; set; }

		Computing CalculationType { get; set; }

		PaymentMethod SelectedPaymentMethod { get; set; }
	}
}
