using LorroTia.EvriVia.Math;
using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Enums;
using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Exceptions;
using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Helper;
using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Model;
using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Properties;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using System;
using System.Globalization;
using LorroTia.SelneRel.Reporting;

namespace LorroTia.SelneRel.Modules.InterestRateCalculator.Logic {

	/// <summary>
	/// Der InterestRateCalculatorlogic führt die Berechnung für den Zins-Rechner aus.
	/// </summary>
	public class InterestRateCalculatorLogic : IInterestRateCalculatorLogic {

		#region IInterestRateCalculatorLogic Members

		/// <summary>
		/// Berechnet den Barwert.
		/// </summary>
		/// <param name="model">Das Model, das berechnet werden soll.</param>
		/// <exception cref="ArgumentNullException">Wird geworfen, wenn das Model null ist.</exception>
		/// <returns>Das Ergebnis des Barwerts.</returns>
		public decimal CalculatePresentCashValue(IInterestRateCalculatorModel model) {
			if (model == null) {
				throw new ArgumentNullException("model");
			}

			decimal daysPerRate = GetDaysPerRate(model);
			decimal daysPerPeriodicPayment = GetDaysOfPeriodicPayment(model);

			if (daysPerPeriodicPayment < 0) {
				throw new InvalidDayOfPeriodicPaymentException(Resources.ExceptionTextInvalidDayOfPeriodicPayment);
			}

			// Converts the entered payment into one amount per interest-rate period, including
			// interest earned inside that period, so the library call can treat it as one payment
			// per period.
			decimal paymentPerPeriod = this.CalculatePaymentByPeriod(model.InterestRate, model.PeriodicPayment,
				daysPerPeriodicPayment, daysPerRate, model.SelectedPaymentMethod);

			// The library signals inputs it cannot solve with ArgumentException; these are shown
			// as 0 instead of surfacing an error.
			try {
				return Financial.CalculateStartAmount(model.Duration, paymentPerPeriod, model.InterestRate, model.FutureCashValue, true, false);
			} catch(ArgumentException) {
				return 0;
			}
		}

		/// <summary>
		/// Berechnet den Zinssatz.
		/// </summary>
		/// <param name="model">Das Model, das berechnet werden soll.</param>
		/// <exception cref="ArgumentNullException">Wird geworfen, wenn das Model null ist.</exception>
		/// <exception cref="ZeroLengthOfDurationException">Wird geworfen, falls die Laufzeit kleiner als 0 ist.</exception>
		/// <returns>Das Ergebnis des Zinssatzes.</returns>
		public decimal CalculateInterestRate(IInterestRateCalculatorModel model) {
			if (model == null) {
				throw new ArgumentNullException("model");
			}

			decimal daysPerPeriodicPayment = GetDaysOfPeriodicPayment(model);

			if (daysPerPeriodicPayment < 0) {
				throw new InvalidDayOfPeriodicPaymentException(Resources.ExceptionTextInvalidDayOfPeriodicPayment);
			}

			if (model.Duration < 0) {
				throw new ZeroLengthOfDurationException(Resources.ExceptionTextZeroLengthOfDurationException);
			}

			decimal daysPerRate = GetDaysPerRate(model);
			decimal rate = this.CalculateInterestRateToPeriod(model, daysPerRate, daysPerPeriodicPayment);

			// The bisection stops within 0.01 of the target value, so digits past the fifth are
			// noise and are cut off.
			return Math.Round(rate, 5);
		}

		/// <summary>
		/// Berechnet die Laufzeit.
		/// </summary>
		/// <param name="model">Das Model, das berechnet werden soll.</param>
		/// <exception cref="ArgumentNullException">Wird geworfen, wenn das Model null ist.</exception>
		/// <returns>Das Ergebnis der Laufzeit.</returns>
		public decimal CalculateDuration(IInterestRateCalculatorModel model) {
			if (model == null) {
				throw new ArgumentNullException("model");
			}

			decimal daysPerRate = GetDaysPerRate(model);
			decimal daysPerPeriodicPayment = GetDaysOfPeriodicPayment(model);

			if (daysPerPeriodicPayment < 0) {
				throw new InvalidDayOfPeriodicPaymentException(Resources.ExceptionTextInvalidDayOfPeriodicPayment);
			}

			decimal paymentPerPeriod = this.CalculatePaymentByPeriod(model.InterestRate, model.PeriodicPayment,
				daysPerPeriodicPayment, daysPerRate, model.SelectedPaymentMethod);

			try {
				return Financial.CalculateMinimumNumberOfYears(paymentPerPeriod, model.InterestRate,
					model.PresentCashValue, model.FutureCashValue, true, false);
			} catch(ArgumentException) {
				return 0;
			}
		}

