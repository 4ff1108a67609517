using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
	/// <summary>
	/// Employment income, deductions and occupational expenses for the main and the secondary job,
	/// each for canton and federal. Federal values are nullable; canton values are not, except the
	/// two overall totals.
	/// </summary>
	[Serializable]
	public class DetailPurchaseResult : ResultBase
	{
        /// <summary>
        /// Bruttolohn Hauptberuf Kanton
        /// </summary>
        [ExportableValue("grossIncomeCanton")]
        public decimal EmploymentGrossCanton { get; set; }

        /// <summary>
        /// Bruttolohn Hauptberuf Bund
        /// </summary>
        [ExportableValue("grossIncomeFederal")]
        public decimal? EmploymentGrossFederal { get; set; }

        /// <summary>
        /// Nettolohn Hauptberuf Kanton
        /// </summary>
        [ExportableValue("netIncomeCanton")]
        public decimal EmploymentNetCanton { get; set; }

        /// <summary>
        /// Nettolohn Hauptberuf Bund
        /// </summary>
        [ExportableValue("netIncomeFederal")]
        public decimal? EmploymentNetFederal { get; set; }

        /// <summary>
        /// Nettoeinkommen Hauptberuf
        /// </summary>
        [ExportableValue("netIncomeLeading")]
		public decimal NetIncomeLeading { get; set; }

        /// <summary>
        /// Nettoeinkommen Nebenerwerb
        /// </summary>
        [ExportableValue("netIncomeSecond")]
        public decimal NetIncomeSecond { get; set; }

        /// <summary>
        /// Familienzulage Kanton
        /// </summary>
        [ExportableValue("familyAllowanceCanton")]
		public decimal FamilyAllowanceCanton { get; set; }

        /// <summary>
        /// Familienzulage Bund
        /// </summary>
        [ExportableValue("familyAllowanceFederal")]
		public decimal? FamilyAllowanceFederal { get; set; }

        /// <summary>
        /// Sozialabgaben Haupterwerb
        /// </summary>
        [ExportableValue("socialContributionsLeading")]
        public decimal SocialDeductionsLeading { get; set; }

        /// <summary>
        /// Sozialabgaben Nebenerwerb
        /// </summary>
        [ExportableValue("socialContributionsSecond")]
        public decimal SocialDeductionsSecond { get; set; }

        /// <summary>
        /// Sozialabgaben Kanton
        /// </summary>
        [ExportableValue("socialContributionsCanton")]
        public decimal SocialDeductionsCanton { get; set; }

        /// <summary>
        /// Sozialabgaben Bund
        /// </summary>
        [ExportableValue("socialContributionsFederal")]
        public decimal? SocialDeductionsFederal { get; set; }

        /// <summary>
        /// BVG-Abgaben Kanton
        /// </summary>
        [ExportableValue("lobContributionsCanton")]
		public decimal LobContributionsCanton { get; set; }

        /// <summary>
        /// BVG-Abgaben Bund
        /// </summary>
        [ExportableValue("lobContributionsFederal")]
		public decimal? LobContributionsFederal { get; set; }


        /// <summary>
        /// Berufsauslagen, Pauschalen Kanton
        /// </summary>
        [ExportableValue("occupationalExpensesCanton")]
        public decimal OccupationalExpensesCantonLeading { get; set; }

        /// <summary>
        /// Berufsauslagen, Reisekosten Kanton
        /// </summary>
        [ExportableValue("occupationalExpensesTravelCostsCantonLeading")]
        public decimal OccupationalExpensesTravelCostsCantonLeading { get; set; }

        /// <summary>
        /// Berufsauslagen, Mittagessenskosten Kanton
        /// </summary>
        [ExportableValue("occupationalExpensesLunchOutCostsCantonLeading")]
        public decimal OccupationalExpensesLunchOutCostsCantonLeading { get; set; }

        /// <summary>
        /// Berufsauslagen, Wochenaufenthaltskosten Kanton
        /// </summary>
        [ExportableValue("occupationalExpensesWeeklyStayCostsCantonLeading")]
        public decimal OccupationalExpensesWeeklyStayCostsCantonLeading { get; set; }

        /// <summary>
        /// Berufsauslagen, Zweitverdiener Kanton
        /// </summary>
        [ExportableValue("occupationalExpensesSecondIncomeCantonLeading")]
        public decimal OccupationalExpensesSecondIncomeCantonLeading { get; set; }

        /// <summary>
        /// Berufsauslagen, Total Kanton
        /// </summary>
        [ExportableValue("occupationalExpensesTotalCantonLeading")]
        public decimal OccupationalExpensesTotalCantonLeading { get; set; }


        /// <summary>
        /// Berufsauslagen, Pauschalen Kanton
        /// </summary>
        [ExportableValue("occupationalExpensesCantonSecond")]
        public decimal OccupationalExpensesCantonSecond { get; set; }

        /// <summary>
        /// Berufsauslagen, Reisekosten Kanton
        /// </summary>
        [ExportableValue("occupationalExpensesTravelCostsCantonSecond")]
        public decimal OccupationalExpensesTravelCostsCantonSecond { get; set; }

        /// <summary>
        /// Berufsauslagen, Mittagessenskosten Kanton
        /// </summary>
        [ExportableValue("occupationalExpensesLunchOutCostsCantonSecond")]
        public decimal OccupationalExpensesLunchOutCostsCantonSecond { get; set; }

        /// <summary>
        /// Berufsauslagen, Wochenaufenthaltskosten Kanton
        /// </summary>
        [ExportableValue("occupationalExpensesWeeklyStayCostsCantonSecond")]
        public decimal OccupationalExpensesWeeklyStayCostsCantonSecond { get; set; }

        /// <summary>
        /// Berufsauslagen, Zweitverdiener Kanton
        /// </summary>
        [ExportableValue("occupationalExpensesSecondIncomeCantonSecond")]
        public decimal OccupationalExpensesSecondIncomeCantonSecond { get; set; }

        /// <summary>
        /// Berufsauslagen, Total Kanton
        /// </summary>
        [ExportableValue("occupationalExpensesTotalCantonSecond")]
        public decimal OccupationalExpensesTotalCantonSecond { get; set; }



        /// <summary>
        /// Berufsauslagen, Pauschalen Bund
        /// </summary>
        [ExportableValue("occupationalExpensesFederal")]
        public decimal? OccupationalExpensesFederalLeading { get; set; }

        /// <summary>
        /// Berufsauslagen, Reisekosten Bund
        /// </summary>
        [ExportableValue("occupationalExpensesTravelCostsFederalLeading")]
        public decimal? OccupationalExpensesTravelCostsFederalLeading { get; set; }

        /// <summary>
        /// Berufsauslagen, Mittagessenskosten Bund
        /// </summary>
        [ExportableValue("occupationalExpensesLunchOutCostsFederalLeading")]
        public decimal? OccupationalExpensesLunchOutCostsFederalLeading { get; set; }

        /// <summary>
        /// Berufsauslagen, Wochenaufenthaltskosten
        /// </summary>
        [ExportableValue("occupationalExpensesWeeklyStayCostsFederalLeading")]
        public decimal? OccupationalExpensesWeeklyStayCostsFederalLeading { get; set; }

        /// <summary>
        /// Berufsauslagen, Zweitverdienerpauschale Bund
        /// </summary>
        [ExportableValue("occupationalExpensesSecondIncomeFederalLeading")]
        public decimal? OccupationalExpensesSecondIncomeFederalLeading { get; set; }

        /// <summary>
        /// Berufsauslagen, Total Bund
        /// </summary>
        [ExportableValue("occupationalExpensesTotalFederalLeading")]
        public decimal? OccupationalExpensesTotalFederalLeading { get; set; }



        /// <summary>
        /// Berufsauslagen, Pauschalen Bund
        /// </summary>
        [ExportableValue("occupationalExpensesFederalSecond")]
        public decimal? OccupationalExpensesFederalSecond { get; set; }

        /// <summary>
        /// Berufsauslagen, Reisekosten Bund
        /// </summary>
        [ExportableValue("occupationalExpensesTravelCostsFederalSecond")]
        public decimal? OccupationalExpensesTravelCostsFederalSecond { get; set; }

        /// <summary>
        /// Berufsauslagen, Mittagessenskosten Bund
        /// </summary>
        [ExportableValue("occupationalExpensesLunchOutCostsFederalSecond")]
        public decimal? OccupationalExpensesLunchOutCostsFederalSecond { get; set; }

        /// <summary>
        /// Berufsauslagen, Wochenaufenthaltskosten
        /// </summary>
        [ExportableValue("occupationalExpensesWeeklyStayCostsFederalSecond")]
        public decimal? OccupationalExpensesWeeklyStayCostsFederalSecond { get; set; }

        /// <summary>
        /// Berufsauslagen, Zweitverdienerpauschale Bund
        /// </summary>
        [ExportableValue("occupationalExpensesSecondIncomeFederalSecond")]
        public decimal? OccupationalExpensesSecondIncomeFederalSecond { get; set; }

        /// <summary>
        /// Berufsauslagen, Total Bund
        /// </summary>
        [ExportableValue("occupationalExpensesTotalFederalSecond")]
        public decimal? OccupationalExpensesTotalFederalSecond { get; set; }



        /// <summary>
        ///  Berufsauslagen, Total Bund
        /// </summary>
        [ExportableValue("occupationalExpensesTotalFederal")]
        public decimal? OccupationalExpensesTotalFederal { get; set; }

        /// <summary>
        ///  Berufsauslagen, Total Kanton
        /// </summary>
        [ExportableValue("occupationalExpensesTotalCanton")]
        public decimal? OccupationalExpensesTotalCanton { get; set; }

        /// <summary>
        /// Einkommen ohne Erwerbstätigkeit Kanton
        /// </summary>
        [ExportableValue("otherIncomeCanton")]
        public decimal OtherIncomeCanton { get; set; }

        /// <summary>
        /// Einkommen ohne Erwerbstätigkeit Bund
        /// </summary>
        [ExportableValue("otherIncomeFederal")]
        public decimal? OtherIncomeFederal { get; set; }

        /// <summary>
        ///  5.3  Netto Einkommen übrige Kategorie Kanton
        /// </summary>
        [ExportableValue("netIncome")]
        public decimal NetIncome { get; set; }

        /// <summary>
        /// Whether a LOB contribution applies to the main or to the secondary job; the contribution
        /// amounts are held per level further up.
        /// </summary>
        [ExportableValue("hasLobLeading")]
        public bool HasLobLeading { get; set; }

        [ExportableValue("hasLobSecond")]
        public bool HasLobSecond { get; set; }

        /// <summary>
        /// Nichterwerbstätigenbeitrag Kanton
        /// </summary>
        [ExportableValue("oasiContributionsNonGainfulCanton")]
        public decimal OasiContributionsNonGainfulCanton { get; set; }

        /// <summary>
        /// Nichterwerbstätigenbeitrag Bund
        /// </summary>
        [ExportableValue("oasiContributionsNonGainfulFederal")]
        public decimal? OasiContributionsNonGainfulFederal { get; set; }
    }
}
