/*
 * Exposes one miscellaneous asset for editing and shows its calculated result next to it. Each
 * editable property reads from and writes to the wrapped AssetMiscellaneous business object. Each
 * setter makes its change and raises its notification inside a RecalcDelayed() scope, and that
 * scope is disposed only after the notification. The constructor subscribes to changes of the
 * provision view model's Result dependency property. On each change, the handler picks this
 * asset's entry out of the provision result by Id, stores it in this view model's own Result
 * dependency property, and raises the "Result" notification group. Dispose removes that
 * subscription again.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Assets;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Asset
{
    public class AssetMiscellaneousViewModel : AssetViewModelBase
    {
        /// <summary>
        /// Group name passed to RaisePropertyChangedForGroup whenever a new result has been picked
        /// up.
        /// </summary>
        private const string RESULT_GROUP = "Result";

        #region ctor

        /// <summary>
        /// The base constructor receives the parent, and SubscribeEvents later reads
        /// Parent.ProvisionViewModel, so that view model must already exist when this one is
        /// created.
        /// </summary>
        public AssetMiscellaneousViewModel(DetailVmAsset parent, AssetMiscellaneous assetMiscellaneous) : base(parent)
        {
            AssetMiscellaneous = assetMiscellaneous;

            // Runs last, so the subscription is made only after AssetMiscellaneous is assigned;
            // the handler needs its Id.
            Initialize();
        }

        #endregion ctor

        #region public attributes

        /// <summary>
        /// The view model does not copy the business object: every property change lands directly
        /// on this instance.
        /// </summary>
        public AssetMiscellaneous AssetMiscellaneous { get; }

        /// <summary>
        /// Same setter pattern as every property below: write the value to the business object,
        /// then raise PropertyChanged, both inside the RecalcDelayed() scope.
        /// </summary>
        public override string Description
        {
            get => AssetMiscellaneous.Description;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.Description = value;
                    RaisePropertyChanged(nameof(Description));
                }
            }
        }

        public decimal? DisablilityCapitalAccident
        {
            get => AssetMiscellaneous.DisablilityCapitalAccident;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.DisablilityCapitalAccident = value;
                    RaisePropertyChanged(nameof(DisablilityCapitalAccident));
                }
            }
        }

        public decimal? DisablilityPensionAccident
        {
            get => AssetMiscellaneous.DisablilityPensionAccident;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.DisablilityPensionAccident = value;
                    RaisePropertyChanged(nameof(DisablilityPensionAccident));
                }
            }
        }


        /// <summary>
        /// Date setters keep only the date part via value?.Date, for example 2021-03-05 14:30 is
        /// stored as 2021-03-05 00:00, while null stays null.
        /// </summary>
        public DateTime? DisablilityPensionFromDateAccident
        {
            get => AssetMiscellaneous.DisablilityPensionFromDateAccident;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.DisablilityPensionFromDateAccident = value?.Date;
                    RaisePropertyChanged(nameof(DisablilityPensionFromDateAccident));
                }
            }
        }

        public DateTime? DisablilityPensionUntilDateAccident
        {
            get => AssetMiscellaneous.DisablilityPensionUntilDateAccident;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.DisablilityPensionUntilDateAccident = value?.Date;
                    RaisePropertyChanged(nameof(DisablilityPensionUntilDateAccident));
                }
            }
        }

        public decimal? DisablilityCapitaIllness
        {
            get => AssetMiscellaneous.DisablilityCapitaIllness;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.DisablilityCapitaIllness = value;
                    RaisePropertyChanged(nameof(DisablilityCapitaIllness));
                }
            }
        }

        public decimal? DisablilityPensionIllness
        {
            get => AssetMiscellaneous.DisablilityPensionIllness;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.DisablilityPensionIllness = value;
                    RaisePropertyChanged(nameof(DisablilityPensionIllness));
                }
            }
        }

        public DateTime? DisablilityPensionFromDateIllness
        {
            get => AssetMiscellaneous.DisablilityPensionFromDateIllness;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.DisablilityPensionFromDateIllness = value?.Date;
                    RaisePropertyChanged(nameof(DisablilityPensionFromDateIllness));
                }
            }
        }

        public DateTime? DisablilityPensionUntilDateIllness
        {
            get => AssetMiscellaneous.DisablilityPensionUntilDateIllness;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.DisablilityPensionUntilDateIllness = value?.Date;
                    RaisePropertyChanged(nameof(DisablilityPensionUntilDateIllness));
                }
            }
        }

        public decimal? DeathCapitalAccident
        {
            get => AssetMiscellaneous.DeathCapitalAccident;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.DeathCapitalAccident = value;
                    RaisePropertyChanged(nameof(DeathCapitalAccident));
                }
            }
        }

        public decimal? DeathPensionAccident
        {
            get => AssetMiscellaneous.DeathPensionAccident;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.DeathPensionAccident = value;
                    RaisePropertyChanged(nameof(DeathPensionAccident));
                }
            }
        }

        public DateTime? DeathPensionFromDateAccident
        {
            get => AssetMiscellaneous.DeathPensionFromDateAccident;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.DeathPensionFromDateAccident = value?.Date;
                    RaisePropertyChanged(nameof(DeathPensionFromDateAccident));
                }
            }
        }

        public DateTime? DeathPensionUntilDateAccident
        {
            get => AssetMiscellaneous.DeathPensionUntilDateAccident;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.DeathPensionUntilDateAccident = value?.Date;
                    RaisePropertyChanged(nameof(DeathPensionUntilDateAccident));
                }
            }
        }

        public decimal? DeathCapitalIllness
        {
            get => AssetMiscellaneous.DeathCapitalIllness;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.DeathCapitalIllness = value;
                    RaisePropertyChanged(nameof(DeathCapitalIllness));
                }
            }
        }

        public decimal? DeathPensionIllness
        {
            get => AssetMiscellaneous.DeathPensionIllness;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.DeathPensionIllness = value;
                    RaisePropertyChanged(nameof(DeathPensionIllness));
                }
            }
        }

        public DateTime? DeathPensionFromDateIllness
        {
            get => AssetMiscellaneous.DeathPensionFromDateIllness;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.DeathPensionFromDateIllness = value?.Date;
                    RaisePropertyChanged(nameof(DeathPensionFromDateIllness));
                }
            }
        }

        public DateTime? DeathPensionUntilDateIllness
        {
            get => AssetMiscellaneous.DeathPensionUntilDateIllness;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.DeathPensionUntilDateIllness = value?.Date;
                    RaisePropertyChanged(nameof(DeathPensionUntilDateIllness));
                }
            }
        }

        public decimal? RetirementCapital
        {
            get => AssetMiscellaneous.RetirementCapital;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.RetirementCapital = value;
                    RaisePropertyChanged(nameof(RetirementCapital));
                }
            }
        }

        public decimal? RetirementPension
        {
            get => AssetMiscellaneous.RetirementPension;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.RetirementPension = value;
                    RaisePropertyChanged(nameof(RetirementPension));
                }
            }
        }

        public DateTime? RetirementPensionFromDate
        {
            get => AssetMiscellaneous.RetirementPensionFromDate;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.RetirementPensionFromDate = value?.Date;
                    RaisePropertyChanged(nameof(RetirementPensionFromDate));
                }
            }
        }

        public DateTime? RetirementPensionUntilDate
        {
            get => AssetMiscellaneous.RetirementPensionUntilDate;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.RetirementPensionUntilDate = value?.Date;
                    RaisePropertyChanged(nameof(RetirementPensionUntilDate));
                }
            }
        }

        /// <summary>
        /// Unlike the other properties this one is not nullable, so the business object always
        /// holds true or false here.
        /// </summary>
        public bool RetirementBenefitsAvailableInCaseOfDisability
        {
            get => AssetMiscellaneous.RetirementBenefitsAvailableInCaseOfDisability;
            set
            {
                using (RecalcDelayed())
                {
                    AssetMiscellaneous.RetirementBenefitsAvailableInCaseOfDisability = value;
                    RaisePropertyChanged(nameof(RetirementBenefitsAvailableInCaseOfDisability));
                }
            }
        }

        #endregion public attributes

        #region public methods

        /// <summary>
        /// Removing the value-changed handler matters because a DependencyPropertyDescriptor
        /// registration keeps this view model referenced from the provision view model until it is
        /// removed.
        /// </summary>
        public override void Dispose()
        {
            UnsubscribeEvents();
        }

        /// <summary>
        /// Removal is delegated to the parent, which owns the collection of miscellaneous asset
        /// view models.
        /// </summary>
        public override void RemoveAsset()
        {
            Parent.RemoveAssetMisc(this);
        }

        #endregion public methods

        #region events

        /// <summary>
        /// The subscription runs inside a RecalcDelayed() scope like the property setters. No
        /// result is fetched here, so Result stays null until the provision result changes for the
        /// first time after construction.
        /// </summary>
        private void Initialize()
        {
            using (RecalcDelayed())
            {
                SubscribeEvents();
            }
        }

        /// <summary>
        /// Attaches EditProvisionResultChanged to the Result dependency property of
        /// Parent.ProvisionViewModel rather than to an INotifyPropertyChanged event.
        /// </summary>
        private void SubscribeEvents()
        {
            var variantResult = DependencyPropertyDescriptor.FromProperty(ProvisionViewModel.ResultProperty,
                typeof(ProvisionViewModel));
            variantResult.AddValueChanged(Parent.ProvisionViewModel, EditProvisionResultChanged);
        }

        /// <summary>
        /// Has to use the same property, target instance and handler as SubscribeEvents; otherwise
        /// the registration is not found and stays in place.
        /// </summary>
        private void UnsubscribeEvents()
        {
            var variantResult = DependencyPropertyDescriptor.FromProperty(ProvisionViewModel.ResultProperty,
                typeof(ProvisionViewModel));
            variantResult.RemoveValueChanged(Parent.ProvisionViewModel, EditProvisionResultChanged);
        }

        /// <summary>
        /// When the provision result is null, Result becomes null. Otherwise Single requires
        /// exactly one miscellaneous result with this asset's Id and throws if there are none or
        /// several, so the calculation must produce one entry per asset.
        /// </summary>
        private void EditProvisionResultChanged(object sender, EventArgs e)
        {
            Result = Parent.ProvisionViewModel.Result?.AssetsDetailResult.MiscellaneousResults.Single(misc =>
                misc.Id == AssetMiscellaneous.Id);
            // Group notification is raised after Result is set, so any listener in the group sees
            // the new result.
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }
        

        /// <summary>
        /// Declared as a dependency property so that WPF bindings see changes without a
        /// PropertyChanged call.
        /// </summary>
        public AssetMiscellaneousResult Result
        {
            get { return (AssetMiscellaneousResult)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        /// <summary>
        /// The registered name comes from the Result property expression, so renaming the property
        /// keeps the registration in step. The default value is null.
        /// </summary>
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register(PropertyHelper<AssetMiscellaneousViewModel>.GetPropertyName(p => p.Result),
                typeof(AssetMiscellaneousResult),
                typeof(AssetMiscellaneousViewModel), new PropertyMetadata(null));

        #endregion
    }
}
