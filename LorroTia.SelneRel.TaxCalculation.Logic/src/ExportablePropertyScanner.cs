using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LorroTia.SelneRel.BusinessObjects.Export;

/// <summary>
/// Collects the export attributes declared on the readable properties of a type.
/// </summary>
internal class ExportablePropertyScanner
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ExportablePropertyScanner" /> class.
    /// </summary>
    /// <param name="type">The type to scan.</param>
    public ExportablePropertyScanner(Type type)
    {
        this.ValueAttributes = new Dictionary<PropertyInfo, ExportableValueAttribute>();
        this.ChildListAttributes = new Dictionary<PropertyInfo, ExportableChildListAttribute>();
        this.LocalizableStringAttributes = new Dictionary<PropertyInfo, ExportableLocalizableStringAttribute>();
        this.ChildObjectAttributes = new Dictionary<PropertyInfo, ExportableChildObjectAttribute>();

        // Only public properties are scanned, as GetProperties is called without binding flags.
        foreach (PropertyInfo property in type.GetProperties())
        {
            // Write-only properties are skipped because their values cannot be exported.
            if (!property.CanRead)
                continue;

            ExportableValuePrimaryKeyAttribute primaryKeyAttribute;
            // When several properties carry the primary key attribute, the last one returned by
            // reflection wins; the order of GetProperties is not guaranteed.
            if (TryGetPropertyAttribute(property, out primaryKeyAttribute))
                this.PrimaryKeyProperty = property;

            ExportableValueAttribute valueAttribute;
            // One property may carry several export attributes and is then listed in each matching
            // dictionary.
            if (TryGetPropertyAttribute(property, out valueAttribute))
                this.ValueAttributes.Add(property, valueAttribute);

            ExportableChildListAttribute childListAttribute;
            if (TryGetPropertyAttribute(property, out childListAttribute))
                this.ChildListAttributes.Add(property, childListAttribute);

            ExportableChildObjectAttribute childObjectAttribute;
            if (TryGetPropertyAttribute(property, out childObjectAttribute))
                this.ChildObjectAttributes.Add(property, childObjectAttribute);

            ExportableLocalizableStringAttribute localizableStringAttribute;
            if (TryGetPropertyAttribute(property, out localizableStringAttribute))
                this.LocalizableStringAttributes.Add(property, localizableStringAttribute);
        }
    }

    /// <summary>
    /// Gets the primary key property.
    /// </summary>
    public PropertyInfo PrimaryKeyProperty { get; private set; }

    /// <summary>
    /// Gets the value properties with their attributes.
    /// </summary>
    public Dictionary<PropertyInfo, ExportableValueAttribute> ValueAttributes { get; private set; }

    /// <summary>
    /// Gets the child object properties with their attributes.
    /// </summary>
    public Dictionary<PropertyInfo, ExportableChildObjectAttribute> ChildObjectAttributes { get; private set; }

    /// <summary>
    /// Gets the child list properties with their attributes.
    /// </summary>
    public Dictionary<PropertyInfo, ExportableChildListAttribute> ChildListAttributes { get; private set; }

    /// <summary>
    /// Gets the localizable string properties with their attributes.
    /// </summary>
    public Dictionary<PropertyInfo, ExportableLocalizableStringAttribute> LocalizableStringAttributes { get; private set; }

    /// <summary>
    /// Tries to get an attribute declared on a type.
    /// </summary>
    public static bool TryGetTypeAttribute<T>(Type type, out T attribute) where T : class
    {
        // Inherited attributes are ignored because the inherit flag is false; only the first of
        // several attributes is used.
        object[] attributes = type.GetCustomAttributes(typeof(T), false);
        attribute = attributes.FirstOrDefault() as T;
        return attribute != null;
    }

    /// <summary>
    /// Tries to get an attribute declared on an enum value.
    /// </summary>
    public static bool TryGetEnumAttribute<T>(Enum value, out T attribute) where T : class
    {
        // An enum value without a named member, such as a combined flag value or an undefined
        // number, finds no member and yields no attribute.
        MemberInfo member = value.GetType().GetMember(value.ToString()).FirstOrDefault();
        attribute = default(T);
        if (member != null)
            attribute = member.GetCustomAttributes(typeof(T), false).FirstOrDefault() as T;
        return attribute != null;
    }

    /// <summary>
    /// Tries to get an attribute declared on a property.
    /// </summary>
    public static bool TryGetPropertyAttribute<T>(PropertyInfo property, out T attribute) where T : class
    {
        // Inherit is false, so attributes declared only on an overridden base property are not
        // found.
        object[] attributes = property.GetCustomAttributes(typeof(T), false);
        attribute = attributes.FirstOrDefault() as T;
        return attribute != null;
    }
}
