using System;
using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Model;
using LorroTia.SelneRel.ReportingInterfaces.Definition;

namespace LorroTia.SelneRel.Modules.InterestRateCalculator.Logic {
	/// <summary>
	/// Die Berechnungen des Zins-Rechners.
	/// </summary>
	public interface IInterestRateCalculatorLogic {
		/// <summary>
		/// The implementation throws for a null model and returns 0 where the financial library
		/// rejects the inputs.
		/// </summary>
		decimal CalculatePresentCashValue(IInterestRateCalculatorModel model);

		decimal CalculateInterestRate(IInterestRateCalculatorModel model);

		decimal CalculateDuration(IInterestRateCalculatorModel model);

		decimal CalculatePeriodicPaymentAmount(IInterestRateCalculatorModel model);

		decimal CalculateFutureCashValue(IInterestRateCalculatorModel model);

		ReportDefinition GetReportDefinition(Guid archiveId);
	}
}
