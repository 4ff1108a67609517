using System;

namespace LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Enums {
	/// <summary>
	/// Zahlweise: vorschüssig oder nachschüssig.
	/// </summary>
	public enum PaymentMethod {
		InAdvance,
		InArrear
	}

	/// <summary>
	/// Die Grösse, die aus den übrigen berechnet wird.
	/// </summary>
	public enum Computing {
		PresentCashValue,
		InterestRate,
		Duration,
		PeriodicPayment,
		FutureCashValue
	}

	/// <summary>
	/// Einheit des Zinssatzes und der Laufzeit.
	/// </summary>
	public enum Duration {
		Year,
		Quarter,
		Month
	}

	/// <summary>
	/// Einheit der periodischen Zahlung; als Flags, damit die Ansicht sie je Zinssatz-Einheit filtern kann.
	/// </summary>
	[Flags]
	public enum PeriodicPayments {
		Daily = 1,
		Monthly = 2,
		Quarterly = 4,
		Semiyearly = 8,
		Yearly = 16
	}
}
