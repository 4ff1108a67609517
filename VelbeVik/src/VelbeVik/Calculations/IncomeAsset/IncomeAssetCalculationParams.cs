/*
 * Holds the inputs and outputs of an income and asset calculation as plain mutable objects with no
 * logic of their own. IncomeAssetCalculationBaseParams carries household-wide amounts, the
 * children lists and up to two IncomeAssetPersonDetails. IncomeAssetCalculationParams adds the
 * municipality and parish. IncomeAssetCalculationResult receives per-person results, canton and
 * federal deduction pairs, taxable and ratedef bases, and totals. Every property is a get/set pair
 * over a private field, so no value is checked, derived or kept consistent here; whoever fills an
 * object decides all of its contents.
 */
using System.Collections.Generic;

namespace VelbeVik.Calculations.IncomeAsset {
	/// <summary>
	/// A fresh instance starts with every decimal at 0, Year at 0, Partnership at its enum default,
	/// both persons null and all three lists empty. A caller therefore only needs to set the values
	/// that apply.
	/// </summary>
	public class IncomeAssetCalculationBaseParams {
		private int _year;

		public int Year { get { return _year; } set { _year = value; } }

		private Models.EnmPartnership _partnership;

		public Models.EnmPartnership Partnership { get { return _partnership; } set { _partnership = value; } }

		/// <summary>
		/// Starts as an empty list, so Children.Add works on a new instance without a setter call.
		/// The getter hands out this same list, so items added through it stay in this object. The
		/// setter stores whatever reference it gets, null included, after which Children.Add
		/// throws.
		/// </summary>
		private List<Interface.BusinessObjects.Child> _children = new List<Interface.BusinessObjects.Child>();

		public List<Interface.BusinessObjects.Child> Children { get { return _children; } set { _children = value; } }

		/// <summary>
		/// Same pattern as Children: empty by default and shared by reference with whoever reads or
		/// assigns it.
		/// </summary>
		private List<Interface.BusinessObjects.ThirdPartyCareChild> _thirdPartyCareChildren = new List<Interface.BusinessObjects.ThirdPartyCareChild>();

		public List<Interface.BusinessObjects.ThirdPartyCareChild> ThirdPartyCareChildren { get { return _thirdPartyCareChildren; } set { _thirdPartyCareChildren = value; } }

		/// <summary>
		/// Null until assigned; this class never creates an IncomeAssetPersonDetails. Reading a
		/// member through PersonLeading or PersonSecond on a fresh object throws
		/// NullReferenceException.
		/// </summary>
		private IncomeAssetPersonDetails _personLeading;

		public IncomeAssetPersonDetails PersonLeading { get { return _personLeading; } set { _personLeading = value; } }

		private IncomeAssetPersonDetails _personSecond;

		public IncomeAssetPersonDetails PersonSecond { get { return _personSecond; } set { _personSecond = value; } }

		private decimal _healthcareCosts;

		public decimal HealthCareCosts { get { return _healthcareCosts; } set { _healthcareCosts = value; } }

		private decimal _miscIncome;

		public decimal MiscIncome { get { return _miscIncome; } set { _miscIncome = value; } }

		private decimal _miscExpenses;

		public decimal MiscExpenses { get { return _miscExpenses; } set { _miscExpenses = value; } }

		private decimal _existingMaintenanceContributions;

		public decimal ExistingMaintenanceContributions { get { return _existingMaintenanceContributions; } set { _existingMaintenanceContributions = value; } }

		private decimal _otherDeductions;

		public decimal OtherDeductions { get { return _otherDeductions; } set { _otherDeductions = value; } }

		/// <summary>
		/// Backs the property Assets; the field and property names differ, so look for _asset when
		/// tracing it.
		/// </summary>
		private decimal _asset;

		public decimal Assets { get { return _asset; } set { _asset = value; } }

		private decimal _assetIncome;

		public decimal AssetIncome { get { return _assetIncome; } set { _assetIncome = value; } }

		private decimal _privilegedDividends;
		
		public decimal PrivilegedDividends { get { return _privilegedDividends; } set { _privilegedDividends = value; } }

		private decimal _privilegedParticipations;

		public decimal PrivilegedParticipations { get { return _privilegedParticipations; } set { _privilegedParticipations = value; } }

		private decimal _debts;

		public decimal Debts { get { return _debts; } set { _debts = value; } }

		private decimal _debtInterests;

