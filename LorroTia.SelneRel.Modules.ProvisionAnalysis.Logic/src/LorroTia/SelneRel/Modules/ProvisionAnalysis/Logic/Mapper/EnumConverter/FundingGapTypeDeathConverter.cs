/*
 * Converts between FundingGapType and the death-case gap calculation setting in both directions,
 * covering only four members: None, UntilCertainAgeOfSpouse, UntilEndOfChildrenPension and
 * UntilRetirementOfSpouse. Each direction switches into a nullable result and turns null into a
 * false return. The private constructor leaves Instance as the only way to obtain the converter.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using ModuleBusinessObjectValues = LorroTia.SelneRel.BusinessObjects.Provision.Settings.GapCalculationTypeDeath;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Mapper.EnumConverter
{
	public class FundingGapTypeDeathConverter : EnumConverter<FundingGapType, ModuleBusinessObjectValues>
	{
		private FundingGapTypeDeathConverter()
		{
		}

		private static FundingGapTypeDeathConverter instance;

		/// <summary>
		/// The converter is created on the first access and reused afterwards.
		/// </summary>
		public static FundingGapTypeDeathConverter Instance => instance ??= new FundingGapTypeDeathConverter();

		#region Implementation of EnumConverter

		protected override bool TryConvertValue(ModuleBusinessObjectValues value, out FundingGapType convertedValue)
		{
			FundingGapType? result = value switch
			{
				ModuleBusinessObjectValues.None => FundingGapType.None,
				ModuleBusinessObjectValues.UntilCertainAgeOfSpouse => FundingGapType.UntilCertainAgeOfSpouse,
				ModuleBusinessObjectValues.UntilEndOfChildrenPension => FundingGapType.UntilEndOfChildrenPension,
				ModuleBusinessObjectValues.UntilRetirementOfSpouse => FundingGapType.UntilRetirementOfSpouse,
				_ => (FundingGapType?)null
			};

			convertedValue = result.GetValueOrDefault();
			return result.HasValue;
		}

		protected override bool TryConvertValue(FundingGapType value, out ModuleBusinessObjectValues convertedValue)
		{
			// FundingGapType members with no death counterpart, such as UntilRetirement or
			// AfterRetirement, reach the discard arm. For them the method returns false and sets
			// the out value to the setting's zero value.
			ModuleBusinessObjectValues? result = value switch
			{
				FundingGapType.None => ModuleBusinessObjectValues.None,
				FundingGapType.UntilCertainAgeOfSpouse => ModuleBusinessObjectValues.UntilCertainAgeOfSpouse,
				FundingGapType.UntilEndOfChildrenPension => ModuleBusinessObjectValues.UntilEndOfChildrenPension,
				FundingGapType.UntilRetirementOfSpouse => ModuleBusinessObjectValues.UntilRetirementOfSpouse,
				_ => (ModuleBusinessObjectValues?)null
			};

			convertedValue = result.GetValueOrDefault();
			return result.HasValue;
		}

		#endregion Implementation of EnumConverter
	}
}
