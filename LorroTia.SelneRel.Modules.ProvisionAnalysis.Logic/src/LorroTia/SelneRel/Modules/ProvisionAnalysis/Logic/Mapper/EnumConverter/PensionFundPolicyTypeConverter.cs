/*
 * Maps pension-fund policy types between PensionFundPolicyType and LobPlanType in both directions
 * using three pairs: Mandatory with Regular, Supplementary with Supplementary, and Enclosing with
 * Enclosing. Unmatched values produce null, which is reported as false. The private constructor
 * leaves the lazily created Instance as the only converter.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using ModuleBusinessObjectValues = LorroTia.SelneRel.BusinessObjects.Provision.Lob.LobPlanType;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Mapper.EnumConverter
{
	public class PensionFundPolicyTypeConverter : EnumConverter<PensionFundPolicyType, ModuleBusinessObjectValues>
	{
		private PensionFundPolicyTypeConverter()
		{
		}

		private static PensionFundPolicyTypeConverter instance;

		public static PensionFundPolicyTypeConverter Instance => instance ??= new PensionFundPolicyTypeConverter();

		#region Implementation of EnumConverter

		protected override bool TryConvertValue(ModuleBusinessObjectValues value, out PensionFundPolicyType convertedValue)
		{
			// The names differ in one pair: a Mandatory plan becomes a Regular policy, and a
			// Regular policy converts back to Mandatory.
			PensionFundPolicyType? result = value switch
			{
				ModuleBusinessObjectValues.Mandatory => PensionFundPolicyType.Regular,
				ModuleBusinessObjectValues.Supplementary => PensionFundPolicyType.Supplementary,
				ModuleBusinessObjectValues.Enclosing => PensionFundPolicyType.Enclosing,
				_ => (PensionFundPolicyType?)null
			};

			// ?? default works like GetValueOrDefault: null yields the enum's zero value, and the
			// bool tells the caller whether that value is meaningful.
			convertedValue = result ?? default;
			return result.HasValue;
		}

		protected override bool TryConvertValue(PensionFundPolicyType value, out ModuleBusinessObjectValues convertedValue)
		{
			ModuleBusinessObjectValues? result = value switch
			{
				PensionFundPolicyType.Regular => ModuleBusinessObjectValues.Mandatory,
				PensionFundPolicyType.Supplementary => ModuleBusinessObjectValues.Supplementary,
				PensionFundPolicyType.Enclosing => ModuleBusinessObjectValues.Enclosing,
				_ => (ModuleBusinessObjectValues?)null
			};

			// Any policy type other than the three listed gives false here, because there is no
			// None or fallback pair.
			convertedValue = result ?? default;
			return result.HasValue;
		}

		#endregion Implementation of EnumConverter
	}
}
