using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LorroTia.SelneRel.BusinessObjects.Export;

/// <summary>
/// Provides the export relevant properties of an object.
/// </summary>
internal class ExportableObjectMetadata
{
    /// <summary>
    /// The scanner holding the properties of the target type
    /// </summary>
    private readonly ExportablePropertyScanner scanner;

    /// <summary>
    /// The described object
    /// </summary>
    private readonly object target;

    /// <summary>
    /// Initializes a new instance of the <see cref="ExportableObjectMetadata" /> class.
    /// </summary>
    /// <param name="target">The described object.</param>
    public ExportableObjectMetadata(object target)
    {
        this.target = target;
        // Target must not be null, since its runtime type is scanned here; the properties come
        // from the actual type, not the declared one.
        this.scanner = new ExportablePropertyScanner(this.Target.GetType());
    }

    /// <summary>
    /// Gets the described object.
    /// </summary>
    public object Target
    {
        get { return this.target; }
    }

    /// <summary>
    /// Gets the localizable string properties.
    /// </summary>
    public List<KeyValuePair<PropertyInfo, ExportableLocalizableStringAttribute>> LocalizableStringProperties
    {
        // Each call returns a new list, so changing it does not affect the scanner.
        get { return this.scanner.LocalizableStringAttributes.ToList(); }
    }

    /// <summary>
    /// Gets the value properties.
    /// </summary>
    public List<KeyValuePair<PropertyInfo, ExportableValueAttribute>> ValueProperties
    {
        get { return this.scanner.ValueAttributes.ToList(); }
    }

    /// <summary>
    /// Gets the child object properties.
    /// </summary>
    public Dictionary<PropertyInfo, ExportableChildObjectAttribute> ChildObjectProperties
    {
        // This hands out the scanner's own dictionary, so changes made by callers persist.
        get { return this.scanner.ChildObjectAttributes; }
    }

    /// <summary>
    /// Gets the child list properties sorted by their list name.
    /// </summary>
    public SortedList<string, PropertyInfo> ChildListPropertiesByName
    {
        get
        {
            SortedList<string, PropertyInfo> result = new SortedList<string, PropertyInfo>();
            foreach (PropertyInfo property in this.scanner.ChildListAttributes.Keys)
            {
                // Add throws when two child list properties share a ListName; the result is
                // ordered by that name.
                result.Add(this.scanner.ChildListAttributes[property].ListName, property);
            }

            return result;
        }
    }

    /// <summary>
    /// Gets the primary key property.
    /// </summary>
    public PropertyInfo PrimaryKeyProperty
    {
        get { return this.scanner.PrimaryKeyProperty; }
    }
}
