/*
 * Wraps one report layout for the report options page. The layout's localized name and its section
 * switches are read and written on the wrapped layout, and each setter raises PropertyChanged so
 * bindings refresh. The constructor ensures the name has an entry for every language passed in.
 * The delete command hands this instance back to the parent page view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Setting;
using LorroTia.SelneRel.Standard.Logic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Options.ViewModels
{
  public class ReportLayoutViewModel : ViewModelBase
  {
    private readonly ProvisionReportOptionsPageViewModel parent;

    /// <summary>
    /// Only reportLayout is checked for null. ReportLayout must be set before InitializeLayouts,
    /// because that method reads its LocalizedName.
    /// </summary>
    public ReportLayoutViewModel(ProvisionReportOptionsPageViewModel parent, ReportLayoutItem reportLayout, bool isReadOnly, IList<Language> sortedAvailableLanguages)
    {
      if (reportLayout == null)
      {
        throw new ArgumentNullException("reportLayout");
      }

      ReportLayout = reportLayout;
      IsReadOnly = isReadOnly;
      this.parent = parent;
      // AvailableLanguages comes from LanguageConfiguration, not from sortedAvailableLanguages.
      // The passed list is used only to fill in missing name entries.
      AvailableLanguages = LanguageConfiguration.GetAvailableLanguages().ToList();
      InitializeLayouts(sortedAvailableLanguages);
    }

    public IList<Language> AvailableLanguages { get; private set; }

    public ReportLayoutItem ReportLayout { get; private set; }

    public LocalizableString LocalizedLayoutName
    {
      get
      {
        return ReportLayout.LocalizedName;
      }

      // Replacing the name also raises LayoutName, because that text is derived from
      // LocalizedName.
      set
      {
        ReportLayout.LocalizedName = value;
        RaisePropertyChanged("LocalizedLayoutName");
        RaisePropertyChanged(() => LayoutName);
      }
    }

    public Guid LayoutId
    {
      get
      {
        return ReportLayout.Id;
      }
    }

    public string LayoutName
    {
      get
      {
        return LanguageHelper.GetText(ReportLayout.LocalizedName);
      }
    }

    /// <summary>
    /// The flag is not stored in this view model. The getter and setter go through
    /// ReportLayoutExtension on the wrapped layout, and so do the other Has properties below.
    /// </summary>
    public bool HasTitle
    {
      get
      {
        return ReportLayoutExtension.GetHasTitle(ReportLayout);
      }

      set
      {
        ReportLayoutExtension.SetHasTitle(ReportLayout, value);
        RaisePropertyChanged("HasTitle");
      }
    }

    public bool HasContent
    {
      get
      {
        return ReportLayoutExtension.GetHasContent(ReportLayout);
      }

      set
      {
        ReportLayoutExtension.SetHasContent(ReportLayout, value);
        RaisePropertyChanged("HasContent");
      }
    }

    public bool HasIntroduction
    {
      get
      {
        return ReportLayoutExtension.GetHasIntroduction(ReportLayout);
      }

      set
      {
        ReportLayoutExtension.SetHasIntroduction(ReportLayout, value);
        RaisePropertyChanged("HasIntroduction");
      }
    }

    public bool HasBasicData
    {
      get
      {
        return ReportLayoutExtension.GetHasBasicData(ReportLayout);
      }

      set
      {
        ReportLayoutExtension.SetHasBasicData(ReportLayout, value);
        RaisePropertyChanged("HasBasicData");
      }
    }

    public bool HasTotalOverview
    {
      get
      {
        return ReportLayoutExtension.GetHasTotalOverview(ReportLayout);
      }

      set
      {
        ReportLayoutExtension.SetHasTotalOverview(ReportLayout, value);
        RaisePropertyChanged("HasTotalOverview");
      }
    }

    public bool HasPersonOverview
    {
      get
      {
        return ReportLayoutExtension.GetHasPersonOverview(ReportLayout);
      }

      set
      {
        ReportLayoutExtension.SetHasPersonOverview(ReportLayout, value);
        RaisePropertyChanged("HasPersonOverview");
      }
    }

    public bool HasPersonNumbers
    {
      get
      {
        return ReportLayoutExtension.GetHasPersonNumbers(ReportLayout);
      }

      set
      {
        ReportLayoutExtension.SetHasPersonNumbers(ReportLayout, value);
        RaisePropertyChanged("HasPersonNumbers");
      }
    }

    public bool HasDetailScenario
    {
      get
      {
        return ReportLayoutExtension.GetHasDetailScenario(ReportLayout);
      }

      set
      {
        ReportLayoutExtension.SetHasDetailScenario(ReportLayout, value);
        RaisePropertyChanged("HasDetailScenario");
      }
    }

    public bool IsReadOnly { get; private set; }

    private RelayCommand deleteReportLayoutCommand;

    public System.Windows.Input.ICommand DeleteReportLayoutCommand
    {
      get
      {
        return deleteReportLayoutCommand ?? (deleteReportLayoutCommand = new RelayCommand(param => DeleteReportLayout()));
      }
    }

    /// <summary>
    /// Deletion is left to the parent, which receives this view model.
    /// </summary>
    private void DeleteReportLayout()
    {
      parent.DeleteReportLayout(this);
    }

    /// <summary>
    /// Adds an entry with empty text for each listed language that has no name entry yet. Existing
    /// entries keep their text.
    /// </summary>
    private void InitializeLayouts(IList<Language> sortedAvailableLanguages)
    {
      foreach (var language in sortedAvailableLanguages)
      {
        // Language codes are compared ignoring case, so an entry stored as "DE" matches the code
        // "de" and no duplicate is added.
        var localizedString = ReportLayout.LocalizedName.LocalizedStrings.FirstOrDefault(i => string.Equals(language.LanguageCode, i.LanguageCode, StringComparison.OrdinalIgnoreCase));
        if (localizedString == null)
        {
          localizedString = new LocalizedString
          {
            LanguageCode = language.LanguageCode,
            Text = string.Empty
          };
          ReportLayout.LocalizedName.LocalizedStrings.Add(localizedString);
        }
      }
    }
  }
}
