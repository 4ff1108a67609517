/*
 * Holds the FO formatter's adjustable defaults as a settings section named "fo-input": three
 * border widths, an auto margin width, a normal line-height coefficient, and switches or keyword
 * choices for line spacing, line gaps, right-to-left container alignment, Type1 font metrics, text
 * fitting and Unicode line-break lists. Each value is described once by a static descriptor that
 * carries its key, default, display data and allowed range. Each instance property reads and
 * writes through that descriptor by passing itself. The section also carries the page, fonts and
 * output settings it was constructed with, so the formatter can reach all of them from one object.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;

namespace Dalronia.Publisher.Configuration
{
    /// <summary>
    /// Settings class for FO formatter.
    /// </summary>
    public class FoInputSettings : Settings
    {
        #region Static Properties

        /// <summary>
        /// The default is 10 percent, and Minimum and Maximum bound the value to 0..100. Each
        /// descriptor in this class gets its own distinct second constructor argument.
        /// </summary>
        private static readonly LengthSettingsProperty BorderThickSetting = new LengthSettingsProperty("border-thick", 0, new NumberAttribute(10D, AttributeKind.Percent)) {
            DisplayName = "Border (Thick)",
            Description = "Thick border width.",
            Category = "Default Values",
            Minimum = 0,
            Maximum = 100
        };
        /// <summary>
        /// With these defaults the widths are thick 10, medium 5 and thin 1 percent, all within the
        /// same 0..100 range.
        /// </summary>
        private static readonly LengthSettingsProperty BorderMediumSetting = new LengthSettingsProperty("border-medium", 1, new NumberAttribute(5D, AttributeKind.Percent)) {
            DisplayName = "Border (Medium)",
            Description = "Medium border width.",
            Category = "Default Values",
            Minimum = 0,
            Maximum = 100
        };
        private static readonly LengthSettingsProperty BorderThinSetting = new LengthSettingsProperty("border-thin", 2, new NumberAttribute(1D, AttributeKind.Percent)) {
            DisplayName = "Border (Thin)",
            Description = "Thin border width.",
            Category = "Default Values",
            Minimum = 0,
            Maximum = 100
        };
        /// <summary>
        /// The auto margin allows values up to 10000, a far wider range than the borders. Its
        /// default is 10 percent.
        /// </summary>
        private static readonly LengthSettingsProperty MarginAutoSetting = new LengthSettingsProperty("margin-auto", 3, new NumberAttribute(10D, AttributeKind.Percent)) {
            DisplayName = "Margin Auto",
            Description = "Auto margin width.",
            Category = "Default Values",
            Minimum = 0,
            Maximum = 10000
        };
        /// <summary>
        /// This is a plain double, not a length. The default is 1, with Min 0.8 and Max 1.5, so a
        /// coefficient of 1.2 lies inside the range and 2 does not.
        /// </summary>
        private static readonly DoubleSettingsProperty LineHeightSetting = new DoubleSettingsProperty("line-height", 4, 1D) {
            DisplayName = "Normal Line Height",
            Description = "Normal line-height coefficient.",
            Category = "Default Values",
            Min = 0.8D,
            Max = 1.5D
        };
        private static readonly BooleanSettingsProperty ExtendedDimensionsSetting = new BooleanSettingsProperty("extended-dimensions", 5, false) {
            DisplayName = "Extended Dimensions",
            Description = "Allows using dimension attributes like width or height on <fo:block../>.",
            Category = "Default Values"
        };
        /// <summary>
        /// StandardValuesExclusive limits the value to the listed keywords none, before and after.
        /// The default is none.
        /// </summary>
        private static readonly StringSettingsProperty LineSpaceSetting = new StringSettingsProperty("line-space", 6, "none") {
            DisplayName = "Line Space",
            Description = "Allows to use both half-leadings before or after line content.",
            Category = "Default Values",
            StandardValues = new[] { "none", "before", "after" },
            StandardValuesExclusive = true
        };
        private static readonly BooleanSettingsProperty AllowNegativeLineSpaceSetting = new BooleanSettingsProperty("line-space-negative", 7, false) {
            DisplayName = "Allow Negative Line Space",
            Description = "Allows to use negative line leadings.",
            Category = "Default Values"
        };
        private static readonly BooleanSettingsProperty AlignRlContainersSetting = new BooleanSettingsProperty("align-rl-containers", 9, false) {
            DisplayName = "Align RL Containers",
            Description = "Allows to align containers with block-direction='r-l' to right.",
            Category = "Default Values"
        };
        private static readonly BooleanSettingsProperty AdjustStdType1FontsSetting = new BooleanSettingsProperty("adjust-std-type1", 10, false) {
            DisplayName = "Adjust PDF Standard Type1 Fonts",
            Description = "Adjust vertical metrics in PDF Type1 standard fonts with system fonts.",
            Category = "Default Values"
        };
        /// <summary>
        /// Uses the same exclusive-keyword pattern with four choices, and none is the default.
        /// </summary>
        private static readonly StringSettingsProperty UseLineGapSetting = new StringSettingsProperty("line-gap", 11, "none") {
            DisplayName = "Use Line Gap",
            Description = "Adds font's line gap to it's ascent.",
            Category = "Default Values",
            StandardValues = new[] { "none", "altitude", "depth", "both" },
            StandardValuesExclusive = true
        };
        private static readonly BooleanSettingsProperty FitTextSetting = new BooleanSettingsProperty("fit-text", 12, false) {
            DisplayName = "Fit Text",
            Description = "Causes text overflows scaling to fit available space.",
            Category = "Default Values"
        };
        /// <summary>
        /// Both Unicode break settings default to an empty string. Unlike the other string
        /// settings, they have no StandardValues list.
        /// </summary>
        private static readonly StringSettingsProperty CantBreakBeforeSetting = new StringSettingsProperty("cant-break-before", 13, "") {
            DisplayName = "Unicode Can't Break Before",
            Description = "",
            Category = "Default Values"
        };
        private static readonly StringSettingsProperty CantBreakAfterSetting = new StringSettingsProperty("cant-break-after", 14, "") {
            DisplayName = "Unicode Can't Break After",
            Description = "",
            Category = "Default Values"
        };

        /// <summary>
        /// Both Properties and PropertyDescriptors return this single array, which every instance
        /// shares. A new setting needs a static descriptor, a property and an entry here, or the
        /// base class will not receive it through those overrides. The array's order places
        /// CantBreakAfter before CantBreakBefore.
        /// </summary>
        private static readonly SettingsProperty[] AllProperties =
        {
            BorderThickSetting,
            BorderMediumSetting,
            BorderThinSetting,
            MarginAutoSetting,
            LineHeightSetting,
            ExtendedDimensionsSetting,
            LineSpaceSetting,
            AllowNegativeLineSpaceSetting,
            AlignRlContainersSetting, AdjustStdType1FontsSetting,
            UseLineGapSetting,
            FitTextSetting,
            CantBreakAfterSetting, CantBreakBeforeSetting
        };

        #endregion

        #region Non-static Fields

        /// <summary>
        /// These are companion sections supplied by the owner. They are stored as given, are
        /// exposed through Page, Fonts and Output, and are readonly, so they are never replaced
        /// after construction.
        /// </summary>
        private readonly PageSettings page;
        private readonly FontsSettings fonts;
        private readonly GeneralOutputSettings output;

        #endregion

        /// <summary>
        /// Creates new instance of <see cref="FoInputSettings"/>.
        /// </summary>
        /// <param name="page"><see cref="PageSettings"/> for configuration file.</param>
        /// <param name="fonts"><see cref="FontsSettings"/> for configuration file.</param>
        /// <param name="output">Output settings.</param>
        internal FoInputSettings(PageSettings page, FontsSettings fonts, GeneralOutputSettings output)
            : base("fo-input")
        {
            // Only the section name goes to the base constructor here. The overload below also
            // passes a Settings instance to the base.
            this.page = page;
            this.fonts = fonts;
            this.output = output;
        }

        /// <summary>
        /// Creates new instance of <see cref="FoInputSettings"/>.
        /// </summary>
        /// <param name="page"><see cref="PageSettings"/> for configuration file.</param>
        /// <param name="fonts"><see cref="FontsSettings"/> for configuration file.</param>
        /// <param name="output">Output settings.</param>
        /// <param name="config">Configuration file.</param>
        internal FoInputSettings(PageSettings page, FontsSettings fonts, GeneralOutputSettings output, Settings config)
            : base("fo-input", config)
        {
            // The field assignments match the first constructor. The only difference is the extra
            // config argument handed to base("fo-input", config).
            this.page = page;
            this.fonts = fonts;
            this.output = output;
        }

        /// <summary>
        /// Border Thick width, by default 10.
        /// </summary>
        public double BorderThick
        {
            // The descriptor is static and shared by every instance. Passing this makes the
            // numeric read and write apply to this instance's value.
            get { return BorderThickSetting.GetNumericValue(this); }
            set { BorderThickSetting.SetNumericValue(this, value); }
        }

        /// <summary>
        /// Border Medium width, by default 5.
        /// </summary>
        public double BorderMedium
        {
            get { return BorderMediumSetting.GetNumericValue(this); }
            set { BorderMediumSetting.SetNumericValue(this, value); }
        }

        /// <summary>
        /// Border Thin width, by default 1.
        /// </summary>
        public double BorderThin
        {
            get { return BorderThinSetting.GetNumericValue(this); }
            set { BorderThinSetting.SetNumericValue(this, value); }
        }

        /// <summary>
        /// Margin Auto width, by default 10.
        /// </summary>
        public double MarginAuto
        {
            get { return MarginAutoSetting.GetNumericValue(this); }
            set { MarginAutoSetting.SetNumericValue(this, value); }
        }

        /// <summary>
        /// Normal Line Height coefficient, by default 1.0
        /// </summary>
        public double LineHeightNormal
        {
            // Uses the double descriptor's GetValue and SetValue, not the numeric length accessors
            // that the four length settings use.
            get { return LineHeightSetting.GetValue(this); }
            set { LineHeightSetting.SetValue(this, value); }
        }

        /// <summary>
        /// Allows using dimension attributes like width or height on <c>block</c> element.
        /// </summary>
        public bool ExtendedDimensions
        {
            get { return ExtendedDimensionsSetting.GetValue(this); }
            set { ExtendedDimensionsSetting.SetValue(this, value); }
        }

        /// <summary>
        /// This property is internal, unlike the public ones above, so only code in this assembly
        /// reads or changes it. Its value is one of the keywords listed in LineSpaceSetting.
        /// </summary>
        internal string LineSpace
        {
            get { return LineSpaceSetting.GetValue(this); }
            set { LineSpaceSetting.SetValue(this, value); }
        }

        internal bool AllowNegativeLineSpace
        {
            get { return AllowNegativeLineSpaceSetting.GetValue(this); }
            set { AllowNegativeLineSpaceSetting.SetValue(this, value); }
        }

        internal bool AlignRlContainers
        {
            get { return AlignRlContainersSetting.GetValue(this); }
            set { AlignRlContainersSetting.SetValue(this, value); }
        }

        internal bool AdjustStdType1Fonts
        {
            get { return AdjustStdType1FontsSetting.GetValue(this); }
            set { AdjustStdType1FontsSetting.SetValue(this, value); }
        }

        internal string UseLineGap
        {
            get { return UseLineGapSetting.GetValue(this); }
            set { UseLineGapSetting.SetValue(this, value); }
        }

        /// <summary>
        /// FitText is public, while the neighbouring line and font switches stay internal.
        /// </summary>
        public bool FitText
        {
            get { return FitTextSetting.GetValue(this); }
            set { FitTextSetting.SetValue(this, value); }
        }

        internal string CantBreakBefore
        {
            get { return CantBreakBeforeSetting.GetValue(this); }
            set { CantBreakBeforeSetting.SetValue(this, value); }
        }

        internal string CantBreakAfter
        {
            get { return CantBreakAfterSetting.GetValue(this); }
            set { CantBreakAfterSetting.SetValue(this, value); }
        }

        /// <summary>
        /// Both overrides return the same static array, so the property list and the descriptor
        /// list can never differ.
        /// </summary>
        internal override Settings.SettingsProperty[] Properties { get { return AllProperties; } }
        internal override Settings.SettingsProperty[] PropertyDescriptors { get { return AllProperties; } }

        /// <summary>
        /// Gets the <see cref="PageSettings"/>.
        /// </summary>
        internal PageSettings Page { get { return page; } }
        /// <summary>
        /// Gets the <see cref="FontsSettings"/>.
        /// </summary>
        internal FontsSettings Fonts { get { return fonts; } }
        /// <summary>
        /// Gets the <see cref="GeneralOutputSettings"/>.
        /// </summary>
        internal GeneralOutputSettings Output { get { return output; } }
    }
}
