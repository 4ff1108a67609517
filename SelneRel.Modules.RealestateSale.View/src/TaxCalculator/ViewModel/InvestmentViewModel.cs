/*
 * Represents one real estate investment as a row of a tax grid. Edits to Date and Amount are
 * written straight to the wrapped RealestateInvestment inside the owning domicile's RecalcDelayed
 * scope. When the DomicileViewModel's Result dependency property changes, the row looks up the
 * result for this investment by Id and raises change notifications for its indexed values.
 * Removing the row is handed to the delegate the owner supplies. Dispose must be called to detach
 * the value-changed handler that the constructor registers on the domicile.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;

namespace LorroTia.SelneRel.Modules.RealestateSale.View.TaxCalculator.ViewModel
{
	/// <summary>
	/// Each instance stays subscribed to its DomicileViewModel from construction until Dispose.
	/// </summary>
	public class InvestmentViewModel : ViewModelBase, IExpandableDynamicRow
	{
		private readonly Action<InvestmentViewModel> removeInvestmentDelegate;


		public InvestmentViewModel(DomicileViewModel domicileViewModel, RealestateInvestment investment, Action<InvestmentViewModel> removeInvestmentDelegate)
		{
			Investment = investment;
			DomicileViewModel = domicileViewModel;
			this.removeInvestmentDelegate = removeInvestmentDelegate;
			SubscribeEvents();
		}


		public RealestateInvestment Investment { get; private set;}
		public DomicileViewModel DomicileViewModel { get; private set;}

		public RealestateInvestmentResult Result { get; set; }

		public DateTime? Date
		{
			get
			{
				return Investment.Date;
			}
			set
			{
				// The write and its change notification both happen inside the scope returned by
				// RecalcDelayed, so anything that scope defers runs after both.
				using (DomicileViewModel.RecalcDelayed())
				{
					Investment.Date = value;
					RaisePropertyChanged(() => Date);
				}
			}
		}

		public decimal Amount
		{
			get
			{
				return Investment.Amount;
			}
			set
			{
				using (DomicileViewModel.RecalcDelayed())
				{
					Investment.Amount = value;
					RaisePropertyChanged(() => Investment);
				}
			}
		}

		/// <summary>
		/// Stays null until a domicile result containing this investment has arrived.
		/// </summary>
		public decimal? AmountIndexed
		{
			get
			{
				if (Result != null)
					return Result.AmountIndexed;
				return null;
			}
		}

		public decimal? InvestmentIndex
		{
			get
			{
				if (Result != null)
					return Result.InvestmentIndex;
				return null;
			}
		}

		private ICommand removeInvestment;
		public ICommand RemoveInvestmentCommand
		{
			get
			{
				// Created on first access and cached, so bindings always get the same command
				// instance.
				return removeInvestment ?? (removeInvestment = new RelayCommand(param => RemoveInvestment()));
			}
		}
		private void RemoveInvestment()
		{
			// With no delegate supplied, the command does nothing.
			if (removeInvestmentDelegate != null)
				removeInvestmentDelegate(this);
		}

		private void DomicileResultChanged(object sender, EventArgs eventArgs)
		{
			// SingleOrDefault gives null when no result carries this investment's Id, so the
			// indexed values show as empty, and it throws if two results share the Id.
			Result = DomicileViewModel.Result.TaxableValueResult.InvestementResults.SingleOrDefault(p => p.InvestmentId == Investment.Id);
			RefreshViewProperties();
		}

		private void RefreshViewProperties()
		{
			RaisePropertyChanged(() => AmountIndexed);
			RaisePropertyChanged(() => InvestmentIndex);
		}

		private void SubscribeEvents()
		{
			// A descriptor-based listener is used because Result is a dependency property, and
			// this handler is what keeps AmountIndexed and InvestmentIndex current.
			DependencyPropertyDescriptor.FromProperty(DomicileViewModel.ResultProperty, typeof(DomicileViewModel)).AddValueChanged(DomicileViewModel, DomicileResultChanged);	
		}

		public void Dispose()
		{
			DependencyPropertyDescriptor.FromProperty(DomicileViewModel.ResultProperty, typeof(DomicileViewModel)).RemoveValueChanged(DomicileViewModel, DomicileResultChanged);	
		}

		#region IExpandableDynamicRow implementation

		public event EventHandler<EventArgs> ExpandRequested;
		public event EventHandler<EventArgs> CollapseRequested;

		/// <summary>
		/// With no subscribers attached, nothing is raised.
		/// </summary>
		internal void OnExpandRequested()
		{
			if (ExpandRequested != null)
				ExpandRequested(this, new EventArgs());
		}

		internal void OnCollapseRequested()
		{
			if (CollapseRequested != null)
				CollapseRequested(this, new EventArgs());
		}

		#endregion
	}
}
