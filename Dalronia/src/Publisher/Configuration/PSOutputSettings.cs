/*
 * Groups three on/off font options for PostScript output (subsetting, Type 1 embedding and
 * TrueType embedding) under the settings name "ps-output". The class keeps no per-instance fields.
 * Each public property hands `this` to a static BooleanSettingsProperty descriptor, which reads or
 * writes that instance's value.
 */
namespace Dalronia.Publisher.Configuration
{
    /// <summary>
    /// Represents settings related for PS output
    /// </summary>
    public class PSOutputSettings: Settings
    {
        internal PSOutputSettings()
            : base("ps-output")
        {}
        
        /// <summary>
        /// Uses the same "ps-output" name as the parameterless constructor and also passes
        /// baseSettings on for the base class to handle.
        /// </summary>
        internal PSOutputSettings(Settings baseSettings)
            : base("ps-output", baseSettings)
        {}
        
        /// <summary>
        /// These descriptors are static and shared by every instance. The second constructor
        /// arguments 0, 1 and 2 match each descriptor's position in the properties array below.
        /// </summary>
        private static readonly BooleanSettingsProperty subsetFontsProperty = new BooleanSettingsProperty("subset-fonts", 0, true) { DisplayName = "Subset Fonts", Description = "Subset Fonts", Category = "PS Output Options" };
        private static readonly BooleanSettingsProperty embedType1FontsProperty = new BooleanSettingsProperty("embed-fonts-type-1", 1, true) { DisplayName = "Embed Fonts Type 1", Description = "Embed Fonts Type 1", Category = "PS Output Options" };
        private static readonly BooleanSettingsProperty embedTrueTypeFontsProperty = new BooleanSettingsProperty("embed-true-type-fonts", 2, true) { DisplayName = "Embed True Type fonts", Description = "Embed True Type fonts", Category = "PS Output Options" };
        /// <summary>
        /// The order here lines up with the numbers passed to the descriptors above, so a new
        /// property belongs at the end of this array.
        /// </summary>
        private static readonly SettingsProperty[] properties = { subsetFontsProperty, embedType1FontsProperty, embedTrueTypeFontsProperty };


        /// <summary>
        /// Gets or sets a value indicating whether fonts should be subsetted.
        /// </summary>
        public bool SubsetFonts
        {
            get { return subsetFontsProperty.GetValue(this); }
            set { subsetFontsProperty.SetValue(this, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether fonts should be embeded.
        /// </summary>
        public bool EmbedType1Fonts
        {
            get
            {
                return embedType1FontsProperty.GetValue(this);
            }
            set
            {
                embedType1FontsProperty.SetValue(this, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether fonts should be embeded.
        /// </summary>
        public bool EmbedTrueTypeFonts
        {
            get
            {
                return embedTrueTypeFontsProperty.GetValue(this);
            }
            set
            {
                embedTrueTypeFontsProperty.SetValue(this, value);
            }
        }

        /// <summary>
        /// Both overrides return the same static array. Changing its contents would change what
        /// every PSOutputSettings instance reports.
        /// </summary>
        internal override SettingsProperty[] Properties
        {
            get { return properties; }
        }

        internal override SettingsProperty[] PropertyDescriptors
        {
            get { return properties; }
        }

    }
}
