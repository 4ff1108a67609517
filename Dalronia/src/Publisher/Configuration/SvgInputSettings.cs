/*
 * Holds the SVG input settings under the "svg-input" section. It has one boolean property,
 * "print-not-found", which defaults to true, and PrintNotFound reads and writes it on this
 * instance through the shared static descriptor.
 */
namespace Dalronia.Publisher.Configuration
{
	public class SvgInputSettings : Settings
	{
		private static readonly BooleanSettingsProperty SChowImagesProperty =
			new BooleanSettingsProperty("print-not-found", 0, true)
			{
				DisplayName = "Print Not Found Images",
				Description = "Indicates wether not-found images are printed or not.",
				Category = "General"
			};

		private static readonly SettingsProperty[] BaseProperties =
			new SettingsProperty[] 
            { 
                SChowImagesProperty
            };

		public bool PrintNotFound
		{
			get { return SChowImagesProperty.GetValue(this); }
			set { SChowImagesProperty.SetValue(this, value); }
		}

		internal override SettingsProperty[] Properties { get { return BaseProperties; } }
		internal override SettingsProperty[] PropertyDescriptors { get { return BaseProperties; } }

		internal SvgInputSettings() : base ("svg-input") { }
		/// <summary>
		/// The copy constructor passes the source settings to the base under the same section name.
		/// </summary>
		internal SvgInputSettings(SvgInputSettings settings) : base("svg-input", settings){}
	}
}
