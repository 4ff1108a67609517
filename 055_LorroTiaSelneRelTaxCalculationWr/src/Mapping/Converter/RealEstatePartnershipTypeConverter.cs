using LorroTia.SelneRel.BusinessObjects;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
	/// <summary>
	/// Converter between <see cref="RealEstatePartnershipType"/> enum and <see cref="PartnershipType"/> enum.
	/// </summary>
	public class RealEstatePartnershipTypeConverter : EnumConverter<RealEstatePartnershipType, PartnershipType>
	{
		#region Singleton Stuff

		private RealEstatePartnershipTypeConverter()
		{
		}

		public static RealEstatePartnershipTypeConverter Instance
		{
			get
			{
				return s_Instance ?? (s_Instance = new RealEstatePartnershipTypeConverter());
			}
		}

		static RealEstatePartnershipTypeConverter s_Instance;

		#endregion

		#region EnumConverter Members

		/// <summary>
		/// This direction never produces KollektivGesellschaftMitEinerJuristischenPerson, because
		/// no PartnershipType leads to it.
		/// </summary>
		protected override bool TryConvertValue(PartnershipType value, out RealEstatePartnershipType convertedValue)
		{
			RealEstatePartnershipType? convertedValueNullable;

			switch (value)
			{
				case PartnershipType.KollektivGesellschaft:
					convertedValueNullable = RealEstatePartnershipType.KollektivGesellschaft;
					break;
				case PartnershipType.Kommanditgesellschaft:
					convertedValueNullable = RealEstatePartnershipType.Kommanditgesellschaft;
					break;
				case PartnershipType.EinfacheGesellschaft:
					convertedValueNullable = RealEstatePartnershipType.EinfacheGesellschaft;
					break;
				case PartnershipType.ErbenGemeinschaft:
					convertedValueNullable = RealEstatePartnershipType.ErbenGemeinschaft;
					break;
				case PartnershipType.Wertegemeinschaft:
					convertedValueNullable = RealEstatePartnershipType.Wertegemeinschaft;
					break;
				default:
					convertedValueNullable = null;
					break;
			}

			convertedValue = convertedValueNullable ?? (RealEstatePartnershipType)0;

			return convertedValueNullable != null;
		}

		protected override bool TryConvertValue(RealEstatePartnershipType value, out PartnershipType convertedValue)
		{
			PartnershipType? convertedValueNullable;

			switch (value)
			{
				// This direction is not one-to-one. Two real-estate kinds collapse onto
				// Kommanditgesellschaft.
				case RealEstatePartnershipType.KollektivGesellschaft:
					convertedValueNullable = PartnershipType.KollektivGesellschaft;
					break;
				case RealEstatePartnershipType.Kommanditgesellschaft:
				// KollektivGesellschaftMitEinerJuristischenPerson is treated as a
				// Kommanditgesellschaft. Converting it back therefore yields
				// RealEstatePartnershipType.Kommanditgesellschaft, not the original value.
				case RealEstatePartnershipType.KollektivGesellschaftMitEinerJuristischenPerson:
					convertedValueNullable = PartnershipType.Kommanditgesellschaft;
					break;
				case RealEstatePartnershipType.EinfacheGesellschaft:
					convertedValueNullable = PartnershipType.EinfacheGesellschaft;
					break;
				case RealEstatePartnershipType.ErbenGemeinschaft:
					convertedValueNullable = PartnershipType.ErbenGemeinschaft;
					break;
				case RealEstatePartnershipType.Wertegemeinschaft:
					convertedValueNullable = PartnershipType.Wertegemeinschaft;
					break;
				default:
					convertedValueNullable = null;
					break;
			}

			// Values with no case, including any new real-estate kind, get zero here and a false
			// return.
			convertedValue = convertedValueNullable ?? (PartnershipType)0;

			return convertedValueNullable != null;
		}

		#endregion
	}
}