		public decimal DebtInterests { get { return _debtInterests; } set { _debtInterests = value; } }

		/// <summary>
		/// Empty by default and shared by reference, like the children lists.
		/// </summary>
		private List<IncomeAssetRealestate> _realestates = new List<IncomeAssetRealestate>();

		public List<IncomeAssetRealestate> Realestates { get { return _realestates; } set { _realestates = value; } }

		/// <summary>
		/// The canton and federal corrections are independent fields. Setting one leaves the other
		/// at its own value, 0 by default.
		/// </summary>
		private decimal _deductionCorrectionCanton;

		public decimal DeductionCorrectionCanton { get { return _deductionCorrectionCanton; } set { _deductionCorrectionCanton = value; } }

		private decimal _deductionCorrectionFederal;

		public decimal DeductionCorrectionFederal { get { return _deductionCorrectionFederal; } set { _deductionCorrectionFederal = value; } }

		/// <summary>
		/// This and the next two OnlyRatedef values are stored as given. Negative amounts are
		/// accepted, since nothing checks the sign.
		/// </summary>
		private decimal _incomeCantonalOnlyRatedef; 
		
		public decimal IncomeCantonalOnlyRatedef {
			get { return _incomeCantonalOnlyRatedef; }
			set { _incomeCantonalOnlyRatedef = value; }
		}

		private decimal _incomeFederalOnlyRatedef;

		public decimal IncomeFederalOnlyRatedef {
			get { return _incomeFederalOnlyRatedef; }
			set { _incomeFederalOnlyRatedef = value; }
		}

		private decimal _assetsOnlyRatedef;

		public decimal AssetsOnlyRatedef {
			get { return _assetsOnlyRatedef; }
			set { _assetsOnlyRatedef = value; }
		}

	}

	/// <summary>
	/// Adds location inputs to the shared base. An instance can be passed anywhere an
	/// IncomeAssetCalculationBaseParams is expected, and there only the base members are visible.
	/// </summary>
	public class IncomeAssetCalculationParams : IncomeAssetCalculationBaseParams {
		/// <summary>
		/// Null until set.
		/// </summary>
		private Interface.BusinessObjects.CantonMunicipality _cantonMunicipality;

		public Interface.BusinessObjects.CantonMunicipality CantonMunicipality { get { return _cantonMunicipality; } set { _cantonMunicipality = value; } }

		/// <summary>
		/// Null until set; any string, including an empty one, is stored unchanged.
		/// </summary>
		private string _parish;

		public string Parish { get { return _parish; } set { _parish = value; } }
	}

	/// <summary>
	/// Every value here is assigned from outside and defaults to 0 or null. Nothing is computed
	/// inside the class, so totals and their parts only agree if the code that fills the object
	/// makes them agree.
	/// </summary>
	public class IncomeAssetCalculationResult {
		
		/// <summary>
		/// Both person results are null until assigned, and PersonSecond may stay null.
		/// </summary>
		private IncomeAssetPersonDetailsResult _personLeading;

		public IncomeAssetPersonDetailsResult PersonLeading { get { return _personLeading; } set { _personLeading = value; } }

		private IncomeAssetPersonDetailsResult _personSecond;

		public IncomeAssetPersonDetailsResult PersonSecond { get { return _personSecond; } set { _personSecond = value; } }

		private decimal _deductionsHealthCareCostsCanton;

		public decimal DeductionsHealthCareCostsCanton { get { return _deductionsHealthCareCostsCanton; } set { _deductionsHealthCareCostsCanton = value; } }

		private decimal _deductionsHealthCareCostsFederal;

		public decimal DeductionsHealthCareCostsFederal { get { return _deductionsHealthCareCostsFederal; } set { _deductionsHealthCareCostsFederal = value; } }

		private decimal _deductionsThirdPartyCareCostsCanton;

		public decimal DeductionsThirdPartyCareCostsCanton { get { return _deductionsThirdPartyCareCostsCanton; } set { _deductionsThirdPartyCareCostsCanton = value; } }

		private decimal _deductionsThirdPartyCareCostsFederal;

		public decimal DeductionsThirdPartyCareCostsFederal { get { return _deductionsThirdPartyCareCostsFederal; } set { _deductionsThirdPartyCareCostsFederal = value; } }

		private decimal _deductionsSecondEarnerCanton;

		public decimal DeductionsSecondEarnerCanton { get { return _deductionsSecondEarnerCanton; } set { _deductionsSecondEarnerCanton = value; } }

