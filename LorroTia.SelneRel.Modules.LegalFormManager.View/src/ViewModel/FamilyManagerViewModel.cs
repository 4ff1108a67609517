/*
 * Holds the family view models for a manager screen, starting with one built from the given
 * family. It passes itself down so that child rows can report count changes. IsChildrenEmpty is
 * computed on each read, so bindings only see a new value when NotifyChildrenCountChanged raises
 * it. Disposing the manager disposes each family view model in the list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using System.Linq;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.LegalFormManager.View;

namespace LorroTia.SelneRel.Modules.LegalFormManager.View.ViewModel
{

    public class FamilyManagerViewModel : ViewModelBase, IDisposable
    {
        public ObservableCollection<FamilyViewModel> Families { get; } = new ObservableCollection<FamilyViewModel>();

        public FamilyManagerViewModel(Family family, IList<PartnershipType> availablePartnerships = null)
            {
                // A null family is rejected before any view model exists; availablePartnerships
                // may be null and is passed on unchanged.
                if(family == null) { throw new ArgumentNullException(nameof(family)); }
                Families.Add(new FamilyViewModel(family, this, availablePartnerships));
            
        }
        /// <summary>
        /// True when no family has a child, and also when Families is empty, since All holds on an
        /// empty sequence.
        /// </summary>
        public bool IsChildrenEmpty { get { return Families.All(family => family.Children.Count <= 0); } }

        public void NotifyChildrenCountChanged()
        {
            RaisePropertyChanged(() => IsChildrenEmpty);
        }


        #region IDisposable Support

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Releases unmanaged and - optionally - managed resources</summary>
        /// <param name="disposing">
        ///     <c>True</c> to release both managed and unmanaged resources; <c>false</c>
        ///     to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing) { return; }
                // Each FamilyViewModel is disposed in turn, while the Families collection itself
                // is left as it is.
                foreach (var child in Families) { child.Dispose(); }
        }
        #endregion
    }
}
