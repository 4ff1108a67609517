using LorroTia.SelneRel.BusinessObjects;
using System;

/// <summary>
/// Represents a generic set of parameters describing a child.
/// </summary>
/// <typeparam name="T">The child detail type.</typeparam>
internal class ChildParameterBase<T>
{
    /// <summary>
    /// The canton.
    /// </summary>
    private CantonType canton;

    /// <summary>
    /// The birth date.
    /// </summary>
    private DateTime birthDate;

    /// <summary>
    /// The order of the child.
    /// </summary>
    private int childOrder;

    /// <summary>
    /// The child detail.
    /// </summary>
    private T childDetail;

    /// <summary>
    /// The child amount.
    /// </summary>
    private decimal childAmount;

    /// <summary>
    /// The responsibility for the child.
    /// </summary>
    private ChildrenResponsibilityType responsibility;

    /// <summary>
    /// Gets or sets the canton.
    /// </summary>
    /// <value>
    /// The canton.
    /// </value>
    public CantonType Canton
    {
        // All members are plain storage without validation.
        get
        {
            return this.canton;
        }

        set
        {
            this.canton = value;
        }
    }

    /// <summary>
    /// Gets or sets the birth date.
    /// </summary>
    /// <value>
    /// The birth date.
    /// </value>
    public DateTime BirthDate
    {
        get
        {
            return this.birthDate;
        }

        set
        {
            this.birthDate = value;
        }
    }

    /// <summary>
    /// Gets or sets the order of the child.
    /// </summary>
    /// <value>
    /// The order of the child.
    /// </value>
    public int ChildOrder
    {
        // Stored as given; nothing here checks that it is positive or unique among siblings.
        get
        {
            return this.childOrder;
        }

        set
        {
            this.childOrder = value;
        }
    }

    /// <summary>
    /// Gets or sets the child detail.
    /// </summary>
    /// <value>
    /// The child detail.
    /// </value>
    public T ChildDetail
    {
        get
        {
            return this.childDetail;
        }

        set
        {
            this.childDetail = value;
        }
    }

    /// <summary>
    /// Gets or sets the child amount.
    /// </summary>
    /// <value>
    /// The child amount.
    /// </value>
    public decimal ChildAmount
    {
        // A decimal amount that defaults to zero when unset.
        get
        {
            return this.childAmount;
        }

        set
        {
            this.childAmount = value;
        }
    }

    /// <summary>
    /// Gets or sets the responsibility for the child.
    /// </summary>
    /// <value>
    /// The responsibility for the child.
    /// </value>
    public ChildrenResponsibilityType Responsibility
    {
        // Unset, this keeps the default value of ChildrenResponsibilityType.
        get
        {
            return this.responsibility;
        }

        set
        {
            this.responsibility = value;
        }
    }
}