		private decimal _deductionsSecondEarnerFederal;

		public decimal DeductionsSecondEarnerFederal { get { return _deductionsSecondEarnerFederal; } set { _deductionsSecondEarnerFederal = value; } }

		private decimal _deductionsInsurancePrimesCanton;

		public decimal DeductionsInsurancePrimesCanton { get { return _deductionsInsurancePrimesCanton; } set { _deductionsInsurancePrimesCanton = value; } }

		private decimal _deductionsInsurancePrimesFederal;

		public decimal DeductionsInsurancePrimesFederal { get { return _deductionsInsurancePrimesFederal; } set { _deductionsInsurancePrimesFederal = value; } }
		
		private decimal _deductionsChildrenCanton;

		public decimal DeductionsChildrenCanton { get { return _deductionsChildrenCanton; } set { _deductionsChildrenCanton = value; } }

		/// <summary>
		/// Unlike the lists in the params classes, these two child lists are not initialised. They
		/// read as null until a setter runs, so check before enumerating them.
		/// </summary>
		private List<Interface.DeductionChild> _deductionChildCantonList;

		public List<Interface.DeductionChild> DeductionChildCantonList {
			get { return _deductionChildCantonList; }
			set { _deductionChildCantonList = value; }
		}

		private List<Interface.DeductionChild> _deductionChildFederalList;

		public List<Interface.DeductionChild> DeductionChildFederalList {
			get { return _deductionChildFederalList; }
			set { _deductionChildFederalList = value; }
		}

		/// <summary>
		/// The federal children total sits apart from DeductionChildFederalList. Filling the list
		/// does not update this amount.
		/// </summary>
		private decimal _deductionsChildrenFederal;

		public decimal DeductionsChildrenFederal { get { return _deductionsChildrenFederal; } set { _deductionsChildrenFederal = value; } }

		private decimal _deductionPersonalCanton;

		public decimal DeductionPersonalCanton { get { return _deductionPersonalCanton; } set { _deductionPersonalCanton = value; } }

		private decimal _deductionPersonalFederal;

		public decimal DeductionPersonalFederal { get { return _deductionPersonalFederal; } set { _deductionPersonalFederal = value; } }
		
		private decimal _deductionModestIncomePensionersCanton;

		public decimal DeductionModestIncomePensionersCanton { get { return _deductionModestIncomePensionersCanton; } set { _deductionModestIncomePensionersCanton = value; } }

		private decimal _deductionModestIncomePensionersFederal;

		public decimal DeductionModestIncomePensionersFederal { get { return _deductionModestIncomePensionersFederal; } set { _deductionModestIncomePensionersFederal = value; } }

		private decimal _deductionAssets;

		public decimal DeductionAssets { get { return _deductionAssets; } set { _deductionAssets = value; } }
		
		private decimal _deductionRealestateMaintenanceCanton;

		public decimal DeductionRealestateMaintenanceCanton { get { return _deductionRealestateMaintenanceCanton; } set { _deductionRealestateMaintenanceCanton = value; } }

		private decimal _deductionRealestateMaintenanceFederal;

		public decimal DeductionRealestateMaintenanceFederal { get { return _deductionRealestateMaintenanceFederal; } set { _deductionRealestateMaintenanceFederal = value; } }

		/// <summary>
		/// Taxable and ratedef amounts are separate fields for canton, federal and assets. Each
		/// must be set on its own.
		/// </summary>
		private decimal _taxableIncomeCanton;

		public decimal TaxableIncomeCanton { get { return _taxableIncomeCanton; } set { _taxableIncomeCanton = value; } }

		private decimal _taxableIncomeFederal;

		public decimal TaxableIncomeFederal { get { return _taxableIncomeFederal; } set { _taxableIncomeFederal = value; } }

		private decimal _ratedefIncomeCanton;

		public decimal RatedefIncomeCanton { get { return _ratedefIncomeCanton; } set { _ratedefIncomeCanton = value; } }

		private decimal _ratedefIncomeFederal;

		public decimal RatedefIncomeFederal { get { return _ratedefIncomeFederal; } set { _ratedefIncomeFederal = value; } }

		private decimal _taxableAssets;

		public decimal TaxableAssets { get { return _taxableAssets; } set { _taxableAssets = value; } }

		private decimal _ratedefAssets;

		public decimal RatedefAssets { get { return _ratedefAssets; } set { _ratedefAssets = value; } }

