/*
 * Translates funding-gap results between the data model's FundingGapResultType and FundingGapType
 * in both directions, pairing their seven members of the same name one to one. Each override runs
 * a switch into a nullable result, so an unmatched value becomes null, and both the out value and
 * the bool are derived from that result. A shared object is reached through Instance.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using ModuleBusinessObjectValues = LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel.FundingGapResultType;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Mapper.EnumConverter
{
	public class FundingGapResultTypeConverter : EnumConverter<FundingGapType, FundingGapResultType>
	{
		private static FundingGapResultTypeConverter instance;

		/// <summary>
		/// The object is built on the first read through ??= and reused after that. This class has
		/// no private constructor, so code can still create other instances with new.
		/// </summary>
		public static FundingGapResultTypeConverter Instance => instance ??= new FundingGapResultTypeConverter();

		#region Implementation of EnumConverter

		protected override bool TryConvertValue(FundingGapResultType value, out FundingGapType convertedValue)
		{
			// Any value outside the seven listed falls to the discard arm and becomes null, for
			// example an integer cast to the enum that names no member.
			FundingGapType? result = value switch
			{
				ModuleBusinessObjectValues.None => FundingGapType.None,
				ModuleBusinessObjectValues.UntilCertainAgeOfSpouse => FundingGapType.UntilCertainAgeOfSpouse,
				ModuleBusinessObjectValues.UntilEndOfChildrenPension => FundingGapType.UntilEndOfChildrenPension,
				ModuleBusinessObjectValues.UntilRetirementOfSpouse => FundingGapType.UntilRetirementOfSpouse,
				ModuleBusinessObjectValues.AfterRetirement => FundingGapType.AfterRetirement,
				ModuleBusinessObjectValues.UntilCertainAge => FundingGapType.UntilCertainAge,
				ModuleBusinessObjectValues.UntilRetirement => FundingGapType.UntilRetirement,
				_ => (FundingGapType?)null
			};

			// On null, GetValueOrDefault gives the enum's zero value, so the out parameter is
			// always assigned. Callers must check the returned bool rather than the value itself.
			convertedValue = result.GetValueOrDefault();
			return result.HasValue;
		}

		protected override bool TryConvertValue(FundingGapType value, out FundingGapResultType convertedValue)
		{
			// This switch is the exact inverse of the one above, so converting any of the seven
			// members and back returns the same member.
			FundingGapResultType? result = value switch
			{
				FundingGapType.None => ModuleBusinessObjectValues.None,
				FundingGapType.UntilCertainAgeOfSpouse => ModuleBusinessObjectValues.UntilCertainAgeOfSpouse,
				FundingGapType.UntilEndOfChildrenPension => ModuleBusinessObjectValues.UntilEndOfChildrenPension,
				FundingGapType.UntilRetirementOfSpouse => ModuleBusinessObjectValues.UntilRetirementOfSpouse,
				FundingGapType.AfterRetirement => ModuleBusinessObjectValues.AfterRetirement,
				FundingGapType.UntilCertainAge => ModuleBusinessObjectValues.UntilCertainAge,
				FundingGapType.UntilRetirement => ModuleBusinessObjectValues.UntilRetirement,
				_ => (FundingGapResultType?)null
			};

			convertedValue = result.GetValueOrDefault();
			return result.HasValue;
		}

		#endregion
	}
}
