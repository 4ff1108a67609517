/*
 * A settings group named "general-input" that stores input resolution and WMF handling. Each
 * public property reads and writes its value through a static descriptor, passing this instance so
 * that the descriptor can act on it. The same static descriptor array backs both
 * PropertyDescriptors and Properties.
 */
namespace Dalronia.Publisher.Configuration {
  public class GeneralInputSettings : Settings {
		#region Constructors

    internal GeneralInputSettings()
      : base("general-input") {
    }

    internal GeneralInputSettings(Settings parent)
      : base("general-input", parent) {
    }
    #endregion Constructors

    #region Properties
    public double PixelsPerInch {
      get { return pixelsPerInch.GetValue(this); }
      set { pixelsPerInch.SetValue(this, value); }
    }

    public bool RasterWMF {
      get { return rasterWMF.GetValue(this); }
      set { rasterWMF.SetValue(this, value); }
    }
    #endregion Properties

    #region Internal Properties
    internal override SettingsProperty[] PropertyDescriptors {
      get { return settingProperties; }
    }

    internal override SettingsProperty[] Properties {
      get { return settingProperties; }
    }
    #endregion Internal Properties

    #region Private Fields
    /// <summary>
    /// The value defaults to 96 and is bounded by Min and Max to 36..600. The second argument, 0,
    /// equals this descriptor's position in settingProperties.
    /// </summary>
    static readonly DoubleSettingsProperty pixelsPerInch = new DoubleSettingsProperty("px-per-inch", 0, 96.0) {
      DisplayName = "Pixels Per Inch",
      Description = "Input resolution. Defines physical length of 1px.",
      Category = "General Options",
      Min = 36.0,
      Max = 600.0
    };

    /// <summary>
    /// The second argument, 1, matches this descriptor's position in settingProperties, and the
    /// value defaults to true.
    /// </summary>
    static readonly BooleanSettingsProperty rasterWMF = new BooleanSettingsProperty("raster-wmf", 1, true) {
      DisplayName = "Raster WMF",
      Description = "Supports WMF image format through rasterization.",
      Category = "General Options"
    };

    /// <summary>
    /// Static initializers run in textual order, so this array must stay below the descriptors.
    /// Moved above them, it would hold nulls.
    /// </summary>
    static readonly SettingsProperty[] settingProperties = new SettingsProperty[]{
      pixelsPerInch,
      rasterWMF
    };
    #endregion Private Fields
  }
}
