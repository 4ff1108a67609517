namespace LorroTia.SelneRel.ViewModel.Licensing
{
    using System;
    using System.Windows;
    using System.Windows.Media;

    using LorroTia.EvriVia.WpfControls.ViewModel;
    using LorroTia.SelneRel.ModuleHandler;

    using static LorroTia.EvriVia.UtilitiesStandard.Reflection.PropertyHelper<ModuleViewModel>;

    /// <summary>Represents a view model of a module.</summary>
    public class ModuleViewModel : ViewModelBase
    {
        /// <summary>Defines the dependency property for the <see cref="Name"/> property.</summary>
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register(
                GetPropertyName(p => p.Name),
                typeof(string),
                typeof(ModuleViewModel),
                new PropertyMetadata(null));

        /// <summary>Defines the dependency property for the <see cref="Description"/> property. </summary>
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(
                GetPropertyName(p => p.Description),
                typeof(string),
                typeof(ModuleViewModel),
                new PropertyMetadata(null));

        /// <summary>Defines the dependency property for the <see cref="IsDemo"/> property. </summary>
        public static readonly DependencyProperty IsDemoProperty =
            DependencyProperty.Register(
                GetPropertyName(p => p.IsDemo),
                typeof(bool),
                typeof(ModuleViewModel), 
                new PropertyMetadata(false));

        /// <summary>Defines the dependency property for the <see cref="ExpirationDate"/> property. </summary>
        public static readonly DependencyProperty ExpirationDateProperty =
            DependencyProperty.Register(
                GetPropertyName(p => p.ExpirationDate),
                typeof(DateTime?),
                typeof(ModuleViewModel), 
                new PropertyMetadata(null));

        /// <summary>Defines the dependency property for the <see cref="ModuleId"/> property.</summary>
        public static readonly DependencyProperty ModuleIdProperty =
            DependencyProperty.Register(
                GetPropertyName(p => p.ModuleId),
                typeof(Guid),
                typeof(ModuleViewModel), 
                new PropertyMetadata(new Guid()));

        /// <summary>Defines the dependency property for the <see cref="IsLicensed"/> property.</summary>
        public static readonly DependencyProperty IsLicensedProperty =
            DependencyProperty.Register(
                GetPropertyName(p => p.IsLicensed),
                typeof(bool), 
                typeof(ModuleViewModel), 
                new PropertyMetadata(false));

        /// <summary>
        /// Backing field for the locked icon; it is written as a side effect of reading
        /// IconLicenseInfoLicensedVisibile, so its value depends on that getter having run first.
        /// </summary>
        private Visibility iconLicenseInfoLockedVisibile;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleViewModel"/> class.</summary>
        /// <param name="module">The module to create the view model for.</param>
        public ModuleViewModel(ILicensedModule module)
        {
            // A null module would leave Name and ModuleId unset, so it is rejected up front.
            if (module == null)
            {
                throw new ArgumentNullException(nameof(module));
            }

            // Only title and id come from the module; Description, IsDemo, ExpirationDate and
            // IsLicensed must be set by the caller afterwards.
            this.Name = module.Title;
            this.ModuleId = module.Id;
        }

        /// <summary> Gets or sets the module title.</summary>
        public string Name
        {
            get => (string)GetValue(NameProperty);

            set => SetValue(NameProperty, value);
        }

        /// <summary> Gets or sets the module description.</summary>
        public string Description
        {
            get => (string)GetValue(DescriptionProperty);

            set => SetValue(DescriptionProperty, value);
        }

        /// <summary>Gets or sets a value indicating whether this instance is demo.</summary>
        public bool IsDemo
        {
            get => (bool)GetValue(IsDemoProperty);

            set => SetValue(IsDemoProperty, value);
        }

        /// <summary> Gets or sets the module expiration date (if any).</summary>
        public DateTime? ExpirationDate
        {
            get => (DateTime?)GetValue(ExpirationDateProperty);

            set => SetValue(ExpirationDateProperty, value);
        }

        /// <summary>Gets or sets the module id.</summary>
        public Guid ModuleId
        {
            get => (Guid)GetValue(ModuleIdProperty);

            set => SetValue(ModuleIdProperty, value);
        }

        /// <summary>Gets or sets a value indicating whether this module is licensed.</summary>
        public bool IsLicensed
        {
            get => (bool)GetValue(IsLicensedProperty);

            set
            {
                this.SetValue(IsLicensedProperty, value);
                // The three icon visibilities are computed, so bindings learn of a licence change
                // only through these notifications. Changes to IsDemo or ExpirationDate raise none
                // of them.
                this.RaisePropertyChanged(() => IconLicenseInfoDemoVisibile);
                this.RaisePropertyChanged(() => IconLicenseInfoLicensedVisibile);
                this.RaisePropertyChanged(() => IconLicenseInfoLockedVisibile);
            }
        }

        /// <summary>Gets the default text color for the licensed status.</summary>
        public Brush IsLicensedForeGround
        {
            get
            {
                // Demo wins over everything: a demo module is orange even if it is also licensed
                // or expired.
                if (!this.IsDemo)
                {
                    // A null expiration date means no expiry. A licence expiring exactly now
                    // already counts as expired, because the comparison is strict.
                    if (this.IsLicensed &&
                        (this.ExpirationDate == null ||
                         this.ExpirationDate > DateTime.Now))
                    {
                        return Brushes.Green;
                    }

                    // Red covers both "not licensed" and "licensed but expired".
                    return Brushes.Red;
                }

                return Brushes.Orange;
            }
        }

        /// <summary>Gets the text message for the licensed status.</summary>
        public string LicensedText
        {
            get
            {
                // Same decision order as IsLicensedForeGround, so the text and colour always
                // agree: demo, then active licence, then everything else.
                if (!this.IsDemo)
                {
                    if (this.IsLicensed &&
                        (this.ExpirationDate == null ||
                         this.ExpirationDate > DateTime.Now))
                    {
                        return Properties.Resources.LicensingLicensedText;
                    }

                    return Properties.Resources.LicensingNotLicensedText;
                }

                return Properties.Resources.LicensingDemoText;
            }
        }

        /// <summary>Gets the view of the Icon Demo.</summary>
        public Visibility IconLicenseInfoDemoVisibile
        {
            get
            {
                if (!this.IsDemo)
                {
                    // Hidden rather than Collapsed keeps the icon's layout space, so neighbouring
                    // icons don't shift between states.
                    return Visibility.Hidden;
                }

                return Visibility.Visible;
            }
        }

        /// <summary>Gets the visibility of the icon license info licensed.</summary>
        public Visibility IconLicenseInfoLicensedVisibile => this.IsLicenseActive();

        /// <summary>Gets  the visibility of the icon license info locked.</summary>
        public Visibility IconLicenseInfoLockedVisibile
        {
            get
            {
                // Unlicensed non-demo modules always show the lock. Otherwise the lock shows only
                // if IsLicenseActive last flagged an expired licence.
                if (this.IsLicensed ||
                    this.IsDemo)
                {
                    // Collapses any non-Visible stored value, including Collapsed, to Hidden.
                    return this.iconLicenseInfoLockedVisibile != Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
                }

                return Visibility.Visible;
            }

            private set => this.iconLicenseInfoLockedVisibile = value;
        }

        /// <summary>
        /// Reading this also resets and recomputes the locked-icon field. Example: IsLicensed true,
        /// IsDemo false, ExpirationDate yesterday gives Hidden here and sets the lock to Visible.
        /// </summary>
        private Visibility IsLicenseActive()
        {
            // Starts each evaluation from "not locked" so a previous expired result doesn't
            // persist after renewal.
            this.IconLicenseInfoLockedVisibile = Visibility.Hidden;
            if (this.IsLicensed &&
                !this.IsDemo)
            {
                if (this.ExpirationDate == null ||
                    this.ExpirationDate > DateTime.Now)
                {
                    // Returns before the notification at the bottom; on this path the field was
                    // just reset to Hidden, and no change is raised.
                    return Visibility.Visible;
                }

                this.IconLicenseInfoLockedVisibile = Visibility.Visible;
            }

            // The locked icon's state may have changed as a side effect, so bindings are told to
            // re-read it.
            this.RaisePropertyChanged(() => IconLicenseInfoLockedVisibile);
            return Visibility.Hidden;
        }
    }
}
