using System;

namespace VelbeVik.Interface
{
	/// <summary>
	/// Parameters for taxes computation for legal bodies - after taxes
	/// </summary>
	[Serializable]
	public class TaxesLegalBodiesAfterTaxesParams : TaxesLegalBodiesParams
	{
		/// <summary>
		/// Parameterless constructor for callers that fill properties afterwards. Every property
		/// keeps its type default, so Period is 0 here rather than the -1 default of the full
		/// constructor, and TaxPayee is the enum's zero value rather than explicitly
		/// EnmTaxPayee.All.
		/// </summary>
		public TaxesLegalBodiesAfterTaxesParams()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TaxesLegalBodiesAfterTaxesParams"/> class.
		/// </summary>
		/// <param name="year"></param>
		/// <param name="shortnameCanton"></param>
		/// <param name="nameMunicipality"></param>
		/// <param name="legalForm"></param>
		/// <param name="taxableProfitFederation"></param>
		/// <param name="taxableProfitCanton"></param>
		/// <param name="taxableProfitRegular"></param>
		/// <param name="taxableCapital"></param>
		/// <param name="taxableProfitSpecialRateCanton"></param>
		/// <param name="idealPurpose"></param>
		/// <param name="participationDeductionFederation"></param>
		/// <param name="participationDeductionCanton"></param>
		/// <param name="participationDeductionCapital"></param>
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
		/// <param name="taxPayee"></param>
		public TaxesLegalBodiesAfterTaxesParams(Int32 year,
		                                        String shortnameCanton, String nameMunicipality, EnmLegalBodyType legalForm,
		                                        Decimal taxableProfitFederation,
		                                        Decimal taxableProfitCanton, Decimal taxableProfitRegular,
		                                        Decimal taxableCapital, Decimal taxableProfitSpecialRateCanton,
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
		                                        Decimal investedCapital = Decimal.Zero,
		                                        EnmTaxPayee taxPayee = EnmTaxPayee.All)
			: base(year, shortnameCanton, nameMunicipality, legalForm, proportionalCapital,
			       dividendNextYear, diffAmount, withTentatives,
			       ratedefProfitFederation, ratedefProfitCanton, ratedefProfitRegular, ratedefCapital, period, 
				   realEstateValue, grossIncomeWholesale, grossIncomeFabrication, grossIncomeMisc, investedCapital,
			       idealPurpose)
		{
			// The base constructor receives only the shared settings; the taxable profit, capital
			// and participation deduction amounts exist only on this class and must be assigned
			// here, or they stay zero.
			this.TaxableProfitSpecialRateCanton = taxableProfitSpecialRateCanton;
			this.TaxableProfitFederation = taxableProfitFederation;
			this.TaxableProfitCanton = taxableProfitCanton;
			this.TaxableProfitRegular = taxableProfitRegular;
			this.TaxableCapital = taxableCapital;
			this.ParticipationDeductionFederation = participationDeductionFederation;
			this.ParticipationDeductionCanton = participationDeductionCanton;
			this.ParticipationDeductionCapital = participationDeductionCapital;
			// Stored last, but it does not depend on the assignments above it; any order works
			// because each is a plain auto-property.
			this.TaxPayee = taxPayee;
		}

		/// <summary>
		/// Gets or sets the taxable profit
		/// </summary>
		/// <value>
		/// The taxable profit.
		/// </value>
		public Decimal TaxableProfitSpecialRateCanton { get; set; }

		/// <summary>
		/// Gets or sets the taxable profit federation.
		/// </summary>
		/// <value>
		/// The taxable profit federation.
		/// </value>
		public Decimal TaxableProfitFederation { get; set; }

		/// <summary>
		/// Gets or sets the taxable profit canton.
		/// </summary>
		/// <value>
		/// The taxable profit canton.
		/// </value>
		public Decimal TaxableProfitCanton { get; set; }

		/// <summary>
		/// Gets or sets the taxable profit regular.
		/// </summary>
		/// <value>
		/// The taxable profit regular.
		/// </value>
		public Decimal TaxableProfitRegular { get; set; }

		/// <summary>
		/// Gets or sets the taxable capital.
		/// </summary>
		/// <value>
		/// The taxable capital.
		/// </value>
		public Decimal TaxableCapital { get; set; }

		/// <summary>
		/// Gets or sets the participation deduction federation.
		/// </summary>
		/// <value>
		/// The participation deduction federation.
		/// </value>
		public Decimal ParticipationDeductionFederation { get; set; }

		/// <summary>
		/// Gets or sets the participation deduction canton.
		/// </summary>
		/// <value>
		/// The participation deduction canton.
		/// </value>
		public Decimal ParticipationDeductionCanton { get; set; }

		/// <summary>
		/// Gets or sets the participation deduction capital.
		/// </summary>
		/// <value>
		/// The participation deduction capital.
		/// </value>
		public Decimal ParticipationDeductionCapital { get; set; }

		/// <summary>
		/// Taxpayer (federation, canton, municipality).
		/// </summary>
		public EnmTaxPayee TaxPayee { get; set; }
	}
}
