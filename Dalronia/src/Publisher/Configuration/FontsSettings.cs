/*
 * Defines the "fonts" settings section. Seven properties are declared once in the static
 * constructor, and each accessor reads or writes its value on this instance. Two values are not
 * settings properties: a fixed ItalicMetrics for synthetic fonts and a FontMetricWeights in
 * Default mode built on every request.
 */
namespace Dalronia.Publisher.Configuration
{
	public class FontsSettings : Settings
	{
		private static readonly StringSettingsProperty fontFamilyProperty;

		private static readonly DoubleSettingsProperty fontSizeProperty;

		private static readonly DoubleSettingsProperty fontSizeScaleProperty;

		private static readonly BooleanSettingsProperty usePseudoFontsProperty;

		private static readonly BooleanSettingsProperty usePostScriptFontsProperty;

		private static readonly StringSettingsProperty userFontsPathProperty;

		private static readonly StringSettingsProperty ideographConfigPathProperty;

		private static readonly Settings.SettingsProperty[] properties;

		/// <summary>
		/// Not a settings property. Both constructors assign the same constants, and the copy
		/// constructor does not take them from the source.
		/// </summary>
		private Dalronia.Fonts.ItalicMetrics italicParameters;

		public string DefaultFont
		{
			get
			{
				return fontFamilyProperty.GetValue(this);
			}
			set
			{
				fontFamilyProperty.SetValue(this, value);
			}
		}

		public double DefaultFontSize
		{
			get
			{
				return fontSizeProperty.GetValue(this);
			}
			set
			{
				fontSizeProperty.SetValue(this, value);
			}
		}

		public double DefaultFontSizeScale
		{
			get
			{
				return fontSizeScaleProperty.GetValue(this);
			}
			set
			{
				fontSizeScaleProperty.SetValue(this, value);
			}
		}

		public bool UsePseudoFonts
		{
			get
			{
				return usePseudoFontsProperty.GetValue(this);
			}
			set
			{
				usePseudoFontsProperty.SetValue(this, value);
			}
		}

		public bool UsePostScriptFonts
		{
			get
			{
				return usePostScriptFontsProperty.GetValue(this);
			}
			set
			{
				usePostScriptFontsProperty.SetValue(this, value);
			}
		}

		internal string UserFontsPath
		{
			get
			{
				return userFontsPathProperty.GetValue(this);
			}
			set
			{
				userFontsPathProperty.SetValue(this, value);
			}
		}

		internal string IdeographConfigPath
		{
			get
			{
				return ideographConfigPathProperty.GetValue(this);
			}
			set
			{
				ideographConfigPathProperty.SetValue(this, value);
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

		internal FontsSettings()
			: base("fonts")
		{
			// ItalicAngle and StemWidth receive the same value, and emboldening is off, so
			// synthetic fonts do not widen glyph advances.
			italicParameters = new Dalronia.Fonts.ItalicMetrics(false, 0.20943951023931953, 0.20943951023931953);
		}

		internal FontsSettings(FontsSettings source)
			: base("fonts", source)
		{
			italicParameters = new Dalronia.Fonts.ItalicMetrics(false, 0.20943951023931953, 0.20943951023931953);
		}

		static FontsSettings()
		{
			fontFamilyProperty = new StringSettingsProperty("font-family", 0, "Arial")
			{
				DisplayName = "Default Font", 
				Description = "Default Font Family", 
				Category = "Default Font"
			};
			// Defaults to 10 with declared limits of 8 to 40.
			fontSizeProperty = new DoubleSettingsProperty("font-size", 1, 10.0)
			{
				DisplayName = "Default Font Size", 
				Description = "Default Font Size", 
				Category = "Default Font", 
				Min = 8.0, 
				Max = 40.0
			};
			// Defaults to 1.2 with declared limits of 1 to 2.
			fontSizeScaleProperty = new DoubleSettingsProperty("font-size-scale", 2, 1.2)
			{
				DisplayName = "Default Font Size Scaling", 
				Description = "Default Font Size Scaling", 
				Category = "Default Font", 
				Min = 1.0, 
				Max = 2.0
			};
			usePseudoFontsProperty = new BooleanSettingsProperty("use-pseudo-fonts", 4, true)
			{
				DisplayName = "Use Pseudo Fonts", 
				Description = "Allows to use Pseudo fonts", 
				Category = "Default Font"
			};
			// When false, FontResolver skips Type1, CFF and standard-font entries while matching.
			usePostScriptFontsProperty = new BooleanSettingsProperty("use-post-script-fonts", 5, true)
			{
				DisplayName = "Use PostScript Fonts", 
				Description = "Allows to use PostScript fonts", 
				Category = "Default Font"
			};
			userFontsPathProperty = new StringSettingsProperty("user-fonts-path", 6, string.Empty)
			{
				DisplayName = "User Fonts Path", 
				Description = "Path to folder containing user fonts", 
				Category = "Default Font"
			};
			ideographConfigPathProperty = new StringSettingsProperty("ideograph-config-path", 7, string.Empty)
			{
				DisplayName = "Ideograph Config Path", 
				Description = "Path to ideograph config path", 
				Category = "Default Font"
			};
			// Both Properties and PropertyDescriptors return this same array.
			properties = new Settings.SettingsProperty[7] { fontFamilyProperty, fontSizeProperty, fontSizeScaleProperty, usePseudoFontsProperty, usePostScriptFontsProperty, userFontsPathProperty, ideographConfigPathProperty };
		}

		internal Dalronia.Fonts.ItalicMetrics ItalicParameters
		{
			get
			{
				return italicParameters;
			}
		}

		internal Dalronia.Fonts.Layout.FontMetricWeights MetricWeights
		{
			get
			{
				// A new value is built on each read and always uses Default mode, so Strict
				// weights never come from here.
				return new Dalronia.Fonts.Layout.FontMetricWeights(Dalronia.Fonts.Layout.LoadMode.Default);
			}
		}
	}
}
