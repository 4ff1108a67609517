using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.ViewModel
{
    /// <summary>
    /// Class LossCarriedForwardViewModel
    /// </summary>
    internal class LossCarriedForwardViewModel : ViewModelBase
    {
        /// <summary>
        /// The parent
        /// </summary>
        private readonly DomicileViewModel parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="LossCarriedForwardViewModel"/> class.
        /// </summary>
        /// <param name="domicileViewModel">The domicile view model.</param>
        public LossCarriedForwardViewModel(DomicileViewModel domicileViewModel)
        {
            // Federal and Canton dereference parent.VariantViewModel and parent.Domicile, so a
            // null parent fails on the first write.
            parent = domicileViewModel;
        }

        /// <summary>
        /// Gets or sets the fiscal year.
        /// </summary>
        /// <value>The fiscal year.</value>
        public int FiscalYear { private get; set; }
        /// <summary>
        /// The loss carried forward
        /// </summary>
        private LossCarriedForward lossCarriedForward;

        /// <summary>
        /// Gets or sets the loss carried forward.
        /// </summary>
        /// <value>The loss carried forward.</value>
        public LossCarriedForward LossCarriedForward
        {
            // Setting a different object raises change notifications for both amounts, since both
            // are read from it.
            private get { return lossCarriedForward; }
            set
            {
                if (lossCarriedForward != value)
                {
                    lossCarriedForward = value;
                    RaisePropertyChanged(() => Canton);
                    RaisePropertyChanged(() => Federal);
                }
            }
        }

        /// <summary>
        /// Gets or sets the federal.
        /// </summary>
        /// <value>The federal.</value>
        public decimal Federal
        {
            get { return (LossCarriedForward != null) ? LossCarriedForward.AnnualLossFederation : 0; }
            set
            {
                // Every edit marks the parent domicile for detail capture, including edits that
                // set a value to zero.
                parent.SetIsDetailCapture();

                // Creating, changing or removing the entry happens inside one delayed
                // recalculation, so the variant recalculates once per edit instead of once per
                // step.
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    // An entry exists only while at least one amount is non-zero. A non-zero value
                    // creates the entry on demand, with Year taken from FiscalYear.
                    if (value != 0)
                    {
                        if (LossCarriedForward == null)
                        {
                            CreateLossCarriedForwardObject();
                        }

                        LossCarriedForward.AnnualLossFederation = value;
                    }
                    else
                    {
                        // Remove the loss carried forward object if the other field is empty as well.
                        if (Canton == 0)
                        {
                            RemoveLossCarriedForwardObject();
                        }
                        else
                        {
                            // The entry stays while the canton amount is non-zero, so only the
                            // federal amount is cleared.
                            LossCarriedForward.AnnualLossFederation = value;
                        }
                    }

                    // Raised even when nothing changed, so a rejected or rounded value in the view
                    // is reset to the stored amount.
                    RaisePropertyChanged(() => Federal);
                }
            }
        }

        /// <summary>
        /// Gets or sets the canton.
        /// </summary>
        /// <value>The canton.</value>
        public decimal Canton
        {
            get { return (LossCarriedForward != null) ? LossCarriedForward.AnnualLossCanton : 0; }
            set
            {
                parent.SetIsDetailCapture();

                using (parent.VariantViewModel.RecalcDelayed())
                {
                    // This mirrors the federal setter: the entry is kept as long as either amount
                    // is non-zero.
                    if (value != 0)
                    {
                        if (LossCarriedForward == null)
                        {
                            CreateLossCarriedForwardObject();
                        }

                        LossCarriedForward.AnnualLossCanton = value;
                    }
                    else
                    {
                        // Remove the loss carried forward object if the other field is empty as well.
                        if (Federal == 0)
                        {
                            RemoveLossCarriedForwardObject();
                        }
                        else
                        {
                            LossCarriedForward.AnnualLossCanton = value;
                        }
                    }
                    RaisePropertyChanged(() => Canton);
                }
            }
        }

        /// <summary>
        /// Creates the loss carried forward object.
        /// </summary>
        private void CreateLossCarriedForwardObject()
        {
            // FiscalYear must be set before the first non-zero amount is entered; otherwise the
            // entry is created with the default year 0.
            LossCarriedForward = new LossCarriedForward
            {
                Year = FiscalYear
            };
            // The new entry is added to the domicile's list straight away, so it is part of the
            // next recalculation.
            parent.Domicile.ProfitCapitalDetails.LossesCarriedForward.Add(LossCarriedForward);

            RaisePropertyChanged(() => Federal);
            RaisePropertyChanged(() => Canton);
        }

        /// <summary>
        /// Removes the loss carried forward object.
        /// </summary>
        private void RemoveLossCarriedForwardObject()
        {
            // After removal both amounts read as 0 through the null check in the getters.
            parent.Domicile.ProfitCapitalDetails.LossesCarriedForward.Remove(LossCarriedForward);
            LossCarriedForward = null;
        }
    }
}
