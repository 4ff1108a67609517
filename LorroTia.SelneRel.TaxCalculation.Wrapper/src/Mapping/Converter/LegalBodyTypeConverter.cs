/*
 * Translates legal-form values between the application's LegalFormType and the calculation
 * engine's EnmLegalBodyType, with one TryConvertValue override for each direction. Each override
 * switches on its input, keeps the match in a nullable local, and reports through its bool result
 * whether a counterpart exists. Ten names pair up one to one, so any of these values converted and
 * converted back comes out unchanged. Callers reach the overrides through the shared Instance.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using VelbeVik;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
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
				// Created on first access and reused afterwards. Because the constructor is
				// private, this property is the only way to get an instance.
				return s_Instance ?? (s_Instance = new LegalBodyTypeConverter());
			}
		}

		static LegalBodyTypeConverter s_Instance;

		#endregion

		#region EnumConverter Members

		/// <summary>
		/// HoldingRegular and LegalBodyAtSpecialRate are the engine's own kinds with no legal form; they return false.
		/// </summary>
		protected override bool TryConvertValue(EnmLegalBodyType value, out LegalFormType convertedValue)
		{
			// Stays null when no case matches. This is how a missing mapping is told apart from a
			// real mapping whose value happens to equal the enum default.
			LegalFormType? result = null;

			switch (value)
			{
				case EnmLegalBodyType.CorporateEntity:
					result = LegalFormType.CorporateEntity;
					break;
				case EnmLegalBodyType.Cooperative:
					result = LegalFormType.Cooperative;
					break;
				case EnmLegalBodyType.InvestmentCompany:
					result = LegalFormType.InvestmentCompany;
					break;
				case EnmLegalBodyType.HoldingCompany:
					result = LegalFormType.HoldingCompany;
					break;
				case EnmLegalBodyType.DomiciliaryCompany:
					result = LegalFormType.DomiciliaryCompany;
					break;
				case EnmLegalBodyType.ManagementCompany:
					result = LegalFormType.ManagementCompany;
					break;
				case EnmLegalBodyType.Association:
					result = LegalFormType.Association;
					break;
				case EnmLegalBodyType.Foundation:
					result = LegalFormType.Foundation;
					break;
				// This is the only pair whose names differ: OtherLegalBody maps to
				// OtherLegalEntity, and the reverse switch maps it back.
				case EnmLegalBodyType.OtherLegalBody:
					result = LegalFormType.OtherLegalEntity;
					break;
				case EnmLegalBodyType.CollectiveCapitalInvestments:
					result = LegalFormType.CollectiveCapitalInvestments;
					break;
			}

			// The out parameter must be assigned on every path, so an unmatched input yields
			// default(LegalFormType). Callers should read it only when the method returns true.
			convertedValue = result ?? default(LegalFormType);

			return result.HasValue;
		}

		/// <summary>
		/// Mirrors the switch above, so each of the ten legal forms maps back to the engine value
		/// it came from. Any LegalFormType without a case here returns false.
		/// </summary>
		protected override bool TryConvertValue(LegalFormType value, out EnmLegalBodyType convertedValue)
		{
			EnmLegalBodyType? result = null;

			switch (value)
			{
				case LegalFormType.CorporateEntity:
					result = EnmLegalBodyType.CorporateEntity;
					break;
				case LegalFormType.Cooperative:
					result = EnmLegalBodyType.Cooperative;
					break;
				case LegalFormType.InvestmentCompany:
					result = EnmLegalBodyType.InvestmentCompany;
					break;
				case LegalFormType.HoldingCompany:
					result = EnmLegalBodyType.HoldingCompany;
					break;
				case LegalFormType.DomiciliaryCompany:
					result = EnmLegalBodyType.DomiciliaryCompany;
					break;
				case LegalFormType.ManagementCompany:
					result = EnmLegalBodyType.ManagementCompany;
					break;
				case LegalFormType.Association:
					result = EnmLegalBodyType.Association;
					break;
				case LegalFormType.Foundation:
					result = EnmLegalBodyType.Foundation;
					break;
				case LegalFormType.OtherLegalEntity:
					result = EnmLegalBodyType.OtherLegalBody;
					break;
				case LegalFormType.CollectiveCapitalInvestments:
					result = EnmLegalBodyType.CollectiveCapitalInvestments;
					break;
			}

			// On failure the out parameter holds default(EnmLegalBodyType). That value may be a
			// named engine member, so only the return value signals success.
			convertedValue = result ?? default(EnmLegalBodyType);

			return result.HasValue;
		}

		#endregion
	}
}
