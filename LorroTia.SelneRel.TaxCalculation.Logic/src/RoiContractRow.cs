/*
 * Holds one report row for a contract, bundling the contract, person and variant with their result
 * objects, an income variant result and a selection flag. Through IDummyItem a row can also be a
 * placeholder that carries only IsDummy.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence3aRoi;

internal class RoiContractRow : IDummyItem {
	/// <summary>
	/// isDummy defaults to false, yet a caller can still flag a fully populated row as a dummy.
	/// </summary>
	public RoiContractRow(Providence3ARoiContract providence3AContract, Providence3ARoiContractResult providence3ARoiContractResult, Providence3ARoiVariantResult providence3ARoiVariantResult, Providence3ARoiVariant providence3ARoiVariant, Providence3ARoiPerson providence3ARoiPerson, Providence3ARoiPersonResult providence3ARoiPersonResult, LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeVariantResult incomeVariantResult, bool isSelected, bool isDummy = false) {
		Contract = providence3AContract;
		PersonResult = providence3ARoiPersonResult;
		VariantResult = providence3ARoiVariantResult;
		ContractResult = providence3ARoiContractResult;
		IsSelected = isSelected;
		Person = providence3ARoiPerson;
		IsDummy = isDummy;
		Variant = providence3ARoiVariant;
		IncomeVariantResult = incomeVariantResult;
	}

	/// <summary>
	/// A row built here has every reference property null and IsSelected false, so readers of these
	/// rows should check IsDummy first.
	/// </summary>
	public RoiContractRow(bool isDummy) {
		IsDummy = isDummy;
	}

	public bool IsDummy { get; private set; }

	/// <summary>
	/// IncomeVariantResult and Person have public setters, unlike the other data properties, so
	/// they can change after construction.
	/// </summary>
	public LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeVariantResult IncomeVariantResult { get; set; }

	public Providence3ARoiPerson Person { get; set; }

	public Providence3ARoiPersonResult PersonResult { get; private set; }

	public Providence3ARoiVariant Variant { get; private set; }

	public Providence3ARoiVariantResult VariantResult { get; private set; }

	public Providence3ARoiContract Contract { get; private set; }

	public Providence3ARoiContractResult ContractResult { get; private set; }

	public bool IsSelected { get; private set; }
}
