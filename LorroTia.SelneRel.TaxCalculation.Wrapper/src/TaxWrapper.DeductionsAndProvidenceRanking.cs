namespace LorroTia.SelneRel.TaxCalculation.Wrapper
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using LorroTia.EvriVia.Logging;
  using LorroTia.SelneRel.BusinessObjects;
  using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
  using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
  using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking;
  using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;
  using LorroTia.SelneRel.TaxCalculation.Wrapper.Exceptions;
  using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;
  using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper;
  using LorroTia.SelneRel.TaxCalculation.Wrapper.WrappedObjects;
  using VelbeVik;
  using VelbeVik.Interface;
  using VelbeVik.Interface.BusinessObjects;
  using VelbeVik.Models;
  using VelbeVik.TextLookup;

  /// <summary>
  /// Wrapping klasse für alle Steuerberechungen.
  /// </summary>
  public partial class TaxWrapper
  {
    /// <summary>
    /// Berechnung des Abzuges für Versicherungsprämien einer bestimmten Kette.
    /// </summary>
    /// <param name="year">Berechnungsjahr</param>
    /// <param name="canton">Kanton für den die Einstellungen geladen werden sollen.</param>
    /// <param name="partnership">Partnerschaftsart</param>
    /// <param name="withSecondPillar">Art der Beteiligung der 2. Säule.</param>
    /// <param name="numChildren">Anzahl Kinder</param>
    /// <param name="childrenHalf">Halbes Kind.</param>
    /// <returns>Abzug für Versicherungsprämien als Dezimalwert.</returns>
    public decimal DeductionInsurancePrimes(int year, CantonType? canton, PartnershipType partnership, WithSecondPillarType withSecondPillar, int numChildren, bool childrenHalf)
    {
      // Enum conversion and canton mapping sit outside the try block. An unconvertible value
      // propagates as-is, with no log entry and no GeneralWrapperException.
      var dbPartnership = PartnershipTypeConverter.Instance.Convert(partnership);
      var cantonMap = CantonMapper.Instance.Map(canton);
      var dbWithSecondPillar = WithSecondPillarTypeConverter.Instance.Convert(withSecondPillar);

      try
      {
        return TaxLogic.Instance.DeductionInsurancePrimes(year, cantonMap, dbPartnership, dbWithSecondPillar, numChildren, childrenHalf);
      }
      catch (Exception ex)
      {
        // The message is formatted with year and then canton. A nullable canton that is null
        // formats as an empty placeholder.
        var exceptionText = string.Format(Properties.Resources.ExceptionTextDeductionInsurancePrimesNotCalculated, year, canton);
        Logger.Error(exceptionText, ex);
        // The original exception is kept as InnerException, so callers only need to catch
        // GeneralWrapperException to handle calculation failures.
        throw new GeneralWrapperException(exceptionText, ex);
      }
    }

    /// <summary>
    /// Berechnung des Abzuges für Versicherungsprämien einer bestimmten Kette.
    /// </summary>
    /// <param name="year">Berechnungsjahr</param>
    /// <param name="canton">Kanton für den die Einstellungen geladen werden sollen.</param>
    /// <param name="partnership">Partnerschaftsart</param>
    /// <param name="withSecondPillar">Art der Beteiligung der 2. Säule.</param>
    /// <param name="children">Kinder</param>
    /// <param name="periodEnd">Das End-Datum der betrachteten Periode diesem Betrag zugrunde liegt</param>
    /// <returns>Abzug für Versicherungsprämien als Dezimalwert.</returns>
    public decimal DeductionInsurancePrimes(int year, CantonType? canton, PartnershipType partnership, WithSecondPillarType withSecondPillar, IEnumerable<ChildParameter> children, DateTime periodEnd)
    {
      var dbPartnership = PartnershipTypeConverter.Instance.Convert(partnership);
      var cantonMap = CantonMapper.Instance.Map(canton);
      var dbWithSecondPillar = WithSecondPillarTypeConverter.Instance.Convert(withSecondPillar);
      // ToList forces every child through the mapper before the calculation starts. A null
      // children sequence, or a failing child mapping, throws here, outside the try, and is not
      // wrapped.
      var dbChildren = children.Select(p => ChildMapper.Instance.Map(p)).ToList();

      try
      {
        return TaxLogic.Instance.DeductionInsurancePrimes(year, cantonMap, dbPartnership, dbWithSecondPillar, dbChildren, periodEnd);
      }
      catch (Exception ex)
      {
        var exceptionText = string.Format(Properties.Resources.ExceptionTextDeductionInsurancePrimesNotCalculated, year, canton);
        Logger.Error(exceptionText, ex);
        throw new GeneralWrapperException(exceptionText, ex);
      }
    }

    /// <summary>
    /// Berechnet den Abzug für Versicherungsprämien und gibt diesen in einer Datenstruktur zurück.
    /// </summary>
    /// <param name="year">Berechnungsjahr.</param>
    /// <param name="canton">Kanton für den die Einstellungen geladen werden sollen.</param>
    /// <param name="partnership">Partnerschaftsart.</param>
    /// <param name="withSecondPillar">Art der Beteiligung der 2.Säule.</param>
    /// <param name="maxDeduction">Flag ob maximaler Abzug vorgesehen werden soll.</param>
    /// <param name="insurancePrimes3B">Prämien Verischerung 3B.</param>
    /// <param name="insurancePrimesOther">Versichierungsprämien anderer Art.</param>
    /// <param name="healtInsurancePrimes">Krankenversicherungsprämien.</param>
    /// <param name="healtInsurancePrimesReduction">Kürzung Krankenversicherungsprämien.</param>
    /// <param name="savingInterests">Sparzinsen.</param>
    /// <param name="dateOfBirthLeading">Geburtsdatum führende dpflichtige Person.</param>
    /// <param name="dateOfBirthSecond">Geburtsdatum zweite steuerpflichtige Person.</param>
    /// <param name="children">Kinder</param>
    /// <param name="periodEnd">Betrachtungszeitraum</param>
    /// <returns>Datenstruktur mit dem berechnenden Abzug für Versicherungsprämien.</returns>
    public ExchangeObjects.DeductionInsurance DeductionInsurance(int year, CantonType? canton, PartnershipType partnership, WithSecondPillarType withSecondPillar, bool maxDeduction, decimal insurancePrimes3B, decimal insurancePrimesOther, decimal healtInsurancePrimes, decimal healtInsurancePrimesReduction, decimal savingInterests, DateTime? dateOfBirthLeading, DateTime? dateOfBirthSecond, IEnumerable<ChildParameter> children, DateTime periodEnd)
    {
      var dbPartnership = PartnershipTypeConverter.Instance.Convert(partnership);
      var cantonMap = CantonMapper.Instance.Map(canton);
      var dbWithSecondPillar = WithSecondPillarTypeConverter.Instance.Convert(withSecondPillar);
      // ToList forces every child through the mapper before the calculation starts. A null
      // children sequence, or a failing child mapping, throws here, outside the try, and is not
      // wrapped.
      var dbChildren = children.Select(p => ChildMapper.Instance.Map(p)).ToList();

      try
      {
        var deductionInsuranceResult = TaxLogic.Instance.DeductionInsurancePrimes(year, cantonMap, dbPartnership, dbWithSecondPillar, maxDeduction, insurancePrimes3B, insurancePrimesOther, healtInsurancePrimes, healtInsurancePrimesReduction, savingInterests, dateOfBirthLeading, dateOfBirthSecond, dbChildren, periodEnd);
        // Mapping the result stays inside the try so that mapper failures are logged and wrapped
        // like calculation failures.
        return DeductionInsuranceMapper.Instance.Map(deductionInsuranceResult);
      }
      catch (Exception ex)
      {
        var exceptionText = string.Format(Properties.Resources.ExceptionTextDeductionInsurancePrimesNotCalculated, year, canton);
        Logger.Error(exceptionText, ex);
        throw new GeneralWrapperException(exceptionText, ex);
      }
    }

    /// <summary>
    /// Berechnet den Abzug für Versicherungsprämien und gibt diesen in einer Datenstruktur zurück.
    /// </summary>
    /// <param name="year">Berechnungsjahr.</param>
    /// <param name="canton">Kanton für den die Einstellungen geladen werden sollen.</param>
    /// <param name="partnership">Partnerschaftsart.</param>
    /// <param name="withSecondPillar">Art der Beteiligung der 2.Säule.</param>
    /// <param name="maxDeduction">Flag ob maximaler Abzug vorgesehen werden soll.</param>
    /// <param name="insurancePrimes3B">Prämien Verischerung 3B.</param>
    /// <param name="insurancePrimesOther">Versichierungsprämien anderer Art.</param>
    /// <param name="healtInsurancePrimes">Krankenversicherungsprämien.</param>
    /// <param name="healtInsurancePrimesReduction">Kürzung Krankenversicherungsprämien.</param>
    /// <param name="savingInterests">Sparzinsen.</param>
    /// <param name="dateOfBirthLeading">Geburtsdatum führende dpflichtige Person.</param>
    /// <param name="dateOfBirthSecond">Geburtsdatum zweite steuerpflichtige Person.</param>
    /// <param name="numChildren">Anzahl Kinder.</param>
    /// <param name="childrenHalfCount">Anzahl halb Kinder.</param>
    /// <param name="periodEnd">Betrachtungszeitraum</param>
    /// <returns>Datenstruktur mit dem berechnenden Abzug für Versicherungsprämien.</returns>
    public ExchangeObjects.DeductionInsurance DeductionInsurance(int year, CantonType? canton, PartnershipType partnership, WithSecondPillarType withSecondPillar, bool maxDeduction, decimal insurancePrimes3B, decimal insurancePrimesOther, decimal healtInsurancePrimes, decimal healtInsurancePrimesReduction, decimal savingInterests, DateTime? dateOfBirthLeading, DateTime? dateOfBirthSecond, int numChildren, int childrenHalfCount, DateTime periodEnd)
    {
      var dbPartnership = PartnershipTypeConverter.Instance.Convert(partnership);
      var cantonMap = CantonMapper.Instance.Map(canton);
      var dbWithSecondPillar = WithSecondPillarTypeConverter.Instance.Convert(withSecondPillar);

      try
      {
        // This overload passes child counts instead of child objects, so no child mapping is
        // needed before the call.
        var deductionInsuranceResult = TaxLogic.Instance.DeductionInsurancePrimes(year, cantonMap, dbPartnership, dbWithSecondPillar, maxDeduction, insurancePrimes3B, insurancePrimesOther, healtInsurancePrimes, healtInsurancePrimesReduction, savingInterests, dateOfBirthLeading, dateOfBirthSecond, numChildren, childrenHalfCount, periodEnd);
        // Mapping the result stays inside the try so that mapper failures are logged and wrapped
        // like calculation failures.
        return DeductionInsuranceMapper.Instance.Map(deductionInsuranceResult);
      }
      catch (Exception ex)
      {
        var exceptionText = string.Format(Properties.Resources.ExceptionTextDeductionInsurancePrimesNotCalculated, year, canton);
        Logger.Error(exceptionText, ex);
        throw new GeneralWrapperException(exceptionText, ex);
      }
    }


    /// <summary>
    /// Berechnung des Abzuges für bescheidene Renteneinkommen.
    /// </summary>
    /// <param name="year">Berechnungsjahr.</param>
    /// <param name="canton">Kanton für den die Einstellungen geladen werden sollen.</param>
    /// <param name="partnership">Partnerschaftsart.</param>
    /// <param name="numberOfChildrenAllowedAllowance">Anzahl Kinder mit Anspruch.</param>
    /// <param name="totalIncome">Gesamteinkommen.</param>
    /// <param name="netIncome">Nettoeinkommen.</param>
    /// <param name="taxableIncome">Steuerbares Einkommen.</param>
    /// <param name="taxableAssets">Steuerbares Vermögen.</param>
    /// <param name="numberOfPensionerAllowedAllowance">Anzahl Personen mit Anspruch.</param>
    /// <returns>Abzug für bescheidene Renteneinkommame als Dezimalwert.</returns>
    public decimal DeductionModestIncomesPensioners(int year, CantonType? canton, PartnershipType partnership, int numberOfChildrenAllowedAllowance, decimal totalIncome, decimal netIncome, decimal taxableIncome, decimal taxableAssets, int numberOfPensionerAllowedAllowance)
    {
      var cantonMap = CantonMapper.Instance.Map(canton);
      var dbPartnership = PartnershipTypeConverter.Instance.Convert(partnership);

      try
      {
        // The count-based overload receives no period end. The child-list overload below needs
        // periodEnd alongside the children.
        return TaxLogic.Instance.DeductionModestIncomesPensioners(year, cantonMap, dbPartnership, numberOfChildrenAllowedAllowance, totalIncome, netIncome, taxableIncome, taxableAssets, numberOfPensionerAllowedAllowance);
      }
      catch (Exception ex)
      {
        var exceptionText = string.Format(Properties.Resources.ExceptionTextDeductionModestIncomesPensionersNotCalculated, year, canton);
        Logger.Error(exceptionText, ex);
        throw new GeneralWrapperException(exceptionText, ex);
      }
    }

    /// <summary>
    /// Berechnung des Abzuges für bescheidene Renteneinkommen.
    /// </summary>
    /// <param name="year">Berechnungsjahr</param>
    /// <param name="canton">Kanton für den die Einstellungen geladen werden sollen.</param>
    /// <param name="partnership">Partnerschaftsart</param>
    /// <param name="children">Kinder</param>
    /// <param name="totalIncome">Gesamteinkommen.</param>
    /// <param name="netIncome">Nettoeinkommen.</param>
    /// <param name="taxableIncome">Steuerbares Einkommen.</param>
    /// <param name="taxableAssets">Steuerbares Vermögen.</param>
    /// <param name="numberOfPensionerAllowedAllowance">Anzahl Personen mit Anspruch</param>
    /// <param name="periodEnd">Das End-Datum der betrachteten Periode diesem Betrag zugrunde liegt</param>
    /// <returns>Abzug für bescheidene Renteneinkommame als Dezimalwert.</returns>
    public decimal DeductionModestIncomesPensioners(int year, CantonType? canton, PartnershipType partnership, IEnumerable<ChildParameter> children, decimal totalIncome, decimal netIncome, decimal taxableIncome, decimal taxableAssets, int numberOfPensionerAllowedAllowance, DateTime periodEnd)
    {
      var cantonMap = CantonMapper.Instance.Map(canton);
      var dbPartnership = PartnershipTypeConverter.Instance.Convert(partnership);
      // ToList forces every child through the mapper before the calculation starts. A null
      // children sequence, or a failing child mapping, throws here, outside the try, and is not
      // wrapped.
      var dbChildren = children.Select(p => ChildMapper.Instance.Map(p)).ToList();

      try
      {
        return TaxLogic.Instance.DeductionModestIncomesPensioners(year, cantonMap, dbPartnership, dbChildren, totalIncome, netIncome, taxableIncome, periodEnd, taxableAssets, numberOfPensionerAllowedAllowance);
      }
      catch (Exception ex)
      {
        var exceptionText = string.Format(Properties.Resources.ExceptionTextDeductionModestIncomesPensionersNotCalculated, year, canton);
        Logger.Error(exceptionText, ex);
        throw new GeneralWrapperException(exceptionText, ex);
      }
    }

    /// <summary>
    /// Berechnung des Abzuges für 3. Säule 3a.
    /// </summary>
    /// <param name="year">Berechnungsjahr</param>
    /// <param name="canton">Kanton für den die Einstellungen geladen werden sollen.</param>
    /// <param name="partnership">Partnerschaftsart</param>
    /// <param name="pureIncome">Reineinkommen</param>
    /// <param name="pureIncomeOtherTaxPayer">Reineinkommen des anderen Steuerpflichtigen.</param>
    /// <param name="withSecondPillar">Art der Beteiligung der 2. Säule.</param>
    /// <returns>Abzug für 3. Säule 3a als Dezimalwert.</returns>
    public decimal DeductionThirdPillar3a(int year, CantonType canton, PartnershipType partnership, decimal pureIncome, decimal pureIncomeOtherTaxPayer, WithSecondPillarType withSecondPillar)
    {
      var dbPartnership = PartnershipTypeConverter.Instance.Convert(partnership);
      var dbWithSecondPillar = WithSecondPillarTypeConverter.Instance.Convert(withSecondPillar);
      // The canton here is not nullable, unlike most other methods. A value is always handed to
      // the mapper.
      var cantonMap = CantonMapper.Instance.Map(canton);

      try
      {
        return TaxLogic.Instance.DeductionThirdPillar3a(year, cantonMap, dbPartnership, pureIncome, pureIncomeOtherTaxPayer, dbWithSecondPillar);
      }
      catch (Exception ex)
      {
        var exceptionText = string.Format(Properties.Resources.ExceptionTextDeductionThirdPillar3aNotCalculated, year, canton);
        Logger.Error(exceptionText, ex);
        throw new GeneralWrapperException(exceptionText, ex);
      }
    }

    /// <summary>
    /// Berechnung des Faktors zur Berechnung des Pauschalabzuges für das Bauland.
    /// </summary>
    /// <param name="year">Steuerjahr.</param>
    /// <param name="canton">Kanton von dem das Steuergesetz geladen werden sollen.</param>
    /// <param name="consturctionYear">Baujahr.</param>
    /// <returns>Faktor zur Bechnung des Pauschalabzuges für die Bauland.</returns>
    public decimal RealEstateMaintenanceLumpsumFactor(int year, CantonType? canton, int? consturctionYear)
    {
      var cantonMap = CantonMapper.Instance.Map(canton);

      try
      {
        return TaxLogic.Instance.RealEstateMaintenanceLumpsum(year, cantonMap, consturctionYear);
      }
      catch (Exception ex)
      {
        var exceptionText = string.Format(Properties.Resources.ExceptionTextRealsEstateMaintenanceLumpsumFactorNotCalculated, year, canton);
        Logger.Error(exceptionText, ex);
        throw new GeneralWrapperException(exceptionText, ex);
      }
    }

    /// <summary>
    /// Berechnet den Verkäufer-Verunstaltungsgewinnsteuer-Prozentsatz.
    /// </summary>
    /// <param name="canton">Kanton, in welchem die Verunstaltungsgewinnsteuer fällig wird.</param>
    /// <param name="year">Jahr, in welchem die Steuer fällig wird.</param>
    /// <returns>Steuerprozentsatz für die Verunstaltungsgewinnsteuer.</returns>
    public decimal TransferTaxParticipationSellerTax(CantonType canton, int year)
    {
      var mapCanton = CantonMapper.Instance.Map(canton);

      try
      {
        return TaxLogic.Instance.TransferTaxParticipationSellerTax(mapCanton, year);
      }
      catch (Exception ex)
      {
        var exceptionText = string.Format(Properties.Resources.TransferTaxParicpationSellerTaxNotCalculated, year, canton);
        Logger.Error(exceptionText, ex);
        throw new GeneralWrapperException(exceptionText, ex);
      }
    }

    /// <summary>
    /// Gibt die Umwandlungsrate einer bestimmten Altersklasse zurück.
    /// </summary>
    /// <param name="taxYear">Steuerjahr in welchem die Umwandlungsrate gelten soll.</param>
    /// <param name="age">Alter der Person.</param>
    /// <param name="gender">Geschlecht der Person.</param>
    /// <returns>Umwandlungsrate für die Rentenberechnung der Vorsorge.</returns>
    public decimal GetPensionConversionRate(int taxYear, int age, GenderType gender)
    {
      // The converted gender goes to the calculation, but the message below reports the caller's
      // original enum value.
      var mapGender = GenderTypeConverter.Instance.Convert(gender);

      try
      {
        return TaxLogic.Instance.GetPensionConversionRate(taxYear, age, mapGender);
      }
      catch (Exception ex)
      {
        // The format arguments are taxYear, age and gender, in that order. The resource
        // placeholders must match that order.
        var exceptionText = string.Format(Properties.Resources.ExceptionTextPensionConverstionRateFailed, taxYear, age, gender);
        Logger.Error(exceptionText, ex);
        throw new GeneralWrapperException(exceptionText, ex);
      }
    }

    /// <summary>
    /// Berechnung der Vorsorgekapitalberechnung.
    /// </summary>
    /// <param name="parameter">Die Berechnungsparameter</param>
    /// <returns>Alle Berechnungsergebisse</returns>
    public IList<ProvidenceCapitalRankingRowResult> CalculateProvidenceCapitalRanking(ProvidenceCapitalCalculationParameter parameter)
    {
      // The parameter is read before the try block, so a null would otherwise surface as a
      // NullReferenceException with no log entry. Checking it here gives callers an
      // ArgumentNullException instead of a GeneralWrapperException.
      if (parameter == null)
      {
        throw new ArgumentNullException(nameof(parameter));
      }

      // ToList evaluates the canton mapping here, outside the try block. An unmappable canton, or
      // a null Cantons list, therefore throws directly rather than as a GeneralWrapperException.
      var cantons = parameter.Cantons.Select(
        canton => CantonMapper.Instance.Map(canton)).ToList();
      var mapCantonParam = CantonMapper.Instance.Map(parameter.ReferenceCanton);
      var tariffType = TariffTypeConverter.Instance.Convert(parameter.TariffType);
      var tariffFederal = TariffTypeConverter.Instance.Convert(parameter.TariffTypeFederation);
      var denominationLeading = DenominationTypeConverter.Instance.Convert(parameter.DenominationLeading);
      var denominationSecond = DenominationTypeConverter.Instance.Convert(parameter.DenominationSeconed);
      var genderLeading = GenderTypeConverter.Instance.Convert(parameter.GenderLeading);
      var genderSecond = GenderTypeConverter.Instance.Convert(parameter.GenderSecond);

      var taxesProvidenceCapitallistParams = new TaxesProvidenceCapitalListParams(cantons, parameter.TaxYear, mapCantonParam, parameter.ReferenceMunicipality, parameter.NumPersons, tariffType, tariffFederal, parameter.CapitalFederal, parameter.CapitalFederalSpouse, parameter.CapitalCanton, parameter.CapitalCantonSpouse, denominationLeading, denominationSecond, parameter.ChildrenCount, parameter.OtherCapitalLeading, parameter.OtherCapitalSecond, parameter.AgeLeading, parameter.AgeSecond, genderLeading, genderSecond, parameter.WithTentatives);

      try
      {
        // ToList runs inside the try block on purpose. A lazy Select would run the mapper only
        // after the method returned, outside the catch. Mapping failures would then escape
        // unlogged and unwrapped.
        return TaxLogic.Instance.TaxesProvidenceList(taxesProvidenceCapitallistParams).Select(taxesIncomeAssetsResultse => TaxesProvidenceCapitalResultsMapper.Instance.Map(taxesIncomeAssetsResultse)).ToList();
      }
      catch (Exception ex)
      {
        var exceptionText = Properties.Resources.ExceptionTextCalculateProvidenceRankingFailed;
        Logger.Error(exceptionText, ex);
        throw new GeneralWrapperException(exceptionText, ex);
      }
    }

    /// <summary>
    /// Cacluate the pension capital untaxed value
    /// </summary>
    /// <param name="parameter">The calculation parameters.</param>
    /// <returns>All the results in a rank list for all cantons and municipals.</returns>
    public IList<ProvidenceCapitalRankingRowResult> CalculateProvidenceCapitalTasRanking(ProvidenceCapitalCalculationParameter parameter)
    {
      if (parameter == null)
      {
        throw new ArgumentNullException(nameof(parameter));
      }

      // ToList evaluates the canton mapping here, outside the try block. An unmappable canton, or
      // a null Cantons list, throws unwrapped and unlogged.
      var cantons = parameter.Cantons.Select(
        canton => CantonMapper.Instance.Map(canton)).ToList();
      var mapCantonParam = CantonMapper.Instance.Map(parameter.ReferenceCanton);
      var tariffType = TariffTypeConverter.Instance.Convert(parameter.TariffType);
      var tariffFederal = TariffTypeConverter.Instance.Convert(parameter.TariffTypeFederation);
      var denominationLeading = DenominationTypeConverter.Instance.Convert(parameter.DenominationLeading);
      var denominationSecond = DenominationTypeConverter.Instance.Convert(parameter.DenominationSeconed);
      var genderLeading = GenderTypeConverter.Instance.Convert(parameter.GenderLeading);
      var genderSecond = GenderTypeConverter.Instance.Convert(parameter.GenderSecond);

      var taxesProvidenceCapitallistParams = new TaxesProvidenceCapitalListParams(cantons, parameter.TaxYear, mapCantonParam, parameter.ReferenceMunicipality, parameter.NumPersons, tariffType, tariffFederal, parameter.CapitalFederal, parameter.CapitalFederalSpouse, parameter.CapitalCanton, parameter.CapitalCantonSpouse, denominationLeading, denominationSecond, parameter.ChildrenCount, parameter.OtherCapitalLeading, parameter.OtherCapitalSecond, parameter.AgeLeading, parameter.AgeSecond, genderLeading, genderSecond, parameter.WithTentatives);

      try
      {
        // This is the same pipeline as CalculateProvidenceCapitalRanking except that
        // TaxesProvidenceTasList is called. Keep the parameter building of both methods in step
        // when one changes.
        return TaxLogic.Instance.TaxesProvidenceTasList(taxesProvidenceCapitallistParams).Select(taxesIncomeAssetsResultse => TaxesProvidenceCapitalResultsMapper.Instance.Map(taxesIncomeAssetsResultse)).ToList();
      }
      catch (Exception ex)
      {
        // The message is taken from resources unformatted, so the log entry says nothing about
        // which canton or year failed. Only the inner exception carries that detail.
        var exceptionText = Properties.Resources.ExceptionTextCalculateProvidenceRankingFailed;
        Logger.Error(exceptionText, ex);
        throw new GeneralWrapperException(exceptionText, ex);
      }
    }

    /// <summary>
    /// Find out if the Pension Provides have a pension rate
    /// </summary>
    /// <param name="year">Tax year</param>
    /// <param name="canton">The canton in question</param>
    /// <returns>True if we have a pension rate concept</returns>
    public bool HasProvidenceWithPensionRate(int year, CantonType canton)
    {
      var mapCanton = CantonMapper.Instance.Map(canton);
      try
      {
        // The result is reported as is. Any load failure becomes a GeneralWrapperException instead
        // of false.
        return TaxLogic.Instance.ProvidenceWithPensionRate(year, mapCanton);
      }
      catch (Exception ex)
      {
        var exceptionText = string.Format(Properties.Resources.ExceptionTextHasProvidenceNotLoad, year, canton);
        Logger.Error(exceptionText, ex);
        throw new GeneralWrapperException(exceptionText, ex);
      }
    }

    /// <summary>
    /// Lädt den Text des Property "TaxableValues" aus der MI-Datei.
    /// </summary>
    /// <param name="year">Tax year</param>
    /// <param name="canton">The canton in question</param>
    /// <param name="language">The language which is requested</param>
    /// <returns>Der Text des Property "TaxableValues", bzw. <c>null</c>, wenn der Text nicht vorhanden ist.</returns>
    public string GetProvidenceCapitalTaxableValuesTooltipText(int year, CantonType canton, BusinessObjects.Language language)
    {
      // This method has no try/catch, unlike its siblings. Mapping or lookup failures reach the
      // caller as the raw exception, with no log entry.
      var mapCanton = CantonMapper.Instance.Map(canton);
      var tasxwarLanguage = LanguageTypeConverter.Instance.Convert(language);
      // The text type is the enum's default value and the placeholder list is empty, so nothing
      // gets substituted into the text. Per the contract, null comes back when no text exists.
      return TaxLogic.Instance.CantonText(year, mapCanton, default(EnmTextType), new List<object>(), tasxwarLanguage);
    }

    /// <summary>
    /// Lädt die Zusammenrechnung Erwerbsertrag der Ehegatten
    /// </summary>
    /// <param name="year">Steuerjahr</param>
    /// <param name="canton">Der Kanton</param>
    /// <returns>ja/nein</returns>
    public bool CumulationProvidenceCapitalSpouses(int year, CantonType? canton)
    {
      var mapCanton = CantonMapper.Instance.Map(canton);
      try
      {
        return TaxLogic.Instance.CumulationProvidenceCapitalSpouses(year, mapCanton);
      }
      catch (Exception ex)
      {
        // The resource is formatted with canton first and year second. Its placeholders must
        // follow that order.
        var exceptionText = string.Format(Properties.Resources.ExceptionTextCumulationProvidenceCapitalSpousesNotLoad, canton, year);
        Logger.Error(exceptionText, ex);
        throw new GeneralWrapperException(exceptionText, ex);
      }
    }
  }
}
