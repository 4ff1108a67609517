namespace LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Input;

    using global::LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using global::LorroTia.EvriVia.UtilitiesStandard.Localization;
    using global::LorroTia.EvriVia.WpfControls.Commands;
    using global::LorroTia.EvriVia.WpfControls.UserControls;
    using global::LorroTia.EvriVia.WpfControls.ViewModel;

    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Localization;
    using LorroTia.SelneRel.DataManager;
    using LorroTia.SelneRel.Modules.InheritanceGift.View.Properties;
    using LorroTia.SelneRel.Modules.ToolTips;
    using LorroTia.SelneRel.Standard.Notification.Helper;
    using LorroTia.SelneRel.ModuleHandler;
    using LorroTia.SelneRel.Notification;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;
    using LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift;

    using Reflection = global::LorroTia.EvriVia.UtilitiesStandard.Reflection;

    /// <summary>
    /// TaxPayerViewModel
    /// </summary>
    public class TaxPayerViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Result Property
        /// </summary>
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register(
                Reflection.PropertyHelper<TaxPayerViewModel>.GetPropertyName(p => p.Result),
                typeof(InheritanceGiftTaxPayerResult),
                typeof(TaxPayerViewModel),
                new PropertyMetadata(null));

        /// <summary>The clone tax payer command.</summary>
        private ICommand cloneTaxPayerCommand;

        /// <summary>The delete tax payer command.</summary>
        private ICommand deleteTaxPayerCommand;

        /// <summary>
        /// Gets the available relationship types.
        /// </summary>
        /// <value>
        /// The available relationship types.
        /// </value>
        public List<EnumLocalized<BeneficiaryType>> AvailableRelationshipTypes { get; } = new List<EnumLocalized<BeneficiaryType>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="TaxPayerViewModel"/> class.
        /// </summary>
        /// <param name="taxPayer">
        /// The taxpayer
        /// </param>
        /// <param name="variantVm">
        /// The variant view model.
        /// </param>
        public TaxPayerViewModel(InheritanceGiftTaxPayer taxPayer, VariantViewModel variantVm)
        {
            // VariantViewModel and TaxPayer must be set before the domiciles and the description,
            // because both of those read them.
            this.VariantViewModel = variantVm;
            this.TaxPayer = taxPayer;
            // This replaces the list from the property initializer; the new list is what the view
            // binds to.
            this.AvailableRelationshipTypes = new List<EnumLocalized<BeneficiaryType>>();

            var localizer = new BeneficiaryTypeLocalizer();
            this.AvailableRelationshipTypes.AddRange(localizer.GetLocalizedEnumList());

            this.Domiciles = new ObservableCollection<DomicileViewModel>();
            // Domiciles are listed by Sequence, not by the order in which they are stored.
            foreach (InheritanceGiftDomicile domicile in
                this.TaxPayer.Domiciles.OrderBy(d => d.Sequence))
            {
                this.Domiciles.Add(new DomicileViewModel(domicile, variantVm, this));
            }

            this.InitializeDescription();

            // Subscribe last, so a result change cannot arrive while the object is only half
            // built.
            this.SubscribeEvents();
        }

        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>
        /// The result.
        /// </value>
        public InheritanceGiftTaxPayerResult Result
        {
            get { return (InheritanceGiftTaxPayerResult)this.GetValue(ResultProperty); }
            set { this.SetValue(ResultProperty, value); }
        }

        /// <summary>
        /// Gets the tax payer total.
        /// </summary>
        public decimal? TaxPayerSummary =>
            this.Result?.TaxPayerTotal;

        /// <summary>
        /// Gets the tax payer.
        /// </summary>
        /// <value>
        /// The tax payer.
        /// </value>
        public InheritanceGiftTaxPayer TaxPayer { get; private set; }

        /// <summary>
        /// Gets the variant.
        /// </summary>
        /// <value>
        /// The variant.
        /// </value>
        public VariantViewModel VariantViewModel { get; private set; }

        /// <summary>
        /// Gets the domiciles.
        /// </summary>
        /// <value>
        /// The domiciles.
        /// </value>
        public ObservableCollection<DomicileViewModel> Domiciles { get; private set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get { return this.TaxPayer.Description; }
            set
            {
                this.TaxPayer.Description = value;
                this.RaisePropertyChanged(() => this.Description);
            }
        }

        /// <summary>
        /// Gets the relationship.
        /// </summary>
        /// <value>
        /// The relationship.
        /// </value>
        public BeneficiaryType SelectedRelationshipType
        {
            get { return this.TaxPayer.RelationshipType; }
            set
            {
                // The recalculation is deferred until the using block ends, so the relationship
                // change and its notifications are calculated once.
                using (this.RecalcDelayed())
                {
                    this.TaxPayer.RelationshipType = value;
                    this.RaisePropertyChanged(() => this.SelectedRelationshipType);
                    this.RaisePropertyChanged(() => this.RelationshipDynamicText);
                }
            }
        }

        /// <summary>
        /// Tooltips text
        /// </summary>
        public object RelationshipDynamicText
        {
            get
            {
                object tooltip = null;
                // The tooltip depends on the variant's canton, year, gift flag and language as
                // well as the relationship. Changes to these have to call
                // UpdateRelationshipDynamicText.
                string tooltipText = IGLogic.GetInheitanceGiftRelationshipTooltipText(this.TaxPayer.RelationshipType, this.VariantViewModel.SelectedCanton, this.VariantViewModel.Year,
                    this.VariantViewModel.IsGift, this.VariantViewModel.Language);

                // With no text, null is returned and no tooltip is shown.
                if (!string.IsNullOrEmpty(tooltipText))
                {
                    tooltip = InfoTooltipObject.CreateTooltip(InfoTooltipStateType.Info, Resources.ToolTipTitleInformation, tooltipText);
                }

                return tooltip;
            }
        }

        /// <summary>
        /// Tooltips Template
        /// </summary>
        public DataTemplate TooltipTemplate
        {
            get
            {
                return InfoTooltipObject.GetDataTemplate();
            }
        }

        /// <summary>Gets the value of the CloneTaxPayerCommand</summary>
        public ICommand CloneTaxPayerCommand => this.cloneTaxPayerCommand
            ?? (this.cloneTaxPayerCommand = new RelayCommand(_ => this.CloneTaxPayer()));

        /// <summary>Gets the value of the DeleteTaxPayerCommand</summary>
        public ICommand DeleteTaxPayerCommand => this.deleteTaxPayerCommand
            ?? (this.deleteTaxPayerCommand = new RelayCommand(_ => this.DeleteTaxPayer(), this.CanDelete));

        /// <summary>Variants the results changed.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void VariantResultsChanged(object sender, EventArgs eventArgs)
        {
            // This takes the result whose TaxPayerId matches, and leaves the old Result in place
            // when there is none. SingleOrDefault throws if two results share one Id.
            var result = this.VariantViewModel.Result.TaxPayerResults.SingleOrDefault(p => p.TaxPayerId == this.TaxPayer.Id);
            if (result == null)
            {
                return;
            }

            this.Result = result;
            this.RefreshProperties();
        }

        /// <summary>
        /// Updates the RelationshipDynamicText.
        /// </summary>
        public void UpdateRelationshipDynamicText()
        {
            this.RaisePropertyChanged(() => this.RelationshipDynamicText);
        }

        /// <summary>
        /// Initializes the description.
        /// </summary>
        private void InitializeDescription()
        {
            // A description that is already stored is kept as it is.
            if (!string.IsNullOrEmpty(this.TaxPayer.Description))
            {
                return;
            }

            // This picks the first numbered default name not yet used in the variant, compared
            // without regard to case. For example, if 1 and 2 are taken, number 3 is used.
            int index = 1;
            string description;
            do
            {
                description = string.Format(CultureInfo.CurrentCulture, Resources.ViewTaxPayerDescriptionText, index++);
            }
            while (this.VariantViewModel.TaxPayers.Any(taxPayer => string.Equals(taxPayer.Description, description, StringComparison.CurrentCultureIgnoreCase)));

            this.TaxPayer.Description = description;
        }

        /// <summary>
        /// Subscribes the events.
        /// </summary>
        private void SubscribeEvents()
        {
            // The value-changed hook on the variant's Result property holds a reference to this
            // view model until UnsubscribeEvents removes it, so Dispose must run.
            var dpd = DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel));
            dpd.AddValueChanged(this.VariantViewModel, this.VariantResultsChanged);
        }

        /// <summary>
        /// Unsubscribes the events.
        /// </summary>
        private void UnsubscribeEvents()
        {
            var dpd = DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel));
            dpd.RemoveValueChanged(this.VariantViewModel, this.VariantResultsChanged);
        }

        /// <summary>Refreshes the properties.</summary>
        private void RefreshProperties()
        {
            this.RaisePropertyChanged(() => this.SelectedRelationshipType);
            this.RaisePropertyChanged(() => this.TaxPayerSummary);
            // UpdateRelationshipDynamicText already raises RelationshipDynamicText, so the next
            // line raises it a second time.
            this.UpdateRelationshipDynamicText();
            this.RaisePropertyChanged(() => this.RelationshipDynamicText);
        }

        /// <summary>Recalcs the delayed.</summary>
        /// <returns>The recal cuation.</returns>
        private global::SelneRel.Modules.Utilities.Calculation.DelayedCalculation<InheritanceGiftVariantResult> RecalcDelayed()
        {
            return this.VariantViewModel.RecalcDelayed();
        }

        /// <summary>Clones the tax payer.</summary>
        private void CloneTaxPayer()
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                using (this.RecalcDelayed())
                {
                    InheritanceGiftTaxPayer tp = Repository.Instance.InheritanceGiftVariants.CreateInheritanceGiftTaxpayer();
                    // An empty description makes InitializeDescription in the new view model pick
                    // the next free default name.
                    tp.Description = string.Empty;
                    // The new tax payer goes straight after this one. Everything from that
                    // position onward is moved up one step to keep the sequence numbers unique.
                    tp.Sequence = this.TaxPayer.Sequence + 1;
                    this.ResetTaxPayerSequence(tp.Sequence);

                    // The business object and the view list are both updated; they have to stay in
                    // the same order.
                    this.VariantViewModel.Variant.TaxPayers.Add(tp); // Clone-tax-payer in BO
                    // Insert directly after this tax payer in the UI so that the view order
                    // matches the sequence numbers.
                    int taxpayerIndex = this.VariantViewModel.TaxPayers.IndexOf(this) + 1;
                    this.VariantViewModel.TaxPayers.Insert(taxpayerIndex, new TaxPayerViewModel(tp, this.VariantViewModel)); // Clone-tax-payer in UI

                    // Recalculate donator’s should pay
                    this.VariantViewModel.TaxPayers.ForEach(taxPayer =>
                    {
                        // Whether the donator pays depends on all tax payers, so every domicile is
                        // re-evaluated after the count changes.
                        taxPayer.Domiciles.ForEach(domicileVm => domicileVm.UpdateDonatorPaysTaxes());
                    });
                }
            }

            // Message
            LocalizableString mestext = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.MessageTaxPayerCloned);
            NotificationService.Instance.ShowMessage(mestext, TaxModuleManager.Instance.ActiveModule.Id);
        }

        /// <summary>Resets the tax payer sequence.</summary>
        /// <param name="sequence">The sequence.</param>
        private void ResetTaxPayerSequence(int sequence)
        {
            foreach (TaxPayerViewModel taxpayerVm in this.VariantViewModel.TaxPayers.OrderBy(v => v.TaxPayer.Sequence))
            {
                // Example: inserting at 3 over the sequences 1, 2, 3, 4 gives 1, 2, 4, 5, leaving
                // 3 free for the new tax payer.
                if (taxpayerVm.TaxPayer.Sequence >= sequence)
                {
                    taxpayerVm.TaxPayer.Sequence = ++sequence;
                }
            }
        }

        /// <summary>Deletes the tax payer.</summary>
        private void DeleteTaxPayer()
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                // Recalculate donator’s should pay
                using (this.RecalcDelayed())
                {
                    // The removed view model is not disposed here, so its Result subscription
                    // stays attached.
                    this.VariantViewModel.Variant.TaxPayers.Remove(this.TaxPayer); // Remove tax payer in BO
                    this.VariantViewModel.TaxPayers.Remove(this); // Remove tax payer in UI
                    this.VariantViewModel.TaxPayers.ForEach(taxPayer =>
                    {
                        taxPayer.Domiciles.ForEach(domicileVm => domicileVm.UpdateDonatorPaysTaxes());
                    });
                    // The summary is refreshed at once because the tax payer count can change
                    // whether the total row is shown.
                    this.VariantViewModel.MainViewModel.RefreshSummary();
                }
            }

            // Message
            LocalizableString mestext = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.MessageVariantRemoved);
            NotificationService.Instance.ShowMessage(mestext, TaxModuleManager.Instance.ActiveModule.Id);
        }

        /// <summary>Determines whether this instance can delete the specified o.</summary>
        /// <param name="o">The o.</param>
        /// <returns>
        ///   <c>true</c> if this instance can delete the specified o; otherwise, <c>false</c>.
        /// </returns>
        private bool CanDelete(object o)
        {
            // Each variant keeps at least one tax payer; the last one cannot be deleted.
            return this.VariantViewModel.TaxPayers.Count > 1;
        }

        /// <summary>
        /// Disposes the resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// It removes event handlers and other things.
        /// </summary>
        /// <param name="disposing">If it is disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaching the Result hook releases this object from the variant it watched.
                this.UnsubscribeEvents();

                foreach (var domiciles in this.Domiciles)
                {
                    domiciles.Dispose();
                }
            }
        }
    }
}
