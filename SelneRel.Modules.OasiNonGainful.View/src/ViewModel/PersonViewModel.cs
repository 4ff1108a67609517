/*
 * Keeps a view model of a leading and an optional second person in step with one OasiNonGainful
 * business object and with the result of its owning VariantViewModel. Edits to names, genders and
 * birth dates are written straight to the business object inside a RecalcDelayed scope, and the
 * main view model is then told to refresh. When the variant's Result dependency property changes,
 * the person part of that result is copied into this object's own Result, and both property groups
 * are raised. Genders are validated through the string indexer, and choosing one person's gender
 * may also set the partner's gender, depending on the partnership type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Modules.OasiNonGainful.BusinessLogic.Common;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result;
using LorroTia.SelneRel.Modules.OasiNonGainful.View.Logic;
using LorroTia.SelneRel.Modules.OasiNonGainful.View.Properties;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.View.ViewModel
{
    using Resources = LorroTia.SelneRel.Modules.OasiNonGainful.View.Properties.Resources;

    public class PersonViewModel : ViewModelBasePropertyChangedGroup, IDisposable
    {
        /// <summary>
        /// Group names used in the PropertyChangedGroup attributes below and passed to
        /// RaisePropertyChangedForGroup, so that a single call notifies every property tagged with
        /// that name.
        /// </summary>
        private const string RESULT_GROUP = nameof(Result);
        private const string VIEW_PROPERTIES = "ViewProperties";

        private readonly BusinessObjects.OasiNonGainful oasiNonGainful;
        private readonly VariantViewModel variantViewModel;

        /// <summary>
        /// Set while SetOtherGender is writing the partner's gender, so that the partner setter's
        /// own call back into SetOtherGender returns at once instead of recursing.
        /// </summary>
        private bool isGenderInChange;
        private bool suppressGenderChange;

        /// <summary>
        /// The command is created on first access and then reused.
        /// </summary>
        public ICommand OpenEditFamilyCommand => this.openEditFamilyCommand ?? (this.openEditFamilyCommand = new RelayCommand(OpenFamilyEdit));

        private ICommand openEditFamilyCommand;

        void OpenFamilyEdit(object o)
        {
            variantViewModel.OasiNonGainfulViewModelViewModel.StartEditModeFamily(variantViewModel);
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public string NameLeading
        {
            // The getter returns a generated description of the person, not the raw stored name,
            // so the value read back can differ from the value just set.
            get => PersonDescriptionGenerator.GenerateShortPersonDescription(oasiNonGainful, true);
            set
            {
                // The write, the main view refresh and the change notification all run before the
                // RecalcDelayed scope is disposed.
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.NameLeading = value;
                    RefreshMainViewProperties();
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public string NameSecond
        {
            get => PersonDescriptionGenerator.GenerateShortPersonDescription(oasiNonGainful, false);
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.NameSecond = value;
                    RefreshMainViewProperties();
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Supplies validation messages for bound columns, returning a message for a missing gender
        /// or an invalid birth date, and otherwise deferring to the base indexer.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == PropertyHelper<PersonViewModel>.GetPropertyName(x => x.GenderLeading))
                {
                    // A user-entered value takes precedence over the calculated one, so an error
                    // appears only when both are null.
                    GenderType? gender = this.GenderLeadingOverridden ?? this.GenderLeading;
                    if (gender == null)
                    {
                        return Resources.ErrorGenderMandatory;
                    }
                }

                if (columnName == PropertyHelper<PersonViewModel>.GetPropertyName(x => x.DateOfBirthLeading))
                {
                    DateTime? date = this.DateOfBirthLeadingOverridden ?? this.DateOfBirthLeading;
                    // The calculator decides validity against the whole business object and
                    // supplies the message through the out parameter.
                    if (!OasiNonGainfulCalculator.IsValidDateOfBirth(this.oasiNonGainful, date, out string result))
                    {
                        return result;
                    }
                }

                if (columnName == PropertyHelper<PersonViewModel>.GetPropertyName(x => x.GenderSecond))
                {
                    GenderType? gender = this.GenderSecondOverridden ?? this.GenderSecond;
                    if (gender == null)
                    {
                        return Resources.ErrorGenderMandatory;
                    }
                }

                if (columnName == PropertyHelper<PersonViewModel>.GetPropertyName(x => x.DateOfBirthSecond))
                {
                    DateTime? date = this.DateOfBirthSecondOverridden ?? this.DateOfBirthSecond;
                    if (!OasiNonGainfulCalculator.IsValidDateOfBirth(this.oasiNonGainful, date, out string result))
                    {
                        return result;
                    }
                }

                // A null column name is passed on as an empty string.
                return base[columnName ?? string.Empty];
            }
        }

        /// <summary>
        /// The calculated gender from the latest result is null until a result has arrived.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public GenderType? GenderLeading => this.Result?.GenderLeading;

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public GenderType? GenderLeadingOverridden
        {
            // The "Overridden" properties read and write the user's entry on the business object,
            // while their counterparts without that suffix show calculated values.
            get => this.oasiNonGainful.GenderLeading;
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.GenderLeading = value;
                    // The partner gender is adjusted before the pensions and assets rules run, so
                    // those rules see both genders.
                    SetOtherGender(value, true);
                    BusinessRules.ManagePensionsAndAssets(oasiNonGainful);
                    RefreshMainViewProperties();
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public GenderType? GenderSecond => this.Result?.GenderSecond;

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public GenderType? GenderSecondOverridden
        {
            get => this.oasiNonGainful.GenderSecond;
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.GenderSecond = value;
                    SetOtherGender(value, false);
                    BusinessRules.ManagePensionsAndAssets(oasiNonGainful);
                    RefreshMainViewProperties();
                    RaisePropertyChanged();
                }
            }
        }

        
        /// <summary>
        /// Result is a dependency property, and it is set only from VariantResultsChanged in this
        /// class.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(
            PropertyHelper<PersonViewModel>.GetPropertyName(p => p.Result),
            typeof(OasiNonGainfulPersonResult),
            typeof(PersonViewModel),
            new PropertyMetadata(null));

        public OasiNonGainfulPersonResult Result
        {
            get => (OasiNonGainfulPersonResult)GetValue(ResultProperty);
            set => SetValue(ResultProperty, value);
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public DateTime? DateOfBirthLeading => this.Result?.DateOfBirthLeading;

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public DateTime? DateOfBirthLeadingOverridden
        {
            get => this.oasiNonGainful.DateOfBirthLeading;
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.DateOfBirthLeading = value;
                    BusinessRules.ManagePensionsAndAssets(oasiNonGainful);
                    RefreshMainViewProperties();
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public DateTime? DateOfBirthSecond => this.Result?.DateOfBirthSecond;

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public DateTime? DateOfBirthSecondOverridden
        {
            get => this.oasiNonGainful.DateOfBirthSecond;
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    oasiNonGainful.DateOfBirthSecond = value;
                    BusinessRules.ManagePensionsAndAssets(oasiNonGainful);
                    RefreshMainViewProperties();
                    RaisePropertyChanged();
                }
            }
        }


        /// <summary>
        /// Both flags test the same condition: whether the business object has a family.
        /// </summary>
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool IsFamilyOverridden => this.oasiNonGainful.Family != null;

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool IsFamilyEdited => this.oasiNonGainful.Family != null;

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public bool HasSecondPerson => BusinessRules.HasSecondPerson(this.oasiNonGainful);

        /// <summary>
        /// Filled once in Initialize with the localized gender entries.
        /// </summary>
        public List<EnumLocalized<GenderType>> AvailableGenders { get; } = new List<EnumLocalized<GenderType>>();

        public PersonViewModel(VariantViewModel variantViewModel, BusinessObjects.OasiNonGainful oasiNonGainful)
        {
            this.variantViewModel = variantViewModel;
            this.oasiNonGainful = oasiNonGainful;
            Initialize();
            // Subscribing last means the first result change already finds AvailableGenders
            // filled.
            SubscribeEvents();
        }

        /// <summary>
        /// Removes the value-changed handler, which otherwise stays registered on the variant view
        /// model through the property descriptor.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeEvents();
        }

        private void Initialize()
        {
            GenderTypeLocalizer localizer = new GenderTypeLocalizer();
            AvailableGenders.AddRange(localizer.GetLocalizedEnumList());
        }

        private void SubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel)).AddValueChanged(this.variantViewModel, VariantResultsChanged);
        }

        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel)).RemoveValueChanged(this.variantViewModel, VariantResultsChanged);
        }

        private void VariantResultsChanged(object sender, EventArgs e)
        {
            // A missing variant result clears Result, so every calculated property then reads
            // null.
            Result = variantViewModel.Result?.PersonResult;
            // Both groups are raised because the view properties that read Result must also
            // refresh.
            RaisePropertyChangedForGroup(RESULT_GROUP);
            RaisePropertyChangedForGroup(VIEW_PROPERTIES);
        }

        /// <summary>
        /// Adjusts the partner's gender after one person's gender is chosen; isLeading tells which
        /// person was edited. Example: the leading person is set to Male, the partnership is
        /// Registered and the second gender is null, so the partner gender becomes Female;
        /// suppressGenderChange is false because GenderSecondOverridden is null, and
        /// GenderSecondOverridden is set to Female.
        /// </summary>
        internal void SetOtherGender(GenderType? selectedGender, bool isLeading)
        {
            // Clearing a gender never touches the partner, and neither does a nested call made
            // while a partner gender is being written.
            if (selectedGender == null ||
                this.isGenderInChange)
            {
                return;
            }

            // A user-selected partnership takes precedence over the calculated one.
            PartnershipType? selectedPartnership = this.variantViewModel.SelectedPartnershipOverridden ?? this.variantViewModel.SelectedPartnership;

            // For concubinage, the partner's gender is left as it is.
            if (selectedPartnership == PartnershipType.Concubinage)
            {
                this.suppressGenderChange = false;
                return;
            }

            // Raised here because the partner setter below calls back into this method.
            this.isGenderInChange = true;

            // The current gender of the other person, preferring the user's entry.
            GenderType? gender = isLeading 
                ? this.GenderSecondOverridden ?? this.GenderSecond
                : this.GenderLeadingOverridden ?? this.GenderLeading;

            GenderType selectedPartnerGender = selectedGender.Value;

            // In the registered case, an unknown partner gender is filled with the opposite
            // gender, and a known one is kept, so the comparison further down makes no write.
            if (selectedPartnership == PartnershipType.Registered ||
                selectedPartnership == PartnershipType.Registered)
            {
                if (gender == null)
                {
                    selectedPartnerGender = selectedGender.Value == GenderType.Male 
                        ? GenderType.Female 
                        : GenderType.Male;
                }
                else
                {
                    selectedPartnerGender = gender.Value;
                }

                // Nothing is written in the registered case when the second person already has a
                // user-entered gender.
                this.suppressGenderChange = this.GenderSecondOverridden != null;
            }
            else
            {
                // For any other partnership, including none, selectedPartnerGender stays equal to
                // the chosen gender, so a partner with a different or missing gender is set to
                // that same gender.
                this.suppressGenderChange = false;
            }

            if (!this.suppressGenderChange)
            {
                // Writing only on a difference avoids a needless setter call with its
                // recalculation scope and refresh.
                if (selectedPartnerGender != gender)
                {
                    if (isLeading)
                    {
                        this.GenderSecondOverridden = selectedPartnerGender;
                    }
                    else
                    {
                        this.GenderLeadingOverridden = selectedPartnerGender;
                    }
                }
            }

            // Cleared so that the next user edit is handled again.
            this.isGenderInChange = false;
        }

        /// <summary>
        /// Lets other view models have this object re-raise its view property group.
        /// </summary>
        internal void RefreshViewProperties()
        {
            RaisePropertyChangedForGroup(VIEW_PROPERTIES);
        }

        /// <summary>
        /// Edits here change values shown by the main view model, so it is asked to refresh after
        /// each change.
        /// </summary>
        private void RefreshMainViewProperties()
        {
            this.variantViewModel.OasiNonGainfulViewModelViewModel.RefreshViewProperties();
        }
    }
}
