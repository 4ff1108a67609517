/*
 * Holds one person's inputs, such as wages, income, occupational costs, pension and business
 * figures, denomination and two flags, as plain get/set pairs. The base params class keeps up to
 * two of these, as PersonLeading and PersonSecond. All decimals start at 0, both flags start
 * false, and no value is checked or derived here.
 */
namespace VelbeVik.Calculations.IncomeAsset {
	public class IncomeAssetPersonDetails {

		private Models.EnmDenomination _denomination;

		public Models.EnmDenomination Denomination { get { return _denomination; } set { _denomination = value; } }

		private decimal _netWages;

		public decimal NetWages { get { return _netWages; } set { _netWages = value; } }

		private decimal _otherIncome;

		public decimal OtherIncome { get { return _otherIncome; } set { _otherIncome = value; } }

		private decimal _travelCosts;

		public decimal TravelCosts { get { return _travelCosts; } set { _travelCosts = value; } }

		private decimal _thirdPillarContribution;

		public decimal ThirdPillarContribution { get { return _thirdPillarContribution; } set { _thirdPillarContribution = value; } }

		/// <summary>
		/// Backs HasLobContributions under a different name. The flag and LobContributions are
		/// separate. For example, false with an amount of 5000 is accepted as is.
		/// </summary>
		private bool _isLOB;

		public bool HasLobContributions { get { return _isLOB; } set { _isLOB = value; } }

		private decimal _lobContributions;
		
		public decimal LobContributions { get { return _lobContributions; } set { _lobContributions = value; } }

		private decimal _otherOccupationalExpenses;

		public decimal OtherOccupationalExpenses {
			get { return _otherOccupationalExpenses; }
			set { _otherOccupationalExpenses = value; }
		}
		
		private decimal _LunchOutExpenses;

		public decimal LunchOutExpenses { get { return _LunchOutExpenses; } set { _LunchOutExpenses = value; } }

		private decimal _WeeklyStayExpenses;

		public decimal WeeklyStayExpenses { get { return _WeeklyStayExpenses; } set { _WeeklyStayExpenses = value; } }

		private decimal _BusinessIncome;

		public decimal BusinessIncome { get { return _BusinessIncome; } set { _BusinessIncome = value; } }

		private decimal _businessAssets;

		public decimal BusinessAssets { get { return _businessAssets; } set { _businessAssets = value; } }

		private decimal _pensionIncome;

		public decimal PensionIncome { get { return _pensionIncome; } set { _pensionIncome = value; } }

		/// <summary>
		/// Independent of PensionIncome. The flag can be true while the amount is 0, or the
		/// reverse.
		/// </summary>
		private bool _hasOasiPensions;

		public bool HasOasiPensions { get { return _hasOasiPensions; } set { _hasOasiPensions = value; } }

		private decimal _instructionCosts;

		public decimal InstructionCosts { get { return _instructionCosts; } set { _instructionCosts = value; } }

	}
}
