using System;
using System.Collections.Generic;

namespace VelbeVik.Interface
{
	/// <summary>
	/// Parameters for taxes computation for legal bodies - before taxes; summary
	/// </summary>
	[Serializable]
	public class TaxesLegalBodiesBeforeTaxesListParams : TaxesLegalBodiesBeforeTaxesParams
	{
		/// <summary>
		/// Parameterless constructor; ShortnameCantonList stays null until it is assigned, and all
		/// amounts stay zero.
		/// </summary>
		public TaxesLegalBodiesBeforeTaxesListParams()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TaxesLegalBodiesBeforeTaxesListParams" /> class.
		/// </summary>
		/// <param name="shortnameCantonList">The shortname canton list.</param>
		/// <param name="year">The year.</param>
		/// <param name="shortnameCanton">The shortname canton.</param>
		/// <param name="nameMunicipality">The name municipality.</param>
		/// <param name="legalForm">The legal form.</param>
		/// <param name="profitFederation">The profit federation.</param>
		/// <param name="profitCanton">The profit canton.</param>
		/// <param name="profitRealestatesFederation">The profit realestates federation.</param>
		/// <param name="profitRealestatesCanton">The profit realestates canton.</param>
		/// <param name="capitalRealestates">The capital realestates.</param>
		/// <param name="profitSpecialRateCanton">The profit special rate canton.</param>
		/// <param name="capital">The capital.</param>
		/// <param name="idealPurpose">if set to <c>true</c> [ideal purpose].</param>
		/// <param name="netParticipationDeductionFederation">The participation deduction federation.</param>
		/// <param name="netParticipationDeductionCanton">The participation deduction canton.</param>
		/// <param name="netParticipationDeductionCapital">The participation deduction capital.</param>
		/// <param name="proportionalCapital">The proportional capital.</param>
		/// <param name="dividendNextYear">The dividend next year.</param>
		/// <param name="diffAmount">The diff amount.</param>
		/// <param name="withTentatives">if set to <c>true</c> [with tentatives].</param>
		/// <param name="ratedefProfitFederation">The ratedef profit federation.</param>
		/// <param name="ratedefProfitCanton">The ratedef profit canton.</param>
		/// <param name="ratedefProfitRegular">The ratedef profit regular.</param>
		/// <param name="ratedefCapital">The ratedef capital.</param>
		/// <param name="period">The period.</param>
		/// <param name="realEstateValue">The real estate value.</param>
	    /// <param name="grossIncomeWholesale">The gross income wholesale.</param>
		/// <param name="grossIncomeFabrication">The gross income fabrication.</param>
		/// <param name="grossIncomeMisc">The gross income misc.</param>
		/// <param name="investedCapital">The invested capital.</param>
		public TaxesLegalBodiesBeforeTaxesListParams(IEnumerable<String> shortnameCantonList, Int32 year,
		                                             String shortnameCanton, String nameMunicipality,
		                                             EnmLegalBodyType legalForm,
		                                             Decimal profitFederation, Decimal profitCanton,
		                                             Decimal profitRealestatesFederation,
		                                             Decimal profitRealestatesCanton, Decimal capitalRealestates,
		                                             Decimal profitSpecialRateCanton, Decimal capital,
		                                             Boolean idealPurpose,
		                                             Decimal netParticipationDeductionFederation = Decimal.Zero,
		                                             Decimal netParticipationDeductionCanton = Decimal.Zero,
		                                             Decimal netParticipationDeductionCapital = Decimal.Zero,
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
			: base(year, shortnameCanton, nameMunicipality, legalForm, profitFederation, profitCanton,
			       profitRealestatesFederation, profitRealestatesCanton, capitalRealestates, profitSpecialRateCanton,
			       capital, idealPurpose, netParticipationDeductionFederation, netParticipationDeductionCanton,
			       netParticipationDeductionCapital, proportionalCapital, dividendNextYear, diffAmount, withTentatives,
			       ratedefProfitFederation, ratedefProfitCanton, ratedefProfitRegular, ratedefCapital, period, realEstateValue,
			       grossIncomeWholesale, grossIncomeFabrication, grossIncomeMisc, investedCapital)
		{
			// The list is stored as given, neither copied nor checked. A null or empty list
			// reaches the computation unchanged, and a lazy sequence is enumerated only when it is
			// read.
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
