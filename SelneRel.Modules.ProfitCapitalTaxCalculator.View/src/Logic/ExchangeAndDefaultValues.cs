using System;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.DataExchange;
using LorroTia.SelneRel.ModuleHandler;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Logic
{
  /// <summary>
  ///   Helper class to exchange certain values with other modules and calculators. Also used to load the default
  ///   values for a Variant.
  /// </summary>
  internal class ExchangeAndDefaultValues
  {
    /// <summary>
    ///   Main instance (Singleton).
    /// </summary>
    private static ExchangeAndDefaultValues instance;

    /// <summary>
    ///   <see cref="DataExchangeObject" />
    /// </summary>
    private readonly DataExchangeObject exchanger;

    /// <summary>
    /// Null when no DataExchangeModule is registered. The exchanger is then null too, and every
    /// method does nothing beyond its argument checks.
    /// </summary>
    private readonly DataExchangeModule module;

    /// <summary>
    ///   Initializes a new instance of the ExchangeAndDefaultValues class.
    /// </summary>
    private ExchangeAndDefaultValues()
    {
      // Get the data exchange module,
      module = TaxModuleManager.Instance.GetRegisteredModule<DataExchangeModule>();

      // if available, get the data exchanger.
      if (module != null)
        exchanger = module.ExchangeObject;
    }

    /// <summary>
    ///   Returns an instance of the ExchangeAndDefaultValues class.
    /// </summary>
    public static ExchangeAndDefaultValues Instance
    {
      // Created on first access, and the module lookup happens only then. A module registered
      // afterwards is not seen.
      get { return instance ?? (instance = new ExchangeAndDefaultValues()); }
    }

    /// <summary>
    ///   Loads default values taken from the data exchange object into the variant.
    /// </summary>
    /// <param name="variant">
    ///   <see cref="ProfitCapitalVariant" />
    /// </param>
    public void LoadDefaultValues(ProfitCapitalVariant variant)
    {
      if (variant == null)
        throw new ArgumentNullException(nameof(variant));

      // Without an exchanger the variant is left unchanged.
      if (exchanger != null)
      {
        // Load values from data exchange object into the variant.
        variant.Year = exchanger.CurrentYear;

        if (variant.TaxPayers != null)
        {
          foreach (var taxPayer in variant.TaxPayers)
          {
            // Only the first domicile of each tax payer receives the exchanged period, canton and
            // municipality.
            var domicile = taxPayer.Domiciles.FirstOrDefault();

            if (domicile != null)
              SetDomicileDefaultValues(domicile);
          }
        }
      }
    }

    /// <summary>
    ///   <see cref="DataExchangeModule.ResetExchangeObject" />
    /// </summary>
    /// <param name="family">
    ///   <see cref="Family" />
    /// </param>
    /// <param name="setIfNull">
    ///   <see cref="bool" />
    /// </param>
    public void ResetExchangeObject(Family family, bool setIfNull)
    {
      // Does nothing when no DataExchangeModule is registered.
      module?.ResetExchangeObject(family, setIfNull);
    }

    /// <summary>
    ///   Writes information from the variant into the data exchange object.
    /// </summary>
    /// <param name="variant">
    ///   <see cref="ProfitCapitalVariant" />
    /// </param>
    public void WriteExchangeObject(ProfitCapitalVariant variant)
    {
      if (variant == null)
        throw new ArgumentNullException(nameof(variant));

      if (exchanger != null)
      {
        // Cleared first; when the variant has no tax payer or domicile, only the year is written
        // afterwards.
        exchanger.ClearValues();
        exchanger.CurrentYear = variant.Year;

        // TaxPayers must not be null here, unlike in LoadDefaultValues. Only the first domicile of
        // the first tax payer is exported.
        var taxpayer = variant.TaxPayers.FirstOrDefault();
        if (taxpayer != null)
        {
          var domicile = taxpayer.Domiciles.FirstOrDefault();
          if (domicile != null)
          {
            exchanger.CurrentPeriodeStart = domicile.StartDate;
            exchanger.CurrentPeriodeEnd = domicile.EndDate;
            exchanger.CurrentCanton = domicile.DomicileData.Canton;
            exchanger.CurrentMunicipality = domicile.DomicileData.Municipality;
          }
        }
      }
    }

    /// <summary>
    ///   Sets the default values from the data exchange object to the domicile.
    /// </summary>
    /// <param name="domicile">
    ///   <see cref="ProfitCapitalDomicile" />
    /// </param>
    private void SetDomicileDefaultValues(ProfitCapitalDomicile domicile)
    {
      if (domicile == null)
        throw new ArgumentNullException(nameof(domicile));

      if (exchanger != null)
      {
        domicile.StartDate = exchanger.CurrentPeriodeStart;
        domicile.EndDate = exchanger.CurrentPeriodeEnd;
        domicile.DomicileData.Canton = exchanger.CurrentCanton;
        domicile.DomicileData.Municipality = exchanger.CurrentMunicipality;
      }
    }
  }
}
