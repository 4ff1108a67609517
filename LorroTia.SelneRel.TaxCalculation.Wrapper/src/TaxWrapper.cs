using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Properties;
using LorroTia.SelneRel.TaxCalculation.Wrapper.WrappedObjects;
using Providence.Calculation.Data;
using Providence.Calculation.Data.BusinessObjects;
using VelbeVik;
using VelbeVik.Models;
using VelbeVik.TextLookup;
using ChildrenCountAndResponsibility = LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects.ChildrenCountAndResponsibility;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper
{
    public partial class TaxWrapper
    {
        /// <summary>
        /// The private constructor means this shared instance is the only way callers get a
        /// wrapper.
        /// </summary>
        public static TaxWrapper Instance => LazyWrapper.Value;

        /// <summary>
        /// Default constructor
        /// </summary>
        private TaxWrapper()
        {
        }

        /// <summary>
        /// Get pension age for mens and womens
        /// </summary>
        /// <param name="gender">Mens or womens</param>
        /// <param name="dateOfBirth">Date of birth</param>
        /// <param name="yearOfAnalysis">Year of analysis</param>
        /// <returns>objecct with data (Age, Month, Description)</returns>
        public PensionAge GetPensionAge(GenderType gender, DateTime dateOfBirth, int yearOfAnalysis)
        {
            // Every failure is logged and rethrown as GeneralWrapperException, so callers handle a
            // single exception type.
            try
            {
                // Only the birth year is passed on, so the month and day of dateOfBirth never
                // affect the result. Any gender other than Male is passed as false.
                var pensionAge = ProvidenceDataProvider.Instance.GetBenefitRetirementAge(
                    gender == GenderType.Male, dateOfBirth.Year, yearOfAnalysis);
                return pensionAge;
            }
            catch (Exception ex)
            {
                Logger.Error("Can not get pension age", ex);
                throw new GeneralWrapperException(Resources.ExceptionTextCantonsNotLoaded, ex);
            }
        }
        
        /// <summary>
        /// Returns the lowest and highest expiration age the engine allows for this gender, tax
        /// year and birth date.
        /// </summary>
        public MinMaxValue GetRangeOfExpirationAge(GenderType gender, int taxYear, DateTime dateOfBirth)
        {
            try
            {
                // This conversion sits inside the try, so a gender value the converter cannot
                // handle is also logged and wrapped.
                var genderSelneRel = Mapping.Converter.GenderTypeConverter.Instance.Convert(gender);
                var result = TaxLogic.Instance.GetRangeOfExpirationAge(genderSelneRel, taxYear, dateOfBirth);
                // The result is copied into the wrapper's own MinMaxValue, so callers never
                // receive the engine's result type.
                return new MinMaxValue{MinValue = result.MinValue, MaxValue=result.MaxValue};
            }
            catch (Exception ex)
            {
                Logger.Error("Can not get min max value object", ex);
                throw new GeneralWrapperException(Resources.ExceptionTextCantonsNotLoaded, ex);
            }
        }

        /// <summary>
        /// Returns the repartition factor for the canton of the given year.
        /// </summary>
        /// <param name="taxYear"></param>
        /// <param name="cantonType"></param>
        /// <param name="isAgriculture"></param>
        /// <returns></returns>
        public decimal GetRepartitionFactor(int taxYear, CantonType cantonType, bool isAgriculture = false)
        {
            // The canton is mapped outside the try, so a mapping failure reaches the caller
            // unlogged and unwrapped. The same applies to every method below that maps its canton
            // before the try.
            string canton = Mapping.Mapper.CantonMapper.Instance.Map(cantonType);
              
            try
            {
                decimal repartitionFactor = TaxLogic.Instance.RepartitionFactor(taxYear, canton, isAgriculture);
                return repartitionFactor;
            }
            catch (Exception ex)
            {
                Logger.Error("Can not get repartitionfactor", ex);
                throw new GeneralWrapperException(Resources.ExceptionTextCantonsNotLoaded, ex);
            }
        }

        /// <summary>
        /// Returns all cantons from tax param
        /// </summary>
        /// <returns>List with cantons</returns>
        public IEnumerable<CantonType> GetAvailableCantons()
        {
            // This engine call is outside the try, so its exceptions reach the caller as thrown.
            // Only failures while mapping the short names are logged and wrapped.
            var cantons = TaxLogic.Instance.ListCantonShortname();
            try
            {
                // ToList forces every short name to be mapped here, inside the try, rather than
                // later while the caller enumerates.
                var result = cantons.Select(canton => Mapping.Mapper.CantonMapper.Instance.Map(canton)).ToList();
                return result;
            }
            catch (Exception ex)
            {
                Logger.Error(Resources.ExceptionTextCantonsNotLoaded, ex);
                throw new GeneralWrapperException(Resources.ExceptionTextCantonsNotLoaded, ex);
            }
        }

        /// <summary>
        /// Gets the municipalities in the canton in the specified year
        /// </summary>
        /// <param name="canton">Canton</param>
        /// <param name="year">Tax year</param>
        /// <returns>List with municipalities</returns>
        public IList<string> GetAvailableMunicipalitiesInCanton(CantonType canton, int year)
        {
            string tax = Mapping.Mapper.CantonMapper.Instance.Map(canton);
            try
            {
                // The engine's list is returned as is, without a copy.
                var muns = TaxLogic.Instance.CantonMunicipalityList(year, tax);
                return muns;
            }
            catch (Exception ex)
            {
                // The message is formatted with the current culture, so the year and other values
                // appear in the user's locale. Other messages built this way follow the same rule.
                string msg = string.Format(CultureInfo.CurrentCulture,
                    Resources.ExceptionTextCantonMunicipalityListNotLoad, canton, year);
                Logger.Error(msg, ex);
                throw new GeneralWrapperException(msg, ex);
            }
        }
        
        /// <summary>
        /// Gets the principal city of the canton in the specified year
        /// </summary>
        /// <param name="canton">Canton</param>
        /// <param name="year">Tax year</param>
        /// <returns>The principal city</returns>
        public string GetPrincipalCity(CantonType canton, int year)
        {
            string tax = Mapping.Mapper.CantonMapper.Instance.Map(canton);
            try
            {
                var principalCity = TaxLogic.Instance.Principal(year, tax);
                return principalCity;
            }
            catch (Exception ex)
            {
                string msg = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextPrincipalCityNotLoad, canton,
                    year);
                Logger.Error(msg, ex);
                throw new GeneralWrapperException(msg, ex);
            }
        }

        /// <summary>
        /// Converts a municipality of a source year into the target municipality of a target year 
        /// </summary>
        /// <param name="sourceYear">Year of the source municipality</param>
        /// <param name="sourceCanton">Canton of the source municipality</param>
        /// <param name="sourceMunicipality">Source municipality</param>
        /// <param name="targetYear">Target tax year</param>
        /// <returns></returns>
        public string GetTargetMunicipality(int sourceYear, CantonType sourceCanton, string sourceMunicipality,
            int targetYear)
        {
            string tax = Mapping.Mapper.CantonMapper.Instance.Map(sourceCanton);
            try
            {
                // Translates a municipality name from sourceYear into its equivalent name in
                // targetYear.
                var municipality = TaxLogic.Instance.TargetMunicipality(sourceYear,
                    tax, sourceMunicipality, targetYear);
                return municipality;
            }
            catch (Exception ex)
            {
                // The argument order here is target year, source year, canton, municipality, and
                // it must match the placeholders in the resource string.
                string msg = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextTargetMunicipalityNotLoaded,
                    targetYear, sourceYear, sourceCanton, sourceMunicipality);
                Logger.Error(msg, ex);
                throw new GeneralWrapperException(msg, ex);
            }
        }

        /// <summary>
        /// Returns the list of all available cities including the bfs number of the municipal and the canton
        /// </summary>
        /// <param name="year">Tax year</param>
        /// <returns>List with cities</returns>
        public IEnumerable<ZipCityBfsCanton> GetAvailaibleZipAndCities(int year)
        {
            // This engine call is outside the try, so its exceptions are neither logged nor
            // wrapped.
            var cities = TaxLogic.Instance.GetZipCities(year);
            try
            {
                // Select is lazy, so each city is mapped only when the caller enumerates the
                // result. By then this try has already exited, so mapping failures reach the
                // caller unwrapped.
                var result = cities.Select(s => Mapping.Mapper.ZipCityBfsCantonMapper.Instance.Map(s));
                return result;
            }
            catch (Exception ex)
            {
                string msg = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextAvailableZipCityListNotLoad, year);
                Logger.Error(msg, ex);
                throw new GeneralWrapperException(msg, ex);
            }
        }

        /// <summary>
        /// Gets the number of the municipality
        /// </summary>
        /// <param name="taxYear">Tax year</param>
        /// <param name="canton">Canton of the municipality</param>
        /// <param name="municipality">Name of the municipality</param>
        /// <returns>Number of the municipality</returns>
        public int FsoNumber(int taxYear, CantonType canton, string municipality)
        {
            // There is no try here, so any exception from mapping or from the engine reaches the
            // caller unlogged and unwrapped.
            var tax = Mapping.Mapper.CantonMapper.Instance.Map(canton);
            return TaxLogic.Instance.FsoNumber(taxYear, tax, municipality);
        }

        /// <summary>
        /// Gets cantin and municipality from BFS
        /// </summary>
        /// <param name="year">Tax year</param>
        /// <param name="bfs">BFS number</param>
        /// <returns>Canton and municipality</returns>
        public CantonMunicipality GetCantonMunicipalityFromFsoNumber(int year, int bfs)
        {
            try
            {
                var cantonMunicipality = TaxLogic.Instance.GetCantonMunicipalityFromFsoNumber(year, bfs);
                // An unknown FSO number is passed on as null rather than thrown, so callers must
                // check for null.
                if (cantonMunicipality == null)
                    return null;
                // The values are copied into the wrapper's own type so callers never see the
                // engine object.
                return new CantonMunicipality
                {
                    Canton = cantonMunicipality.Canton,
                    Municipality = cantonMunicipality.Municipality
                };
            }
            catch (Exception ex)
            {
                string msg = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextCannotGetMunicipalityFromFsoNumber, bfs);
                Logger.Error(msg, ex);
                throw new GeneralWrapperException(msg, ex);
            }
        }

        /// <summary>
        /// Get canon of ZIP
        /// </summary>
        /// <param name="zip">Postal code</param>
        /// <param name="year">Tax year</param>
        /// <param name="city">Name of the city</param>
        /// <returns>The canon of the ZIP</returns>
        public CantonType GetCantonFromZip(short zip, int year, string city)
        {
            // This lookup runs before the try. Only a failure to map the returned canton name is
            // logged and wrapped.
            var canon = TaxLogic.Instance.CantonFromZip(year, zip, city);
            try
            {
                var result = Mapping.Mapper.CantonMapper.Instance.Map(canon);
                return result;
            }
            catch (Exception ex)
            {
                string msg = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextCantonFromZipNotLoad, zip, year);
                Logger.Error(msg, ex);
                throw new GeneralWrapperException(msg, ex);
            }
        }

        /// <summary>
        /// Get municipal of ZIP
        /// </summary>
        /// <param name="zip">Postal code</param>
        /// <param name="year">Tax year</param>
        /// <param name="nameCity">Name of the city</param>
        /// <returns>The municipality of the ZIP</returns>
        public string GetMunicipalFromZip(short zip, int year, string nameCity)
        {
            try
            {
                // Any failure here reuses the canton-from-zip message text.
                var result = TaxLogic.Instance.Municipality(year, zip, nameCity);
                return result;
            }
            catch (Exception ex)
            {
                string msg = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextCantonFromZipNotLoad, zip, year);
                Logger.Error(msg, ex);
                throw new GeneralWrapperException(msg, ex);
            }
        }

        /// <summary>
        /// Gets the list of parishs for the specified canon, year, municipality, and parish type.
        /// </summary>
        /// <param name="canton">Canton for wich the ListParish should be determined</param>
        /// <param name="year">The tax year</param>
        /// <param name="municipality">Municipality for wich the ListParish should be determined</param>
        /// <param name="denomination">The parish denomination type for wich the ListParish should be determined</param>
        /// <returns>The ParishList Entrys</returns>
        public IEnumerable<string> GetAvailableParishs(CantonType canton, int year, string municipality, DenominationType denomination)
        {
            string tax = Mapping.Mapper.CantonMapper.Instance.Map(canton);
            // Both conversions happen before the try, so a failure in either is not wrapped.
            EnmDenomination tw = Mapping.Converter.DenominationTypeConverter.Instance.Convert(denomination);
            try
            {
                var parishList = TaxLogic.Instance.ParishList(year, tax, municipality, tw);
                // The engine returns parishes as one ';'-separated string. For example, "A;B"
                // becomes two entries. Null becomes an empty collection. An empty string becomes
                // one empty entry, because Split keeps empty parts.
                return parishList == null ? new Collection<string>() : new Collection<string>(parishList.Split(';'));
            }
            catch (Exception ex)
            {
                // The parameter summary uses the invariant culture so it reads the same
                // everywhere. It is then placed into the localized message.
                string parameter =
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}, {1}, {2}, {3}",
                        canton, year, municipality, denomination);
                string msg = string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.ExceptionTextAvailableParishsNotLoad, parameter);
                Logger.Error(msg, ex);
                throw new GeneralWrapperException(msg, ex);
            }
        }

        /// <summary>
        /// Get the canton coefficient of the inhabitants
        /// </summary>
        /// <param name="canton">Canton for wich the coefficients should be determined</param>
        /// <param name="year">Year for wich the coefficients should be determined</param>
        /// <param name="forLegalBodies">Flag which indicates if the coefficient is for legal bodies or not</param>
        /// <returns>Canton coefficient as text</returns>
        public string CantonCoefficientText(CantonType canton, int year, bool forLegalBodies = false)
        {
            string tax = Mapping.Mapper.CantonMapper.Instance.Map(canton);
            try
            {
                var text = TaxLogic.Instance.CantonCoefficientText(year, tax, forLegalBodies);
                return text;
            }
            catch (Exception ex)
            {
                string msg = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextCantonCoefficientNotLoad, canton,
                    year);
                Logger.Error(msg, ex);
                throw new GeneralWrapperException(msg, ex);
            }
        }

        /// <summary>
        /// Get the municipality coefficient of the inhabitants
        /// </summary>
        /// <param name="canton">Canton for wich the coefficients should be determined</param>
        /// <param name="year">The tax year</param>
        /// <param name="municipality">Municipality for wich the coefficients should be determined</param>
        /// <param name="forLegalBodies">Flag if the search is for legal persons</param>
        /// <returns>Municipality coefficient as text</returns>
        public string MunicipalityCoefficientText(CantonType canton, int year, string municipality, bool forLegalBodies = false)
        {
            string tax = Mapping.Mapper.CantonMapper.Instance.Map(canton);
            try
            {
                var text = TaxLogic.Instance.MunicipalityCoefficientText(year, tax, municipality, forLegalBodies);
                return text;
            }
            catch (Exception ex)
            {
                string msg = string.Format(CultureInfo.CurrentCulture,
                    Resources.ExceptionTextMunicipalityCoefficientNotLoad, canton, year, municipality);
                Logger.Error(msg, ex);
                throw new GeneralWrapperException(msg, ex);
            }
        }

        /// <summary>
        /// Get the parish coefficient of the inhabitants
        /// </summary>
        /// <param name="canton">Canton for wich the coefficients should be determined</param>
        /// <param name="year">The tax year</param>
        /// <param name="municipality">Municipality for wich the coefficients should be determined</param>
        /// <param name="denomination">Denomination for wich the coefficients should be determined</param>
        /// <param name="parish">Parish for wich the coefficients should be determined</param>
        /// <returns>Parish coefficient as text</returns>
        public string ParishCoefficientText(CantonType canton, int year, string municipality, DenominationType denomination,
            string parish)
        {
            string tax = Mapping.Mapper.CantonMapper.Instance.Map(canton);
            EnmDenomination tw = Mapping.Converter.DenominationTypeConverter.Instance.Convert(denomination);
            try
            {
                // The final false selects the coefficient for natural persons. Legal bodies use
                // ParishCoefficientTextForLegalBodies.
                var text = TaxLogic.Instance.ParishCoefficientText(year, tax, municipality, tw, parish, false);
                return text;
            }
            catch (Exception ex)
            {
                string msg = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextParishCoefficientNotLoad,
                    canton, year, municipality, denomination, parish);
                Logger.Error(msg, ex);
                throw new GeneralWrapperException(msg, ex);
            }
        }

        /// <summary>
        /// Get the parish coefficient for a legal body
        /// </summary>
        /// <param name="canton">Canton for wich the coefficients should be determined</param>
        /// <param name="year">The tax year</param>
        /// <param name="municipality">Municipality for wich the coefficients should be determined</param>
        /// <returns>Parish coefficient as text</returns>
        public string ParishCoefficientTextForLegalBodies(CantonType canton, int year, string municipality)
        {
            string tax = Mapping.Mapper.CantonMapper.Instance.Map(canton);
            try
            {
                var text = TaxLogic.Instance.ParishCoefficientTextForLegalBodies(year, tax, municipality);
                return text;
            }
            catch (Exception ex)
            {
                // Denomination and parish do not apply to legal bodies. The nulls fill those
                // placeholders so the shared message can be reused, and they format as empty text.
                string msg = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextParishCoefficientNotLoad,
                    canton, year, municipality, null, null);
                Logger.Error(msg, ex);
                throw new GeneralWrapperException(msg, ex);
            }
        }

        /// <summary>
        /// Determines the object of children count and responsibility for a given list of children parameters and the given period
        /// </summary>
        /// <param name="periodEnd">Endperiod of the determined period</param>
        /// <param name="childrenList">List with all children parameters to be considered</param>
        /// <returns>The determined object of children count and respons</returns>
        public ChildrenCountAndResponsibility DetermineChildrenCountAndResponsibility(DateTime periodEnd, IEnumerable<ChildParameter> childrenList)
        {
            // ToList maps every child here, outside the try, so mapping failures surface unwrapped
            // before the engine is called. A null childrenList makes Select throw
            // ArgumentNullException here.
            var children = childrenList.Select(p => Mapping.Mapper.ChildMapper.Instance.Map(p)).ToList();
            try
            {
                // The engine takes the children first and the period end second, the reverse of
                // this method's parameter order.
                var childrenCountAndResponsibility = TaxLogic.Instance.DetermineChildrenCountAndResponsibility(children, periodEnd);
                return Mapping.Mapper.ChildrenCountAndResponsibilityMapper.Instance.Map(childrenCountAndResponsibility);
            }
            catch (Exception ex)
            {
                string msg = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextDetermineChildrenCountAndResponsibility, periodEnd);
                Logger.Error(msg, ex);
                throw new GeneralWrapperException(msg, ex);
            }
        }

        /// <summary>
        /// Gets the number of days for the specified year, canton, and time range
        /// </summary>
        /// <param name="year">Tax year</param>
        /// <param name="canton">Canton</param>
        /// <param name="startDate">Start date</param>
        /// <param name="endDate">End date</param>
        /// <returns>The number of days</returns>
        public int NumDays(int year, CantonType canton, DateTime? startDate, DateTime? endDate)
        {
            string tax = Mapping.Mapper.CantonMapper.Instance.Map(canton);
            try
            {
                // Null start or end dates are passed through unchanged to the engine.
                var days = TaxLogic.Instance.NumDays(year, tax, startDate, endDate);
                return days;
            }
            catch (Exception ex)
            {
                string msg = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextNumDaysNotCalculated, year, canton);
                Logger.Error(msg, ex);
                throw new GeneralWrapperException(msg, ex);
            }
        }

        /// <summary>
        /// Reads and returns the currently loaded version of the tax data
        /// </summary>
        /// <returns>Loaded version of tax data</returns>
        public System.Version GetDataVersion()
        {
            try
            {
                return TaxLogic.Instance.GetDataVersion();
            }
            catch (Exception ex)
            {
                // There is no resource text for this case, so the inner message is used for both
                // the log and the wrapper.
                Logger.Error(ex.Message, ex);
                throw new GeneralWrapperException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Reads and returns the currently loaded path to the tax data db
        /// </summary>
        /// <returns></returns>
        public string GetTaxDataBasePath()
        {
            try
            {
                return TaxLogic.Instance.GetUsedDataPath();
            }
            catch (Exception ex)
            {
                Logger.Error("Cannot read tax data base path", ex);
                // The wrapper carries the inner message, while the log uses a fixed text.
                throw new GeneralWrapperException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Reads and returns the currently used tax data location type
        /// </summary>
        /// <returns></returns>
        public TaxDataLocationType GetTaxDataLocation()
        {
            try
            {
                var taxDataLocation = TaxLogic.Instance.GetUsedTaxDataLocation();
                // This conversion is inside the try, so an unknown location value is also logged
                // and wrapped.
                return Mapping.Converter.TaxDataLocationTypeConverter.Instance.Convert(taxDataLocation);
            }
            catch (Exception ex)
            {
                Logger.Error("Cannot read the tax data location", ex);
                throw new GeneralWrapperException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Reads and returns the tax param for PrivParticipation
        /// </summary>
        /// <param name="taxYear">Tax year</param>
        /// <param name="canton">Canton</param>
        /// <returns></returns>
        public bool PrivParticipationOnlyCh(int taxYear, CantonType? canton)
        {
            // The canton here is nullable and is passed to the mapper as is. There is no try, so
            // any failure reaches the caller unlogged and unwrapped.
            string taxCanton = Mapping.Mapper.CantonMapper.Instance.Map(canton);
            return TaxLogic.Instance.PrivParticipationOnlyCh(taxYear, taxCanton);
        }

        /// <summary>
        /// Calculates the deduction for the travelcost
        /// </summary>
        /// <param name="taxYear">Year</param>
        /// <param name="canton">Canton</param>
        /// <param name="inputTranvelCosts">Input for the travelcosts</param>
        /// <returns></returns>
        public decimal DeductionTravelCosts(int taxYear, CantonType? canton, decimal inputTranvelCosts)
        {
            // A nullable canton is mapped before the try, so a mapping failure is not wrapped.
            string taxCanton = Mapping.Mapper.CantonMapper.Instance.Map(canton);
            try
            {
                return TaxLogic.Instance.DeductionTravelCosts(taxYear, taxCanton, inputTranvelCosts);
            }
            catch (Exception ex)
            {
                Logger.Error("Cannot get deduction for travel costs", ex);
                throw new GeneralWrapperException("Cannot get deduction for travel costs", ex);
            }
        }

        /// <summary>
        /// Calculates the deduction for the secondary income
        /// </summary>
        /// <param name="taxYear">Year</param>
        /// <param name="canton">Canton</param>
        /// <param name="secondaryIncome">Input for the secondaryIncome</param>
        /// <returns></returns>
        public decimal DeductionSecondaryIncome(int taxYear, CantonType? canton, decimal secondaryIncome)
        {
            string taxCanton = Mapping.Mapper.CantonMapper.Instance.Map(canton);
            try
            {
                return TaxLogic.Instance.DeductionSecondaryIncome(taxYear, taxCanton, secondaryIncome);
            }
            catch (Exception ex)
            {
                Logger.Error("Cannot get deduction for secondary income", ex);
                throw new GeneralWrapperException("Cannot get deduction for secondary income", ex);
            }
        }

        /// <summary>
        /// Gets the tax rates for income and asset
        /// </summary>
        /// <param name="year">Tax year</param>
        /// <param name="canton">Canton</param>
        /// <param name="nameMunicipality">Municipality</param>
        /// <param name="denominationLeading">Job denomination</param>
        /// <param name="denominationSecond">Secondary adress denomination</param>
        /// <param name="nameParishLeading">Job parish</param>
        /// <param name="nameParishSecond">Second parish</param>
        /// <returns>Tax rates</returns>
        public TaxCoefficientsIncomeAsset GetTaxCoefficientsIncomeAsset(int year, CantonType canton,
            string nameMunicipality, DenominationType? denominationLeading = null,
            DenominationType? denominationSecond = null, string nameParishLeading = "",
            string nameParishSecond = "")
        {
            // A denomination that was not supplied stays null and is never converted, so the
            // engine receives null rather than a default value.
            EnmDenomination? denominationLeadingConverted = null;
            if (denominationLeading.HasValue)
            {
                denominationLeadingConverted = Mapping.Converter.DenominationTypeConverter.Instance.Convert(denominationLeading.Value);
            }
            
            EnmDenomination? denominationSecondConverted = null;
            if (denominationSecond.HasValue)
            {
                denominationSecondConverted = Mapping.Converter.DenominationTypeConverter.Instance.Convert(denominationSecond.Value);
            }

            // Parish names default to empty strings, not null, and are passed on in that form.
            var tax = Mapping.Mapper.CantonMapper.Instance.Map(canton);
            try
            {
                var taxCoefficientsIncomeAsset = TaxLogic.Instance.GetTaxCoefficientsIncomeAsset(year, tax, nameMunicipality, denominationLeadingConverted,
                    denominationSecondConverted, nameParishLeading, nameParishSecond);
                return Mapping.Mapper.TaxCoefficientsIncomeAssetMapper.Instance.Map(taxCoefficientsIncomeAsset);
            }
            catch (Exception ex)
            {
                Logger.Error("Cannot get tax coefficients", ex);
                throw new GeneralWrapperException("Cannot get tax coefficients", ex);
            }
        }

        /// <summary>
        /// Parses the value to display in the tooltip for the tax tariff of the
        /// </summary>
        /// <param name="canton">The canton</param>
        /// <param name="year">The tax year</param>
        /// <param name="language">The language</param>
        public string GetIncomeAssetTariffTooltipText(CantonType canton, int year, BusinessObjects.Language language)
        {
            var cantonMapped = Mapping.Mapper.CantonMapper.Instance.Map(canton);
            var languageConverted = Mapping.Converter.LanguageTypeConverter.Instance.Convert(language);
            try
            {
                // This tooltip text takes no format arguments, so an empty argument list is
                // passed.
                var tariffTooltipText = TaxLogic.Instance.CantonText(year,
                                                                     cantonMapped,
                                                                     EnmTextType.AssetIncomeTariffTooltip,
                                                                     new List<object>(),
                                                                     languageConverted);
                return tariffTooltipText;
            }
            catch (Exception ex)
            {
                Logger.Error("Cannot get canton text for tariff", ex);
                throw new GeneralWrapperException(Resources.ExceptionTextGetIncomeAssetTariffTooltipText, ex);
            }
        }

        /// <summary>
        /// Checks if the canton has reduced taxation for tax asset and/or tax income
        /// </summary>
        /// <param name="canton">The canton</param>
        /// <param name="year">The tax year</param>
        public bool HasAssetIncomeReducedTaxation(CantonType canton, int year)
        {
            var cantonMapped = Mapping.Mapper.CantonMapper.Instance.Map(canton);
            try
            {
                var result = TaxLogic.Instance.HasAssetIncomeReducedTaxation(year, cantonMapped);
                return result;
            }
            catch (Exception ex)
            {
                Logger.Error("Cannot get if asset income reducted teaxation is available", ex);
                // This message reuses the tariff tooltip resource text.
                throw new GeneralWrapperException(Resources.ExceptionTextGetIncomeAssetTariffTooltipText, ex);
            }
        }

        /// <summary>
        /// Checks if canton has unitary tariff
        /// </summary>
        /// <param name="taxYear">Tax year</param>
        /// <param name="canton">Canton</param>
        /// <returns></returns>
        public bool HasUnitaryTariff(int taxYear, CantonType canton)
        {
            try
            {
                // Unlike most methods here, the canton is mapped inside the try, so a mapping
                // failure is also logged and wrapped.
                var cantonMapped = Mapping.Mapper.CantonMapper.Instance.Map(canton);
                var hasUnitaryTariff = TaxLogic.Instance.HasUnitaryTariff(taxYear, cantonMapped);
                return hasUnitaryTariff;
            }
            catch (Exception ex)
            {
                Logger.Error("Cannot read the tax param for unitary tariff", ex);
                throw new GeneralWrapperException(ex.Message, ex);
            }
        }
    }
}
