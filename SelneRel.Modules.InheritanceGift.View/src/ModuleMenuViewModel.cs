/*
 * Switches the inheritance and gift tax module into a chosen activation mode and activates it
 * under a progress indicator, logging durations for statistics. The command and OpenRankingList
 * both route through ActivateModule, which sets ActivationMode before it touches Module.
 */
using System.Windows.Input;
using LorroTia.EvriVia.Statistics.Client.WPF;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.ModuleHandler.BasicModule;

namespace LorroTia.SelneRel.Modules.InheritanceGift.View
{
	internal class ModuleMenuViewModel : ViewModelBase
	{
		private RelayCommand activateModuleCommand;
		private ActivationMode activationMode;

		public InheritanceGiftTaxCalculatorModule Module { get; set; }

		public ActivationMode ActivationMode
		{
			get { return activationMode; }
			set
			{
				if (activationMode != value)
				{
					activationMode = value;
					RaisePropertyChanged(() => ActivationMode);
				}
			}
		}

		public void OpenRankingList()
		{
			using (StatisticsManagerWpfHelper.Instance.LogStatisticsWpfDurationTimeSpan(4001, "open inheritance gift ranking"))
				ActivateModule(ActivationMode.RankingList);
		}

		public ICommand ActivateModuleCommand
		{
			get
			{
				// Created on first access and reused afterwards; the command parameter is ignored.
				return activateModuleCommand ?? (activateModuleCommand = new RelayCommand(param =>
				{
					ActivateModule(ActivationMode.TaxCalculator);
				}));
			}
		}

		private void ActivateModule(ActivationMode newActivationMode)
		{
			using (ProgressIndicator.ShowProgressIndicator())
			{
				ActivationMode = newActivationMode;
				// The mode is already updated at this point, so with no Module the mode still
				// changes but nothing is activated.
				if (Module == null) return;
				// These modes skip the duration log below; a ranking list opened through
				// OpenRankingList is timed by that method's own wrapper instead.
				if (newActivationMode == ActivationMode.RankingList || newActivationMode == ActivationMode.Progression)
					Module.Activate();
				else
				{
					using (StatisticsManagerWpfHelper.Instance.LogStatisticsWpfDurationTimeSpan(4000, Module.Description))
						Module.Activate();
				}
			}
		}
	}
}