		/// <summary>
		/// Berechnet den periodischen Zahlbetrag.
		/// </summary>
		/// <param name="model">Das Model, das berechnet werden soll.</param>
		/// <exception cref="ArgumentNullException">Wird geworfen, wenn das Model null ist.</exception>
		/// <exception cref="ZeroLengthOfDurationException">Wird geworfen, falls die Laufzeit kleiner als 0 ist.</exception>
		/// <returns>Das Ergebnis des periodischen Zahlbetrags.</returns>
		public decimal CalculatePeriodicPaymentAmount(IInterestRateCalculatorModel model) {
			if (model == null) {
				throw new ArgumentNullException("model");
			}

			decimal daysPerRate = GetDaysPerRate(model);
			decimal daysPerPeriodicPayment = GetDaysOfPeriodicPayment(model);

			if (daysPerPeriodicPayment < 0) {
				throw new InvalidDayOfPeriodicPaymentException(Resources.ExceptionTextInvalidDayOfPeriodicPayment);
			}

			if (model.Duration < 0) {
				throw new ZeroLengthOfDurationException(Resources.ExceptionTextZeroLengthOfDurationException);
			}

			try {
				// The library gives an amount per rate period, due at its end as in the other
				// calculations; CalculatePaymentToPeriod then takes the interest of the payments
				// within the period off and divides it down to the chosen payment unit.
				decimal yearlyPayment = Financial.ApproximateYearlyPaidAmount(model.Duration, model.InterestRate,
					model.PresentCashValue, model.FutureCashValue, true, false);

				return this.CalculatePaymentToPeriod(model.InterestRate, yearlyPayment,
					daysPerPeriodicPayment, daysPerRate, model.SelectedPaymentMethod);
			} catch(ArgumentException) {
				return 0;
			}
		}

		/// <summary>
		/// Berechnet den zukünftigen Wert.
		/// </summary>
		/// <param name="model">Das Model, das berechnet werden soll.</param>
		/// <exception cref="ArgumentNullException">Wird geworfen, wenn das Model null ist.</exception>
		/// <returns>Das Ergebnis des zukünftigen Wertes.</returns>
		public decimal CalculateFutureCashValue(IInterestRateCalculatorModel model) {
			if (model == null) {
				throw new ArgumentNullException("model");
			}

			decimal daysPerRate = GetDaysPerRate(model);
			decimal daysPerPeriodicPayment = GetDaysOfPeriodicPayment(model);

			return CalculateFutureCashValue(model.InterestRate, daysPerRate, model.Duration,
				model.PeriodicPayment, daysPerPeriodicPayment, model.PresentCashValue, model.SelectedPaymentMethod);
		}

