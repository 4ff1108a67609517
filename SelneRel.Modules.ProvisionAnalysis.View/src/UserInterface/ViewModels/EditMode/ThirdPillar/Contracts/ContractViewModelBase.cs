/*
 * Abstract base for a third-pillar contract row in edit mode: subclasses supply the description,
 * existing flag, pillar choice, removal and disposal, while this class adds the shared pieces.
 * Construction fills the contract-type and existing/offer option lists from localizers. The remove
 * command calls the subclass's RemoveContract inside a RecalcDelayed scope. DescriptionLong
 * combines the subclass Description with a localized pillar label.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Localization;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.ThirdPillar.Contracts;

using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

public abstract class ContractViewModelBase : CalculatableBaseViewModel, IDisposable
{
  private ICommand _removeCommand = null!;

  /// <summary>
  /// Built on first read and cached in _removeCommand, so every binding gets the same command
  /// instance.
  /// </summary>
  public ICommand RemoveCommand => _removeCommand ??= new RelayCommand(
    _ =>
    {
      RemoveItem();
    }, null);

  public Collection<LorroTia.EvriVia.UtilitiesStandard.Localization.EnumLocalized<ThirdPillarProductType>> AvailableContractTypes { get; } =
    [];
  public Collection<LorroTia.EvriVia.UtilitiesStandard.Localization.EnumLocalized<bool>> AvailableExistOfferTexts { get; } =
    [];

  protected ContractViewModelBase(ICalculatable parent) : base(parent)
  {
    // Runs inside the base constructor, so both option lists are already filled before any
    // subclass constructor body executes.
    Initialize();
  }

  private void RemoveItem()
  {
    // The scope from RecalcDelayed is disposed when the block ends, even if RemoveContract throws.
    using (RecalcDelayed())
    {
      RemoveContract();
    }
  }

  public string DescriptionLong
  {
    get
    {
      var description = Description;
      // true selects the 3a label and false the 3b label, matching the IsPillar3A convention.
      var pillar = IsPillar3A ? Resources.ThirdPillar3a : Resources.ThirdPillar3b;
      var descriptionLong = string.Format(CultureInfo.CurrentCulture, Resources.ThirdPillarDescriptionLongFormat, description, pillar);
      // Trim removes any whitespace left at either end of the formatted text.
      return descriptionLong.Trim();
    }
  }

  public ThirdPillarProductType SelectedContractType { get; set; }

  public abstract void RemoveContract();
  public abstract void Dispose();

  public abstract string Description { get; set; }
  public abstract bool IsExisting { get; set; }

  /// <summary>
  /// Pillar type: true=3A; false=3B;
  /// </summary>
  public abstract bool IsPillar3A { get; set; }

  private void Initialize()
  {
    AvailableExistOfferTexts.AddRange(BooleanLocalizer.ExistingOfferInstance.GetValues());

    ProductTypeLocalizer productTypeLocalizer = new ProductTypeLocalizer();
    AvailableContractTypes.AddRange(productTypeLocalizer.GetLocalizedEnumListOrderBySequence());
  }
}
