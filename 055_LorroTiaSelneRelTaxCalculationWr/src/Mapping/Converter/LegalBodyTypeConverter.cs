using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using VelbeVik;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
	/// <summary>
	/// Maps the business legal form to the library's legal body type and back. Each of the ten
	/// named values has exactly one counterpart in each direction, so a round trip returns the
	/// starting value.
	/// </summary>
	public class LegalBodyTypeConverter : EnumConverter<LegalFormType, EnmLegalBodyType>
	{
		#region Singleton Stuff

		private LegalBodyTypeConverter()
		{
		}

		public static LegalBodyTypeConverter Instance
		{
			get
			{
				// Lazy creation without locking. Two threads arriving at once may each build an
				// instance, which is harmless because the converter holds no state.
				return s_Instance ?? (s_Instance = new LegalBodyTypeConverter());
			}
		}

		static LegalBodyTypeConverter s_Instance;

		#endregion

		#region EnumConverter Members

		protected override bool TryConvertValue(EnmLegalBodyType value, out LegalFormType convertedValue)
		{
			LegalFormType? convertedValueNullable;

			// A value added to the library enum lands in default and is reported as unmapped until
			// a case is added here and in the reverse switch.
			switch (value)
			{
				case EnmLegalBodyType.CH_NON_PROFIT_ORG:
					convertedValueNullable = LegalFormType.CHNonProfitOrg;
					break;
				case EnmLegalBodyType.ENUM_LH_COMPANY:
					convertedValueNullable = LegalFormType.LhCompany;
					break;
				case EnmLegalBodyType.ENUM_LP_COMPANY:
					convertedValueNullable = LegalFormType.LpCompany;
					break;
				case EnmLegalBodyType.INDIVIDUAL:
					convertedValueNullable = LegalFormType.Individual;
					break;
				case EnmLegalBodyType.NON_PROFIT_ORG:
					convertedValueNullable = LegalFormType.NonProfitOrg;
					break;
				case EnmLegalBodyType.NO_LEGAL_ENTITY:
					convertedValueNullable = LegalFormType.NoLegalEntity;
					break;
				case EnmLegalBodyType.PARTNERSHIP:
					convertedValueNullable = LegalFormType.Partnership;
					break;
				case EnmLegalBodyType.PUBLIC_BODY:
					convertedValueNullable = LegalFormType.PublicBody;
					break;
				case EnmLegalBodyType.TRUST:
					convertedValueNullable = LegalFormType.Trust;
					break;
				case EnmLegalBodyType.PERPETUAL_TRUST:
					convertedValueNullable = LegalFormType.PerpetualTrust;
					break;
				default:
					convertedValueNullable = null;
					break;
			}

			// An unmapped value still has to assign the out parameter, so it receives the enum's
			// zero value. Callers must rely on the return value, not on this fallback.
			convertedValue = convertedValueNullable ?? (LegalFormType)0;

			return convertedValueNullable != null;
		}

		protected override bool TryConvertValue(LegalFormType value, out EnmLegalBodyType convertedValue)
		{
			EnmLegalBodyType? convertedValueNullable;

			// Any new LegalFormType member needs a case here as well as in the switch above, or
			// the two directions stop mirroring each other.
			switch (value)
			{
				case LegalFormType.CHNonProfitOrg:
					convertedValueNullable = EnmLegalBodyType.CH_NON_PROFIT_ORG;
					break;
				case LegalFormType.LhCompany:
					convertedValueNullable = EnmLegalBodyType.ENUM_LH_COMPANY;
					break;
				case LegalFormType.LpCompany:
					convertedValueNullable = EnmLegalBodyType.ENUM_LP_COMPANY;
					break;
				case LegalFormType.Individual:
					convertedValueNullable = EnmLegalBodyType.INDIVIDUAL;
					break;
				case LegalFormType.NonProfitOrg:
					convertedValueNullable = EnmLegalBodyType.NON_PROFIT_ORG;
					break;
				case LegalFormType.NoLegalEntity:
					convertedValueNullable = EnmLegalBodyType.NO_LEGAL_ENTITY;
					break;
				case LegalFormType.Partnership:
					convertedValueNullable = EnmLegalBodyType.PARTNERSHIP;
					break;
				case LegalFormType.PublicBody:
					convertedValueNullable = EnmLegalBodyType.PUBLIC_BODY;
					break;
				case LegalFormType.Trust:
					convertedValueNullable = EnmLegalBodyType.TRUST;
					break;
				case LegalFormType.PerpetualTrust:
					convertedValueNullable = EnmLegalBodyType.PERPETUAL_TRUST;
					break;
				default:
					convertedValueNullable = null;
					break;
			}

			convertedValue = convertedValueNullable ?? (EnmLegalBodyType)0;

			return convertedValueNullable != null;
		}

		#endregion
	}
}
