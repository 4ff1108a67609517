/*
 * Converts the PillarType imported from the Providence namespace into the data model's PillarType.
 * The alias names the data-model type so the two enums with the same name can be told apart. Only
 * this direction is overridden here, mapping six members by name, and a private constructor with a
 * lazily created Instance gives one shared converter.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using ModuleBusinessObjectValue = LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel.PillarType;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Mapper.EnumConverter
{
	public class PillarTypeConverter : EnumConverter<PillarType, ModuleBusinessObjectValue>
	{
		private PillarTypeConverter()
		{
		}

		private static PillarTypeConverter instance;

		public static PillarTypeConverter Instance => instance ??= new PillarTypeConverter();

		#region Implementation of EnumConverter

		protected override bool TryConvertValue(PillarType value, out ModuleBusinessObjectValue convertedValue)
		{
			// NotSet maps across like any other member. Only values that name no member reach the
			// discard arm and return false.
			ModuleBusinessObjectValue? result = value switch
			{
				PillarType.NotSet => ModuleBusinessObjectValue.NotSet,
				PillarType.FirstPillar => ModuleBusinessObjectValue.FirstPillar,
				PillarType.SecondPillar => ModuleBusinessObjectValue.SecondPillar,
				PillarType.ThirdPillar => ModuleBusinessObjectValue.ThirdPillar,
				PillarType.Finance => ModuleBusinessObjectValue.Finance,
				PillarType.Income => ModuleBusinessObjectValue.Income,
				_ => (ModuleBusinessObjectValue?)null
			};

			convertedValue = result ?? default;
			return result.HasValue;
		}

		#endregion Implementation of EnumConverter
	}
}
