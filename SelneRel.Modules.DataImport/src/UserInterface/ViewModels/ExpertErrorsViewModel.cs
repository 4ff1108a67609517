/*
 * Gathers one ExpertErrorsItemViewModel per domicile that failed expert checks. AddExpertErrorItem
 * builds each item from the variant, domicile, taxpayer text and message lists and appends it.
 * HasErrors is computed from the collection on every read and is true once any item exists.
 */
namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using LorroTia.EvriVia.WpfControls.ViewModel;
    using DataImport.DataModel;

    public class ExpertErrorsViewModel : ViewModelBase
    {
        public ExpertErrorsViewModel()
        {
            Items = new ObservableCollection<ExpertErrorsItemViewModel>();
        }

        public ObservableCollection<ExpertErrorsItemViewModel> Items { get; }

        public bool HasErrors
        {
            get { return Items.Any(); }
        }

        public void AddExpertErrorItem(IncomeVariant variant, IncomeDomicile domicile, string taxpayerDescription, ICollection<string> errorInformation, ICollection<string> additionalInfo)
        {
            var item = new ExpertErrorsItemViewModel(taxpayerDescription, variant, domicile, errorInformation, additionalInfo);
            Items.Add(item);
        }
    }
}
