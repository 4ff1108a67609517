/*
 * Editable row view model for one asset of a domicile, built on the result display of
 * AssetsViewModel. Each input setter writes straight to the IncomeDetailAsset inside a using block
 * over parent.VariantViewModel.RecalcDelayed(). Figures such as federal and cantonal income, costs
 * and asset value are read from Result. When Result changes, RefreshProperties raises
 * notifications for them, next to the totals the base class refreshes. Removal takes the asset out
 * of both the domicile's business objects and the parent's row collection. The expand and collapse
 * events serve the IExpandableDynamicRow row contract.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.BusinessObjects;
using SelneRel.Modules.Utilities.Calculation;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Properties;
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic;
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic.Enums;
using LorroTia.SelneRel.Modules.ToolTips;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset;
using System.Windows.Input;
using LorroTia.EvriVia.WpfControls.Commands;


namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    internal class AssetsEditViewModel : AssetsViewModel, IExpandableDynamicRow
    {
        #region private fields

        private readonly EnumLocalizer<AssetType> assetLocalizer;
        private readonly DomicileEditViewModel parent;
        private ICommand removeAssetCommand;

        #endregion

        #region constructor

        public AssetsEditViewModel(IncomeDetailAsset incomeDetailAsset, DomicileEditViewModel domicileViewModel)
            : base(incomeDetailAsset)
        {
            // The parent must be stored before SelectedAssetType is assigned, because that setter
            // calls parent.VariantViewModel.
            DetailObject = incomeDetailAsset;
            parent = domicileViewModel;
            IsMainTaxDomicile = domicileViewModel.IsMainTaxDomicile;
            assetLocalizer = new AssetTypeLocalizer();
            AssetTypeEnums = assetLocalizer.GetLocalizedEnumList();

            // Assigning through the setter rather than the field computes
            // IsParticipationPartEnabled for the stored type and raises its change.
            SelectedAssetType = incomeDetailAsset.AssetType;

            // Runs after parent is set, since it reads parent.IsMainTaxDomicile and may overwrite
            // the asset type.
            InitializeCollections();

            // The base constructor has already subscribed its own handler, so a change of Result
            // refreshes both the base totals and this class's figures.
            PropertyChanged += OnResultValueChanged;
        }

        private void InitializeCollections()
        {
            AssetComboboxItems = new ObservableCollection<ComboboxItem<bool>>
                {
                    new ComboboxItem<bool>(true, Resources.AssetComboboxItemIsBusinessAsset),
                    new ComboboxItem<bool>(false, Resources.AssetComboboxItemIsPrivateAsset)
                };

            // Outside the main tax domicile, the stored type and business flag are overwritten.
            // Whatever the detail object held, it becomes a business Participation asset.
            if (!parent.IsMainTaxDomicile)
            {
                SelectedAssetType = AssetType.Participation;
                IsBusinessAsset = true;
            }
        }

        private void OnResultValueChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of Result passes. The notifications that RefreshProperties raises
            // carry other names, so they return here without looping.
            if (e.PropertyName != PropertyHelper<DomicileEditViewModel>.GetPropertyName(() => Result))
                return;

            RefreshProperties();
        }

        #endregion

        #region public value

        /// <summary>
        /// Copied from the domicile once, in the constructor, and not updated afterwards.
        /// </summary>
        public bool IsMainTaxDomicile { get; set; }

        /// <summary>
        /// Two entries, true with the business asset label and false with the private asset label.
        /// </summary>
        public ObservableCollection<ComboboxItem<bool>> AssetComboboxItems { get; set; }

        public IncomeDetailAsset DetailObject { get; private set; }

        public IList<EnumLocalized<AssetType>> AssetTypeEnums { get; private set; }

        public AssetType SelectedAssetType
        {
            get { return DetailObject.AssetType; }
            set
            {
                // Raises IsParticipationPartEnabled and HeaderDescription but not
                // SelectedAssetType itself.
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.AssetType = value;
                    //enable or disable Participation % Field
                    IsParticipationPartEnabled = DetailObject.AssetType == AssetType.Participation;
                    RaisePropertyChanged(() => IsParticipationPartEnabled);
                    RaisePropertyChanged(() => HeaderDescription);
                }
            }
        }

        public string Description
        {
            get { return DetailObject.Description; }
            set
            {
                // Unlike the numeric setters, this one does not open a RecalcDelayed scope.
                DetailObject.Description = value;
                RaisePropertyChanged(() => Description);
                // Raised because a non-empty description replaces the type name in the header.
                RaisePropertyChanged(() => HeaderDescription);
            }
        }

        public bool IsCH
        {
            get { return DetailObject.IsCH; }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.IsCH = value;
                }
            }
        }

        /// <summary>
        /// Returns the description when it is non-empty, otherwise the localized asset type name.
        /// An empty description on a Participation asset shows the localized Participation label.
        /// </summary>
        public string HeaderDescription
        {
            get
                {
                    string assetName = assetLocalizer.GetLocalizedString(SelectedAssetType);

                    if(!string.IsNullOrEmpty(DetailObject.Description))
                        return DetailObject.Description;

                    return assetName;
                }
        }

        public decimal Value
        {
            get { return DetailObject.Value; }
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.Value = value;
                }             
            }
        }

        public decimal ValueAsset
        {
            // 0 until a calculation has produced a Result.
            get { return Result == null ? 0 : Result.Asset; }
        }

        public decimal Income
        {
            get { return DetailObject.Income; }
            set
            {
                using(parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.Income = value;
                }             
            }
        }

        public decimal IncomeFederal
        {
            get { return Result == null ? 0 : Result.IncomeFederal; }
        }

        public decimal IncomeCanton
        {
            get { return Result == null ? 0 : Result.IncomeCanton; }
        }

        public decimal Costs
        {
            get { return DetailObject.Costs; }
            set
            {
                using(parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.Costs = value;
                }             
            }
        }

        /// <summary>
        /// Null both before any Result exists and when the result carries no federal costs, unlike
        /// the cantonal figure, which falls back to 0.
        /// </summary>
        public decimal? CostsFederal
        {
            get
            {
                if (Result == null)
                    return null;
                return Result.CostsFederal == null ? null : (decimal?)Result.CostsFederal.Value;
            }
        }

        public decimal CostsCanton
        {
            get { return Result == null ? 0 : Result.CostsCanton; }
        }

        public decimal ParticipationPart
        {
            get { return DetailObject.ParticipationPart; }
            set
            {
                using(parent.VariantViewModel.RecalcDelayed())
                {
                    //in the wpf control these values could not be set
                    value = Math.Max(0, value);
                    value = Math.Min(1, value);

                    DetailObject.ParticipationPart = value;
                }
            }
        }

        /// <summary>
        /// Set only by the SelectedAssetType setter.
        /// </summary>
        public bool IsParticipationPartEnabled { get; private set; }

        public bool IsBusinessAsset
        {
            get { return DetailObject.IsBusinessAsset; }
            set
            {
                using(parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.IsBusinessAsset = value;
                }
            }
        }

        public object ParticipationPartTooltip
        {
            get
            {
                object result = null;
                // A tooltip appears only for Participation assets. It also needs a non-empty
                // conditions text for the variant's year and the selected canton; otherwise the
                // property is null.
                if (SelectedAssetType == AssetType.Participation)
                {
                    var participationRange = IALogic.GetQualifiedParticipationsConditionsTooltipText(parent.VariantViewModel.Year, parent.SelectedCanton);

                    if (!string.IsNullOrEmpty(participationRange))
                        result = InfoTooltipObject.CreateTooltip(InfoTooltipStateType.Info,
                                                                 Resources.ParticipationTooltipTitle,
                                                                 string.Format(CultureInfo.CurrentCulture,Resources.ParticipationTooltipText, participationRange));
                }

                return result;
            }
        }

        #endregion

        /// <summary>
        /// Raises every Result-derived property of this class. It also raises
        /// ParticipationPartTooltip, which reads the variant year and canton rather than Result.
        /// </summary>
        private void RefreshProperties()
        {
            RaisePropertyChanged(() => ValueAsset);
            RaisePropertyChanged(() => IncomeFederal);
            RaisePropertyChanged(() => IncomeCanton);
            RaisePropertyChanged(() => CostsCanton);
            RaisePropertyChanged(() => CostsFederal);
            RaisePropertyChanged(() => PartialTaxationIncomeTooltip);
            RaisePropertyChanged(() => PartialTaxationAssetsTooltip);

            RaisePropertyChanged(() => ParticipationPartTooltip);
        }

        #region public command

        public ICommand RemoveAssetCommand
        {
            get
            {
                // Created on first access and cached in the field.
                return removeAssetCommand ?? (removeAssetCommand =
                    new RelayCommand(param => RemoveAsset()));
            }
        }

        private void RemoveAsset()
        {
            // Removes the asset from the domicile's asset list first, then removes this row from
            // the parent's collection. The asset-count notification comes last, all inside one
            // RecalcDelayed scope.
            using (parent.VariantViewModel.RecalcDelayed())
            {
                parent.Domicile.IncomeDetails.Assets.Remove(DetailObject);
                parent.AssetObjects.Remove(this);
                parent.EditTaxCalculatorViewModel.NotifyAssetsCountChanges();
            }
        }

        #endregion

        #region public events

        /// <summary>
        /// Raised only through OnExpandRequested and OnCollapseRequested below.
        /// </summary>
        public event EventHandler<EventArgs> ExpandRequested;
        public event EventHandler<EventArgs> CollapseRequested;

        #endregion

        #region internal methods

        internal void OnExpandRequested()
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            EventHandler<EventArgs> handler = ExpandRequested;
            if (handler != null) handler(this, new EventArgs());
        }

        internal void OnCollapseRequested()
        {
            EventHandler<EventArgs> handler = CollapseRequested;
            if (handler != null) handler(this, new EventArgs());
        }

        #endregion
    }
}
