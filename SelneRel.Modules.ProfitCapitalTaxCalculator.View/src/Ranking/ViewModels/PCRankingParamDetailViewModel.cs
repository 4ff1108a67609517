/*
 * Backs the ranking parameter panel by exposing the tax year of the ranked variant and the legal
 * form of the tax payer that owns the ranked domicile. Every setter runs inside
 * logic.RecalculateDelayed, so edits go through the ranking logic's delayed recalculation. On a
 * DomicileChangedMessage the variant is calculated directly, the owning tax payer is looked up
 * again by parameter.DomicileId, and its legal form is taken from the calculation result. The
 * legal form properties need such a message to have been handled first, because that is the only
 * path that sets profitCapitalTaxPayer.
 */
using DevExpress.Mvvm;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Ranking.Logic;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Messages;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProfitCapital;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Ranking.ViewModels
{
  public class PCRankingParamDetailViewModel : RankingParamDetailViewModelBase
  {
    private readonly PCRankingParameter parameter;
    private readonly RankingLogic logic;
    private ProfitCapitalTaxPayer profitCapitalTaxPayer;
    /// <summary>
    /// Filled once in Initialize with the localized legal form values.
    /// </summary>
    private readonly List<EnumLocalized<LegalFormType>> legalFormTypeLocalizedCollection = new List<EnumLocalized<LegalFormType>>();

    /// <summary>
    /// Subscribes to DomicileChangedMessage on the injected messenger before Initialize runs; the
    /// logic passed in is the one whose RecalculateDelayed wraps each setter.
    /// </summary>
    internal PCRankingParamDetailViewModel(PCRankingParameter ranRankParameter, DevExpress.Mvvm.Messenger messenger, RankingLogic logic)
      : base(messenger)
    {
      this.logic = logic;
      this.parameter = ranRankParameter;
      this.Messenger.Register<DomicileChangedMessage>(this, this.OnMessage);
      this.Initialize();
    }

    private void OnMessage(DomicileChangedMessage message)
    {
      // Calculated straight through PCCalculator rather than through logic, only to read the legal
      // form the calculator resolved for the tax payer.
      ProfitCapitalVariantResult pcVariantResult = PCCalculator.Calculate(this.Variant);
      // Must run before Single, whose predicate reads profitCapitalTaxPayer.Id when it executes;
      // Single throws if no tax payer result, or more than one, has that id.
      this.SetTaxPayer();
      ProfitCapitalTaxPayerResult taxPayerResult = pcVariantResult.TaxPayerResults.Single<ProfitCapitalTaxPayerResult>((System.Func<ProfitCapitalTaxPayerResult, bool>) (a => a.TaxPayerId == this.profitCapitalTaxPayer.Id));
      // Assigning through the property writes the legal form back onto the tax payer inside a
      // RecalculateDelayed scope.
      this.SelectedLegalFormType = new LegalFormType?(taxPayerResult.LegalFormType);
      this.RaisePropertyChanged<int>((System.Linq.Expressions.Expression<System.Func<int>>) (() => this.SelectedTaxYear));
      this.RaisePropertyChanged<LegalFormType?>((System.Linq.Expressions.Expression<System.Func<LegalFormType?>>) (() => this.SelectedLegalFormType));
    }

    private void Initialize()
    {
      LegalFormTypeLocalizer legalFormTypeLocalizer = new LegalFormTypeLocalizer();
      this.LegalFormTypeLocalizedCollection.AddRange<EnumLocalized<LegalFormType>>(legalFormTypeLocalizer.GetLocalizedEnumList());
      // The years offered through AvailableYears are the legal-body fiscal years from
      // DomicileLogic, copied into a list once at construction.
      this.AvailableYears = (ICollection<int>) global::SelneRel.Modules.Utilities.Calculation.DomicileLogic.Instance.GetFiscalYearsLegalBodies().ToList<int>();
    }

    private void SetTaxPayer()
    {
      // Checks every tax payer without stopping early, so if several own a domicile with
      // parameter.DomicileId the last one wins; if none does, the previous profitCapitalTaxPayer
      // is kept.
      foreach (ProfitCapitalTaxPayer taxPayer in (Collection<ProfitCapitalTaxPayer>) this.Variant.TaxPayers)
      {
        if (taxPayer.Domiciles.Any<ProfitCapitalDomicile>((System.Func<ProfitCapitalDomicile, bool>) (a => a.Id == this.parameter.DomicileId)))
          this.profitCapitalTaxPayer = taxPayer;
      }
    }

    public ICollection<int> AvailableYears { get; set; }

    public int SelectedTaxYear
    {
      get
      {
        // Reads and writes go to parameter.Variant.Year, the same object the Variant property
        // exposes.
        return this.parameter.Variant.Year;
      }
      set
      {
        // The inner using ends first, so whatever the logic does on leaving the RecalculateDelayed
        // scope happens while the progress indicator is still shown.
        using (ProgressIndicator.ShowProgressIndicator((System.Windows.FrameworkElement) null))
        {
          using (this.logic.RecalculateDelayed())
          {
            this.parameter.Variant.Year = value;
            this.RaisePropertyChanged<int>((System.Linq.Expressions.Expression<System.Func<int>>) (() => this.SelectedTaxYear));
          }
        }
      }
    }

    public Collection<EnumLocalized<LegalFormType>> LegalFormTypeLocalizedCollection
    {
      get
      {
        // Each read returns a new Collection wrapper over the private list; the wrapper shares
        // that list, so items added through it also land in the list.
        return new Collection<EnumLocalized<LegalFormType>>((IList<EnumLocalized<LegalFormType>>) this.legalFormTypeLocalizedCollection);
      }
    }

    public LegalFormType? SelectedLegalFormType
    {
      get
      {
        // profitCapitalTaxPayer is only assigned in SetTaxPayer, called from OnMessage, so this
        // getter depends on a DomicileChangedMessage having been handled.
        return this.profitCapitalTaxPayer.LegalForm;
      }
      set
      {
        using (this.logic.RecalculateDelayed())
        {
          this.profitCapitalTaxPayer.LegalForm = value;
          this.RaisePropertyChanged<LegalFormType?>((System.Linq.Expressions.Expression<System.Func<LegalFormType?>>) (() => this.SelectedLegalFormType));
        }
      }
    }

    /// <summary>
    /// Replacing the variant does not re-run SetTaxPayer, so profitCapitalTaxPayer keeps pointing
    /// at a tax payer of the earlier variant until the next DomicileChangedMessage.
    /// </summary>
    public ProfitCapitalVariant Variant
    {
      get
      {
        return this.parameter.Variant;
      }
      set
      {
        using (this.logic.RecalculateDelayed())
        {
          this.parameter.Variant = value;
          this.RaisePropertyChanged<ProfitCapitalVariant>((System.Linq.Expressions.Expression<System.Func<ProfitCapitalVariant>>) (() => this.Variant));
        }
      }
    }
  }
}
