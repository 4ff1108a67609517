using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LorroTia.EvriVia.WpfControls.ViewModel;
using SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Filter;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages
{
	public abstract class KnowledgePageVm : ViewModelBasePropertyChangedGroup
	{
		public abstract string Title { get; }

		public abstract string Description { get; }

		/// <summary>
		/// Refreshes the current page.
		/// </summary>
		protected abstract Task RefreshPage();

		public ObservableCollection<FilterCriteriaVmBase> Filters { get; } = new ObservableCollection<FilterCriteriaVmBase>();

		private bool hasProcessed;

		protected readonly KnowledgeViewModel Parent;
		private string errorMessage;

		protected KnowledgePageVm(KnowledgeViewModel parent)
		{
			Parent = parent;
		}

		/// <summary>
		/// Runs the page refresh and shows the busy indicator only when it takes longer than about
		/// 300 milliseconds.
		/// </summary>
		public async Task Refresh()
		{
			// Reset before the delayed check starts, so the check sees whether this refresh has
			// finished.
			hasProcessed = false;

			// Add a continuation action which waits 300 milliseconds an depending on the result of
			// this method show the busy indicator async
			Task.Run(() => Thread.Sleep(300)).ContinueWith(ContinuationAction);

			try
			{
				await RefreshPage();
			}
			finally
			{
				IsLoading = false;
				hasProcessed = true;
			}
		}

		private void ContinuationAction(Task task)
		{
			// If the processing is already finished do not show the busy indicator 
			// because we would show the busy indicator in this case for a longer time than necessary
			if (!hasProcessed)
			{
				IsLoading = true;
			}
		}

		/// <summary>
		/// Gets the short description/error message.
		/// </summary>
		public string ErrorMessage
		{
			get => errorMessage;
			private set
			{
				errorMessage = value;
				this.RaisePropertyChanged(nameof(ErrorMessage));
				// HasError derives from ErrorMessage, so both change notifications are raised
				// together.
				this.RaisePropertyChanged(() => HasError);
			}
		}

		/// <summary>
		///     Gets an error has been detected.
		/// </summary>
		public bool HasError => !string.IsNullOrWhiteSpace(ErrorMessage);

		private bool isLoading;

		public bool IsLoading
		{
			get => isLoading;
			private set
			{
				isLoading = value;
				this.RaisePropertyChanged(nameof(IsLoading));
			}
		}

		public bool HasFilters => Filters.Any();

		public virtual Task FilterItems(string filter)
		{
			return Task.CompletedTask;
		}

		public virtual bool CanFilterItems => false;

		public virtual string FilterPlaceHolderText => string.Empty;

		protected void SetErrorMessage(string message)
		{
			ErrorMessage = message;
		}

		protected void ClearErrorMessage()
		{
			ErrorMessage = null;
		}
	}
}
