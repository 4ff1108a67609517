/*
 * Flattens a tree of HierarchicalExportEntry nodes into flat, composed names. BuildExportData
 * turns each leaf into an ExportEntry that carries a composed key and the leaf's value.
 * BuildKeywordsList collects the same composed names as strings, and BuildKeyWord returns the name
 * of the leaf bound to one property. A leaf's name is its Prefix, an underscore, and then either
 * ExcelExportName_Key, parentKey_Key or just Key; data and list entries also get the Suffix
 * appended. The recursive overloads write into fields that their public entry methods have just
 * reset, so the public method must run first, and the shared Instance keeps these fields between
 * calls.
 */
namespace LorroTia.SelneRel.TaxCalculation.Logic.Common.DataExport
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using LorroTia.SelneRel.BusinessObjects.Export;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
    using LorroTia.SelneRel.TaxCalculation.Logic.Properties;

    /// <summary>
    /// Singleton class for Exportable Object data processing
    /// </summary>
    public class ExportableObjectExcelProcessor
    {
        #region Member variables

        /// <summary>
        /// Underscore string
        /// </summary>
        private const string Underscore = "_";

        /// <summary>
        /// Stores the Singleton instance
        /// </summary>
        private static ExportableObjectExcelProcessor instance;

        /// <summary>
        /// Stores the current generated export data
        /// </summary>
        private ExportData exportData;

        /// <summary>
        /// Stores the current keywords list
        /// </summary>
        private List<string> keywordsList;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportableObjectExcelProcessor" /> class.
        /// </summary>
        private ExportableObjectExcelProcessor()
        {
        }
        #endregion

        #region Instance

        /// <summary>
        /// Gets the one every class
        /// </summary>
        public static ExportableObjectExcelProcessor Instance => ExportableObjectExcelProcessor.instance ?? (ExportableObjectExcelProcessor.instance = new ExportableObjectExcelProcessor());

        #endregion

        #region Methods

        /// <summary>
        /// Method for building the ExportData structure.
        /// </summary>
        /// <param name="transformedData">The transformed hierarchical entry.</param>
        /// <returns>The <see cref="ExportData" />.</returns>
        public ExportData BuildExportData(HierarchicalExportEntry transformedData)
        {
            if (transformedData == null)
                throw new ArgumentNullException(nameof (transformedData));

            // A fresh ExportData replaces the field on each call, so a result returned earlier is
            // not extended by later calls; the recursive overload adds its entries to this field.
            this.exportData = new ExportData();
            foreach (HierarchicalExportEntry structureList in transformedData.Children)
            {
                // Top-level children start with no prefix, and each child's own IsFirst seeds the
                // flag that later decides whether unsuffixed copies of keys are written.
                this.BuildExportData(string.Empty, structureList, structureList.IsFirst);
            }

            return this.exportData;
        }

        /// <summary>
        /// Method for building the Keywords.
        /// </summary>
        /// <param name="transformedData">The transformed hierarchical entry</param>
        /// <returns>The keyword list</returns>
        public IList<string> BuildKeywordsList(HierarchicalExportEntry transformedData)
        {
            if (transformedData == null)
                throw new ArgumentNullException(nameof (transformedData));

            this.keywordsList = new List<string>();
            string prefix = string.Empty;
            // Inside the recursion a suffixed parent clears the prefix, but here a suffixed root
            // supplies its own Key as the prefix for its children.
            if (!string.IsNullOrEmpty(transformedData.Suffix))
                prefix = ((ExportEntry) transformedData).Key;

            foreach (HierarchicalExportEntry structureList in transformedData.Children)
            {
                // Every top-level child starts with the first-calculation flag set to true, and in
                // this walk branch nodes never narrow it.
                this.BuildKeywordsList(prefix, structureList, true);
            }

            return this.keywordsList;
        }

        /// <summary>
        /// Method for building the keyword.
        /// </summary>
        /// <param name="searchedProperty">Property which is searched for</param>
        /// <param name="structureList">The transformed hierarchical entry.</param>
        /// <param name="exportableValueAttribute">The exportable value attribute.</param>
        /// <returns>String with keyword</returns>
        public string BuildKeyWord(
          PropertyInfo searchedProperty,
          HierarchicalExportEntry structureList,
          ExportableValueAttribute exportableValueAttribute)
        {
            if (structureList == null)
                throw new ArgumentNullException(nameof (structureList));
            if (searchedProperty == null)
                throw new ArgumentNullException(nameof (searchedProperty));
            if (exportableValueAttribute == null)
                throw new ArgumentNullException(nameof (exportableValueAttribute));
            string prefix = string.Empty;
            // Same root rule as BuildKeywordsList: a root with a Suffix contributes its Key as the
            // prefix.
            if (!string.IsNullOrEmpty(structureList.Suffix))
                prefix = ((ExportEntry) structureList).Key;
            // Children are searched in order and the first non-empty name wins; null means that no
            // leaf is bound to the property.
            foreach (HierarchicalExportEntry item in structureList.Children)
            {
                string result = this.GetKeyWord(prefix, searchedProperty, item, exportableValueAttribute);
                if (!string.IsNullOrEmpty(result))
                    return result;
            }

            return null;
        }
        #endregion

        #region Methods - ExportData

        /// <summary>
        /// Recursive part for building the export structure.
        /// </summary>
        /// <param name="prefix">The prefix.</param>
        /// <param name="entry">The current export entry.</param>
        /// <param name="isFirstTestCalculation">is the firstTestCalculation</param>
        private void BuildExportData(
          string prefix,
          HierarchicalExportEntry entry,
          bool isFirstTestCalculation)
        {
            string key = ((ExportEntry) entry).Key;
            if (entry.IsLeaf)
            {
                // ExcelExportName takes priority over the inherited prefix. Example: Key "Rate",
                // Prefix "TC", parent key "Income", no ExcelExportName and Suffix "_2" give key
                // "Income_Rate", baseKey "TC_Income_Rate" and fullKey "TC_Income_Rate_2".
                if (!string.IsNullOrEmpty(entry.ExcelExportName))
                    key = entry.ExcelExportName + Underscore + key;
                else if (!string.IsNullOrEmpty(prefix))
                    key = prefix + Underscore + key;

                string baseKey = entry.Prefix + Underscore + key;
                string fullKey = baseKey + entry.Suffix;
                // A repeated full key raises InvalidDataException instead of being overwritten;
                // the Any scan makes each addition linear in the entries already collected.
                if (this.exportData.ExportEntries.Any(ee => ee.Key == fullKey))
                    throw new InvalidDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextExportEntryAlreadyContained, fullKey));

                this.exportData.ExportEntries.Add(new ExportEntry(fullKey, ((ExportEntry) entry).Value));

                // A suffixed leaf reached only through IsFirst nodes from a first top-level child
                // also writes its value under the unsuffixed baseKey. Without a suffix this copy
                // would repeat fullKey, which is why Suffix is checked.
                if (!string.IsNullOrEmpty(entry.Suffix) && isFirstTestCalculation && entry.IsFirst)
                {
                    if (this.exportData.ExportEntries.Any(ee => ee.Key == baseKey))
                        throw new InvalidDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextExportEntryAlreadyContained, baseKey));

                    this.exportData.ExportEntries.Add(new ExportEntry(baseKey, ((ExportEntry) entry).Value));
                }
            }
            else
            {
                foreach (HierarchicalExportEntry childItem in entry.Children)
                {
                    // Only the immediate parent's Key is passed down as the prefix, so grandparent
                    // keys never reach a leaf; a parent with a Suffix passes an empty prefix
                    // instead.
                    if (!string.IsNullOrEmpty(entry.Suffix))
                        key = string.Empty;
                    // Each branch narrows the flag with its own IsFirst, so one non-first ancestor
                    // turns off the unsuffixed copies for its whole subtree.
                    this.BuildExportData(key, childItem, isFirstTestCalculation & entry.IsFirst);
                }
            }
        }

        /// <summary>
        /// Recursive part for finding the entry coresponding to the given property.
        /// </summary>
        /// <param name="prefix">The prefix</param>
        /// <param name="searchedProperty">The searched property</param>
        /// <param name="entry">The entry to check</param>
        /// <param name="exportableValueAttribute">The exportable value attribute</param>
        /// <returns>
        /// The export tag
        /// </returns>
        private string GetKeyWord(
          string prefix,
          PropertyInfo searchedProperty,
          HierarchicalExportEntry entry,
          ExportableValueAttribute exportableValueAttribute)
        {
            string key = ((ExportEntry) entry).Key;
            if (entry.IsLeaf)
            {
                // Matching compares the searched PropertyInfo with the leaf's Property for
                // equality; branch nodes are never compared.
                if (searchedProperty.Equals(entry.Property))
                {
                    if (!string.IsNullOrEmpty(entry.ExcelExportName))
                        key = entry.ExcelExportName + Underscore + ((ExportEntry) entry).Key;
                    else if (!string.IsNullOrEmpty(prefix))
                        key = prefix + Underscore + key;
                    // The returned name is the baseKey form used by BuildExportData, without the
                    // Suffix.
                    return entry.Prefix + Underscore + key;
                }
            }
            else
            {
                // Same prefix rule as the export walk: a suffixed branch gives its children an
                // empty prefix, otherwise its own Key.
                if (!string.IsNullOrEmpty(entry.Suffix))
                    key = string.Empty;
                foreach (HierarchicalExportEntry childItem in entry.Children)
                {
                    string result = this.GetKeyWord(key, searchedProperty, childItem, exportableValueAttribute);
                    if (!string.IsNullOrEmpty(result))
                        return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Recursive part for building the keywords list.
        /// </summary>
        /// <param name="prefix">The prefix.</param>
        /// <param name="entry">The current export entry.</param>
        /// <param name="isFirstTestCalculation">is the firstTestCalculation</param>
        private void BuildKeywordsList(
          string prefix,
          HierarchicalExportEntry entry,
          bool isFirstTestCalculation)
        {
            string key = ((ExportEntry) entry).Key;
            if (entry.IsLeaf)
            {
                if (!string.IsNullOrEmpty(entry.ExcelExportName))
                    key = entry.ExcelExportName + Underscore + ((ExportEntry) entry).Key;
                else if (!string.IsNullOrEmpty(prefix))
                    key = prefix + Underscore + key;

                string keyword = entry.Prefix + Underscore + key;
                // The suffixed keyword is always added, and unlike BuildExportData this walk makes
                // no duplicate check here.
                this.keywordsList.Add(keyword + entry.Suffix);
                if (isFirstTestCalculation && entry.IsFirst)
                {
                    // When Suffix is empty, keyword equals the string just added, so this check
                    // returns early and the name is not listed twice; it also skips a bare keyword
                    // that an earlier leaf already added.
                    if (this.keywordsList.Any(ks => ks == keyword))
                        return;
                    this.keywordsList.Add(keyword);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(entry.Suffix))
                    key = string.Empty;
                foreach (HierarchicalExportEntry childItem in entry.Children)
                {
                    // Unlike BuildExportData, the flag is passed on unchanged, so IsFirst on
                    // branch nodes does not affect which bare keywords appear.
                    this.BuildKeywordsList(key, childItem, isFirstTestCalculation);
                }
            }
        }
        #endregion
    }
}
