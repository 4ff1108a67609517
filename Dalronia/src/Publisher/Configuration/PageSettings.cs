/*
 * Exposes page size and crop margins as settings properties backed by static descriptors, which
 * store each value per instance and read it back through GetValue and GetNumericValue. Two
 * composite string properties sit on top: crops summarizes the four crop lengths, and size maps
 * width and height to one of six read-only preset pages or reports them as custom. The presets are
 * ordinary PageSettings instances kept in a lookup table that GetSize and SetSize scan.
 */
using System;
using System.ComponentModel;

using Dalronia.Xml.Attributes;

namespace Dalronia.Publisher.Configuration
{
    public class PageSettings : Settings
    {
        /// <summary>
        /// The double accessors work on numbers only; the private ...Value properties expose the
        /// NumberAttribute with its unit, which GetCrops and GetSize compare and format.
        /// </summary>
        public double CropLeft
        {
            get
            {
                return cropLeft.GetNumericValue(this);
            }
            set
            {
                cropLeft.SetNumericValue(this, value);
            }
        }

        private NumberAttribute CropLeftValue
        {
            get
            {
                return cropLeft.GetValue(this);
            }
        }

        public double CropBottom
        {
            get
            {
                return cropBottom.GetNumericValue(this);
            }
            set
            {
                cropBottom.SetNumericValue(this, value);
            }
        }

        private NumberAttribute CropBottomValue
        {
            get
            {
                return cropBottom.GetValue(this);
            }
        }

        public double CropRight
        {
            get
            {
                return cropRight.GetNumericValue(this);
            }
            set
            {
                cropRight.SetNumericValue(this, value);
            }
        }

        private NumberAttribute CropRightValue
        {
            get
            {
                return cropRight.GetValue(this);
            }
        }

        public double CropTop
        {
            get
            {
                return cropTop.GetNumericValue(this);
            }
            set
            {
                cropTop.SetNumericValue(this, value);
            }
        }

        private NumberAttribute CropTopValue
        {
            get
            {
                return cropTop.GetValue(this);
            }
        }

        /// <summary>
        /// Builds a shorthand in top, right, bottom, left order, dropping repeats: four equal
        /// values give one, equal left/right plus equal top/bottom give top then right, and
        /// anything else gives all four. Equal left and right with different top and bottom still
        /// gives four.
        /// </summary>
        private static string GetCrops(Settings settings)
        {
            PageSettings s = (PageSettings)settings;
            if (s.CropLeftValue.Equals(s.CropRightValue) && s.CropTopValue.Equals(s.CropBottomValue))
            {
                if (s.CropLeftValue.Equals(s.CropTopValue))
                {
                    return s.CropLeftValue.ToString();
                }
                else
                {
                    var buf = new TextBuilder();
                    s.CropTopValue.ToString(buf);
                    buf.Append(' ');
                    s.CropRightValue.ToString(buf);
                    return buf.ToString();
                }
            }
            else
            {
                var buf = new TextBuilder();
                s.CropTopValue.ToString(buf);
                buf.Append(' ');
                s.CropRightValue.ToString(buf);
                buf.Append(' ');
                s.CropBottomValue.ToString(buf);
                buf.Append(' ');
                s.CropLeftValue.ToString(buf);
                return buf.ToString();
            }
        }

        /// <summary>
        /// Arguments go left, bottom, right, top, which differs from the text order used by
        /// GetCrops.
        /// </summary>
        internal Thickness CropMargins
        {
            get
            {
                return new Thickness(CropLeft, CropBottom, CropRight, CropTop);
            }
        }

        /// <summary>
        /// Both extents come from the width descriptor; height declares the same limits of 10 and
        /// 10000.
        /// </summary>
        internal static double MaxPageExtent
        {
            get
            {
                return width.Maximum;
            }
        }

        internal static double MinPageExtent
        {
            get
            {
                return width.Minimum;
            }
        }

        public double Width
        {
            get
            {
                return width.GetNumericValue(this);
            }
            set
            {
                width.SetNumericValue(this, value);
            }
        }

        private NumberAttribute WidthValue
        {
            get
            {
                return width.GetValue(this);
            }
            set
            {
                width.SetValue(this, value);
            }
        }

