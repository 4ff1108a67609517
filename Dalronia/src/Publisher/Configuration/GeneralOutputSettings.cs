/*
 * A settings group named "general-output" covering output resolution, downsampling, creation time,
 * page numbering and anti-aliasing. Each public property delegates to a static descriptor, passing
 * this instance, so values belong to the instance while the metadata (name, default, range,
 * category, allowed values) is shared. Both PropertyDescriptors and Properties return the same
 * array, listing all five descriptors.
 */
namespace Dalronia.Publisher.Configuration {
  public class GeneralOutputSettings : Settings {
		#region Constructors

    internal GeneralOutputSettings()
      : base("general-output") {
    }

    internal GeneralOutputSettings(Settings parent)
      : base("general-output", parent) {
    }
    #endregion Constructors

    #region Properties
    public double DPI {
      get { return dpi.GetValue(this); }
      set { dpi.SetValue(this, value); }
    }

    public bool MakeDownsampling {
      get { return makeDownsampling.GetValue(this); }
      set { makeDownsampling.SetValue(this, value); }
    }

    public string CreationTime {
      get { return creationTime.GetValue(this); }
      set { creationTime.SetValue(this, value); }
    }

    public string PageNumbering {
      get { return pageNumbering.GetValue(this); }
      set { pageNumbering.SetValue(this, value); }
    }

    public bool AntiAliasing {
      get { return antiAliasing.GetValue(this); }
      set { antiAliasing.SetValue(this, value); }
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
    /// The value defaults to 300 and is bounded by Min and Max to 36..600, the same bounds as the
    /// input resolution.
    /// </summary>
    static readonly DoubleSettingsProperty dpi = new DoubleSettingsProperty("dpi", 0, 300.0) {
      DisplayName = "DPI",
      Description = "Output resolution. In GDI+ based raster formats defines output image resolution. In all vector formats indicates maximal resultion for document downsampled images.",
      Category = "General Options",
      Min = 36.0,
      Max = 600.0
    };

    /// <summary>
    /// The second argument, 1, equals this descriptor's position in settingProperties.
    /// </summary>
    static readonly BooleanSettingsProperty makeDownsampling = new BooleanSettingsProperty("make-downsampling", 1, true) {
      DisplayName = "Downsample Images",
      Description = "Downsample images with resolution above a certain value.",
      Category = "Image Downsampling"
    };

    /// <summary>
    /// The value is kept as a plain string and is not parsed or checked in this class.
    /// </summary>
    static readonly StringSettingsProperty creationTime = new StringSettingsProperty("creation-time", 2, "") {
      DisplayName = "Creation Time",
      Description = "If you use this option the document creation time will be fixed. Otherwise, a document formatted several times will give a result different at the binary level.",
      Category = "General Options"
    };

    /// <summary>
    /// StandardValuesExclusive limits the value to "restart" and "continue", and the default,
    /// "restart", is one of them.
    /// </summary>
    static readonly StringSettingsProperty pageNumbering = new StringSettingsProperty("page-numbering", 3, "restart") {
      DisplayName = "Page numbering",
      Description = "Wheather to restart page numbering for every document in \"Merge document\" mode",
      Category = "General Options",
      StandardValues = new string[] { "restart", "continue" },
      StandardValuesExclusive = true
    };

    /// <summary>
    /// This defaults to false, unlike the other boolean setting in this class, which defaults to
    /// true.
    /// </summary>
    static readonly BooleanSettingsProperty antiAliasing = new BooleanSettingsProperty("anti-aliasing", 4, false) {
      DisplayName = "Anti-Aliasing",
      Description = "Use anti-aliased GDI+ drawing mode.",
      Category = "General Options"
    };

    /// <summary>
    /// The order here, dpi through antiAliasing, matches the indices 0..4 given to each descriptor.
    /// Because static initializers run in textual order, this array must stay after them.
    /// </summary>
    static readonly SettingsProperty[] settingProperties = new SettingsProperty[]{
      dpi,
      makeDownsampling,
      creationTime,
      pageNumbering,
      antiAliasing
    };
    #endregion Private Fields
  }
}
