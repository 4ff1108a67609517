/*
 * Maps the targets of the non-gainful OASI calculation between the engine's
 * EnmOasiNonGainfulCalculationTarget and the exchange enum aliased as C, in both directions. Each
 * override switches on its input, sets a nullable result to null in the default branch, and
 * returns whether a case matched. The four pairs are one to one, so converting a value there and
 * back returns the starting value.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using C = LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects.OasiNonGainfulCalculationType;
using VelbeVik;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
	/// <summary>
	/// Internal to this assembly. Like the other converters, it is reached through the lazily
	/// created Instance.
	/// </summary>
	internal class OasiNonGainfulCalculationTypeConverter : EnumConverter<C, EnmOasiNonGainfulCalculationTarget>
	{
		#region Singleton Stuff

		private OasiNonGainfulCalculationTypeConverter() { }

		public static OasiNonGainfulCalculationTypeConverter Instance => s_Instance ?? (s_Instance = new OasiNonGainfulCalculationTypeConverter());

		static OasiNonGainfulCalculationTypeConverter s_Instance;

		#endregion

		#region EnumConverter Members

		protected override bool TryConvertValue(EnmOasiNonGainfulCalculationTarget value, out C convertedValue)
		{
			C? convertedValueNullable;

			switch (value)
			{
				case EnmOasiNonGainfulCalculationTarget.ENM_OASI_CALC_AHV_BEITRAG_NETTO:
					convertedValueNullable = C.ContributionNet;
					break;
				case EnmOasiNonGainfulCalculationTarget.ENM_OASI_CALC_AHV_PFLICHTBEITRAG:
					convertedValueNullable = C.MandatoryContribution;
					break;
				case EnmOasiNonGainfulCalculationTarget.ENM_OASI_CALC_BEITRAGSPFLICHT:
					convertedValueNullable = C.EligibleContribution;
					break;
				// BETRAGSPFLICHT and BEITRAGSPFLICHT differ by one letter but map to different
				// values: RelevantAmount here and EligibleContribution in the case above. A mix-up
				// between them would not fail to compile.
				case EnmOasiNonGainfulCalculationTarget.ENM_OASI_CALC_BETRAGSPFLICHT:
					convertedValueNullable = C.RelevantAmount;
					break;
				default:
					convertedValueNullable = null;
					break;
			}

			// The literal 0 converts implicitly to any enum type, so an unmatched input leaves
			// convertedValue at the zero value. Only the returned bool says whether that value is
			// a real mapping.
			convertedValue = convertedValueNullable ?? 0;

			return convertedValueNullable != null;
		}

		protected override bool TryConvertValue(C value, out EnmOasiNonGainfulCalculationTarget convertedValue)
		{
			EnmOasiNonGainfulCalculationTarget? convertedValueNullable;

			switch (value)
			{
				case C.ContributionNet:
					convertedValueNullable = EnmOasiNonGainfulCalculationTarget.ENM_OASI_CALC_AHV_BEITRAG_NETTO;
					break;
				case C.MandatoryContribution:
					convertedValueNullable = EnmOasiNonGainfulCalculationTarget.ENM_OASI_CALC_AHV_PFLICHTBEITRAG;
					break;
				// The cases appear in a different order than above, but each pair matches its
				// forward counterpart exactly.
				case C.RelevantAmount:
					convertedValueNullable = EnmOasiNonGainfulCalculationTarget.ENM_OASI_CALC_BETRAGSPFLICHT;
					break;
				case C.EligibleContribution:
					convertedValueNullable = EnmOasiNonGainfulCalculationTarget.ENM_OASI_CALC_BEITRAGSPFLICHT;
					break;
				default:
					convertedValueNullable = null;
					break;
			}

			convertedValue = convertedValueNullable ?? 0;

			return convertedValueNullable != null;
		}

		#endregion
	}
}
