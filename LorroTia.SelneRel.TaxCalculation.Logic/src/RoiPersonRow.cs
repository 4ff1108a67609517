/*
 * Holds one report row linking a person and its result to a contract and its result, with primary
 * and secondary flags. Placeholder rows come only from CreateDummy, because the parameterless
 * constructor is private.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence3aRoi;

internal class RoiPersonRow : IDummyItem {
	private RoiPersonRow() {
		IsDummy = true;
	}

	/// <summary>
	/// IsDummy stays false here, and isSecondary comes before isPrimary, so callers must pass the
	/// two flags in that order.
	/// </summary>
	public RoiPersonRow(Providence3ARoiContract providence3AContract, Providence3ARoiContractResult providence3ARoiContractResult, Providence3ARoiPerson providence3ARoiPerson, Providence3ARoiPersonResult providence3ARoiPersonResult, bool isSecondary, bool isPrimary) {
		Contract = providence3AContract;
		ContractResult = providence3ARoiContractResult;
		IsPrimary = isPrimary;
		IsSecondary = isSecondary;
		Person = providence3ARoiPerson;
		PersonResult = providence3ARoiPersonResult;
	}

	/// <summary>
	/// The returned row has all references null and both flags false.
	/// </summary>
	public static RoiPersonRow CreateDummy() {
		return new RoiPersonRow();
	}

	public bool IsDummy { get; private set; }

	/// <summary>
	/// Both flags stay settable after construction, and nothing here prevents both from being true.
	/// </summary>
	public bool IsPrimary { get; set; }

	public bool IsSecondary { get; set; }

	public Providence3ARoiContract Contract { get; private set; }

	public Providence3ARoiContractResult ContractResult { get; private set; }

	public Providence3ARoiPerson Person { get; private set; }

	public Providence3ARoiPersonResult PersonResult { get; private set; }

}
