/*
 * Binds the equity capital inputs of one variant and shows that variant's equity results. Each
 * input setter writes through to the business object inside the owning VariantViewModel's
 * RecalcDelayed scope, then raises a notification under its own name. The result properties read
 * from the variant's Result. They are all refreshed at once through a property-changed group
 * whenever the Result dependency property changes. The constructor subscribes to those changes,
 * and UnsubscribeEvents must be called to detach.
 */
using System;
using System.ComponentModel;

using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.OasiSelfEmployed.View.ViewModel;

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.View.ViewModel
{
    public class EquityCapitalViewModel : ViewModelBasePropertyChangedGroup
    {
        private readonly VariantViewModel variantViewModel;
        /// <summary>
        /// Name shared by the PropertyChangedGroup attributes below and
        /// RaisePropertyChangedForGroup. Both result properties are refreshed by one call.
        /// </summary>
        private const string EquityCapital_GROUP = "EquityCapitalGroup";

        public EquityCapitalViewModel(VariantViewModel variantViewModel, OasiSelfEmployedEquityCapital oasiSelfEmployedEquityCapital)
        {
            this.variantViewModel = variantViewModel;
            OasiSelfEmployedEquityCapital = oasiSelfEmployedEquityCapital;

            SubscribeEvents();
        }

        public OasiSelfEmployedEquityCapital OasiSelfEmployedEquityCapital { get; }

        #region BusinessObject property wrappers

        public decimal EquityCapitalBalance
        {
            get { return OasiSelfEmployedEquityCapital.EquityCapitalBalance; }
            set
            {
                // The write and the notification both happen inside the scope. The scope is
                // disposed when the block ends, even if the assignment throws.
                using (this.variantViewModel.RecalcDelayed())
                {
                    OasiSelfEmployedEquityCapital.EquityCapitalBalance = value;
                    RaisePropertyChanged("EquityCapitalBalance");
                }
            }
        }

        public decimal BookValueRealEstates
        {
            get { return OasiSelfEmployedEquityCapital.BookValueRealEstates; }
            set
            {
                using (this.variantViewModel.RecalcDelayed())
                {
                    OasiSelfEmployedEquityCapital.BookValueRealEstates = value;
                    RaisePropertyChanged("BookValueRealEstates");
                }
            }
        }

        /// <summary>
        /// The view-model spelling differs from the business object's TaxValueRealEstates. The
        /// notification string has to match the view-model name, TaxValueRealestates, for bindings
        /// to update.
        /// </summary>
        public decimal TaxValueRealestates
        {
            get { return OasiSelfEmployedEquityCapital.TaxValueRealEstates; }
            set
            {
                using (this.variantViewModel.RecalcDelayed())
                {
                    OasiSelfEmployedEquityCapital.TaxValueRealEstates = value;
                    RaisePropertyChanged("TaxValueRealestates");
                }
            }
        }

        public decimal MortgageAmount
        {
            get { return OasiSelfEmployedEquityCapital.MortgageAmount; }
            set
            {
                using (this.variantViewModel.RecalcDelayed())
                {
                    OasiSelfEmployedEquityCapital.MortgageAmount = value;
                    RaisePropertyChanged("MortgageAmount");
                }
            }
        }

        #endregion

        #region Result members

        [PropertyChangedGroup(EquityCapital_GROUP)]
        public decimal? EquityCapitalTotal
        {
            // Null while the variant view model or its Result is null, for example before any
            // result exists. This is why the type is decimal? rather than decimal.
            get { return this.variantViewModel?.Result?.EquityCapital; }
        }

        [PropertyChangedGroup(EquityCapital_GROUP)]
        public decimal? PayableCharges
        {
            get { return this.variantViewModel?.Result?.PayableCharges; }
        }

        #endregion

        private void SubscribeEvents()
        {
            // Watches the Result property of this specific variant instance. The handler stays
            // registered until UnsubscribeEvents removes it through the same descriptor and
            // handler.
            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel));
            dpd.AddValueChanged(this.variantViewModel, OasiSelfEmployedResultsChanged);
        }

        public void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel));
            dpd.RemoveValueChanged(this.variantViewModel, OasiSelfEmployedResultsChanged);
        }

        private void OasiSelfEmployedResultsChanged(object sender, EventArgs e)
        {
            // Raises change notifications for EquityCapitalTotal and PayableCharges together.
            RaisePropertyChangedForGroup(EquityCapital_GROUP);
        }
    }
}
