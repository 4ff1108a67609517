using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using VelbeVik.Models;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
	/// <summary>
	/// Translates the five partnership kinds between the business enum and the library model enum.
	/// It is a pure one-to-one table, and anything else is reported as unconvertible.
	/// </summary>
	public class PartnershipTypeConverter : EnumConverter<PartnershipType, EnmPartnership>
	{
		#region Singleton Stuff

		private PartnershipTypeConverter()
		{
		}

		public static PartnershipTypeConverter Instance
		{
			get
			{
				return s_Instance ?? (s_Instance = new PartnershipTypeConverter());
			}
		}

		static PartnershipTypeConverter s_Instance;

		#endregion

		#region EnumConverter Members

		protected override bool TryConvertValue(EnmPartnership value, out PartnershipType convertedValue)
		{
			PartnershipType? convertedValueNullable;

			switch (value)
			{
				case EnmPartnership.ENUM_KOLLEKTIV:
					convertedValueNullable = PartnershipType.KollektivGesellschaft;
					break;
				case EnmPartnership.ENUM_KOMMANDIT:
					convertedValueNullable = PartnershipType.Kommanditgesellschaft;
					break;
				case EnmPartnership.ENUM_ERBENGEMEINSCHAFT:
					convertedValueNullable = PartnershipType.ErbenGemeinschaft;
					break;
				case EnmPartnership.ENUM_EINFACHE_GESELLSCHAFT:
					convertedValueNullable = PartnershipType.EinfacheGesellschaft;
					break;
				case EnmPartnership.ENUM_WG:
					convertedValueNullable = PartnershipType.Wertegemeinschaft;
					break;
				default:
					convertedValueNullable = null;
					break;
			}

			// The zero value is assigned only so the out parameter is set. The false return is
			// what signals a failed mapping.
			convertedValue = convertedValueNullable ?? (PartnershipType)0;

			// HasValue is equivalent to the != null test used in the other methods.
			return convertedValueNullable.HasValue;
		}

		protected override bool TryConvertValue(PartnershipType value, out EnmPartnership convertedValue)
		{
			EnmPartnership? convertedValueNullable;

			// This must stay the exact inverse of the switch above, so a value converted out and
			// back keeps its identity.
			switch (value)
			{
				case PartnershipType.KollektivGesellschaft:
					convertedValueNullable = EnmPartnership.ENUM_KOLLEKTIV;
					break;
				case PartnershipType.Kommanditgesellschaft:
					convertedValueNullable = EnmPartnership.ENUM_KOMMANDIT;
					break;
				case PartnershipType.ErbenGemeinschaft:
					convertedValueNullable = EnmPartnership.ENUM_ERBENGEMEINSCHAFT;
					break;
				case PartnershipType.EinfacheGesellschaft:
					convertedValueNullable = EnmPartnership.ENUM_EINFACHE_GESELLSCHAFT;
					break;
				case PartnershipType.Wertegemeinschaft:
					convertedValueNullable = EnmPartnership.ENUM_WG;
					break;
				default:
					convertedValueNullable = null;
					break;
			}

			convertedValue = convertedValueNullable ?? (EnmPartnership)0;

			return convertedValueNullable != null;
		}

		#endregion
	}
}
