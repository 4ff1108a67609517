/*
 * Converts partnership states between the application's PartnershipType and the engine's
 * EnmPartnership, using a nullable-result switch in each direction and a bool that tells whether a
 * counterpart exists. Five states pair up. Married/Marriage and Cohabiting/Concubinage are the
 * pairs whose names differ between the two sides.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using VelbeVik.Models;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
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
				// Created on first access and reused afterwards. The private constructor keeps
				// this property the only source of instances.
				return s_Instance ?? (s_Instance = new PartnershipTypeConverter());
			}
		}

		static PartnershipTypeConverter s_Instance;

		#endregion

		#region EnumConverter Members

		/// <summary>
		/// The engine's other states (single parent, divorced, widowed, the partnerships of companies) have no
		/// application counterpart and return false.
		/// </summary>
		protected override bool TryConvertValue(EnmPartnership value, out PartnershipType convertedValue)
		{
			// Null here means no application counterpart. That outcome is returned as false rather
			// than guessed.
			PartnershipType? result = null;

			switch (value)
			{
				case EnmPartnership.Single:
					result = PartnershipType.Single;
					break;
				case EnmPartnership.Married:
					result = PartnershipType.Marriage;
					break;
				case EnmPartnership.RegisteredPartnership:
					result = PartnershipType.Registered;
					break;
				case EnmPartnership.Cohabiting:
					result = PartnershipType.Concubinage;
					break;
				case EnmPartnership.Separated:
					result = PartnershipType.Separated;
					break;
			}

			// Unmatched inputs still assign default(PartnershipType), because the out parameter
			// must be set on every path.
			convertedValue = result ?? default(PartnershipType);

			return result.HasValue;
		}

		/// <summary>
		/// Reverses the five pairs above. Any PartnershipType without a case, such as an undefined
		/// integer cast to the enum, returns false.
		/// </summary>
		protected override bool TryConvertValue(PartnershipType value, out EnmPartnership convertedValue)
		{
			EnmPartnership? result = null;

			switch (value)
			{
				case PartnershipType.Single:
					result = EnmPartnership.Single;
					break;
				case PartnershipType.Marriage:
					result = EnmPartnership.Married;
					break;
				case PartnershipType.Registered:
					result = EnmPartnership.RegisteredPartnership;
					break;
				case PartnershipType.Concubinage:
					result = EnmPartnership.Cohabiting;
					break;
				case PartnershipType.Separated:
					result = EnmPartnership.Separated;
					break;
			}

			convertedValue = result ?? default(EnmPartnership);

			return result.HasValue;
		}

		#endregion
	}
}
