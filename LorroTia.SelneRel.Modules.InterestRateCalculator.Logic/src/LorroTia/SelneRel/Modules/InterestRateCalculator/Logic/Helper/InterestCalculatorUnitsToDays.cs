namespace LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Helper {
	/// <summary>
	/// Rechnet die Einheiten des Zins-Rechners in Tage um (kaufmännisch: 30 Tage je Monat, 360 Tage je Jahr).
	/// </summary>
	public static class InterestCalculatorUnitsToDays {
		private const decimal DaysPerMonth = 30M;

		public static decimal GetDaysOfMonth(int months) {
			return months * DaysPerMonth;
		}

		public static decimal GetDaysOfQuarter() {
			return GetDaysOfMonth(3);
		}

		public static decimal GetDaysOfSemiYear() {
			return GetDaysOfMonth(6);
		}

		public static decimal GetDaysOfYear() {
			return GetDaysOfMonth(12);
		}
	}
}
