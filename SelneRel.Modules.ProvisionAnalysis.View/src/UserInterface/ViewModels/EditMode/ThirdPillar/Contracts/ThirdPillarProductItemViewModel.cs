/*
 * Wraps a ThirdPillarProduct for display, reading its localized description and id once at
 * construction and keeping the product itself for callers.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using System;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.ThirdPillar.Contracts;

public class ThirdPillarProductItemViewModel : ViewModelBase
{
  public ThirdPillarProductItemViewModel(ThirdPillarProduct product)
  {
    // Resolved only here, so the text stays fixed for this instance's lifetime.
    Description = LanguageHelper.GetText(product.LocalizedDescriptions);
    TemplateId = product.Id;
    Product = product;
  }

  public ThirdPillarProduct Product { get; private set; }
  public Guid TemplateId { get; private set; }
  public string Description { get; private set; }
}
