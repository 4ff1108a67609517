using System;

using EccBo = LorroTia.SelneRel.BusinessObjects;
using TaxCBo = LorroTia.SelneRel.TaxCalculation.BusinessObjects;

/// <summary>
/// Provides methods to create Providence Capital variant results.
/// </summary>
internal class ProvidenceCapitalVariantMapper {
	#region	Methods
	#region	Public Methods
	/// <summary>
	/// Creates new calculation results from the provided source.
	/// </summary>
	/// <param name="source">Calculation input that contains values to populate
	/// a Providence Capital variant result.</param>
	/// <returns>A Providence Capital variant result representing its source.</returns>
	public TaxCBo.ProvidenceCapital.ProvidenceCapitalVariantResult BuildVariantResult(EccBo.ProvidenceCapitalVariant source) {
		// A null source cannot be mapped, so it is rejected before any member is read.
		if (source == null) {
			// The exception names "variant" rather than the parameter, so callers matching on
			// ParamName see that name.
			throw new ArgumentNullException("variant");
		}

		// A variant without a family falls back to the zero value of PartnershipType, so the later
		// fallback still has a value to use.
		EccBo.PartnershipType sourcePartnership = source.Family == null ? 0 : source.Family.Partnership;

		// The variant's own partnership wins when overridden; otherwise the family's value (or the
		// zero default) is taken.
		EccBo.PartnershipType partnership = LorroTia.SelneRel.TaxCalculation.Calculations.Common.Utilities.GetValueFromOverriddenOrDefaultValue<EccBo.PartnershipType>(
			source.Partnership, sourcePartnership);

		TaxCBo.ProvidenceCapital.ProvidenceCapitalVariantResult results = new TaxCBo.ProvidenceCapital.ProvidenceCapitalVariantResult {
			Partnership = partnership,
			Id = source.Id
		};

		return results;
	}
	#endregion	Public Methods
	#endregion	Methods
}