		/// <summary>
		/// Liefert die zur Archiv-Id hinterlegte Report-Definition
		/// </summary>
		/// <param name="archiveId">Die Archiv-Id</param>
		/// <returns>Die Report-Definition</returns>
		public ReportDefinition GetReportDefinition(Guid archiveId) {
			return ReportManager.GetReportDefintion(archiveId);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Berechnet den zukünftigen Wert mit den übergebenen Werten.
		/// </summary>
		/// <param name="rate">Der Zinssatz.</param>
		/// <param name="daysPerRate">Die Tage pro benutzten gewählten Zinssatz-Einheite.</param>
		/// <param name="duration">Die Laufzeit in Jahren.</param>
		/// <param name="periodicPayment">Der periodische Zahlbetrag bzw. der periodische Einnahmebetrag.</param>
		/// <param name="daysPerPeriodicPayment">Die Tage pro benutzten gewählten Zahl- bzw. Einnahmebetrag.</param>
		/// <param name="presentCashValue">Der Barwert.</param>
		/// <param name="paymentMethod">Die Zahlweise.</param>
		/// <returns>Das Ergebnis des zukünftigen Wertes.</returns>
		private decimal CalculateFutureCashValue(decimal rate, decimal daysPerRate,
			decimal duration, decimal periodicPayment, decimal daysPerPeriodicPayment, decimal presentCashValue, PaymentMethod paymentMethod) {

			if (daysPerPeriodicPayment < 0) {
				throw new InvalidDayOfPeriodicPaymentException(Resources.ExceptionTextInvalidDayOfPeriodicPayment);
			}

			decimal paymentPerPeriod = this.CalculatePaymentByPeriod(rate, periodicPayment, daysPerPeriodicPayment,
				daysPerRate, paymentMethod);
			try {
				return Financial.CalculateEndAmount(duration, paymentPerPeriod, rate, presentCashValue, true, false);
			} catch(ArgumentException) {
				return 0;
			}
		}

		/// <summary>
		/// Berechnet den jährlichen Zahl- bzw. Einnahmebetrag mit allen mitgegebenen Parameter.
		/// </summary>
		/// <param name="rate">Der Zinssatz.</param>
		/// <param name="periodicPayment">Der periodische Zahlbetrag bzw. der periodische Einnahmebetrag.</param>
		/// <param name="daysPerPeriodicPayment">Die Tage pro benutzten gewählten Zahl- bzw. Einnahmebetrag.</param>
		/// <param name="daysPerRate">Die Tage pro benutzten gewählten Zinssatz-Einheite.</param>
		/// <param name="paymentMethod">Die Zahlweise.</param>
		/// <returns>Das Ergebnis des Jährlichen Zahl- bzw. Einnahmebetrag.</returns>
		private decimal CalculatePaymentByPeriod(decimal rate, decimal periodicPayment,
			decimal daysPerPeriodicPayment, decimal daysPerRate, PaymentMethod paymentMethod) {

			// A zero day count, e.g. from an unmapped payment unit, leaves the payment unchanged
			// instead of dividing by zero.
			if (daysPerPeriodicPayment > 0 && daysPerRate > 0) {
				// Number of payments per rate period, e.g. 12 for monthly payments with a yearly
				// rate.
				decimal ratio = daysPerRate / daysPerPeriodicPayment;
				// Payments in arrears earn interest for one period fewer than payments in advance,
				// so one payment is dropped from the interest count.
				decimal numberOfPayments = paymentMethod == PaymentMethod.InAdvance ? ratio : ratio - 1;

				// The payment period is as long as or longer than the rate period, so there is no
				// interest inside the period to add.
				if (numberOfPayments < 1)
					return periodicPayment;

				// Sums 1..n, the payment-periods of interest in total; the cast drops any fraction
				// of n. For n = 12 the sum is 78, for n = 11 it is 66.
				int numberOfYears = 0;
				for(int i = (int)numberOfPayments; i > 0; i--) {
					numberOfYears += i;
				}
				// Payments plus simple interest within the period. With ratio 12 and rate 0.05 in
				// advance: 78 * 0.05 / 12 + 12 = 12.325 times the payment; in arrears 66 * 0.05 /
				// 12 + 12 = 12.275.
				return periodicPayment * ((numberOfYears * rate / ratio) + ratio);
			} else {
				return periodicPayment;
			}
		}

		/// <summary>
		/// Berechnet den periodischen Zahl- bzw. Einnahmebetrag mit allen mitgegebenen Parameter.
		/// </summary>
		/// <param name="rate">Der Zinssatz.</param>
		/// <param name="periodicPayment">Der jährliche Zahlbetrag bzw. der jährliche Einnahmebetrag.</param>
		/// <param name="daysPerPeriodicPayment">Die Tage pro benutzten gewählten Zahl- bzw. Einnahmebetrag.</param>
		/// <param name="daysPerRate">Die Tage pro benutzten gewählten Zinssatz-Einheite.</param>
		/// <param name="paymentMethod">Die Zahlweise.</param>
		/// <returns>Das Ergebnis des periodischen Zahl- bzw. Einnahmbetrag.</returns>
		private decimal CalculatePaymentToPeriod(decimal rate, decimal periodicPayment,
			decimal daysPerPeriodicPayment, decimal daysPerRate, PaymentMethod paymentMethod) {
			// Reverses CalculatePaymentByPeriod using the average interest time instead of the
			// summed one. With ratio 12 and rate 0.05 in advance the divisor is (13 / 2) * 0.05 +
			// 12 = 12.325; in arrears (11 / 2) * 0.05 + 12 = 12.275. With ratio 1 in advance it is
			// 1.05, in arrears 1.
			if (daysPerPeriodicPayment <= daysPerRate) {
				// Shifts the average interest time up by one half period in advance and down by
				// one half period in arrears.
				int arrears = paymentMethod == PaymentMethod.InAdvance ? 1 : -1;
				decimal ratio = daysPerRate / daysPerPeriodicPayment;
				return periodicPayment / (((ratio + arrears) / 2) * rate + ratio);
			} else {
				return periodicPayment;
			}
		}

		/// <summary>
		/// Berechnet den Zinssatz in der gewählten Einheit.
		/// </summary>
		/// <param name="model">Das Model, das berechnet werden soll.</param>
		/// <param name="daysPerRate">Die Tage pro benutzten gewählten Zinssatz-Einheite.</param>
		/// <param name="daysPerPeriodicPayment">Die Tage pro benutzten gewählten Zahl- bzw. Einnahmebetrag.</param>
		/// <exception cref="InterestRateOutOfRangeException">Wird geworfen, wenn der Zinssatz außerhalb von -1 und +1 liegt.</exception>
		/// <returns>Rückgabewert des benutzten Zinssatz.</returns>
		private decimal CalculateInterestRateToPeriod(IInterestRateCalculatorModel model, decimal daysPerRate, decimal daysPerPeriodicPayment) {
			decimal futureCashValue = model.FutureCashValue;
			// Bisection on the rate: start at -1 and move by 2, then 1, 0.5 and so on, so the
			// first move lands at -3 or +1.
			decimal stepValue = 2M;
			decimal interestRate = -1;

			decimal result = this.CalculateFutureCashValue(interestRate, daysPerRate, model.Duration,
					model.PeriodicPayment, daysPerPeriodicPayment, model.PresentCashValue, model.SelectedPaymentMethod);

			// Tolerance of 0.01 in the currency amount; the loop can only end by converging or by
			// the range exception.
			while(Math.Abs(result - futureCashValue) > 0.01M) {
				// Checked before the next move, so a rate that stepped outside -1..+1 in the
				// previous pass raises here.
				if(interestRate < -1 || interestRate > 1) {
					throw new InterestRateOutOfRangeException(String.Format(CultureInfo.InvariantCulture, Resources.ExceptionTextOutOfRange,
						interestRate, -1M, 1M));
				}

				// A result above the target lowers the rate, so this relies on the future value
				// growing with the rate.
				if(result - futureCashValue > 0) {
					interestRate -= stepValue;
				} else {
					interestRate += stepValue;
				}

				// Halving the step after each move keeps every reachable rate within 2 of the
				// start.
				stepValue /= 2M;

				result = this.CalculateFutureCashValue(interestRate, daysPerRate, model.Duration,
					model.PeriodicPayment, daysPerPeriodicPayment, model.PresentCashValue, model.SelectedPaymentMethod);
			}

			return interestRate;
		}

		/// <summary>
		/// Berechnet die Tage pro Zinssatz-Einheit.
		/// </summary>
		/// <param name="model">Das Model, das berechnet werden soll.</param>
		/// <returns>Das Ergebnis die Tage pro Zinssatz-Einheiten.</returns>
		private decimal GetDaysPerRate(IInterestRateCalculatorModel model) {
			switch(model.SelectedDurationInterestRate) {
				case Duration.Year:
					return InterestCalculatorUnitsToDays.GetDaysOfYear();
				case Duration.Quarter:
					return InterestCalculatorUnitsToDays.GetDaysOfQuarter();
				case Duration.Month:
					return InterestCalculatorUnitsToDays.GetDaysOfMonth(1);
				default:
					// Any other rate unit is treated like a month.
					return InterestCalculatorUnitsToDays.GetDaysOfMonth(1);
			}
		}

		/// <summary>
		/// Berechnet die Tage pro Zahl- bzw. Einnahemebetrags-Einheiten.
		/// </summary>
		/// <param name="model">Das Model, das berechnet werden soll.</param>
		/// <returns>Das Ergebnis die Tage pro Zahl- bzw. Einnahmebetrag-Einheiten.</returns>
		private decimal GetDaysOfPeriodicPayment(IInterestRateCalculatorModel model) {
			// A payment unit not listed here yields 0, which CalculatePaymentByPeriod treats as no
			// conversion.
			decimal result = 0;
			switch(model.SelectedPeriodicPayment) {
				case PeriodicPayments.Yearly:
					result = InterestCalculatorUnitsToDays.GetDaysOfYear();
					break;
				case PeriodicPayments.Semiyearly:
					result = InterestCalculatorUnitsToDays.GetDaysOfSemiYear();
					break;
				case PeriodicPayments.Quarterly:
					result = InterestCalculatorUnitsToDays.GetDaysOfQuarter();
					break;
				case PeriodicPayments.Monthly:
					result = InterestCalculatorUnitsToDays.GetDaysOfMonth(1);
					break;
				case PeriodicPayments.Daily:
					// Daily payments count as one day each, independent of the day-count helper.
					result = 1;
					break;
			}
			return result;
		}
		#endregion
	}
}
