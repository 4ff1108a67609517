using System;

namespace LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Exceptions {
	/// <summary>
	/// Die Einheit der periodischen Zahlung ergibt eine ungültige Anzahl Tage.
	/// </summary>
	[Serializable]
	public class InvalidDayOfPeriodicPaymentException : Exception {
		public InvalidDayOfPeriodicPaymentException(string message) : base(message) { }
	}

	/// <summary>
	/// Die Laufzeit ist kleiner als 0.
	/// </summary>
	[Serializable]
	public class ZeroLengthOfDurationException : Exception {
		public ZeroLengthOfDurationException(string message) : base(message) { }
	}

	/// <summary>
	/// Der gesuchte Zinssatz liegt ausserhalb von -1 bis +1.
	/// </summary>
	[Serializable]
	public class InterestRateOutOfRangeException : Exception {
		public InterestRateOutOfRangeException(string message) : base(message) { }
	}
}
