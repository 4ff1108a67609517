using System;
using VelbeVik.Interface;

/// <summary>
/// Path of tax data. Also includes a flag whether the path is taken from settings or from the executable directory
/// </summary>
internal class TaxDataSource
{
    /// <summary>
    /// The path of the tax data.
    /// </summary>
    private String basePath;

    /// <summary>
    /// Indicates where the tax data path originates from.
    /// </summary>
    private TaxDataLocationType locationType;

    /// <summary>
    /// Neither argument is validated here; callers construct this with a path they have already
    /// checked.
    /// </summary>
    public TaxDataSource(String basePath, TaxDataLocationType locationType)
    {
        this.BasePath=basePath;
        this.LocationType=locationType;
    }

    public String BasePath
    {
        get
        {
            return this.basePath;
        }
        private set
        {
            this.basePath=value;
        }
    }

    public TaxDataLocationType LocationType
    {
        get
        {
            return this.locationType;
        }
        private set
        {
            this.locationType=value;
        }
    }
}
