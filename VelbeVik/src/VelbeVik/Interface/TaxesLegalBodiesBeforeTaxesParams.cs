using System;

namespace VelbeVik.Interface
{
	/// <summary>
	/// Parameters for taxes computation for legal bodies - before taxes
	/// </summary>
	[Serializable]
	public class TaxesLegalBodiesBeforeTaxesParams : TaxesLegalBodiesParams
	{
		/// <summary>
		/// Parameterless constructor; Period stays 0 instead of -1, and every amount stays zero
		/// until it is set.
		/// </summary>
		public TaxesLegalBodiesBeforeTaxesParams()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TaxesLegalBodiesBeforeTaxesParams"/> class.
		/// </summary>
		/// <param name="year"></param>
		/// <param name="shortnameCanton"></param>
		/// <param name="nameMunicipality"></param>
		/// <param name="legalForm"></param>
		/// <param name="profitFederation"></param>
		/// <param name="profitCanton"></param>
		/// <param name="profitRealestatesFederation"></param>
		/// <param name="profitRealestatesCanton"></param>
		/// <param name="capitalRealestates"></param>
		/// <param name="profitSpecialRateCanton"></param>
		/// <param name="capital"></param>
		/// <param name="idealPurpose"></param>
		/// <param name="netParticipationDeductionFederation"></param>
		/// <param name="netParticipationDeductionCanton"></param>
		/// <param name="netParticipationDeductionCapital"></param>
		/// <param name="proportionalCapital"></param>
		/// <param name="dividendNextYear"></param>
		/// <param name="diffAmount"></param>
		/// <param name="withTentatives"></param>
		/// <param name="ratedefProfitFederation"></param>
		/// <param name="ratedefProfitCanton"></param>
		/// <param name="ratedefProfitRegular"></param>
		/// <param name="ratedefCapital"></param>
		/// <param name="period"></param>
		/// <param name="realEstateValue"></param>
	    /// <param name="grossIncomeWholesale"></param>
		/// <param name="grossIncomeFabrication"></param>
		/// <param name="grossIncomeMisc"></param>
		/// <param name="investedCapital"></param>
		public TaxesLegalBodiesBeforeTaxesParams(Int32 year,
		                                         String shortnameCanton, String nameMunicipality, EnmLegalBodyType legalForm,
		                                         Decimal profitFederation,
		                                         Decimal profitCanton, Decimal profitRealestatesFederation,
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
			: base(year, shortnameCanton, nameMunicipality, legalForm, proportionalCapital,
			       dividendNextYear, diffAmount, withTentatives,
			       ratedefProfitFederation, ratedefProfitCanton, ratedefProfitRegular, ratedefCapital, period, realEstateValue,
			       grossIncomeWholesale, grossIncomeFabrication, grossIncomeMisc, investedCapital, idealPurpose)
		{
			// The base constructor does not take the profit, capital and net participation
			// deduction amounts, so they are kept only through these assignments.
			this.ProfitFederation = profitFederation;
			this.ProfitCanton = profitCanton;
			// Canton is assigned before federation here, the reverse of the parameter order; keep
			// the names matched when editing, because all of these are Decimal and a swap still
			// compiles.
			this.ProfitRealestatesCanton = profitRealestatesCanton;
			this.ProfitRealestatesFederation = profitRealestatesFederation;
			this.CapitalRealestates = capitalRealestates;
			this.ProfitSpecialRateCanton = profitSpecialRateCanton;
			this.Capital = capital;
			this.NetParticipationDeductionFederation = netParticipationDeductionFederation;
			this.NetParticipationDeductionCanton = netParticipationDeductionCanton;
			this.NetParticipationDeductionCapital = netParticipationDeductionCapital;
		}

		/// <summary>
		/// Gets or sets the profit federation.
		/// </summary>
		/// <value>
		/// The profit federation.
		/// </value>
		public Decimal ProfitFederation { get; set; }

		/// <summary>
		/// Gets or sets the profit canton.
		/// </summary>
		/// <value>
		/// The profit canton.
		/// </value>
		public Decimal ProfitCanton { get; set; }

		/// <summary>
		/// Gets or sets the profit realestates canton.
		/// LU Only.
		/// </summary>
		/// <value>
		/// The profit realestates canton.
		/// </value>
		public Decimal ProfitRealestatesCanton { get; set; }

		/// <summary>
		/// Gets or sets the profit realestates federation.
		/// LU Only.
		/// </summary>
		/// <value>
		/// The profit realestates federation.
		/// </value>
		public Decimal ProfitRealestatesFederation { get; set; }

		/// <summary>
		/// Gets or sets the capital realestates.
		/// </summary>
		/// <value>
		/// The capital realestates.
		/// </value>
		public Decimal CapitalRealestates { get; set; }

		/// <summary>
		/// Gets or sets the profit special rate canton.
		/// UR only --> Ertragssteuer.
		/// </summary>
		/// <value>
		/// The profit special rate canton.
		/// </value>
		public Decimal ProfitSpecialRateCanton { get; set; }

		/// <summary>
		/// Gets or sets the capital.
		/// </summary>
		/// <value>
		/// The capital.
		/// </value>
		public Decimal Capital { get; set; }

		/// <summary>
		/// Gets or sets the participation deduction federation.
		/// </summary>
		/// <value>
		/// The participation deduction federation.
		/// </value>
		public Decimal NetParticipationDeductionFederation { get; set; }

		/// <summary>
		/// Gets or sets the participation deduction canton.
		/// </summary>
		/// <value>
		/// The participation deduction canton.
		/// </value>
		public Decimal NetParticipationDeductionCanton { get; set; }

		/// <summary>
		/// Gets or sets the participation deduction capital.
		/// </summary>
		/// <value>
		/// The participation deduction capital.
		/// </value>
		public Decimal NetParticipationDeductionCapital { get; set; }
	}
}
