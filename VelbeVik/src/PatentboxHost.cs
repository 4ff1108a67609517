using System.Xml.Linq;
using VelbeVik;

/// <summary>
/// Internal class for <see cref="Patentbox"/>.
/// </summary>
internal class PatentboxHost
{
    private Patentbox engine;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PatentboxHost"/> class.
    /// </summary>
    /// <param name="element"></param>
    public PatentboxHost(XElement element)
    {
        // The Patentbox is built from the element once here, and the private setter keeps it fixed
        // for the life of this host.
        this.Engine = new Patentbox(element);
    }
    #endregion

    /// <summary>
    /// Returns the parent <see cref="Patentbox"/> this helper instance belongs to.
    /// </summary>
    /// <value>The parent <see cref="Patentbox"/> to this <see cref="PatentboxHost"/> instance.</value>
    public Patentbox Engine
    {
        get
        {
            return this.engine;
        }
        private set
        {
            this.engine = value;
        }
    }
}
