/*
 * Holds one property's result figures on top of ResultBase. These cover canton and federal
 * expenses, notional rental values, rental income, mortgage interests and ground rent, plus the
 * mortgage, taxable property value, period length and ownership shares. Canton figures are
 * decimals that start at 0, while federal figures are nullable and start null. The two
 * sub-objects, RepartitionAssets and RepartitionIncome, are null until assigned.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
	[Serializable]
	public class DetailRealEstateResult : ResultBase
	{
        /// <summary>
        /// Sonderlasten Kanton
        /// </summary>
        [ExportableValue("expensesCanton")]
        public decimal ExpensesCanton { get; set; }

        /// <summary>
        /// Sonderlasten Bund
        /// </summary>
        [ExportableValue("expensesFederal")]
        public decimal? ExpensesFederal { get; set; }

        /// <summary>
        /// Mortgage is a single value with no canton and federal pair.
        /// </summary>
        [ExportableValue("mortgage")]
		public decimal Mortgage { get; set; }

		/// <summary>
		/// Eigenmietwerte Kanton
		/// </summary>
		[ExportableValue("notionalRentalValueCanton")]
		public decimal NotionalRentalValueCanton { get; set; }

        /// <summary>
        /// Eigenmietwerte Bund
        /// </summary>
        [ExportableValue("notionalRentalValueFederal")]
        public decimal? NotionalRentalValueFederal { get; set; }

    	/// <summary>
        /// Ertragssumme Kanton
        /// </summary>
        [ExportableValue("rentalIncomeCanton")]
        public decimal RentalIncomeCanton { get; set; }

        /// <summary>
        /// Ertragssumme Bund
        /// </summary>
        [ExportableValue("rentalIncomeFederal")]
        public decimal? RentalIncomeFederal { get; set; }

        /// <summary>
        /// steuerbarer Liegenschaftswert
        /// </summary>
        [ExportableValue("taxablePropertyValue")]
		public decimal TaxablePropertyValue { get; set; }

        /// <summary>
        /// Steuerperiode
        /// </summary>
        [ExportableValue("taxPeriod")]
        public int PeriodLength { get; set; }

        /// <summary>
        /// Follows the pattern of the other pairs: the canton value is non-nullable and the federal
        /// value nullable.
        /// </summary>
        [ExportableValue("mortgageInterestsCanton")]
        public decimal MortgageInterestsCanton { get; set; }

        [ExportableValue("mortgageInterestsFederal")]
        public decimal? MortgageInterestsFederal { get; set; }

        [ExportableValue("groundRentFederal")]
        public decimal? GroundRentFederal { get; set; }

        [ExportableValue("groundRentCanton")]
        public decimal GroundRentCanton { get; set; }
        
        /// <summary>
        /// Only a canton value exists for this correction; there is no federal counterpart.
        /// </summary>
        [ExportableValue("propertyValueGainIncreaseCorrectionCanton")]
        public decimal PropertyValueGainIncreaseCorrectionCanton { get; set; }

        [ExportableValue("shareOfPropertyOccupiedByOwner")]
        public decimal ShareOfPropertyOccupiedByOwner { get; set; }

        /// <summary>
        /// The per-person shares are nullable and carry no ExportableValue key, unlike the
        /// owner-occupied share above.
        /// </summary>
        public decimal? ShareOfPropertyPerson1 { get; set; }
        public decimal? ShareOfPropertyPerson2 { get; set; }


        /// <summary>
        /// Details Aufteilung Liegenschaft
        /// </summary>
        public DetailRealEstateRepartitionAssetsResult RepartitionAssets { get; set; }

        /// <summary>
        /// Details Aufteilung Liegenschaftsertrag
        /// </summary>
        public DetailRealEstateRepartitionIncomeResult RepartitionIncome { get; set; }
	}
}