        public double Height
        {
            get
            {
                return height.GetNumericValue(this);
            }
            set
            {
                height.SetNumericValue(this, value);
            }
        }

        private NumberAttribute HeightValue
        {
            get
            {
                return height.GetValue(this);
            }
            set
            {
                height.SetValue(this, value);
            }
        }

        /// <summary>
        /// Compares the current width and height with each preset using NumberAttribute.Equals and
        /// returns the first matching preset name; no match gives '(custom)'.
        /// </summary>
        private static string GetSize(Settings settings)
        {
            PageSettings ps = (PageSettings)settings;
            foreach (PageSettings p in predefinedSizes)
            {
                if (ps.WidthValue.Equals(p.WidthValue) && ps.HeightValue.Equals(p.HeightValue))
                {
                    return p.PresetName;
                }
            }

            return "(custom)";
        }

        /// <summary>
        /// Copies the attributes of the preset whose name matches exactly with case-sensitive
        /// string Equals; an unknown name, including '(custom)', changes nothing.
        /// </summary>
        private static void SetSize(Settings settings, string value)
        {
            PageSettings ps = (PageSettings)settings;
            foreach (PageSettings p in predefinedSizes)
            {
                if (p.PresetName.Equals(value))
                {
                    ps.WidthValue = p.WidthValue;
                    ps.HeightValue = p.HeightValue;
                    break;
                }
            }
        }

        /// <summary>
        /// Crop descriptors default to 0 percent, with a minimum of 0.
        /// </summary>
        private static readonly LengthSettingsProperty cropLeft = new LengthSettingsProperty(
            "crop-left" // Name
            , 0, new NumberAttribute(0, AttributeKind.Percent) // Order DefaultValue
            )
        {
            DisplayName = "Crop Left", Description = "Default crop-left of page.", Category = "Page Setup"
            , Minimum = 0
        };
        private static readonly LengthSettingsProperty cropBottom = new LengthSettingsProperty(
            "crop-bottom" // Name
            , 1, new NumberAttribute(0, AttributeKind.Percent) // Order DefaultValue
            )
        {
            DisplayName = "Crop Bottom", Description = "Default crop-bottom of page.", Category = "Page Setup"
            , Minimum = 0
        };
        private static readonly LengthSettingsProperty cropRight = new LengthSettingsProperty(
            "crop-right" // Name
            , 2, new NumberAttribute(0, AttributeKind.Percent) // Order DefaultValue
            )
        {
            DisplayName = "Crop Right", Description = "Default crop-right of page.", Category = "Page Setup"
            , Minimum = 0
        };
        private static readonly LengthSettingsProperty cropTop = new LengthSettingsProperty(
            "crop-top" // Name
            , 3, new NumberAttribute(0, AttributeKind.Percent) // Order DefaultValue
            )
        {
            DisplayName = "Crop Top", Description = "Default crop-top of page.", Category = "Page Setup"
            , Minimum = 0
        };
        /// <summary>
        /// No Setter is assigned here, unlike size.
        /// </summary>
        private static readonly DelegatedStringSettingsProperty crops = new DelegatedStringSettingsProperty(
            "crops" // Name
            , 4, "0pt" // Order DefaultValue
            )
        {
            DisplayName = "Page Crops", Category = "Page Setup", Description = "Default crops of page."
            , Getter = new SettingsGetter<string>(GetCrops)
            , ChildProperties = new LengthSettingsProperty[] { cropLeft, cropBottom, cropRight, cropTop }
        };
        /// <summary>
        /// The width and height defaults, 21 by 29.7 centimeters, use the same values and unit as
        /// PageA4.
        /// </summary>
        private static readonly LengthSettingsProperty width = new LengthSettingsProperty(
            "width" // Name
            , 5, new NumberAttribute((21), AttributeKind.Centimeter) // Order DefaultValue
            )
        {
            DisplayName = "Page Width", Category = "Page Setup", Description = "Default width of page."
            , Minimum = 10, Maximum = 10000
        };
        private static readonly LengthSettingsProperty height = new LengthSettingsProperty(
            "height" // Name
            , 6, new NumberAttribute((29.7), AttributeKind.Centimeter) // Order DefaultValue
            )
        {
            DisplayName = "Page Height", Category = "Page Setup", Description = "Default Height Of Page"
            , Minimum = 10, Maximum = 10000
        };
        /// <summary>
        /// StandardValuesExclusive restricts the value to the six listed names, which match the
        /// PresetName of each predefined page.
        /// </summary>
        private static readonly DelegatedStringSettingsProperty size = new DelegatedStringSettingsProperty(
            "size" // Name
            , 7, "A4" // Order DefaultValue
            )
        {
            DisplayName = "Default Page Size", Description = "Default Page Size", Category = "Page Setup"
            , ChildProperties = new LengthSettingsProperty[] { width, height }
            , StandardValues = new string[] { "A4", "A3", "A5", "B5", "Ledger", "Letter" }
            , StandardValuesExclusive = true
            , Getter = new SettingsGetter<string>(GetSize)
            , Setter = new SettingsSetter<string>(SetSize)
        };

