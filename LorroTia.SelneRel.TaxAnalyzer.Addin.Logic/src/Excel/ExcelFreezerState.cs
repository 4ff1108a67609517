namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Excel
{
/// <summary>
/// Object that insures that excel is not frozen incorrectly.
/// </summary>
public class ExcelFreezerState
{
    /// <summary>
    /// The count of freezer in use.
    /// </summary>
    private int countOfFreezerInUse;

    /// <summary>
    /// The instance.
    /// </summary>
    private static ExcelFreezerState instance;

    /// <summary>
    /// Whether the state is frozen regardless of the freezer count.
    /// </summary>
    private bool isFrozen = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="ExcelFreezerState" /> class.
    /// </summary>
    private ExcelFreezerState()
    {
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    public static ExcelFreezerState Instance => instance ?? (instance = new ());

    /// <summary>
    /// Gets a value indicating whether this instance is frozen.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is frozen; otherwise, <c>false</c>.
    /// </value>
    public bool IsFrozen
    {
        get
        {
            if (this.isFrozen)
            {
                return true;
            }

            // Nested freezers are counted, so the state stays frozen until every one is disposed.
            return this.countOfFreezerInUse > 0;
        }

        private set => this.isFrozen = value;
    }

    /// <summary>
    /// Adds the freezer.
    /// </summary>
    public void AddFreezer()
    {
        this.IsFrozen = false;
        this.countOfFreezerInUse++;
    }

    /// <summary>
    /// Removes the freezer.
    /// </summary>
    public void RemoveFreezer()
    {
        this.IsFrozen = false;
        // No lower bound is enforced; an extra removal makes the count negative, and Reset returns
        // it to zero.
        this.countOfFreezerInUse--;
    }

    /// <summary>
    /// Resets this instance.
    /// </summary>
    public void Reset()
    {
        this.IsFrozen = false;
        this.countOfFreezerInUse = 0;
    }
}
}
