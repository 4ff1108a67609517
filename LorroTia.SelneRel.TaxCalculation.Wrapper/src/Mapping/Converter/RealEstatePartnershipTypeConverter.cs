/*
 * Converts between the real-estate partnership states of RealEstatePartnershipType and the general
 * PartnershipType. The forward switch handles six values and the reverse switch five, because
 * MarriageSeparate folds into Marriage. Each direction keeps its result nullable, writes the enum
 * default into the out parameter when nothing matches, and returns whether a case matched.
 */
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
				// Created on first access and reused afterwards. The private constructor makes
				// this property the only way to obtain the converter.
				return s_Instance ?? (s_Instance = new RealEstatePartnershipTypeConverter());
			}
		}

		static RealEstatePartnershipTypeConverter s_Instance;

		#endregion

		#region EnumConverter Members

		/// <summary>
		/// A married couple selling separately (MarriageSeparate) is a marriage for the family; converting it
		/// back therefore yields Marriage, not the original value.
		/// </summary>
		protected override bool TryConvertValue(RealEstatePartnershipType value, out PartnershipType convertedValue)
		{
			// Stays null for any RealEstatePartnershipType without a case, and that is what makes
			// the method return false.
			PartnershipType? result = null;

			switch (value)
			{
				case RealEstatePartnershipType.Single:
					result = PartnershipType.Single;
					break;
				case RealEstatePartnershipType.Marriage:
					result = PartnershipType.Marriage;
					break;
				case RealEstatePartnershipType.Registered:
					result = PartnershipType.Registered;
					break;
				case RealEstatePartnershipType.Concubinage:
					result = PartnershipType.Concubinage;
					break;
				case RealEstatePartnershipType.Separated:
					result = PartnershipType.Separated;
					break;
				// Example: MarriageSeparate becomes Marriage here, and Marriage then becomes
				// RealEstatePartnershipType.Marriage in the reverse switch. It is the only value
				// in this converter that changes over a round trip.
				case RealEstatePartnershipType.MarriageSeparate:
					result = PartnershipType.Marriage;
					break;
			}

			convertedValue = result ?? default(PartnershipType);

			return result.HasValue;
		}

		/// <summary>
		/// No case produces MarriageSeparate. A caller that must keep that distinction has to hold
		/// on to the original value instead of converting back.
		/// </summary>
		protected override bool TryConvertValue(PartnershipType value, out RealEstatePartnershipType convertedValue)
		{
			RealEstatePartnershipType? result = null;

			switch (value)
			{
				case PartnershipType.Single:
					result = RealEstatePartnershipType.Single;
					break;
				case PartnershipType.Marriage:
					result = RealEstatePartnershipType.Marriage;
					break;
				case PartnershipType.Registered:
					result = RealEstatePartnershipType.Registered;
					break;
				case PartnershipType.Concubinage:
					result = RealEstatePartnershipType.Concubinage;
					break;
				case PartnershipType.Separated:
					result = RealEstatePartnershipType.Separated;
					break;
			}

			// On failure the out parameter holds default(RealEstatePartnershipType), so callers
			// must check the return value before using it.
			convertedValue = result ?? default(RealEstatePartnershipType);

			return result.HasValue;
		}

		#endregion
	}
}
