/*
 * Groups the alt-output options, three boolean toggles, under one settings section. Each toggle's
 * accessors read and write through a shared static BooleanSettingsProperty descriptor, passing
 * this instance. Both constructors give the base the section name alt-output, and one also links a
 * parent Settings.
 */
namespace Dalronia.Publisher.Configuration
{
    public class AltOutputSettings : Settings
    {
        private static readonly BooleanSettingsProperty EmbedFontsProperty = new BooleanSettingsProperty("embed-fonts", 0, true)
        {
            DisplayName = "Embed Fonts",
            Description = "Embed Fonts",
            Category = "Alt Output Options"
        };
        private static readonly BooleanSettingsProperty EmbedImagesProperty = new BooleanSettingsProperty("embed-images", 1, true)
        {
            DisplayName = "Embed Images",
            Description = "Embed Images",
            Category = "Alt Output Options"
        };
        private static readonly BooleanSettingsProperty WriteGlyphsProperty = new BooleanSettingsProperty("write-glyphs", 2, false)
        {
            DisplayName = "Write Glyphs",
            Description = "Allows to save glyph codes.",
            Category = "Alt Output Options"
        };
        /// <summary>
        /// Properties and PropertyDescriptors both return this one array. It lists only the
        /// embed-fonts and embed-images descriptors, so WriteGlyphsProperty is reached only through
        /// the WriteGlyphs accessor.
        /// </summary>
        private static readonly SettingsProperty[] properties = new SettingsProperty[] { EmbedFontsProperty, EmbedImagesProperty };

        internal AltOutputSettings() : base("alt-output")
        {
        }

        /// <summary>
        /// Hands the parent to the base together with the same section name, so this section sits
        /// under an enclosing Settings object.
        /// </summary>
        internal AltOutputSettings(Settings parent) : base("alt-output", parent)
        {
        }

        public bool EmbedFonts
        {
            get
            {
                return EmbedFontsProperty.GetValue(this);
            }
            set
            {
                EmbedFontsProperty.SetValue(this, value);
            }
        }

        public bool EmbedImages
        {
            get
            {
                return EmbedImagesProperty.GetValue(this);
            }
            set
            {
                EmbedImagesProperty.SetValue(this, value);
            }
        }

        /// <summary>
        /// Internal, unlike the two embed toggles, so code outside the assembly can neither read
        /// nor set it.
        /// </summary>
        internal bool WriteGlyphs
        {
            get
            {
                return WriteGlyphsProperty.GetValue(this);
            }
            set
            {
                WriteGlyphsProperty.SetValue(this, value);
            }
        }

        internal override Settings.SettingsProperty[] Properties
        {
            get
            {
                return properties;
            }
        }

        internal override Settings.SettingsProperty[] PropertyDescriptors
        {
            get
            {
                return properties;
            }
        }
    }
}
