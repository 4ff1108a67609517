using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Properties;
using LorroTia.SelneRel.TaxCalculation.Wrapper.WrappedObjects;

using VelbeVik;
using VelbeVik.Interface;
using VelbeVik.Interface.Enum;
using VelbeVik.Models;
using SelneRelDenomination = VelbeVik.Models.EnmDenomination;
using TariffType = LorroTia.SelneRel.BusinessObjects.TariffType;
using DenominationType = LorroTia.SelneRel.BusinessObjects.DenominationType;
using CantonType = LorroTia.SelneRel.BusinessObjects.CantonType;
using SelnerelTariffType = VelbeVik.EnmTariffIncomeAssets;
using Child = VelbeVik.Interface.BusinessObjects.Child;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper
{
    /// <summary>
    /// Wrapper Class for SelneRel.LibForInfobase
    /// </summary>
    public partial class TaxWrapper
    {
        #region Tariffs

        /// <summary>
        /// Gets the canton tariff.
        /// </summary>
        /// <param name="taxYear">The tax year.</param>
        /// <param name="canton">The canton.</param>
        /// <param name="partnership">The partnership.</param>
        /// <param name="numberOfOwnChildren">Number of own children.</param>
        /// <param name="numberOfChildrenTogether">Number of children which are taxed together.</param>
        /// <param name="netIncomeTaxPayer">The net income taxpayer.</param>
        /// <param name="netIncomeOtherTaxPayer">The net income other taxpayer.</param>
        /// <returns>Tariff based on the criteria</returns>
        /// <exception cref="GeneralWrapperException"></exception>
        public TariffType GetTariffCanton(CantonType canton, int taxYear, PartnershipType partnership, int numberOfOwnChildren, int numberOfChildrenTogether, decimal netIncomeTaxPayer, decimal netIncomeOtherTaxPayer)
        {
            // Every step, including canton and partnership conversion, runs inside the try block,
            // so a conversion failure is also logged and wrapped with the tax-year message.
            try
            {
                var enmPartnership = PartnershipTypeConverter.Instance.Convert(partnership);
                var mappedCanton = CantonMapper.Instance.Map(canton);
                var tariffTypeLibForInfobase = TaxLogic.Instance.GetTariffCanton(mappedCanton, taxYear, enmPartnership, numberOfOwnChildren, numberOfChildrenTogether, netIncomeTaxPayer, netIncomeOtherTaxPayer);
                return TariffTypeConverter.Instance.Convert(tariffTypeLibForInfobase);
            }
            catch (Exception ex)
            {
                // The message is formatted with CurrentCulture and includes only taxYear, so the
                // canton and partnership that failed are visible only through the inner exception.
                var error = String.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextGetTariffFailed, taxYear);
                Logger.Error(error, ex);
                throw new GeneralWrapperException(error, ex);
            }
        }

        /// <summary>
        /// Gets the federal tariff
        /// </summary>
        /// <param name="taxYear">The tax year.</param>
        /// <param name="partnership">The partnership.</param>
        /// <param name="numberOfOwnChildren">Number of own children.</param>
        /// <param name="numberOfChildrenTogether">Number of children which are taxed together.</param>
        /// <param name="netIncomeTaxPayer">The net income taxpayer.</param>
        /// <param name="netIncomeOtherTaxPayer">The net income other taxpayer.</param>
        /// <returns>TariffType based on criteria</returns>
        public TariffType GetTariffFederal(int taxYear, PartnershipType partnership, int numberOfOwnChildren, int numberOfChildrenTogether, decimal netIncomeTaxPayer, decimal netIncomeOtherTaxPayer)
        {
            try
            {
                var enmPartnership = PartnershipTypeConverter.Instance.Convert(partnership);
                var tariff = TaxLogic.Instance.GetTariffFederal(taxYear, enmPartnership, numberOfOwnChildren, numberOfChildrenTogether, netIncomeTaxPayer, netIncomeOtherTaxPayer);
                return TariffTypeConverter.Instance.Convert(tariff);
            }
            catch (Exception ex)
            {
                // This shares the tariff-failure resource with the canton method, so the log text
                // alone does not tell federal from cantonal failures.
                var error = String.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextGetTariffFailed, taxYear);
                Logger.Error(error, ex);
                throw new GeneralWrapperException(error, ex);
            }
        }

        #endregion Tariffs

        #region Other calculations

        /// <summary>
        /// Gets the maximum net debt interest deduction.
        /// </summary>
        /// <param name="taxYear">The tax year.</param>
        /// <returns>Maximum Tax Deduction of Debt Interests</returns>
        public decimal GetMaximumNetDebtInterestDeduction(int taxYear)
        {
            try
            {
                // The value is passed through unchanged; any per-year limit comes from the
                // library.
                return TaxLogic.Instance.GetMaximumNetDebtInterestDeduction(taxYear);
            }
            catch (Exception ex)
            {
                var error = String.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextMaximumNetDebtInterestDeduction, taxYear);
                Logger.Error(error, ex);
                throw new GeneralWrapperException(error, ex);
            }
        }

        /// <summary>
        /// Checks if for a client a Loss Carryforward applies
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="canton">The canton.</param>
        /// <returns>True if a Loss Carryforward applies</returns>
        public bool AreRecoveryLossesIncurredAbroad(int year, CantonType canton)
        {
            try
            {
                var mappedCanton = CantonMapper.Instance.Map(canton);
                return TaxLogic.Instance.AreRecoveryLossesIncurredAbroad(year, mappedCanton);
            }
            catch (Exception ex)
            {
                // This message takes no format arguments, so the failing year and canton appear
                // only in the inner exception.
                var error = Resources.ExceptionTextRecoveryLossesIncurredAbroud;
                Logger.Error(error, ex);
                throw new GeneralWrapperException(error, ex);
            }
        }


        /// <summary>
        /// Returns the rate of return on equity.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="canton">The canton.</param>
        /// <returns>Rate of return on equity</returns>
        public decimal GetRateOfReturnOnEquity(int year, CantonType canton)
        {
            try
            {
                var mappedCanton = CantonMapper.Instance.Map(canton);
                return TaxLogic.Instance.GetRateOfReturnOnEquity(year, mappedCanton);
            }
            catch (Exception ex)
            {
                var error = Resources.ExceptionTextGetRateOfReturnOnEquity;
                Logger.Error(error, ex);
                throw new GeneralWrapperException(error, ex);
            }
        }

        /// <summary>
        /// Returns, in percentage (%), the partial taxation of qualifying shareholdings for income tax or wealth purposes
        /// </summary>
        /// <param name="taxYear">The tax year (2016 or earlier).</param>
        /// <param name="canton">The municipality's canton.</param>
        /// <param name="isWealthTax">If this variable is set to <code>true</code>, then the required amount is the partial taxation of qualifying shareholdings for wealth purposes; otherwise, it is the qualifying shareholdings for income purposes.</param>
        /// <param name="participationShare">The participation share.</param>
        /// <param name="participationAmount">The participation amount.</param>
        /// <param name="isBusiness">if set to <c>true</c> [is business].</param>
        /// <returns>Decimal</returns>
        /// <exception cref="GeneralWrapperException"></exception>
        public decimal GetQualParticipationTaxPart(int taxYear, CantonType? canton, bool isWealthTax, int participationShare, decimal participationAmount, bool isBusiness)
        {
            try
            {
                // canton is nullable here, unlike in the other methods. A null is passed straight
                // to CantonMapper.Map, so the behaviour for a missing canton depends on that
                // mapper.
                var mappedCanton = CantonMapper.Instance.Map(canton);
                return TaxLogic.Instance.QualParticipationTaxPart(taxYear, mappedCanton, isWealthTax, participationShare, participationAmount, isBusiness);
            }
            catch (Exception ex)
            {
                var error = Resources.ExceptionTextQualifiedParticipationTaxPart;
                Logger.Error(error, ex);
                throw new GeneralWrapperException(error, ex);
            }
        }

        /// <summary>
        /// Get the partial taxation of a participation.
        /// </summary>
        /// <param name="participation">Participation parameters</param>
        /// <returns>Decimal</returns>
        /// <exception cref="GeneralWrapperException"></exception>
        public LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.ParticipationAssetResult GetParticipationAsset(LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Participation participation)
        {
            try
            {
                var mappedCanton = CantonMapper.Instance.Map(participation.Canton);

                // Maps the business participation onto the library's parameter object field by
                // field. Note that AmountAsset and AmountIncome go to AssetAmount and AssetIncome.
                var paramLibForInfobase = new ParticipationParams
                {
                    TaxYear = participation.TaxYear,
                    Canton = mappedCanton,
                    IsAssetTypeParticipation = participation.IsAssetTypeParticipation,
                    AssetAmount = participation.AmountAsset,
                    AssetIncome = participation.AmountIncome,
                    IsBusiness = participation.IsBusiness,
                    ParticipationPart = participation.ParticipationPart,
                    IsCh = participation.IsCH
                };

                var resultLibForInfobase = TaxLogic.Instance.GetParticipationAsset(paramLibForInfobase);
                // Only Asset, AssetReduced and PartialTaxation are copied back, so any other
                // result fields the library provides are dropped.
                var result = new LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.ParticipationAssetResult()
                {
                    Asset = resultLibForInfobase.Asset,
                    AssetReduced = resultLibForInfobase.AssetReduced,
                    PartialTaxation = resultLibForInfobase.PartialTaxation
                };
                return result;
            }
            catch (Exception ex)
            {
                var error = Resources.ExceptionTextParticipationAsset;
                Logger.Error(error, ex);
                throw new GeneralWrapperException(error, ex);
            }
        }
        #endregion Other calculations

        #region General

        /// <summary>
        /// Gets the taxes income additional parameters.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        private static TaxesIncomeAdditionalParams GetTaxesIncomeAdditionalParams(IACalculationParameter parameter)
        {
            // This maps only the three additional income values used by ranking.
            // IncomeMovableProperty is passed in as the movable-property income without privileged
            // dividends.
            return new TaxesIncomeAdditionalParams
            {
                IncomeMovablePropertyWithoutPrivilegedDividends = parameter.IncomeMovableProperty,
                IncomeSecondEarner = parameter.IncomeSecondEarner,
                RebateGe = parameter.RebateGe
            };
        }

        /// <summary>
        /// Gets the taxes assets additional parameters.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        private static TaxesAssetsAdditionalParams GetTaxesAssetsAdditionalParams(IACalculationParameter parameter)
        {
            // RateDefIncomeCanton and TaxableIncomeCanton supply the income context for the asset
            // calculation. NetIncomeDeducted and IncomeTaxes are not set here.
            return new TaxesAssetsAdditionalParams
            {
                InvestmentIncome = parameter.InvestmentIncome,
                NetIncome = parameter.NetIncome,
                PrivilegedDividend = parameter.PrivilegedDividend,
                RatedefIncome = parameter.RateDefIncomeCanton,
                SocialDeductionsIncome = parameter.TotalSocialDeductions,
                TaxableIncome = parameter.TaxableIncomeCanton
            };
        }

        /// <summary>
        /// Gets the taxes income parameters.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        private static TaxesIncomeParams GetTaxesIncomeParams(IACalculationParameter parameter)
        {
            // Positional arguments: their meaning depends on the TaxesIncomeParams constructor
            // order, so an argument moved one slot still compiles whenever the types match. The
            // literal 0 sits in the slot that CalculateIncomeTaxesForDomicile fills with
            // ChildrenHalfCount, so ranking rows always pass zero there.
            return new TaxesIncomeParams(
                parameter.TaxYear,
                CantonMapper.Instance.Map(parameter.Canton),
                parameter.Municipality,
                parameter.NumPersons,
                TariffTypeConverter.Instance.Convert(parameter.TariffType),
                TariffTypeConverter.Instance.Convert(parameter.TariffTypeFederation),
                parameter.TaxableIcomeFederation,
                parameter.TaxableIncomeCanton,
                0,
                DenominationTypeConverter.Instance.Convert(parameter.Denomination),
                DenominationTypeConverter.Instance.Convert(parameter.DenominationSpouse),
                parameter.ParishLeading,
                parameter.ParishSecond,
                parameter.NumChildren,
                parameter.DiffAmount,
                GetTaxesIncomeAdditionalParams(parameter),
                parameter.WithTentatives,
                -1M,
                -1M,
                parameter.PrivilegedFederation,
                parameter.PrivilegedCanton,
                parameter.AllowOutOfRange,
                parameter.NumDays
            );
        }

        /// <summary>
        /// Gets the taxes assets parameters.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        private static TaxesAssetsParams GetTaxesAssetsParams(IACalculationParameter parameter)
        {
            // Positional like the income variant. The 0 after TaxableAssets fills the slot that
            // CalculateAssetTaxesForDomicile also fills with 0. In the ratedefAssets slot ranking
            // passes -1M, and in the qualifiedParticipation slot it passes 0M.
            return new TaxesAssetsParams
            (
                parameter.TaxYear,
                CantonMapper.Instance.Map(parameter.Canton),
                parameter.Municipality,
                parameter.NumPersons,
                TariffTypeConverter.Instance.Convert(parameter.TariffType),
                parameter.TaxableAssets,
                0,
                GetTaxesAssetsAdditionalParams(parameter),
                DenominationTypeConverter.Instance.Convert(parameter.Denomination),
                DenominationTypeConverter.Instance.Convert(parameter.DenominationSpouse),
                parameter.ParishLeading,
                parameter.ParishSecond,
                parameter.NumChildren,
                parameter.DiffAmount,
                parameter.WithTentatives,
                -1M,
                0M,
                parameter.AllowOutOfRange,
                parameter.NumDays
            );
        }

        #endregion General

        #region Ranking

        /// <summary>
        /// Calculates the situation ranking.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        public IList<IARankingRowResult> CalculateIncomeAssetRanking(ICollection<IACalculationParameter> parameters)
        {
            // A null collection is a caller error and is rethrown as is, not wrapped. An empty
            // collection is still passed through to the library.
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters));

            // The parameters are built outside the try block, so a mapping or conversion failure
            // here propagates without being logged or wrapped. The result list keeps the library's
            // order, not necessarily the input order.
            var taxesIncomeAssetParams = parameters.Select(parameter => new TaxesIncomeAssetsParams
            {
                IsInitialMunicipality = parameter.IsInitialMunicipality,
                TaxesIncome = GetTaxesIncomeParams(parameter),
                TaxesAssets = GetTaxesAssetsParams(parameter)
            }).ToList();

            try
            {
                // Each library result row is mapped separately. A failure in the mapper is also
                // caught and reported as a ranking failure.
                return TaxLogic.Instance
                               .TaxesIncomeAssetsList(taxesIncomeAssetParams)
                               .Select(taxesIncomeAssetsResultse => TaxesIncomeAssetsResultsMapper.Instance.Map(taxesIncomeAssetsResultse))
                               .ToList();
            }
            catch (Exception ex)
            {
                var error = Resources.ExceptionTextCalculateIncomeAssetRankingFailed;
                Logger.Error(error, ex);
                throw new GeneralWrapperException(error, ex);
            }
        }

        /// <summary>
        /// Calculates the rebat.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="numPersons">The num persons.</param>
        /// <param name="secondaryIncome">The secondary income.</param>
        /// <param name="numChildren">The number children.</param>
        /// <returns></returns>
        /// <exception cref="GeneralWrapperException"></exception>
        public decimal? GetRebateGe(int year, int numPersons, decimal? secondaryIncome, int numChildren)
        {
            try
            {
                // A null secondary income is passed to the library as 0. numChildren is cast to
                // short, so values outside the range -32768..32767 wrap silently; for example,
                // 40000 becomes -25536.
                return TaxLogic.Instance.TaxRebateGe(year, numPersons, secondaryIncome ?? 0, (short)numChildren);
            }
            catch (Exception ex)
            {
                // The message includes both year and numChildren, the two inputs most likely to be
                // out of the library's range.
                var error = String.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextRebateGENotLoad, year, numChildren);
                Logger.Error(error, ex);
                throw new GeneralWrapperException(error, ex);
            }
        }

        #endregion Ranking

        #region Client Calculation

        #region Income

        /// <summary>
        /// Calculates the income taxes for a domicile.
        /// </summary>
        /// <param name="variant">The variant.</param>
        /// <param name="taxPayerResult">The taxpayer result.</param>
        /// <param name="incomeDomicile">The income domicile.</param>
        /// <param name="tariffCanton">The tariff canton.</param>
        /// <param name="taxableIncomeFederation">The taxable income federation.</param>
        /// <param name="rateDefFedereation">The rateDefFederation.</param>
        /// <param name="privilegedFederation">The privileged federation.</param>
        /// <param name="taxableIncomeCanton">The taxable income canton.</param>
        /// <param name="rateDefCanton">The rateDefCanton.</param>
        /// <param name="privilegedCanton">The privileged canton.</param>
        /// <param name="rebateGe">The rebate Ge.</param>
        /// <param name="secondIncome">The second income.</param>
        /// <param name="numPersons">The numPersons.</param>
        /// <param name="numDays">Number of days the taxpayer has been in the canton/municipality the specified year.</param>
        /// <param name="ignoreFixTaxCanton">if Fixed Tax of Canton should be ignored.</param>
        /// <param name="ignoreFixTaxMunicipality">if Fixed Tax of Municipality Should be ignored.</param>
        /// <param name="ignoreFixTaxParishLeading">If Fixed Tax of Parish of Denomination Leading should be ignored.</param>
        /// <param name="ignoreFixTaxParisSecond">If Fixed Tax of Parish of Denomination Second should be ignored.</param>
        /// <param name="incomeMovableProperty">The income movable property without privileged dividends.</param>
        /// <returns></returns>
        /// <exception cref="GeneralWrapperException"></exception>
        public IncomeTaxesResult CalculateIncomeTaxesForDomicile(
            LorroTia.SelneRel.BusinessObjects.IncomeVariant variant,
            IncomeTaxPayerResult taxPayerResult,
            LorroTia.SelneRel.BusinessObjects.IncomeDomicile incomeDomicile,
            LorroTia.SelneRel.BusinessObjects.TariffType tariffCanton,
            decimal taxableIncomeFederation,
            decimal rateDefFedereation,
            decimal privilegedFederation,
            decimal taxableIncomeCanton,
            decimal rateDefCanton,
            decimal privilegedCanton,
            decimal? rebateGe,
            decimal? secondIncome,
            int numPersons,
            int numDays,
            bool ignoreFixTaxCanton,
            bool ignoreFixTaxMunicipality,
            bool ignoreFixTaxParishLeading,
            bool ignoreFixTaxParisSecond,
            decimal? incomeMovableProperty)
        {
            // The null checks sit outside the try block so that ArgumentNullException reaches the
            // caller unwrapped. The catch block also reads variant and
            // incomeDomicile.DomicileData, so those must be non-null for the error message.
            if (variant == null)
                throw new ArgumentNullException(nameof(variant));
            if (taxPayerResult == null)
                throw new ArgumentNullException(nameof(taxPayerResult));
            if (incomeDomicile == null)
                throw new ArgumentNullException(nameof(incomeDomicile));

            try
            {
                // Only these three additional values are set. Any other members of
                // TaxesIncomeAdditionalParams keep their defaults.
                var additionParams = new TaxesIncomeAdditionalParams
                {
                    RebateGe = rebateGe,
                    IncomeSecondEarner = secondIncome,
                    IncomeMovablePropertyWithoutPrivilegedDividends = incomeMovableProperty
                };
                // This call passes 27 arguments, four more than the ranking and progression calls.
                // The four ignoreFixTax flags go last, in the order canton, municipality, parish
                // leading, parish second, so keep that order.
                var parameters = new TaxesIncomeParams(
                    variant.Year,
                    CantonMapper.Instance.Map(incomeDomicile.DomicileData.Canton),
                    incomeDomicile.DomicileData.Municipality,
                    numPersons,
                    TariffTypeConverter.Instance.Convert(tariffCanton),
                    TariffTypeConverter.Instance.Convert(taxPayerResult.TariffFederation),
                    taxableIncomeFederation,
                    taxableIncomeCanton,
                    taxPayerResult.ChildrenHalfCount,
                    DenominationTypeConverter.Instance.Convert(taxPayerResult.DenominationLeading),
                    DenominationTypeConverter.Instance.Convert(taxPayerResult.DenominationSecond),
                    incomeDomicile.DomicileData.ParishLeading,
                    incomeDomicile.DomicileData.ParishSecond,
                    taxPayerResult.ChildrenCount,
                    incomeDomicile.TaxableValues.DiffAmountIncome,
                    additionParams,
                    false,
                    rateDefFedereation,
                    rateDefCanton,
                    privilegedFederation,
                    privilegedCanton,
                    true,
                    numDays,
                    ignoreFixTaxCanton,
                    ignoreFixTaxMunicipality,
                    ignoreFixTaxParishLeading,
                    ignoreFixTaxParisSecond
                );

                // A ChildrenHalfCount of 0 is not special here; it is forwarded as given.
                var result = TaxLogic.Instance.TaxesIncome(parameters);
                return IncomeDomicileIncomeTaxesResultMapper.Instance.Map(result);
            }
            catch (Exception ex)
            {
                var error = String.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextIncomeTaxesForDomicileNotLoaded, variant.Year, incomeDomicile.DomicileData.Municipality, incomeDomicile.DomicileData.Canton);
                Logger.Error(error, ex);
                throw new GeneralWrapperException(error, ex);
            }
        }

        /// <summary>
        /// Calculates the asset taxes for domicile.
        /// </summary>
        /// <param name="variant">The variant.</param>
        /// <param name="variantResult">The variant result.</param>
        /// <param name="taxPayerResult">The taxpayer result.</param>
        /// <param name="incomeDomicile">The income domicile.</param>
        /// <param name="tariffCanton">The tariff canton.</param>
        /// <param name="denominationType">Type of the denomination.</param>
        /// <param name="denominationSpouseType">Type of the denomination spouse.</param>
        /// <param name="taxableAssets">The taxable assets.</param>
        /// <param name="investmentIncome">The investment income.</param>
        /// <param name="priviledgedDividends">The priviledged dividends.</param>
        /// <param name="netIncome">The net income.</param>
        /// <param name="ratedefIncomeCanton">The ratedef income canton.</param>
        /// <param name="totalSocialDeductions">The total social deductions.</param>
        /// <param name="taxableIncomeCanton">The taxable income canton.</param>
        /// <param name="numPersons">The num people.</param>
        /// <param name="numDays">The number of days.</param>
        /// <param name="ratedefAssets">The ratedef assets.</param>
        /// <param name="cantonMunicipalityParishTax">The canton municipality parish tax.</param>
        /// <param name="qualifiedParticipation">The qualified participation.</param>
        /// <returns></returns>
        /// <exception cref="GeneralWrapperException"></exception>
        public AssetTaxesResult CalculateAssetTaxesForDomicile(
            LorroTia.SelneRel.BusinessObjects.IncomeVariant variant,
            IncomeVariantResult variantResult,
            IncomeTaxPayerResult taxPayerResult,
            LorroTia.SelneRel.BusinessObjects.IncomeDomicile incomeDomicile,
            LorroTia.SelneRel.BusinessObjects.TariffType tariffCanton,
            LorroTia.SelneRel.BusinessObjects.DenominationType denominationType,
            LorroTia.SelneRel.BusinessObjects.DenominationType denominationSpouseType,
            decimal taxableAssets,
            decimal? investmentIncome,
            decimal priviledgedDividends,
            decimal? netIncome,
            decimal ratedefIncomeCanton,
            decimal? totalSocialDeductions,
            decimal taxableIncomeCanton,
            int numPersons,
            int numDays,
            decimal ratedefAssets,
            decimal cantonMunicipalityParishTax,
            decimal qualifiedParticipation,
            decimal? netIncomeDeducted)
        {
            // The null checks come before the try block, as in the income method. The catch block
            // formats the message from variant.Year and DomicileData, so a null DomicileData would
            // throw again inside the handler.
            if (variant == null)
                throw new ArgumentNullException(nameof(variant));
            if (taxPayerResult == null)
                throw new ArgumentNullException(nameof(taxPayerResult));
            if (incomeDomicile == null)
                throw new ArgumentNullException(nameof(incomeDomicile));
            if (variantResult == null)
                throw new ArgumentNullException(nameof(variantResult));
            try
            {
                // IncomeTaxes and NetIncomeDeducted are set here but not in
                // GetTaxesAssetsAdditionalParams, so ranking rows leave them at their defaults.
                var additionParams = new TaxesAssetsAdditionalParams
                {
                    InvestmentIncome = investmentIncome,
                    NetIncome = netIncome,
                    NetIncomeDeducted = netIncomeDeducted,
                    PrivilegedDividend = priviledgedDividends,
                    RatedefIncome = ratedefIncomeCanton,
                    SocialDeductionsIncome = totalSocialDeductions,
                    TaxableIncome = taxableIncomeCanton,
                    IncomeTaxes = cantonMunicipalityParishTax
                };

                // The 0 after taxableAssets fills the same slot as in the ranking builder. Unlike
                // ranking, this call passes the caller's ratedefAssets and qualifiedParticipation,
                // and takes its denominations from the explicit arguments rather than from
                // taxPayerResult.
                var parameters = new TaxesAssetsParams
                (
                   variant.Year,
                   CantonMapper.Instance.Map(incomeDomicile.DomicileData.Canton),
                   incomeDomicile.DomicileData.Municipality,
                   numPersons,
                   TariffTypeConverter.Instance.Convert(tariffCanton),
                   taxableAssets,
                   0,
                   additionParams,
                   DenominationTypeConverter.Instance.Convert(denominationType),
                   DenominationTypeConverter.Instance.Convert(denominationSpouseType),
                   incomeDomicile.DomicileData.ParishLeading,
                   incomeDomicile.DomicileData.ParishSecond,
                   taxPayerResult.ChildrenCount,
                   incomeDomicile.TaxableValues.DiffAmountAssets,
                   false,
                   ratedefAssets,
                   qualifiedParticipation,
                   true,
                   numDays
                );

                var result = TaxLogic.Instance.TaxesAssets(parameters);
                return IncomeDomicileAssetTaxesResultMapper.Instance.Map(result);
            }
            catch (Exception ex)
            {
                var error = String.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextsAssetTaxesForDomicileNotLoaded, variant.Year, incomeDomicile.DomicileData.Municipality, incomeDomicile.DomicileData.Canton);
                Logger.Error(error, ex);
                throw new GeneralWrapperException(error, ex);
            }
        }

        #endregion Income

        #region Progression

        /// <summary>
        /// Calculates the income progression.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="canton">The canton.</param>
        /// <param name="municipality">The municipality.</param>
        /// <param name="tariff">canton TariffType</param>
        /// <param name="tariffFederation">federation TariffType</param>
        /// <param name="denominationLeading">Type of the denomination leading.</param>
        /// <param name="denominationSecond">Type of the denomination second.</param>
        /// <param name="childrenCount">The children count.</param>
        /// <param name="parishLeading">The parish leading.</param>
        /// <param name="parishSecond">The parish second.</param>
        /// <param name="taxableIncome">The taxable income.</param>
        /// <param name="numPersons">The numPersons.</param>
        /// <returns></returns>
        public ProgressionStepResult CalculateIncomeProgression(
                    int year,
                    CantonType canton,
                    string municipality,
                    TariffType tariff,
                    TariffType tariffFederation,
                    DenominationType denominationLeading,
                    DenominationType denominationSecond,
                    int childrenCount,
                    string parishLeading,
                    string parishSecond,
                    decimal taxableIncome,
                    int numPersons)
        {
            // The same taxableIncome goes in as both the federal and the cantonal taxable income.
            // Half-children, the diff amount and the privileged amounts are 0, the additional
            // parameters are null, and the rate-determining incomes are -1. The last argument sets
            // AllowOutOfRange to true, so a progression step is the plain tariff value for one
            // income.
            var parameters = new TaxesIncomeParams(
                    year,
                    CantonMapper.Instance.Map(canton),
                    municipality,
                    numPersons,
                    TariffTypeConverter.Instance.Convert(tariff),
                    TariffTypeConverter.Instance.Convert(tariffFederation),
                    taxableIncome,
                    taxableIncome,
                    0,
                    DenominationTypeConverter.Instance.Convert(denominationLeading),
                    DenominationTypeConverter.Instance.Convert(denominationSecond),
                    parishLeading,
                    parishSecond,
                    childrenCount,
                    0,
                    null,
                    false,
                    -1M,
                    -1M,
                    0,
                    0,
                    true
                );

            // Unlike the other public methods, this call is not wrapped: library exceptions reach
            // the caller unlogged and are not converted to GeneralWrapperException.
            var result = TaxLogic.Instance.TaxesIncome(parameters);
            return ProgressionTaxesIncomeMapper.Instance.Map(result);
        }

        /// <summary>
        /// Calculates the assets progression.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="canton">The canton.</param>
        /// <param name="municipality">The municipality.</param>
        /// <param name="tariff">canton TariffType</param>
        /// <param name="tariffFederation">federation TariffType</param>
        /// <param name="denominationLeading">Type of the denomination leading.</param>
        /// <param name="denominationSecond">Type of the denomination second.</param>
        /// <param name="childrenCount">The children count.</param>
        /// <param name="parishLeading">The parish leading.</param>
        /// <param name="parishSecond">The parish second.</param>
        /// <param name="taxableAssets">The taxable assets.</param>
        /// <param name="numPersons">The numPersons.</param>
        /// <returns></returns>
        public ProgressionStepResult CalculateAssetsProgression(
                    int year,
                    CantonType canton,
                    string municipality,
                    TariffType tariff,
                    TariffType tariffFederation,
                    DenominationType denominationLeading,
                    DenominationType denominationSecond,
                    int childrenCount,
                    string parishLeading,
                    string parishSecond,
                    decimal taxableAssets,
                    int numPersons)
        {
            // The tariffFederation argument is accepted but never used, because TaxesAssetsParams
            // takes only a canton tariff. The additional parameters are null and the
            // rate-determining assets are -1.
            var parameters = new TaxesAssetsParams
            (
                    year,
                    CantonMapper.Instance.Map(canton),
                    municipality,
                    numPersons,
                    TariffTypeConverter.Instance.Convert(tariff),
                    taxableAssets,
                    0,
                    null,
                    DenominationTypeConverter.Instance.Convert(denominationLeading),
                    DenominationTypeConverter.Instance.Convert(denominationSecond),
                    parishLeading,
                    parishSecond,
                    childrenCount,
                    0,
                    false,
                    -1M,
                    0,
                    true
                );

            // This call is not wrapped either, so exceptions propagate raw.
            var result = TaxLogic.Instance.TaxesAssets(parameters);
            return ProgressionTaxesAssetsMapper.Instance.Map(result);
        }

        #endregion Progression

        #endregion Client Calculation
    }
}