        /// <summary>
        /// Top-level properties returned by Properties; the six lengths are exposed separately
        /// through PropertyDescriptors.
        /// </summary>
        private static readonly SettingsProperty[] properties = new SettingsProperty[]
        {
                size
                , crops
        };

        private static readonly SettingsProperty[] childProperties = new SettingsProperty[]
        {
                width
                ,	height
                ,	cropLeft
                ,	cropBottom
                ,	cropRight
                ,	cropTop
        };

        /// <summary>
        /// Static fields initialize in textual order, so the presets must stay below width and
        /// height: their constructor stores values through those descriptors, which would still be
        /// null if they were declared later.
        /// </summary>
        internal static readonly PageSettings PageA3 = new PageSettings(
            new NumberAttribute(29.7, AttributeKind.Centimeter)
            , new NumberAttribute(42, AttributeKind.Centimeter)
            , "A3", true);
        internal static readonly PageSettings PageA4 = new PageSettings(
            new NumberAttribute(21, AttributeKind.Centimeter)
            , new NumberAttribute(29.7, AttributeKind.Centimeter)
            , "A4", true);
        internal static readonly PageSettings PageA5 = new PageSettings(
            new NumberAttribute(14.850, AttributeKind.Centimeter)
            , new NumberAttribute(21, AttributeKind.Centimeter)
            , "A5", true);
        internal static readonly PageSettings PageB5 = new PageSettings(
            new NumberAttribute(18.200, AttributeKind.Centimeter)
            , new NumberAttribute(25.72, AttributeKind.Centimeter)
            , "B5", true);
        internal static readonly PageSettings PageLedger = new PageSettings(
            new NumberAttribute(27.9, AttributeKind.Centimeter)
            , new NumberAttribute(43.2, AttributeKind.Centimeter)
            , "Ledger", true);
        internal static readonly PageSettings PageLetter = new PageSettings(
            new NumberAttribute(8.5, AttributeKind.Inch)
            , new NumberAttribute(11, AttributeKind.Inch)
            , "Letter", true);

        /// <summary>
        /// Search order for GetSize, where the first preset with equal width and height wins; this
        /// array must be declared after the presets it lists, or it would hold nulls.
        /// </summary>
        private static readonly PageSettings[] predefinedSizes = new PageSettings[]
        {
                PageA4
                , PageA3
                , PageA5
                , PageB5
                , PageLedger
                , PageLetter
        };

        internal override SettingsProperty[] Properties
        {
            get
            {
                return properties;
            }
        }

        internal override SettingsProperty[] PropertyDescriptors
        {
            get
            {
                return childProperties;
            }
        }

        internal PageSettings()
            : base("page") { }

        internal PageSettings(PageSettings src)
            : base("page", src)
        { }

        /// <summary>
        /// Builds a preset, assigning width, height and name before IsReadOnly2 is set.
        /// </summary>
        private PageSettings(NumberAttribute width, NumberAttribute height, string name,
            bool readOnly)
            : base("page")
        {
            this.WidthValue = width;
            this.HeightValue = height;
            this.PresetName = name;
            this.IsReadOnly2 = readOnly;
        }
        /// <summary>
        /// Only read from the entries of predefinedSizes; other instances leave it null.
        /// </summary>
        internal string PresetName;
    }
}
