using System;
using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Enums;

namespace LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Model {
	/// <summary>
	/// Das Model des Zins-Rechners.
	/// </summary>
	[Serializable]
	public class InterestRateCalculatorModel : IInterestRateCalculatorModel {

		#region IInterestRateCalculatorModel Members

		/// <summary>
		/// Liefert den Barwert zurück bzw. setzt den Barwert.
		/// </summary>
		public decimal PresentCashValue { get; set; }

		/// <summary>
		/// Liefert den Zinssatz zurück bzw. setzt den Zinssatz.
		/// </summary>
		public decimal InterestRate { get; set; }

		/// <summary>
		/// Liefert die Laufzeit zurück bzw. setzt die Laufzeit.
		/// </summary>
		public decimal Duration { get; set; }

		/// <summary>
		/// Liefert die periodische Zahlbetrag bzw. die periodische Einnahmebetrag zurück bzw. setzt die Zahlbetrag bzw. Einnahmebetrag.
		/// </summary>
		public decimal PeriodicPayment { get; set; }

		/// <summary>
		/// Liefert den zukünftigen Wert zurück bzw. setzt den zukünftigen Wert.
		/// </summary>
		public decimal FutureCashValue { get; set; }

		/// <summary>
		/// Liefert die ausgewählten Einheit des Zinssatzes zurück bzw. setzt die ausgewählte Einheit des Zinssatzes.
		/// </summary>
		public Duration SelectedDurationInterestRate { get; set; }

		/// <summary>
		/// Liefert die ausgewählten Einheit der Zahl- bzw. Einnahmebetrag zurück bzw. setzt die ausgewählte Einheit des Zahl- bzw. Einnahmebetrag.
		/// </summary>
		public PeriodicPayments SelectedPeriodicPayment { get; set; }

		/// <summary>
		/// Liefert die Einheit zurück, wonach berechnet wird bzw. setzt die Einheit, wonach berechnet wird.
		/// </summary>
		public Computing CalculationType { get; set; }

		/// <summary>
		/// Liefert die Zahlweise zurück bzw. setzt die Zahlweise.
		/// </summary>
		public PaymentMethod SelectedPaymentMethod { get; set; }

		#endregion
	}
}
