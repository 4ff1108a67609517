/*
 * Base class for view models that edit one income detail object and hold its calculation result.
 * The Id is copied from the object at construction, and a result is accepted only if its Id
 * matches.
 */
using System.Globalization;

using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Exceptions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    public abstract class EditObjectBaseViewModel<TResult, TObject> : ViewModelBase, IEditObjectBaseIdable
        where TResult : ResultBase where TObject : IncomeDetailObjectBase
    {
        private TResult _result;
        protected EditObjectBaseViewModel(TObject incomeDetailObject)
        {
            Id = incomeDetailObject.Id;
        }

        /// <summary>
        /// Results.
        /// </summary>
        public TResult Result
        {
            get { return _result; }
            set
            {
                // Null is allowed and clears the result. A result with a different Id throws
                // before assignment, so the previous result and its notification stay unchanged.
                if (value != null && value.Id != Id)
                {
                    throw new ItemViewModelException(string.Format(CultureInfo.CurrentCulture, 
                        Properties.Resources.ExceptionTextItemIdNotEqual, value.Id, Id));
                }
                _result = value;
                RaisePropertyChanged(() => Result);
            }
        }

        /// <summary>
        /// The setter is public, so changing Id changes which result Ids are accepted afterwards.
        /// </summary>
        public int Id { get; set; }
    }
}
