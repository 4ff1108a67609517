/*
 * Extends the after-tax legal-body parameters with a list of canton short names. The only
 * constructor passes every other argument, in the same order, to the base constructor and always
 * supplies EnmTaxPayee.All as the taxpayee. Callers therefore cannot choose a narrower taxpayee at
 * construction, although the inherited TaxPayee property can still be set afterwards. The optional
 * arguments use the same defaults as the base constructor: zero for amounts, false for
 * withTentatives, null for the four rate definitions and -1 for period. Unlike its base class,
 * this type declares no parameterless constructor, so it can only be built by supplying the
 * required arguments.
 */
using System;
using System.Collections.Generic;

namespace VelbeVik.Interface
{
	/// <summary>
	/// Parameters for taxes computation for legal bodies - after taxes; summary
	/// </summary>
	[Serializable]
	public class TaxesLegalBodiesAfterTaxesListParams : TaxesLegalBodiesAfterTaxesParams
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TaxesLegalBodiesAfterTaxesListParams" /> class.
		/// </summary>
		public TaxesLegalBodiesAfterTaxesListParams(IEnumerable<string> shortnameCantonList, Int32 year,
		                                            String shortnameCanton, String nameMunicipality,
		                                            EnmLegalBodyType legalForm,
		                                            Decimal taxableProfitFederation, Decimal taxableProfitCanton,
		                                            Decimal taxableProfitRegular, Decimal taxableCapital,
		                                            Decimal taxableProfitSpecialRateCanton,
		                                            Boolean idealPurpose,
		                                            Decimal participationDeductionFederation = Decimal.Zero,
		                                            Decimal participationDeductionCanton = Decimal.Zero,
		                                            Decimal participationDeductionCapital = Decimal.Zero,
		                                            Decimal proportionalCapital = Decimal.Zero,
		                                            Decimal dividendNextYear = Decimal.Zero,
		                                            Decimal diffAmount = Decimal.Zero,
		                                            Boolean withTentatives = false,
		                                            Decimal? ratedefProfitFederation = null,
		                                            Decimal? ratedefProfitCanton = null,
		                                            Decimal? ratedefProfitRegular = null,
		                                            Decimal? ratedefCapital = null,
		                                            Int32 period = -1,
		                                            Decimal realEstateValue = Decimal.Zero,
			                                        Decimal grossIncomeWholesale = Decimal.Zero,
		                                            Decimal grossIncomeFabrication = Decimal.Zero,
		                                            Decimal grossIncomeMisc = Decimal.Zero,
		                                            Decimal investedCapital = Decimal.Zero)
			: base(year, shortnameCanton, nameMunicipality, legalForm, taxableProfitFederation, taxableProfitCanton,
			       taxableProfitRegular, taxableCapital, taxableProfitSpecialRateCanton, idealPurpose,
			       participationDeductionFederation, participationDeductionCanton, participationDeductionCapital,
			       proportionalCapital, dividendNextYear, diffAmount, withTentatives,
			       ratedefProfitFederation, ratedefProfitCanton, ratedefProfitRegular, ratedefCapital, period,
			       realEstateValue, grossIncomeWholesale, grossIncomeFabrication, grossIncomeMisc, investedCapital, EnmTaxPayee.All)
		{
			// The sequence is stored as given, without a null check or copy. A null argument
			// leaves the property null, and a lazily evaluated sequence is enumerated each time
			// the property is read and iterated, not here.
			this.ShortnameCantonList = shortnameCantonList;
		}

		/// <summary>
		/// Gets or sets the shortname canton list.
		/// ZG Only.
		/// </summary>
		/// <value>
		/// The shortname canton list.
		/// </value>
		public IEnumerable<String> ShortnameCantonList { get; set; }
	}
}
