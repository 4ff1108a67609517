using System;
using System.Globalization;

/// <summary>
/// Provides data on the kantons configured in the tax data files.
/// </summary>
internal class KantonKey
{
    #region Fields

    /// <summary>
    /// The kanton’s ID (not the Gemeinde’s!)
    /// </summary>
    private readonly int number;

    /// <summary>
    /// The kanton’s shortname, e.g. "ZH", "SO", "GE"
    /// </summary>
    private readonly string shortname;

    #endregion

    #region Constructors

    /// <summary>
    /// This class provides information on a kanton as configured in the tax data files.
    /// </summary>
    /// <param name="kantonId">Unique identifier of the kanton (should be ignored).</param>
    /// <param name="kantonShortname">The shortname of the kanton, e.g. ZH, SO, GE.</param>
    public KantonKey(int kantonId, string kantonShortname)
    {
        // A null short name would break the upper-casing below and GetHashCode, so it is rejected
        // here.
        if ((kantonShortname==null))
        {
            throw new ArgumentNullException("kantonShortname");
        }
        this.number=kantonId;
        // Upper-casing with the invariant culture makes "zh" and "ZH" equal keys under the ordinal
        // comparison in Equals.
        this.shortname=kantonShortname.ToUpper(CultureInfo.InvariantCulture);
    }
    #endregion

    /// <summary>
    /// The kanton’s internal ID (not the Gemeinde’s!).  Used only for data retrieval (should only be used by classes in the same assembly).
    /// </summary>
    public int Number
    {
        get
        {
            return this.number;
        }
    }

    /// <summary>
    /// The kanton’s shortname (e.g. "ZH", "SO", "GE")
    /// </summary>
    public string Shortname
    {
        get
        {
            return this.shortname;
        }
    }

    /// <summary>
    /// Hash code.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object" />.
    /// </returns>
    public override int GetHashCode()
    {
        // This uses the same two fields as Equals, so equal keys always give equal hash codes.
        // Both fields are readonly, so the hash stays stable while the key sits in a dictionary.
        return this.Number.GetHashCode()^this.Shortname.GetHashCode();
    }

    /// <summary>
    /// Determines whether the specified <see cref="T:System.Object" /> is equal to the current <see cref="T:System.Object" />.
    /// </summary>
    /// <param name="obj">The <see cref="T:System.Object" /> to compare with the current <see cref="T:System.Object" />.</param>
    /// <returns>
    ///   <see langword="true" /> if the specified <see cref="T:System.Object" /> is equal to the current <see cref="T:System.Object" />; otherwise, <see langword="false" />.
    /// </returns>
    public override bool Equals(object obj)
    {
        KantonKey other=obj as KantonKey;
        // Both the number and the short name must match; two keys with the same short name but
        // different numbers are not equal.
        return ((other!=null)&&(this.Number==other.Number)&&(string.Equals(this.Shortname, other.Shortname, StringComparison.Ordinal)));
    }
}
