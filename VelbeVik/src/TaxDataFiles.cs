using System;
using System.Globalization;
using System.IO;
using System.Threading;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using VelbeVik.Interface;
using VelbeVik.Properties;

/// <summary>
/// Handles access to tax data files with helper for some files.
/// </summary>
internal class TaxDataFiles
{
    #region Fields

    private static readonly ILogger Logger = LogManager.GetLogger(typeof (TaxDataFiles));

    /// <summary>
    /// ExecutionAndPublication runs the constructor at most once even under concurrent first
    /// access. If the constructor throws, Lazy caches that exception and rethrows it on every later
    /// access.
    /// </summary>
    private static readonly Lazy<TaxDataFiles> LazyInstance=new Lazy<TaxDataFiles>(() => new TaxDataFiles(), LazyThreadSafetyMode.ExecutionAndPublication);

    /// <summary>
    /// Not <c>null</c> or empty.
    /// </summary>
    private readonly String dataDirectory;

    /// <summary>
    /// Not <c>null</c> or undefined.
    /// </summary>
    private readonly TaxDataLocationType locationType;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TaxDataFiles"/> class. Obtains the path of the tax data.
    /// </summary>
    private TaxDataFiles()
    {
        // Get the path
        TaxDataSource path=this.GetTaxDataSource();

        // Store the results
        this.dataDirectory=path.BasePath;
        // Both values are captured once when the instance is created, so later directory changes
        // are not picked up.
        this.locationType=path.LocationType;
    }

    #endregion

    #region Public Static Properties

    /// <summary>
    /// The one and only instance
    /// </summary>
    public static TaxDataFiles Instance
    {
        get
        {
            return LazyInstance.Value;
        }
    }
    #endregion

    #region Public Properties


    public String DataDirectory
    {
        get
        {
            return this.dataDirectory;
        }
    }

    /// <summary>
    ///     Gets the base folder path of the XRC data files. This path includes the subfolder 'XRC'.
    /// </summary>
    public String XrcDirectory
    {
        get
        {
            // This only combines the path; it does not check that the folder exists.
            return System.IO.Path.Combine(this.DataDirectory, "XRC");
        }
    }

    /// <summary>
    ///     Gets the origin of the tax data path.
    /// </summary>
    /// <value>The tax data path origin.</value>
    public TaxDataLocationType LocationType
    {
        get
        {
            return this.locationType;
        }
    }

    /// <summary>
	/// Provides the path to 'Steuerdaten.xrc' of this assembly.
	/// </summary>
	/// <returns>The path to 'Steuerdaten.xrc', including the file name.</returns>
	public string TaxDataFile
	{
		get
		{
			// The file must exist; otherwise the getter throws InvalidOperationException on every
			// access.
			return this.GetDataFilePath("XRC", "Steuerdaten.xrc");
		}
	}

	/// <summary>
	/// Provides the path to 'PLZdaten.xrc' of this assembly.
	/// </summary>
	/// <returns>The path to 'PLZdaten.xrc', including the file name.</returns>
	public string PostalCodeFile
	{
		get
		{
			return this.GetDataFilePath("XRC", "PLZdaten.xrc");
		}
	}

	/// <summary>
	/// Provides the path to 'TextTemplates.xrc' in this assembly.
	/// </summary>
	/// <returns>The path to 'TextTemplates.xrc', including the file name.</returns>
	public string TextTemplatesFile
	{
		get
		{
			return this.GetDataFilePath("XRC", "TextTemplates.xrc");
		}
	}

	/// <summary>
	/// Provides the path to 'Common.xrc' in this assembly.
	/// </summary>
	/// <returns>The path to 'Common.xrc', including the file name.</returns>
	public string CommonFile
	{
		get
		{
			// The file name is lower-case, unlike the other files; on case-sensitive file systems
			// it must match exactly.
			return this.GetDataFilePath("XRC", "common.xrc");
		}
	}
    #endregion

    #region Public Methods and Operators

    /// <summary>
	/// Provides the path to the current 'Qst{0}.qstx' of this assembly.
	/// </summary>
	/// <returns>The path to 'QSt{0}.qstx', including the file name.</returns>
	public string GetQstFilePath(int year)
	{
		// The year is padded to four digits, e.g. 2024 gives "Qst2024.qstx" and 995 gives
		// "Qst0995.qstx".
		string format="Qst{0:0000}.qstx";
		string fileName=string.Format(CultureInfo.InvariantCulture, format, year);

		// The file lies directly in the data directory, not in XRC. It is not required to exist,
		// so callers must handle a missing file themselves.
		return this.GetDataFilePath(null, fileName, false);
	}

	public string GetQstVslFilePath(int year)
	{
		string format="QstVsl{0:0000}.qstx";
		string fileName=string.Format(CultureInfo.InvariantCulture, format, year);

		return this.GetDataFilePath(null, fileName, false);
	}
    
    #endregion

    #region Methods

    /// <summary>
    /// Gets the tax data path.
    /// </summary>
    /// <returns>A <see cref="TaxDataSource"/> object for <see cref="TaxDataFiles.Instance"/>.</returns>
    private TaxDataSource GetTaxDataSource()
    {
        // Get the path of this assembly
        string path=AssemblyHelper.GetAssemblyPath(typeof (TaxDataFiles).Assembly);

        // Only the assembly's own directory is tried, so LocationType is always
        // ApplicationDirectory.
        if (!string.IsNullOrEmpty(path) && Directory.Exists(path)==true)
        {
            // Found the path
            Logger.DebugFormat("Using base path '{0}' for tax data", new object[] { path });
            return new TaxDataSource(path, TaxDataLocationType.ApplicationDirectory);
        }

        // No valid path found, log an error and throw it
        Logger.ErrorFormat("No valid path for tax data files exists. ('{0}')", new object[] { path });
        // This exception escapes from the Lazy factory, so every later access to Instance fails
        // the same way.
        throw new InvalidOperationException(Resources.ExceptionTextNoDirectoryForTaxData);
    }

    /// <summary>
    /// Provides the complete path for the given data file name. The path depends to the data path origin.
    /// </summary>
    /// <param name="subDirectory">The subdirectory the data file lies in. If <c>null</c> the base folder of the data files is used.</param>
    /// <param name="fileName">The file name to construct the path to.</param>
    /// <param name="verifyFileExists">Flag indicating that the tax data file is required to exist.</param>
    /// <returns>The full path of the file in the TaxData. E.g. "{TaxDataPath}/{subDirectory}/{fileName}"</returns>
    private string GetDataFilePath(string subDirectory, string fileName, bool verifyFileExists=true)
    {
        string fullPath=this.DataDirectory;

        // A null or whitespace subdirectory means the file lies directly in the data directory.
        if (String.IsNullOrWhiteSpace(subDirectory)==false)
        {
            fullPath=System.IO.Path.Combine(this.DataDirectory, subDirectory);
        }

        // If fileName is an absolute path, Path.Combine discards the directory part and uses
        // fileName alone.
        fullPath=System.IO.Path.Combine(fullPath, fileName);

        if (verifyFileExists!=false&&File.Exists(fullPath)==false)
        {
            Logger.ErrorFormat("Tax data file '{0}' does not exist", new object[] { fullPath });
            throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextDataFileNotFound, fullPath));
        }

        Logger.DebugFormat("Using tax data file '{0}'", new object[] { fullPath });

        return fullPath;
    }
    #endregion
}
