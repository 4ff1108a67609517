using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Logic.Helper;
using LorroTia.SelneRel.Modules.DataImport.Properties;
using LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels.StructureWizard;
using LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels.TechnicalWarnings;
using LorroTia.SelneRel.Resources;

namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels
{
	/// <summary>
	/// Wizard host that walks WizardPages in order; ActivePage must be an element of WizardPages,
	/// since navigation looks up its index.
	/// </summary>
	public class ImportInformationWindowViewModel : ViewModelBase
	{
		public static readonly DependencyProperty ActivePageProperty = DependencyProperty.Register(PropertyHelper<ImportInformationWindowViewModel>.GetPropertyName(x => x.ActivePage), typeof(WizardPageViewModelBase), typeof(ImportInformationWindowViewModel), new PropertyMetadata(default(WizardPageViewModelBase)));

		public static readonly DependencyProperty FileNameProperty = DependencyProperty.Register(PropertyHelper<ImportInformationWindowViewModel>.GetPropertyName(x => x.FileName), typeof(string), typeof(ImportInformationWindowViewModel), new PropertyMetadata(default(string)));

		private ICommand goForwardCommand;

		private ICommand goBackwardCommand;

		public ImportInformationWindowViewModel()
		{
			WizardPages = new ObservableCollection<WizardPageViewModelBase>();
		}

		public WizardPageViewModelBase ActivePage
		{
			get => (WizardPageViewModelBase)GetValue(ActivePageProperty);
			set => SetValue(ActivePageProperty, value);
		}

		public string FileName
		{
			get => (string)GetValue(FileNameProperty);
			set => SetValue(FileNameProperty, value);
		}

		public ObservableCollection<WizardPageViewModelBase> WizardPages { get; set; }

		/// <summary>
		/// Compares against the last page, so with an empty page list and no active page both are
		/// null and this reports no more steps.
		/// </summary>
		public bool HasMoreSteps => !Equals(WizardPages.LastOrDefault(), ActivePage);

		/// <summary>
		/// A single-page wizard gives false here, e.g. one info page alone.
		/// </summary>
		public bool HasMultiplePages => WizardPages.Count > 1;

		public Action<bool> RequestClose { get; set; }

		public ICommand GoForwardCommand => goForwardCommand ?? (goForwardCommand = new RelayCommand(GoForward, CanGoForward));

		private bool CanGoForward(object o)
		{
			return true;
		}

		/// <summary>
		/// The active page may veto leaving it; only on approval is it marked completed and the
		/// wizard advances or closes.
		/// </summary>
		private void GoForward(object o)
		{
			var index = WizardPages.IndexOf(ActivePage);

			if (ActivePage.OnBeforeGoForward())
			{
				ActivePage.IsCompleted = true;

				// Going forward from the last page closes the window with true instead of moving,
				// e.g. index 2 of 3 pages closes.
				if (index == WizardPages.Count - 1)
				{
					RequestClose?.Invoke(true);
				}
				else
				{
					ActivePage = WizardPages[index + 1];
					// OnActivated runs only on forward moves; going backward does not call it.
					ActivePage.OnActivated();
				}
			}
		}

		public ICommand GoBackwardCommand => goBackwardCommand ?? (goBackwardCommand = new RelayCommand(GoBackward, CanGoBackward));

		private bool CanGoBackward(object o)
		{
			// Disabled on the first page; the index check in GoBackward repeats this rule for
			// direct calls.
			return !Equals(ActivePage, WizardPages.FirstOrDefault());
		}

		private void GoBackward(object o)
		{
			var index = WizardPages.IndexOf(ActivePage);

			// IndexOf returns -1 for a page not in the list, which this check also rejects.
			if (index > 0)
			{
				ActivePage = WizardPages[index - 1];
			}
		}
	}
}
