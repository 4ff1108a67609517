using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using System.ComponentModel;
using System.Windows.Input;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    /// <summary>
    /// ViewModel for <see cref="IncomeDetailCorrection"/>
    /// </summary>
    internal class CorrectionEditViewModel : CorrectionViewModel, IExpandableDynamicRow
    {
        #region Fields

        /// <summary>
        /// Parent <see cref="DomicileEditViewModel"/>
        /// </summary>
        private readonly DomicileEditViewModel parent;
        /// <summary>
        /// Command for removing correction
        /// </summary>
        private ICommand removeCorrectionCommand;

        #endregion

        #region Constructor

        /// <summary>
        /// Public ctor
        /// </summary>
        /// <param name="correction">The <see cref="IncomeDetailCorrection"/></param>
        /// <param name="parentViewModel">Domicile</param>
        public CorrectionEditViewModel(IncomeDetailCorrection correction, DomicileEditViewModel parentViewModel)
            : base(correction)
        {
            // The parent must be set before anything else, because the setters reach the variant
            // through it to delay recalculation.
            parent = parentViewModel;
            DetailObject = correction;
            // Runs in addition to the base class handler, so on a new Result both the totals and
            // the entered corrections are re-raised.
            PropertyChanged += OnResultValueChanged;
        }


        #endregion

        #region public properties

        /// <summary>
        /// Getter for <see cref="IncomeDetailCorrection"/>
        /// </summary>
        public IncomeDetailCorrection DetailObject { get; private set; }

        /// <summary>
        /// Getter and Setter for CorrectionFederal (<see cref="IncomeDetailCorrection"/>), real value
        /// </summary>
        public decimal CorrectionFederal
        {
            get { return DetailObject.ValueIncomeFederal; }
            set
            {
                // The edit only changes the stored value; the new totals arrive with the Result
                // set by the delayed recalculation.
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.ValueIncomeFederal = value;
                }
            }
        }

        /// <summary>
        /// Getter and Setter for CorrectionCanton (<see cref="IncomeDetailCorrection"/>), real value
        /// </summary>
        public decimal CorrectionCanton
        {
            get { return DetailObject.ValueIncomeCanton; }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.ValueIncomeCanton = value;
                }
            }
        }

        /// <summary>
        /// Getter and Setter for Description (<see cref="IncomeDetailCorrection"/>)
        /// </summary>
        public string Description
        {
            get { return DetailObject.Description; }
            set
            {
                // The description is not part of the calculation, so it is stored without starting
                // a recalculation.
                DetailObject.Description = value;
                RaisePropertyChanged(() => Description);
            }
        }


        #endregion

        #region Methods

        /// <summary>
        /// Method used to react, when the result values have been changed
        /// </summary>
        private void OnResultValueChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of Result triggers the refresh.
            if (e.PropertyName != PropertyHelper<CorrectionViewModel>.GetPropertyName(() => Result))
            {
                return;
            }
            RefreshProperties();
        }

        /// <summary>
        /// Re-raises the entered corrections after a recalculation, since these setters raise no
        /// notification themselves.
        /// </summary>
        private void RefreshProperties()
        {
            RaisePropertyChanged(() => CorrectionFederal);
            RaisePropertyChanged(() => CorrectionCanton);
        }

        /// <summary>
        /// Removes current instance of <see cref="IncomeDetailCorrection"/> branch
        /// </summary>
        private void RemoveCorrection()
        {
            using (parent.VariantViewModel.RecalcDelayed())
            {
                // The correction is removed from the domicile data first and then its row, inside
                // one delayed recalculation.
                parent.Domicile.IncomeDetails.Corrections.Remove(DetailObject);
                parent.CorrectionObjects.Remove(this);
            }
        }

        /// <summary>
        /// Getter for RemoveCorrectionCommand
        /// </summary>
        public ICommand RemoveCorrectionCommand
        {
            get
            {
                // Created on first access and reused afterwards, so bindings always see the same
                // command instance.
                return removeCorrectionCommand = removeCorrectionCommand ?? new RelayCommand(param => RemoveCorrection());
            }
        }
        #endregion

        #region IExpandableDynamicRow Interface

        public event System.EventHandler<System.EventArgs> ExpandRequested;
        public event System.EventHandler<System.EventArgs> CollapseRequested;

        /// <summary>
        /// Lets the grid open the detail area of this row.
        /// </summary>
        internal void OnExpandRequested()
        {
            ExpandRequested?.Invoke(this, new System.EventArgs());
        }

        /// <summary>
        /// Lets the grid close the detail area of this row.
        /// </summary>
        internal void OnCollapseRequested()
        {
            CollapseRequested?.Invoke(this, new System.EventArgs());
        }

        #endregion


    }
}
