using LorroTia.SelneRel.BusinessObjects;

/// <summary>
/// Represents a generic set of parameters located inside the income asset detail and purchase.
/// </summary>
/// <typeparam name="T">The BusinessObject to use</typeparam>
internal class TaxInputBase<T>
{
    #region Private fields

    /// <summary>
    /// The canton.
    /// </summary>
    private CantonType cantonType;

    /// <summary>
    /// The type of the partnership.
    /// </summary>
    private PartnershipType partnershipType;

    /// <summary>
    /// The tax year.
    /// </summary>
    private int year;

    /// <summary>
    /// The detail object.
    /// </summary>
    private T detail;

    #endregion Private fields

    #region Public properties

    /// <summary>
    /// Gets or sets the canton.
    /// </summary>
    /// <value>
    /// The canton.
    /// </value>
    public CantonType Canton
    {
        // Plain field wrapper with no validation; an unset canton keeps the enum's default value.
        get
        {
            return this.cantonType;
        }

        set
        {
            this.cantonType = value;
        }
    }

    /// <summary>
    /// Gets or sets the type of the partnership.
    /// </summary>
    /// <value>
    /// The type of the partnership.
    /// </value>
    public PartnershipType Partnership
    {
        get
        {
            return this.partnershipType;
        }

        set
        {
            this.partnershipType = value;
        }
    }

    /// <summary>
    /// Gets or sets the tax year.
    /// </summary>
    /// <value>
    /// The tax year.
    /// </value>
    public int Year
    {
        // Stored as given; no range or uniqueness is enforced here.
        get
        {
            return this.year;
        }

        set
        {
            this.year = value;
        }
    }

    /// <summary>
    /// Gets or sets the detail.
    /// </summary>
    /// <value>
    /// The detail.
    /// </value>
    public T Detail
    {
        // May be null when T is a reference type; nothing here guards against it.
        get
        {
            return this.detail;
        }

        set
        {
            this.detail = value;
        }
    }

    #endregion Public properties
}
