/*
 * Wraps one report introduction item for the report options page. It exposes the item's localized
 * title and description for editing, plus a delete command that hands this view model back to the
 * parent page view model. The title and description come straight from the wrapped item, so edits
 * made through them change that item.
 */
using System;
using System.Collections.Generic;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Setting;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Options.ViewModels
{
  public class ReportIntroductionItemViewModel : ViewModelBase
  {
    private readonly ProvisionReportOptionsPageViewModel parent;

    /// <summary>
    /// Only introductionItem is checked for null, yet the delete command needs parent later.
    /// IntroductionItem must be assigned before the two cleanup calls, because they read the title
    /// and description from it.
    /// </summary>
    public ReportIntroductionItemViewModel(ProvisionReportOptionsPageViewModel parent, IntroductionItem introductionItem, bool isReadOnly, IList<Language> availableLanguages)
    {
      if (introductionItem == null)
      {
        throw new ArgumentNullException("introductionItem");
      }

      this.parent = parent;
      AvailableLanguages = availableLanguages;
      IntroductionItem = introductionItem;
      IsReadOnly = isReadOnly;

      LanguageHelper.CleanupLanguages(LocalizableTitle, AvailableLanguages, null);
      LanguageHelper.CleanupLanguages(LocalizableDescription, AvailableLanguages, null);
    }

    public IList<Language> AvailableLanguages { get; private set; }

    public LocalizableString LocalizableTitle
    {
      get
      {
        return IntroductionItem.LocalizableTitle;
      }
    }

    public LocalizableString LocalizableDescription
    {
      get
      {
        return IntroductionItem.LocalizableDescription;
      }
    }

    /// <summary>
    /// Display text for the title, resolved by LanguageHelper from the item's localizable title.
    /// </summary>
    public string IntroductionTitle
    {
      get
      {
        return LanguageHelper.GetText(IntroductionItem.LocalizableTitle);
      }
    }

    public bool IsReadOnly { get; private set; }

    public IntroductionItem IntroductionItem { get; private set; }


    private RelayCommand deleteReportIntroductionItemCommand;

    public System.Windows.Input.ICommand DeleteReportIntroductionItemCommand
    {
      get
      {
        return deleteReportIntroductionItemCommand ?? (deleteReportIntroductionItemCommand = new RelayCommand(param =>
        {
          parent.DeleteReportIntroductionItem(this);
        }));
      }
    }
  }
}
