using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Properties;
using LorroTia.SelneRel.TaxCalculation.Wrapper.WrappedObjects;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VelbeVik;
using VelbeVik.Interface;
using VelbeVik.Interface.Enum;
using VelbeVik.Models;
using VelbeVik.TextLookup;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper
{
    /// <summary>
    /// Implements the <see cref="TaxWrapper"/> class.
    /// </summary>
    public partial class TaxWrapper
    {
        #region Methods

        /// <summary>
        /// Returns the cumulations providence capital
        /// </summary>
        /// <param name="year">The year</param>
        /// <param name="canton">The canton</param>
        /// <returns>The number of cumulation years</returns>
        public int CumulationProvidenceCapitalYears(int year, CantonType? canton)
        {
            // Mapping runs before the try block, so a mapping failure is not logged and propagates
            // unwrapped. A null canton is passed to the mapper as it is.
            var cantonShortName = CantonMapper.Instance.Map(canton);
            try
            {
                return TaxLogic.Instance.CumulationProvidenceCapitalYears(year, cantonShortName);
            }
            catch (Exception exception)
            {
                // The text is formatted with the CantonType value as given, not the mapped short
                // name. A null canton formats as an empty value.
                var text = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextCumulationProvidenceCapitalYearsNotLoad, canton, year);
                Logger.Error(text, exception);
                throw new GeneralWrapperException(text, exception);
            }
        }

        /// <summary>
        /// Gets the taxes for the providence capital
        /// </summary>
        /// <param name="canton">The canton</param>
        /// <param name="numPersons">The number of persons</param>
        /// <param name="tariff">The tariff</param>
        /// <param name="year">The year</param>
        /// <param name="numberOfChildrenAllowedAllowance">The number of children with allowance right</param>
        /// <param name="nameMunicipality">The name of the municipality</param>
        /// <param name="nameParishLeading">The name of the parish leading spouse</param>
        /// <param name="nameParishSecond">The name of the parish second spouse</param>
        /// <param name="taxableFederal">The taxable (federal)</param>
        /// <param name="taxableCanton">The taxable (canton)</param>
        /// <param name="tariffFederation">The tariff federation</param>
        /// <param name="denominationLeading">The denomination leading Spouse</param>
        /// <param name="denominationSecond">The denomination second Spouse</param>
        /// <param name="genderLeading">The gender leading Spouse</param>
        /// <param name="genderSecond">The gender second Spouse</param>
        /// <param name="ageLeading">The age leading Spouse</param>
        /// <param name="ageSecond">The age second Spouse</param>
        /// <param name="ratedDefFederal">RatedefFederal amount</param>
        /// <param name="ratedDefCanton">RatedefCanton amount</param>
        /// <returns>The tax calculation result <see cref="ProvidenceCapitalTaxesResult"/></returns>
        public ProvidenceCapitalTaxesResult GetTaxesProvidenceCapital(
            CantonType canton,
            int numPersons,
            TariffType tariff,
            TariffType tariffFederation,
            int year,
            int numberOfChildrenAllowedAllowance,
            string nameMunicipality,
            string nameParishLeading,
            string nameParishSecond,
            decimal taxableFederal,
            decimal taxableCanton,
            DenominationType denominationLeading,
            DenominationType denominationSecond,
            GenderType genderLeading,
            GenderType genderSecond,
            int ageLeading,
            int ageSecond,
            decimal ratedDefFederal,
            decimal ratedDefCanton)
        {
            // All conversions happen outside the try block. A failing conversion escapes without
            // logging or GeneralWrapperException, as in the other members.
            string cantonShortName = CantonMapper.Instance.Map(canton);
            var tariffLeading = TariffTypeConverter.Instance.Convert(tariff);
            // The federation tariff goes to the engine's federal tariff slot.
            var tariffSecond = TariffTypeConverter.Instance.Convert(tariffFederation);
            var denomLeading = DenominationTypeConverter.Instance.Convert(denominationLeading);
            var denomSecond = DenominationTypeConverter.Instance.Convert(denominationSecond);
            var genderL = GenderTypeConverter.Instance.Convert(genderLeading);
            var genderS = GenderTypeConverter.Instance.Convert(genderSecond);

            try
            {
                // The engine takes no dual-care employee counts, pension payout or partial
                // exemption, so callers cannot influence these inputs.
                var taxesParams = new TaxesProvidenceCapitalParams(
                    year: year,
                    shortnameCanton: cantonShortName,
                    nameMunicipality: nameMunicipality,
                    numPersons: numPersons,
                    tariff: tariffLeading,
                    tariffFederation: tariffSecond,
                    capitalFederation: taxableFederal,
                    capitalCanton: taxableCanton,
                    denomination: denomLeading,
                    denominationSpouse: denomSecond,
                    nameParish: nameParishLeading,
                    nameParishSpouse: nameParishSecond,
                    numChildren: numberOfChildrenAllowedAllowance,
                    age: ageLeading,
                    ageSpouse: ageSecond,
                    gender: genderL,
                    genderSpouse: genderS,
                    ratedefIncomeFederation: ratedDefFederal,
                    ratedefIncomeCanton: ratedDefCanton);

                // This is the regular engine call. GetTaxesProvidenceCapitalTas builds identical
                // parameters but calls the Tas variant.
                TaxesProvidenceCapitalResults taxesProvidenceCapitalResults = TaxLogic.Instance.TaxesProvidenceCapital(taxesParams);

                var mappedResult = ProvidenceCapitalResultMapper.Instance.Map(taxesProvidenceCapitalResults);
                return mappedResult;
            }
            catch (Exception exception)
            {
                var text = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextGetTaxesProvidenceCapitalNotCalculated, taxableFederal, year, nameMunicipality, canton);
                Logger.Error(text, exception);
                throw new GeneralWrapperException(text, exception);
            }
        }

        /// <summary>
        /// Calculates the progression to view in diagram
        /// </summary>
        /// <param name="taxType">Progression tax type</param>
        /// <param name="year">Year</param>
        /// <param name="canton">Canton</param>
        /// <param name="municipality">Municipality</param>
        /// <param name="tariff">Tariff</param>
        /// <param name="tariffFederation">Tariff federation</param>
        /// <param name="denominationLeading">Denomination leading spouse</param>
        /// <param name="denominationSecond">Denomination second spouse</param>
        /// <param name="childrenCount">Children count</param>
        /// <param name="parishLeading">Parish leading spouse</param>
        /// <param name="parishSecond">Parish second spouse</param>
        /// <param name="capital">Capital</param>
        /// <param name="ageLeading">Age leading spouse</param>
        /// <param name="ageSecond">Age second spouse</param>
        /// <param name="genderLeading">Gender leading spouse</param>
        /// <param name="genderSecond">Gender second spouse</param>
        /// <param name="numPersons">Number of persons</param>
        /// <returns>Progression result <see cref="ProgressionStepResult"/></returns>
        public ProgressionStepResult CalculateProvidenceCapitalProgression(
            ProgressionTaxType taxType,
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
            decimal capital,
            int numPersons,
            int? ageLeading,
            int? ageSecond,
            GenderType genderLeading,
            GenderType genderSecond)
        {
            string cantonShortName = CantonMapper.Instance.Map(canton);
            var tariffLeading = TariffTypeConverter.Instance.Convert(tariff);
            var tariffS = TariffTypeConverter.Instance.Convert(tariffFederation);
            var denomLeading = DenominationTypeConverter.Instance.Convert(denominationLeading);
            var denomSecond = DenominationTypeConverter.Instance.Convert(denominationSecond);
            var genderL = GenderTypeConverter.Instance.Convert(genderLeading);
            var genderS = GenderTypeConverter.Instance.Convert(genderSecond);

            try
            {
                ProgressionStepResult result;
                // ProvidenceCapitalAtSource uses the Tas engine call and always passes zero children. The other
                // progression types go through the regular call with the caller's children count.
                if (taxType == ProgressionTaxType.ProvidenceCapitalAtSource)
                {
                    var taxesParams = new TaxesProvidenceCapitalParams(
                        year: year,
                        shortnameCanton: cantonShortName,
                        nameMunicipality: municipality,
                        numPersons: numPersons,
                        tariff: tariffLeading,
                        tariffFederation: tariffS,
                        capitalFederation: capital,
                        capitalCanton: capital,
                        denomination: denomLeading,
                        denominationSpouse: denomSecond,
                        nameParish: parishLeading,
                        nameParishSpouse: parishSecond,
                        numChildren: 0,
                        age: ageLeading ?? 0,
                        ageSpouse: ageSecond ?? 0,
                        gender: genderL,
                        genderSpouse: genderS,
                        ratedefIncomeFederation: capital,
                        ratedefIncomeCanton: capital);

                    TaxesProvidenceCapitalResults taxesProvidenceCapitalResults = TaxLogic.Instance.TaxesProvidenceCapitalTas(taxesParams);

                    result = ProgressionProvidenceCapitalMapper.Instance.Map(taxesProvidenceCapitalResults);
                    return result;
                }

                // Any tax type other than ProvidenceCapitalAtSource takes this path. It uses the non-Tas engine
                // call and the caller's children count.
                var taxesParamsProgression = new TaxesProvidenceCapitalParams(
                    year: year,
                    shortnameCanton: cantonShortName,
                    nameMunicipality: municipality,
                    numPersons: numPersons,
                    tariff: tariffLeading,
                    tariffFederation: tariffS,
                    capitalFederation: capital,
                    capitalCanton: capital,
                    denomination: denomLeading,
                    denominationSpouse: denomSecond,
                    nameParish: parishLeading,
                    nameParishSpouse: parishSecond,
                    numChildren: childrenCount,
                    age: 65,
                    ageSpouse: 64,
                    gender: EnmGender.Male,
                    genderSpouse: EnmGender.Female,
                    ratedefIncomeFederation: decimal.MinusOne,
                    ratedefIncomeCanton: decimal.MinusOne)
                {
                    Gender = genderL,
                    GenderSpouse = genderS
                };

                // A null age keeps the constructor default (65 or 64) instead of falling back to
                // zero as the ProvidenceCapitalAtSource branch does. For example, ageLeading = null with
                // ageSecond = 58 sends Age 65 and AgeSpouse 58.
                if (ageLeading.HasValue)
                {
                    taxesParamsProgression.Age = ageLeading.Value;
                }

                if (ageSecond.HasValue)
                {
                    taxesParamsProgression.AgeSpouse = ageSecond.Value;
                }

                TaxesProvidenceCapitalResults progressionResults = TaxLogic.Instance.TaxesProvidenceCapital(taxesParamsProgression);

                result = ProgressionProvidenceCapitalMapper.Instance.Map(progressionResults);
                return result;
            }
            catch (Exception exception)
            {
                var text = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextCalculateProvidenceCapitalProgression, canton, municipality, year);
                Logger.Error(text, exception);
                throw new GeneralWrapperException(text, exception);
            }
        }

        /// <summary>
        /// Gets the taxes for the providence capital with tas
        /// </summary>
        /// <param name="canton">The canton</param>
        /// <param name="numPersons">The number of persons</param>
        /// <param name="tariff">The tariff</param>
        /// <param name="year">The year</param>
        /// <param name="numberOfChildrenAllowedAllowance">The number of children with allowance right</param>
        /// <param name="nameMunicipality">The name of the municipality</param>
        /// <param name="nameParishLeading">The name of the parish leading spouse</param>
        /// <param name="nameParishSecond">The name of the parish second spouse</param>
        /// <param name="taxableFederal">The taxable (federal)</param>
        /// <param name="taxableCanton">The taxable (canton)</param>
        /// <param name="tariffFederation">The tariff federation</param>
        /// <param name="denominationLeading">The denomination leading Spouse</param>
        /// <param name="denominationSecond">The denomination second Spouse</param>
        /// <param name="genderLeading">The gender leading Spouse</param>
        /// <param name="genderSecond">The gender second Spouse</param>
        /// <param name="ageLeading">The age leading Spouse</param>
        /// <param name="ageSecond">The age second Spouse</param>
        /// <param name="ratedDefFederal">RatedefFederal amount</param>
        /// <param name="ratedDefCanton">RatedefCanton amount</param>
        /// <returns>The tax calculation result <see cref="ProvidenceCapitalTaxesResult"/></returns>
        public ProvidenceCapitalTaxesResult GetTaxesProvidenceCapitalTas(
            CantonType canton,
            int numPersons,
            TariffType tariff,
            TariffType tariffFederation,
            int year,
            int numberOfChildrenAllowedAllowance,
            string nameMunicipality,
            string nameParishLeading,
            string nameParishSecond,
            decimal taxableFederal,
            decimal taxableCanton,
            DenominationType denominationLeading,
            DenominationType denominationSecond,
            GenderType genderLeading,
            GenderType genderSecond,
            int ageLeading,
            int ageSecond,
            decimal ratedDefFederal,
            decimal ratedDefCanton)
        {
            string cantonShortName = CantonMapper.Instance.Map(canton);
            var tariffLeading = TariffTypeConverter.Instance.Convert(tariff);
            var tariffSecond = TariffTypeConverter.Instance.Convert(tariffFederation);
            var denomLeading = DenominationTypeConverter.Instance.Convert(denominationLeading);
            var denomSecond = DenominationTypeConverter.Instance.Convert(denominationSecond);
            var genderL = GenderTypeConverter.Instance.Convert(genderLeading);
            var genderS = GenderTypeConverter.Instance.Convert(genderSecond);

            try
            {
                var taxesParams = new TaxesProvidenceCapitalParams(
                    year: year,
                    shortnameCanton: cantonShortName,
                    nameMunicipality: nameMunicipality,
                    numPersons: numPersons,
                    tariff: tariffLeading,
                    tariffFederation: tariffSecond,
                    capitalFederation: taxableFederal,
                    capitalCanton: taxableCanton,
                    denomination: denomLeading,
                    denominationSpouse: denomSecond,
                    nameParish: nameParishLeading,
                    nameParishSpouse: nameParishSecond,
                    numChildren: numberOfChildrenAllowedAllowance,
                    age: ageLeading,
                    ageSpouse: ageSecond,
                    gender: genderL,
                    genderSpouse: genderS,
                    ratedefIncomeFederation: ratedDefFederal,
                    ratedefIncomeCanton: ratedDefCanton);

                // This is the Tas engine variant. On failure it reuses the same error text as the
                // non-Tas method, so the log message does not say which variant failed.
                TaxesProvidenceCapitalResults taxesProvidenceCapitalResults = TaxLogic.Instance.TaxesProvidenceCapitalTas(taxesParams);
                var mappedResult = ProvidenceCapitalResultMapper.Instance.Map(taxesProvidenceCapitalResults);
                return mappedResult;
            }
            catch (Exception exception)
            {
                var text = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextGetTaxesProvidenceCapitalNotCalculated, taxableFederal, year, nameMunicipality, canton);
                Logger.Error(text, exception);
                throw new GeneralWrapperException(text, exception);
            }
        }

        /// <summary>
        /// Gets the tax coefficient of building land.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <param name="canton">The canton.</param>
        /// <param name="nameMunicipality">The name municipality.</param>
        /// <param name="denomination">The denomination.</param>
        /// <param name="nameParish">The name parish.</param>
        /// <returns>An instance of <see cref="TaxCoefficientsRealestateGain"/> class.</returns>
        public BusinessObjects.RealestateGain.TaxCoefficientsRealestateGain GetTaxCoefficientsRealestateGain(
            int year,
            CantonType canton,
            string nameMunicipality,
            DenominationType denomination,
            string nameParish = "")
        {
            var denom = DenominationTypeConverter.Instance.Convert(denomination);
            string cantonShortName = CantonMapper.Instance.Map(canton);

            try
            {
                // Errors here use a fixed, non-localized message and carry none of the input
                // values.
                var coefficients = TaxLogic.Instance.GetTaxCoefficientsRealestateGain(year, cantonShortName, nameMunicipality, denom, nameParish);
                var mappedResult = TaxCoefficientsRealestateGainMapper.Instance.Map(coefficients);
                return mappedResult;
            }
            catch (Exception exception)
            {
                Logger.Error("Cannot get tax coefficients", exception);
                throw new GeneralWrapperException("Cannot get tax coefficients", exception);
            }
        }

        /// <summary>
        /// Gets the taxable for the real estate gain
        /// </summary>
        /// <param name="year">The year</param>
        /// <param name="canton">The canton</param>
        /// <param name="acquisitionDate">The acquisition date</param>
        /// <param name="salesDate">The sales date</param>
        /// <param name="netGain">The net gain</param>
        /// <param name="isSecondGainYearCanton">Indicates if this is the second taxation for the canton</param>
        /// <param name="withoutSurcharge">If the surcharge should be taken into account or not</param>
        /// <returns>The real estate gain tax</returns>
        [SuppressMessage("GOAT", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "False positive for not int param.")]
        public decimal GetRealEstateGainTaxable(
            int year,
            CantonType canton,
            DateTime acquisitionDate,
            DateTime salesDate,
            decimal netGain,
            bool isSecondGainYearCanton,
            bool withoutSurcharge = false)
        {
            string cantonShortName = CantonMapper.Instance.Map(canton);

            try
            {
                // The engine takes withoutSurcharge before isSecondGainYearCanton, which is the
                // reverse of this method's parameter order. Both are bool, so swapping them would
                // still compile and only the results would change.
                decimal taxable = TaxLogic.Instance.RealEstateGainTaxable(year, cantonShortName, acquisitionDate, salesDate, netGain, withoutSurcharge, isSecondGainYearCanton);
                return taxable;
            }
            catch (Exception exception)
            {
                var text = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextGetRealEstateGainTaxable, canton, year);
                Logger.Error(text, exception);
                throw new GeneralWrapperException(text, exception);
            }
        }

        /// <summary>
        /// Gets the year of self habitation indicator
        /// </summary>
        /// <param name="year">The year</param>
        /// <param name="cantonType">The canton type</param>
        /// <returns>The year of self habitation indicator <see cref="bool"/></returns>
        public bool GetYearOfSelfHabitation(int year, CantonType cantonType)
        {
            var canton = CantonMapper.Instance.Map(cantonType);

            try
            {
                return TaxLogic.Instance.IsYearOfSelfHabbitationActivated(year, canton);
            }
            catch (Exception exception)
            {
                var text = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextForYearOfSelfHabitation, cantonType, year);
                Logger.Error(text, exception);
                throw new GeneralWrapperException(text, exception);
            }
        }

        /// <summary>
        /// Gets the real estate price index
        /// </summary>
        /// <param name="year">The year</param>
        /// <param name="canton">The canton</param>
        /// <param name="acquisitionYear">The acquisition year</param>
        /// <param name="forInvestment">If it is for investment or transfer</param>
        /// <returns>The real estate price index <see cref="decimal"/></returns>
        public decimal GetRealEstatePriceIndex(
            int year,
            CantonType canton,
            int acquisitionYear,
            bool forInvestment)
        {
            var cantonShortName = CantonMapper.Instance.Map(canton);

            try
            {
                return TaxLogic.Instance.GetRealEstatePriceIndex(year, cantonShortName, acquisitionYear, forInvestment);
            }
            catch (Exception exception)
            {
                var text = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextGetRealEstatePriceIndex, canton, year, acquisitionYear);
                Logger.Error(text, exception);
                throw new GeneralWrapperException(text, exception);
            }
        }

        /// <summary>
        /// Gets the taxes for the real estate gain
        /// </summary>
        /// <param name="canton">The canton</param>
        /// <param name="year">The year</param>
        /// <param name="nameMunicipality">The name of the municipality</param>
        /// <param name="acquisitionDate">The acquisition date</param>
        /// <param name="salesDate">The sales date</param>
        /// <param name="reatedefiningGain">The reatedefining gain</param>
        /// <param name="taxableGain">The taxable gain</param>
        /// <param name="acquisitionPrice">The acquisition price</param>
        /// <param name="valueEnhancingInvestments">The value enhancing investments</param>
        /// <param name="withoutSurcharge">The indicator of surcharges</param>
        /// <param name="numYearsSelfHabitation">The number of years with self habitation</param>
        /// <param name="nameParishLeading">The nameParish</param>
        /// <param name="denominationLeading">The denomination</param>
        /// <param name="isLegalBody">The indicator if it is a legal body</param>
        /// <returns>The tax calculation result <see cref="RealestateSaleGainTaxesResult"/></returns>
        [SuppressMessage("SA1305", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "False positve for int parameters")]
        public RealestateSaleGainTaxesResult GetTaxesRealestateGain(
            CantonType canton,
            int year,
            string nameMunicipality,
            DateTime? acquisitionDate,
            DateTime salesDate,
            decimal reatedefiningGain,
            decimal taxableGain,
            decimal acquisitionPrice,
            decimal valueEnhancingInvestments,
            bool withoutSurcharge,
            int? numYearsSelfHabitation,
            string nameParishLeading,
            DenominationType denominationLeading,
            bool isLegalBody)
        {
            string cantonShortName = CantonMapper.Instance.Map(canton);
            var tariffDenomination = DenominationTypeConverter.Instance.Convert(denominationLeading);

            try
            {
                var taxesParams = new TaxesRealEstateGainParams(
                    year: year,
                    shortnameCanton: cantonShortName,
                    nameMunicipality: nameMunicipality,
                    acquisitionDate: acquisitionDate,
                    salesDate: salesDate,
                    taxableGain: taxableGain,
                    ratedefiningGain: reatedefiningGain,
                    acquisitionPrice: acquisitionPrice,
                    valueEnhancingInvestments: valueEnhancingInvestments,
                    withoutSurcharge: withoutSurcharge,
                    numYearsSelfHabitation: numYearsSelfHabitation ?? 0,
                    denomination: tariffDenomination,
                    nameParish: nameParishLeading,
                    isLegalBody: isLegalBody);

                TaxesRealEstateGainResults taxesRealEstateGainResults = TaxLogic.Instance.TaxesRealEstateGain(taxesParams);
                var mappedResult = RealestateSaleGainTaxesResultsMapper.Instance.Map(taxesRealEstateGainResults);
                return mappedResult;
            }
            catch (Exception exception)
            {
                var text = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextGetTaxesRealestateGain, year, canton, nameMunicipality);
                Logger.Error(text, exception);
                throw new GeneralWrapperException(text, exception);
            }
        }

        /// <summary>
        /// Gets indicator if the canton has dualistic system
        /// </summary>
        /// <param name="year">Year</param>
        /// <param name="canton">Canton</param>
        /// <returns>The specifier for dualistic</returns>
        public bool IsRealEstateGainDualistic(int year, CantonType canton)
        {
            var cantonShortName = CantonMapper.Instance.Map(canton);

            try
            {
                return TaxLogic.Instance.IsRealEstateGainDualistic(year, cantonShortName);
            }
            catch (Exception exception)
            {
                var text = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextDualisticMonisticNoCalculated, year, canton);
                Logger.Error(text, exception);
                throw new GeneralWrapperException(text, exception);
            }
        }

        /// <summary>
        /// Gets taxes for the transfer gain
        /// </summary>
        /// <param name="canton">The canton</param>
        /// <param name="year">The year</param>
        /// <param name="nameMunicipality">The name of the municipality</param>
        /// <param name="taxableValue">The taxable value</param>
        /// <param name="isReduced">Indicator if transfer is to be taxed with reduction</param>
        /// <param name="isSelfhabitated">Indicator if the transferred real estate is a selfhabitated</param>
        /// <returns>The tax calculation result <see cref="RealestateSaleTransferTaxesResult"/></returns>
        [SuppressMessage("SA1305", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "False positive for bool parameter.")]
        public RealestateSaleTransferTaxesResult GetTaxesRealestateTransfer(
            CantonType canton,
            int year,
            string nameMunicipality,
            decimal taxableValue,
            bool isReduced,
            bool isSelfhabitated)
        {
            string cantonShortName = CantonMapper.Instance.Map(canton);

            try
            {
                var taxesParams = new TaxesRealEstateTransferParams(
                    year: year,
                    shortnameCanton: cantonShortName,
                    nameMunicipality: nameMunicipality,
                    taxableValue: taxableValue,
                    isReduced: isReduced,
                    isSelfInhabited: isSelfhabitated);

                TaxesRealEstateTransferResults taxesRealEstateTransferResults = TaxLogic.Instance.TaxesRealEstateTransfer(taxesParams);

                // When the engine returns no transfer result, an empty result object is returned
                // instead of calling the mapper, so callers never receive null from this method.
                if (taxesRealEstateTransferResults is null)
                {
                    return new RealestateSaleTransferTaxesResult();
                }

                var mappedResult = RealestateSaleTransferTaxesResultsMapper.Instance.Map(taxesRealEstateTransferResults);
                return mappedResult;
            }
            catch (Exception exception)
            {
                var text = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextGetTaxesRealestateTransfer, year, canton, nameMunicipality);
                Logger.Error(text, exception);
                throw new GeneralWrapperException(text, exception);
            }
        }

        /// <summary>
        /// Gets the real estate gain surcharge text
        /// </summary>
        /// <param name="year">The year</param>
        /// <param name="canton">The canton</param>
        /// <param name="language">The language</param>
        /// <returns>The cantonText <see cref="string"/></returns>
        public string GetRealestateGainSurchargeTooltipText(int year, CantonType canton, BusinessObjects.Language language)
        {
            string cantonShortName = CantonMapper.Instance.Map(canton);
            var lang = LanguageTypeConverter.Instance.Convert(language);

            // This call sits outside any try block. Unlike the other members, an engine failure
            // here reaches the caller unlogged and is not wrapped in GeneralWrapperException.
            string cantonText = TaxLogic.Instance.CantonText(
                year,
                cantonShortName,
                EnmTextType.RealEstateGainSurcharge,
                new List<object>(),
                lang);

            return cantonText;
        }

        /// <summary>
        /// Gets the real estate gain cumulation period
        /// </summary>
        /// <param name="canton">The canton</param>
        /// <param name="year">The year</param>
        /// <returns>The cumulation period <see cref="CumulationPeriodType"/></returns>
        public CumulationPeriodType GetRealEstateGainCumulationPeriod(CantonType canton, int year)
        {
            var cantonShortName = CantonMapper.Instance.Map(canton);

            try
            {
                var cumulationPeriod = TaxLogic.Instance.RealEstateGainCumulationPeriod(year, cantonShortName);
                return CumulationPeriodTypeConverter.Instance.Convert(cumulationPeriod);
            }
            catch (Exception exception)
            {
                // This reuses the transfer error text but supplies only the canton. Any
                // placeholder in that resource that expects more values makes string.Format throw
                // a FormatException in place of the wrapper exception.
                var text = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextGetTaxesRealestateTransfer, canton);
                Logger.Error(text, exception);
                throw new GeneralWrapperException(text, exception);
            }
        }

        /// <summary>
        /// Gets the tax for real estate
        /// </summary>
        /// <param name="shortnameCanton">The short name of the canton</param>
        /// <param name="nameMunicipality">The name of the municipality</param>
        /// <param name="zipCode">The zip code</param>
        /// <param name="city">The city</param>
        /// <param name="fso">The fso</param>
        /// <param name="fraction">The fraction</param>
        /// <param name="taxableEntity">The taxable entity</param>
        /// <param name="year">The year</param>
        /// <param name="taxableValueBeginOfYear">The taxable value at the beginning of the year</param>
        /// <param name="taxableValueEndOfYear">The taxable value at the end of the year</param>
        /// <param name="realEstateUsage">The taxable real estate usage</param>
        /// <returns>An instance of the <see cref="TaxesRealEstateResults"/>class</returns>
        [SuppressMessage("GOAT", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "False positve for int parameters")]
        public TaxesRealEstateResults GetTaxesRealEstate(
            string shortnameCanton,
            string nameMunicipality,
            short zipCode,
            string city,
            int fso,
            string fraction,
            TaxableEntityType taxableEntity,
            int year,
            decimal taxableValueBeginOfYear,
            decimal taxableValueEndOfYear,
            RealEstateUsageType realEstateUsage)
        {
            // The parameter object is built before the try block, so an exception from its
            // constructor is not logged or wrapped. The canton short name is passed through
            // directly rather than mapped from CantonType, and the fraction argument is never
            // forwarded.
            var taxesRealEstateParams = new TaxesRealEstateParams(
                shortnameCanton: shortnameCanton,
                municipality: nameMunicipality,
                zip: zipCode,
                city: city,
                fso: fso,
                taxableEntity: taxableEntity,
                year: year,
                taxableValueBeginOfYear: taxableValueBeginOfYear,
                taxableValueEndOfYear: taxableValueEndOfYear,
                realEstateUsage: realEstateUsage);

            try
            {
                var calculateTaxesRealEstate = TaxLogic.Instance.CalculateTaxesRealEstate(taxesRealEstateParams);
                return calculateTaxesRealEstate;
            }
            catch (Exception exception)
            {
                var text = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextGetTaxesRealestate, year, shortnameCanton, nameMunicipality, zipCode, city, fso);
                Logger.Error(text, exception);
                throw new GeneralWrapperException(text, exception);
            }
        }

        /// <summary>
        /// Gets inheritance and gift taxes
        /// </summary>
        /// <param name="year">Year</param>
        /// <param name="canton">Canton</param>
        /// <param name="municipality">Municipality</param>
        /// <param name="beneficiary">Benificiary</param>
        /// <param name="domicilAmount">Amount at domicile</param>
        /// <param name="taxableValue">Taxable value</param>
        /// <param name="ratedefAmount">rate defining amount</param>
        /// <param name="isGift">Is gift</param>
        /// <param name="totalSuccession">Total succesion amount</param>
        /// <returns>Inheritance and gift taxes result <see cref="InheritanceGiftTaxesResult"/></returns>
        public InheritanceGiftTaxesResult GetInheritanceTaxes(
            int year,
            CantonType canton,
            string municipality,
            BeneficiaryType beneficiary,
            decimal domicilAmount,
            decimal taxableValue,
            decimal ratedefAmount,
            bool isGift,
            decimal totalSuccession)
        {
            // The beneficiary conversion runs before the try block, so a conversion failure is not
            // logged or wrapped.
            var dgType = RelationshipTypeConverter.Instance.Convert(beneficiary);

            try
            {
                // The arguments are positional, so their order must match the engine constructor
                // exactly. Several decimals sit next to each other, and a swap would still
                // compile. The last flag is always false.
                var taxesParams = new TaxesGiftHeritageParams(
                    year,
                    CantonMapper.Instance.Map(canton),
                    municipality,
                    dgType,
                    domicilAmount,
                    taxableValue,
                    ratedefAmount,
                    isGift,
                    totalSuccession,
                    false);

                TaxesGiftHeritageResults taxesGiftHeritageResults = TaxLogic.Instance.TaxesGiftHeritage(taxesParams);

                var mappedResult = InheritanceGiftTaxesResultsMapper.Instance.Map(taxesGiftHeritageResults);
                return mappedResult;
            }
            catch (Exception exception)
            {
                // The message is a fixed resource with no input values, so logs do not show which
                // year, canton or municipality failed.
                Logger.Error(Resources.ExceptionTextGetInheritanceTaxes, exception);
                throw new GeneralWrapperException(Resources.ExceptionTextGetInheritanceTaxes, exception);
            }
        }

        #endregion Methods
    }
}
