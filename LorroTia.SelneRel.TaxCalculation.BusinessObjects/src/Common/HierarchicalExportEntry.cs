using System.Collections.ObjectModel;
using System.Reflection;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common
{
    /// <summary>
    /// A node of the export tree: either a value (a leaf) with the parts its export key is built
    /// from, or a named group of child entries.
    /// </summary>
    public class HierarchicalExportEntry : ExportEntry
    {
        /// <summary>
        /// Creates a leaf for one exported value.
        /// </summary>
        public HierarchicalExportEntry(string key, object value, string prefix, string suffix, bool isFirst, string excelExportName, PropertyInfo property)
            : base(key, value)
        {
            this.Prefix = prefix;
            this.Suffix = suffix;
            this.IsFirst = isFirst;
            this.ExcelExportName = excelExportName;
            this.Property = property;
        }

        /// <summary>
        /// Creates a group; property is the list or child property the group was read from, if any.
        /// </summary>
        public HierarchicalExportEntry(string key, Collection<HierarchicalExportEntry> children, bool isFirst, PropertyInfo property = null)
            : base(key, null)
        {
            this.Children = children;
            this.IsFirst = isFirst;
            this.Property = property;
        }

        public string Prefix { get; private set; }

        public string Suffix { get; set; }

        /// <summary>
        /// True for entries of the first variant (or first list item), which are also exported
        /// without their suffix.
        /// </summary>
        public bool IsFirst { get; private set; }

        public string ExcelExportName { get; private set; }

        public PropertyInfo Property { get; private set; }

        /// <summary>
        /// Null for a leaf.
        /// </summary>
        public Collection<HierarchicalExportEntry> Children { get; private set; }

        public bool IsLeaf => this.Children == null;
    }
}
