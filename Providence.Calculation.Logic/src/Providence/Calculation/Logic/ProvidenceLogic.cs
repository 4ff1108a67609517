using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.OasiSelfEmployed;
using Providence.Calculation.Data;

namespace Providence.Calculation.Logic
{
    /// <summary>
    /// Entry points of the provision calculations for the OASI self-employed module and the tax
    /// analyzer. Rates the tax analyzer passes are in per mille.
    /// </summary>
    public static class ProvidenceLogic
    {
        private const decimal PerMille = 1000m;

        public static OasiSelfEmployedResult CalculateOasiSelfEmployed(OasiSelfEmployed oasiSelfEmployed)
        {
            return SelfEmployedOasiCalculator.CalculateOasiSelfEmployed(oasiSelfEmployed);
        }

        /// <summary>
        /// The estimated yearly OASI/DI/IC contribution of a self-employed person, with administration
        /// costs and the family compensation fund contribution.
        /// </summary>
        public static decimal CalculateOasiSelfEmployed(int year, decimal netIncome, decimal investedEquityCapital, decimal administrationCostsRate, decimal familyAllowancesCompensationFundRate, bool beforeOasiReduction)
        {
            return SelfEmployedOasiCalculator.ComputeContributionAmount(year, netIncome, investedEquityCapital,
                administrationCostsRate / PerMille, familyAllowancesCompensationFundRate / PerMille);
        }

        /// <summary>
        /// The social security contributions on a gross salary: OASI, DI, IC and unemployment
        /// insurance at the rates of the year (unemployment up to the maximal insured salary, the
        /// solidarity rate above it), administration costs on the first three, and the given per-mille
        /// rates of the family compensation fund, the accident insurances and the daily allowance;
        /// accident insurance up to the maximal insured salary.
        /// </summary>
        public static decimal CalculateSocialSecurityContribution(int year, decimal grossIncome, bool includeOasi, bool includeDisabilityInsurance,
            bool includeIncomeCompensation, bool includeLossOfAquisitionInsurance, decimal administrationCostsRate, decimal familyAllowancesCompensationFundRate,
            decimal occupationalAccidentRate, decimal nonOccupationalAccidentRate, decimal additionalAccidentInsuranceRate, decimal dailyAllowanceRate)
        {
            ProvidenceDataProvider data = ProvidenceDataProvider.Instance;
            decimal insuredSalary = Math.Min(grossIncome, data.GetAccidentInsuranceMaximalInsuredSalary(year));

            decimal oasiContributions = (includeOasi ? data.GetOasiContributionRate(year) : 0m)
                + (includeDisabilityInsurance ? data.GetInvalidityInsuranceRate(year) : 0m)
                + (includeIncomeCompensation ? data.GetIncomeCompensationRate(year) : 0m);
            oasiContributions *= grossIncome;

            decimal unemploymentContribution = includeLossOfAquisitionInsurance
                ? insuredSalary * data.GetLossOfAquisitionInsuranceRate(year) + (grossIncome - insuredSalary) * data.GetLossOfAquisitionInsuranceSolidarityRate(year)
                : 0m;

            return oasiContributions * (1m + administrationCostsRate / PerMille)
                + unemploymentContribution
                + grossIncome * (familyAllowancesCompensationFundRate + additionalAccidentInsuranceRate + dailyAllowanceRate) / PerMille
                + insuredSalary * (occupationalAccidentRate + nonOccupationalAccidentRate) / PerMille;
        }

        /// <summary>
        /// The contribution rate of the year as the provision data holds it (employer and employee
        /// share together).
        /// </summary>
        public static decimal GetContributionRate(ContributionType contributionType, int year)
        {
            ProvidenceDataProvider data = ProvidenceDataProvider.Instance;
            switch (contributionType)
            {
                case ContributionType.Oasi:
                    return data.GetOasiContributionRate(year);
                case ContributionType.InvalidityInsurance:
                    return data.GetInvalidityInsuranceRate(year);
                case ContributionType.IncomeCompensation:
                    return data.GetIncomeCompensationRate(year);
                case ContributionType.LossOfAquisitionInsurance:
                    return data.GetLossOfAquisitionInsuranceRate(year);
                case ContributionType.LossOfAquisitionInsuranceSolidarity:
                    return data.GetLossOfAquisitionInsuranceSolidarityRate(year);
                default:
                    throw new ArgumentOutOfRangeException(nameof(contributionType), contributionType, null);
            }
        }

        public static decimal GetProvisionParameter(ProvisionParameterType provisionParameterType, int year)
        {
            ProvidenceDataProvider data = ProvidenceDataProvider.Instance;
            switch (provisionParameterType)
            {
                case ProvisionParameterType.OasiMinimalPension:
                    return data.GetOasiMinimalPension(year);
                case ProvisionParameterType.ThirdPillarContributionWithLob:
                    return data.GetThirdPillarContributionWithLob(year);
                case ProvisionParameterType.ThirdPillarContributionWithoutLob:
                    return data.GetThirdPillarContributionWithoutLob(year);
                case ProvisionParameterType.AccidentInsuranceMaximalInsuredSalary:
                    return data.GetAccidentInsuranceMaximalInsuredSalary(year);
                case ProvisionParameterType.LobInterestRate:
                    return data.GetLobInterestRate(year);
                case ProvisionParameterType.LobCoordinationDeduction:
                    return data.GetLobCoordinationDeduction(year);
                default:
                    throw new ArgumentOutOfRangeException(nameof(provisionParameterType), provisionParameterType, null);
            }
        }

        /// <summary>
        /// The largest small third-pillar (3a) capital a person can still pay in: the maximal yearly
        /// contribution with a LOB from the year of reference up to the year before the OASI
        /// reference age, without interest.
        /// </summary>
        public static decimal CalculateMaximalSmallThirdPillarCapital(int yearOfReference, int yearOfBirth)
        {
            int retirementYear = yearOfBirth + RetirementDateLogic.GetOasiRetirementAge(GenderType.Male, yearOfBirth, yearOfReference).Year;
            decimal capital = decimal.Zero;
            for (int year = yearOfReference; year < retirementYear; year++)
            {
                capital += ProvidenceDataProvider.Instance.GetThirdPillarContributionWithLob(year);
            }

            return capital;
        }
    }
}
