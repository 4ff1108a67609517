/*
 * Keeps an observable collection of view models in step with income detail objects and their
 * calculated results. For each detail object, it reuses the view model with the same Id or creates
 * one from a constructor taking that object, then assigns the result with the matching Id. View
 * models whose Id no longer appears are removed afterwards. A count mismatch between results and
 * view models then throws.
 */
using LorroTia.SelneRel.Modules.IncomeAsset.View.Exceptions;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Properties;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    internal class CollectionHelper<TViewModel, TResult, TObject>
        where TViewModel : EditObjectBaseViewModel<TResult, TObject>
        where TResult : ResultBase
        where TObject : IncomeDetailObjectBase
    {
        /// <summary>
        /// Synchronizes the <see cref="EditObjectBaseViewModel{TResult,TObject}"/> Collection with the changes in the DetailObjects (IncomeDetails) and the results
        /// </summary>
        public static void ReArrangeCollection(IEnumerable<TObject> incomeDetailObjects, ObservableCollection<TViewModel> results, IEnumerable<TResult> detailResults)
        {
            var existingViewModels = new HashSet<TViewModel>();
            var listDetailResults = detailResults as List<TResult> ?? detailResults.ToList();
            foreach (var incomeDetailObject in incomeDetailObjects)
            {
                // SingleOrDefault throws if two view models share this Id; no match yields null,
                // so a new view model is created.
                var existingVm = results.SingleOrDefault(p => p.Id == incomeDetailObject.Id);
                if (existingVm == null)
                {
                    existingVm = (TViewModel)Activator.CreateInstance(typeof(TViewModel), incomeDetailObject);
                    results.Add(existingVm);
                }
                existingViewModels.Add(existingVm);
                // Null when no result carries this Id, which replaces any earlier result.
                existingVm.Result = listDetailResults.SingleOrDefault(p => p.Id == existingVm.Id);
            }

            // Iterates a copy, since removing items from the collection while enumerating it would
            // throw.
            var root = new TViewModel[results.Count];
            results.CopyTo(root, 0);
            foreach (var viewModel in root)
            {
                if (!existingViewModels.Contains(viewModel))
                {
                    results.Remove(viewModel);
                }
            }

            // Example: three detail objects but two results leave three view models, so this
            // throws.
            if (listDetailResults.Count() != results.Count)
            {
                throw new DomicileViewModelException(
                    string.Format(CultureInfo.CurrentCulture,
                                    Resources.ExceptionTextCollectionCountNotEqual,
                                    detailResults.GetType(), results.GetType()));
            }
        }
    }
}