		/// <summary>
		/// Null until assigned, like TaxesAssets below.
		/// </summary>
		private TaxesIncomeResults _taxesIncome;

		public TaxesIncomeResults TaxesIncome { get { return _taxesIncome; } set { _taxesIncome = value; } }

		private TaxesAssetsResults _taxesAssets;

		public TaxesAssetsResults TaxesAssets { get { return _taxesAssets; } set { _taxesAssets = value; } }

		/// <summary>
		/// Not calculated from TaxesIncome and TaxesAssets. The setter keeps whatever number it is
		/// given.
		/// </summary>
		private decimal _taxTotal;

		public decimal TaxTotal { get { return _taxTotal; } set { _taxTotal = value; } }

		private decimal _totalDebts;

		public decimal TotalDebts { get { return _totalDebts; } set { _totalDebts = value; } }

		/// <summary>
		/// The gross, deduction and asset totals are stored values. They are not sums of the
		/// individual Deductions fields. Changing one deduction afterwards leaves these totals
		/// unchanged.
		/// </summary>
		private decimal _totalGrossIncomeCanton;

		public decimal TotalGrossIncomeCanton { get { return _totalGrossIncomeCanton; } set { _totalGrossIncomeCanton = value; } }

		private decimal _totalGrossIncomeFederal;

		public decimal TotalGrossIncomeFederal { get { return _totalGrossIncomeFederal; } set { _totalGrossIncomeFederal = value; } }

		private decimal _totalDeductionsCanton;

		public decimal TotalDeductionsCanton { get { return _totalDeductionsCanton; } set { _totalDeductionsCanton = value; } }

		private decimal _totalDeductionsFederal;

		public decimal TotalDeductionsFederal { get { return _totalDeductionsFederal; } set { _totalDeductionsFederal = value; } }

		private decimal _totalGrossAssets;

		public decimal TotalGrossAssets { get { return _totalGrossAssets; } set { _totalGrossAssets = value; } }

		private decimal _deductionsLobContributionsCanton;

		public decimal DeductionsLobContributionsCanton { get { return _deductionsLobContributionsCanton; } set { _deductionsLobContributionsCanton = value; } }

		private decimal _deductionsLobContributionsFederal;

		public decimal DeductionsLobContributionsFederal { get { return _deductionsLobContributionsFederal; } set { _deductionsLobContributionsFederal = value; } }

		/// <summary>
		/// This pair is declared federal before canton, unlike the other pairs; declaration order
		/// has no effect on behaviour.
		/// </summary>
		private decimal _deductionsPrime3aFederal;

		public decimal DeductionsPrime3aFederal { get { return _deductionsPrime3aFederal; } set { _deductionsPrime3aFederal = value; } }

		private decimal _deductionsPrime3aCanton;


		public decimal DeductionsPrime3aCanton { get { return _deductionsPrime3aCanton; } set { _deductionsPrime3aCanton = value; } }

		private decimal _deductionsInterestOnDebtsCanton;

		public decimal DeductionsInterestOnDebtsCanton { get { return _deductionsInterestOnDebtsCanton; } set { _deductionsInterestOnDebtsCanton = value; } }

		private decimal _deductionsInterestOnDebtsFederal;

		public decimal DeductionsInterestOnDebtsFederal { get { return _deductionsInterestOnDebtsFederal; } set { _deductionsInterestOnDebtsFederal = value; } }

		private decimal _deductionsExistingMaintenanceContributionsCanton;

		public decimal DeductionsExistingMaintenanceContributionsCanton { get { return _deductionsExistingMaintenanceContributionsCanton; } set { _deductionsExistingMaintenanceContributionsCanton = value; } }

		private decimal _deductionsExistingMaintenanceContributionsFederal;

		public decimal DeductionsExistingMaintenanceContributionsFederal { get { return _deductionsExistingMaintenanceContributionsFederal; } set { _deductionsExistingMaintenanceContributionsFederal = value; } }

		/// <summary>
		/// The last canton and federal pair; like the others, both default to 0 and are set
		/// independently.
		/// </summary>
		private decimal _deductionsOtherCanton;

		public decimal DeductionsOtherCanton { get { return _deductionsOtherCanton; } set { _deductionsOtherCanton = value; } }

		private decimal _deductionsOtherFederal;

		public decimal DeductionsOtherFederal { get { return _deductionsOtherFederal; } set { _deductionsOtherFederal = value; } }
	}


}
