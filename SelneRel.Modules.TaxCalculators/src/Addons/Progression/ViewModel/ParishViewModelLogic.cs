/*
 * Rebuilds a caller-owned parish list in place and then picks which entry should be selected. The
 * caller supplies the denomination, canton, tax year and municipality. The list is cleared and
 * filled from DomicileLogic. Selection first looks for an exact match on the previous parish name.
 * If that fails it takes a case-insensitive match on the municipality, then the first entry, and
 * finally null if the list is empty. The single instance is created lazily on first access of
 * Instance, with no locking.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.TaxCalculators.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.ViewModel
{
    public class ParishViewModelLogic
    {
        private static ParishViewModelLogic instance;

        private ParishViewModelLogic() { }

        public static ParishViewModelLogic Instance
        {
            get
            {
                return instance ?? (instance = new ParishViewModelLogic());
            }
        }

        public ParishViewModel ReloadsParishesAndGetSelectedParish(
            ObservableCollection<ParishViewModel> parishList,
            DenominationType denominationType, CantonType selectedCanton, int taxYear,
            string selectedMunicipality, string oldSelectedParish)
        {
            // Order matters: the list must be refilled before the selection is searched, or the
            // old entries would be matched.
            AddAvailableParishsToList(parishList, denominationType, selectedCanton, taxYear, selectedMunicipality);
            return GetSelectedParish(parishList, oldSelectedParish, selectedMunicipality);
        }

        private void AddAvailableParishsToList(
            ObservableCollection<ParishViewModel> parishList,
            DenominationType denominationType,
            CantonType selectedCanton, int taxYear, string selectedMunicipality)
        {
            // The list is cleared before the denomination check, so an Other denomination leaves
            // the caller's bound collection empty.
            parishList.Clear();
            if (denominationType == DenominationType.Other)
            {
                return;
            }

            var availableParishs = DomicileLogic.Instance
                .GetAvailableParishs(selectedCanton, taxYear, selectedMunicipality, denominationType)
                .Where(parishName => !string.IsNullOrEmpty(parishName));
            
            foreach (var parish in availableParishs)
            {
                parishList.Add(new ParishViewModel(parish));
            }

            // Fallback example: if the lookup yields no parishes for municipality "Thun", the list
            // holds a single entry named "Thun". That entry can then match the municipality when
            // the selection is chosen.
            if (parishList.Count == 0 && !string.IsNullOrEmpty(selectedMunicipality))
            {
                parishList.Add(new ParishViewModel(selectedMunicipality));
            }
        }

        private ParishViewModel GetSelectedParish(ObservableCollection<ParishViewModel> parishList, string municipality)
        {
            if (parishList != null)
            {
                foreach (var parishViewModel in parishList)
                {
                    // Example: the old parish is gone and the municipality is "bern". The entry
                    // "Bern" is then chosen because this comparison ignores case.
                    if (parishViewModel.ParishName.Equals(municipality, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return parishViewModel;
                    }
                }
                return parishList.FirstOrDefault();
            }
            return null;
        }

        private ParishViewModel GetSelectedParish(ObservableCollection<ParishViewModel> parishList, string oldSelectedParish, string municipality)
        {
            // This comparison is exact and case-sensitive. SingleOrDefault throws
            // InvalidOperationException if two entries carry the old name.
            var selectedParish = oldSelectedParish != null
                                    ? parishList.SingleOrDefault(p => string.Equals(p.ParishName, oldSelectedParish, StringComparison.Ordinal))
                                    : null;

            return selectedParish ?? GetSelectedParish(parishList, municipality);
        }
    }
}
