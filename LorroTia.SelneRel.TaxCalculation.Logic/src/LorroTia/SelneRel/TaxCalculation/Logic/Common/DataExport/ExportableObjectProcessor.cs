using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;

namespace LorroTia.SelneRel.TaxCalculation.Logic.Common.DataExport
{
    /// <summary>
    /// Creates a hierarchical export structure from a given filter object.
    /// </summary>
    public class ExportableObjectProcessor
    {
        #region Fields

        /// <summary>
        /// Appends the suffix to the name of a key.
        /// </summary>
        internal const string IndexSuffixFormat = "_{0}";

        /// <summary>
        /// Separates the prefix of a key from the keyname.
        /// </summary>
        private const string KeyPrefixFormatString = "{0}_{1}";

        /// <summary>
        /// Character that gets replaced with the <see cref="UnderscoreCharacter"/> character in language keys.
        /// </summary>
        private const char DashCharacter = '-';

        /// <summary>
        /// Character that replaces the <see cref="DashCharacter"/> character in language keys.
        /// </summary>
        private const char UnderscoreCharacter = '_';

        /// <summary>
        /// Prefix of the export class.
        /// </summary>
        private readonly string exportPrefix;

        #endregion

        #region ctors/dtors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportableObjectProcessor"/> class.
        /// </summary>
        /// <param name="prefix">The export prefix.</param>
        /// <exception cref="T:System.ArgumentNullException">Thrown when the given prefix was null.</exception>
        public ExportableObjectProcessor(string prefix)
        {
            // Only null is rejected. An empty prefix is accepted.
            if (prefix == null)
            {
                throw new ArgumentNullException(nameof(prefix));
            }

            this.exportPrefix = prefix;
        }

        #endregion

        #region Public interface

        /// <summary>
        /// Processes an export key with the given object that should be contained.
        /// </summary>
        /// <param name="name">The export key.</param>
        /// <param name="exportObject">The object that should contain the export values.</param>
        /// <param name="suffix">The suffix.</param>
        /// <param name="isFirst">A value indicating whether this property is the first in a list.</param>
        /// <param name="excelExportName">The interop export name.</param>
        /// <returns>A <see cref="HierarchicalExportEntry"/> that contains the filter value and export keys.</returns>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// <paramref name="exportObject"/> was null.
        /// </para> -or-
        /// <para>
        /// <paramref name="name"/> was null.
        /// </para>
        /// </exception>
        public HierarchicalExportEntry ProcessHierarchicalObject(string name, object exportObject, string suffix, bool isFirst, string excelExportName = null)
        {
            if (exportObject == null)
            {
                throw new ArgumentNullException(nameof(exportObject));
            }

            // An empty name is rejected as well and reported as ArgumentNullException.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            return this.InternalProcessHierarchicalObject(name, exportObject, suffix, isFirst, excelExportName);
        }

        /// <summary>
        /// Processes an export key with the given object that should be contained.
        /// </summary>
        /// <param name="name">The export key.</param>
        /// <param name="exportObject">The object that should contain the export values.</param>
        /// <param name="resultObject">The object that should be matched to the checker object.</param>
        /// <param name="suffix">The suffix.</param>
        /// <param name="isFirst">A value indicating whether this property is the first in a list.</param>
        /// <param name="excelExportName">The interop export name.</param>
        /// <returns>A <see cref="HierarchicalExportEntry"/> that contains the filter value and export keys.</returns>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// <paramref name="exportObject"/> was null.
        /// </para> -or-
        /// <para>
        /// <paramref name="resultObject"/> was null.
        /// </para>
        /// </exception>
        public HierarchicalExportEntry ProcessHierarchicalObject(string name, object exportObject, object resultObject, string suffix, bool isFirst, string excelExportName = null)
        {
            if (exportObject == null)
            {
                throw new ArgumentNullException(nameof(exportObject));
            }

            if (resultObject == null)
            {
                throw new ArgumentNullException(nameof(resultObject));
            }

            // Value properties of both objects are exported side by side under the same prefix and
            // suffix. A key present on both sides therefore appears twice.
            ExportableObjectMetadata exportContainer = new ExportableObjectMetadata(exportObject);
            ExportableObjectMetadata resultContainer = new ExportableObjectMetadata(resultObject);
            Collection<HierarchicalExportEntry> exportList = new Collection<HierarchicalExportEntry>();
            foreach (var kvStringProperty in exportContainer.ValueProperties)
            {
                exportList.AddRange(ProcessValueProperty(kvStringProperty.Key, kvStringProperty.Value, exportContainer, this.exportPrefix, suffix, isFirst, excelExportName));
            }

            foreach (var kvIntProperty in resultContainer.ValueProperties)
            {
                exportList.AddRange(ProcessValueProperty(kvIntProperty.Key, kvIntProperty.Value, resultContainer, this.exportPrefix, suffix, isFirst, excelExportName));
            }

            foreach (var kvLocalizableStringProperty in exportContainer.LocalizableStringProperties)
            {
                exportList.AddRange(ProcessValueProperty(kvLocalizableStringProperty.Key, kvLocalizableStringProperty.Value, exportContainer, this.exportPrefix, suffix, isFirst, excelExportName));
            }

            HashSet<PropertyInfo> excludedProperties = new HashSet<PropertyInfo>();
            foreach (PropertyInfo childObjectProperty in exportContainer.ChildObjectProperties.Keys)
            {
                bool hasAddedSubEntry = false;
                ExportableChildObjectAttribute attribute = exportContainer.ChildObjectProperties[childObjectProperty];
                // Only a child with no ExportSuffix or the suffix "_1" inherits the first-in-list
                // flag. A child declared with "_2" is therefore never marked as first, even inside
                // the first list item.
                bool addSuffix = isFirst && (string.IsNullOrEmpty(attribute.ExportSuffix) || attribute.ExportSuffix == "_1");

                // Child objects are paired by an exact, case-sensitive ExportName. When no result
                // child matches, FirstOrDefault returns a default pair whose Key is null, so the
                // Key check below is what detects "no match".
                KeyValuePair<PropertyInfo, ExportableChildObjectAttribute> childObjectPropForFilter = resultContainer.ChildObjectProperties.FirstOrDefault(p => string.Equals(p.Value.ExportName, attribute.ExportName, StringComparison.Ordinal));
                if (childObjectPropForFilter.Key != null && childObjectPropForFilter.Value != null)
                {
                    HierarchicalExportEntry childEntry = this.ProcessChildObjectProperty(childObjectProperty, attribute, exportContainer, childObjectPropForFilter.Key, resultContainer, suffix, addSuffix);
                    if (childEntry != null)
                    {
                        // A paired child whose key is empty or equal to this object's name is not
                        // nested. Its children are lifted into this level, so the two sides appear
                        // as one flat group.
                        if (!string.IsNullOrEmpty(childEntry.Key) && !string.Equals(childEntry.Key, name, StringComparison.Ordinal))
                        {
                            exportList.Add(childEntry);
                        }
                        else
                        {
                            foreach (var child in childEntry.Children)
                            {
                                exportList.Add(child);
                            }
                        }
                    }
                    else
                    {
                        childEntry = this.ProcessChildObjectProperty(childObjectProperty, attribute, exportContainer, childObjectPropForFilter.Key, resultContainer, suffix, isFirst);
                        if (childEntry != null)
                        {
                            exportList.Add(childEntry);
                        }
                    }

                    // The paired result property is remembered so the result-only loop below does
                    // not export it a second time.
                    excludedProperties.Add(childObjectPropForFilter.Key);
                    continue;
                }

                foreach (var childObjectPropertyForReflection in resultContainer.ChildObjectProperties)
                {
                    // This fallback matches by substring rather than equality. For example, an
                    // export name "Item" also matches a result name "ItemList". Only the first
                    // result property that contains the name is used, because of the break below.
                    if (childObjectPropertyForReflection.Value.ExportName.Contains(attribute.ExportName))
                    {
                        HierarchicalExportEntry childEntry = this.ProcessMatchingChildObjectProperty(childObjectProperty, attribute, exportContainer, childObjectPropertyForReflection.Key, resultContainer, suffix, addSuffix);
                        if (childEntry != null)
                        {
                            exportList.Add(childEntry);
                        }

                        // The result property is excluded even when the export value was null and
                        // no entry was added. This keeps the result list from being exported on
                        // its own.
                        excludedProperties.Add(childObjectPropertyForReflection.Key);
                        hasAddedSubEntry = true;
                        break;
                    }
                }

                // An export child with no counterpart on the result side is exported from the
                // export object alone.
                if (!hasAddedSubEntry)
                {
                    var res = this.ProcessChildObjectPropertyForObject(attribute, childObjectProperty, exportContainer.Target, suffix, addSuffix);
                    if (res != null)
                    {
                        exportList.Add(res);
                    }
                }
            }

            // Result children that were never paired are exported from the result object alone.
            // They take the caller's isFirst unchanged, without the ExportSuffix rule applied on
            // the export side.
            foreach (var childObjectProperty in resultContainer.ChildObjectProperties)
            {
                if (excludedProperties.Contains(childObjectProperty.Key))
                {
                    continue;
                }

                var res = this.ProcessChildObjectPropertyForObject(childObjectProperty.Value, childObjectProperty.Key, resultContainer.Target, suffix, isFirst);
                if (res != null)
                {
                    exportList.Add(res);
                }
            }

            // The set is reused for list properties. Child object properties and list properties
            // are separate sets, so clearing it does not lose any pairing that is still needed.
            excludedProperties.Clear();
            foreach (string childListName in exportContainer.ChildListPropertiesByName.Keys)
            {
                bool hasMatchingList = false;
                PropertyInfo resultListProperty;
                // Lists are paired by their exact name key, not by substring.
                if (resultContainer.ChildListPropertiesByName.TryGetValue(childListName, out resultListProperty))
                {
                    var res = this.ProcessChildListProperties(childListName, exportContainer.ChildListPropertiesByName[childListName], exportContainer.Target, resultListProperty, resultContainer.Target, suffix, isFirst);
                    if (res != null)
                    {
                        exportList.Add(res);
                    }

                    excludedProperties.Add(resultListProperty);
                    hasMatchingList = true;
                }

                if (!hasMatchingList)
                {
                    var res = this.ProcessChildListProperty(childListName, exportContainer.ChildListPropertiesByName[childListName], exportContainer.Target, suffix, isFirst);
                    if (res != null)
                    {
                        exportList.Add(res);
                    }
                }
            }

            // Result lists that have no export list of the same name are exported on their own.
            foreach (var childObjectListProperty in resultContainer.ChildListPropertiesByName)
            {
                if (excludedProperties.Contains(childObjectListProperty.Value))
                {
                    continue;
                }

                var res = this.ProcessChildListProperty(childObjectListProperty.Key, resultContainer.ChildListPropertiesByName[childObjectListProperty.Key], resultContainer.Target, suffix, isFirst);
                if (res != null)
                {
                    exportList.Add(res);
                }
            }

            // The entry is always returned, even when exportList is empty. Callers therefore never
            // get null from this overload.
            return new HierarchicalExportEntry(name, exportList, isFirst, null);
        }

        /// <summary>
        /// Gets the available keywords.
        /// </summary>
        /// <param name="name">The object name.</param>
        /// <param name="exportObject">The export object type.</param>
        /// <param name="resultObject">The result object type.</param>
        /// <param name="suffix">The suffix.</param>
        /// <returns>A <see cref="HierarchicalExportEntry"/> that describes the available keywords.</returns>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// <paramref name="exportObject"/> was null.
        /// </para> -or-
        /// <para>
        /// <paramref name="name"/> was null.
        /// </para>
        /// </exception>
        public HierarchicalExportEntry GetAvailableKeywords(string name, Type exportObject, Type resultObject, string suffix)
        {
            if (exportObject == null)
            {
                throw new ArgumentNullException(nameof(exportObject));
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            // A null result type selects the export-only keyword listing.
            HierarchicalExportEntry entry = resultObject != null
                ? this.GetAvailableKeywordsInternal(name, exportObject, resultObject, suffix, string.Empty)
                : this.GetAvailableKeywordsInternal(name, exportObject, suffix, string.Empty);
            // The suffix is stored on the root only when it is non-empty. Child entries already
            // received it through their keys.
            if (!string.IsNullOrEmpty(suffix))
            {
                entry.Suffix = suffix;
            }

            return entry;
        }

        #endregion

        #region Private helpers

        /// <summary>
        /// Creates the export entries of a single value property.
        /// </summary>
        /// <param name="property">The value property.</param>
        /// <param name="attribute">The export attribute of the property.</param>
        /// <param name="container">The container holding the object that provides the value.</param>
        /// <param name="prefix">The export prefix.</param>
        /// <param name="suffix">The suffix.</param>
        /// <param name="isFirst">A value indicating whether this property is the first in a list.</param>
        /// <param name="excelExportName">The interop export name.</param>
        /// <returns>The created export entries.</returns>
        private static List<HierarchicalExportEntry> ProcessValueProperty(PropertyInfo property, ExportableValueAttribute attribute, ExportableObjectMetadata container, string prefix, string suffix, bool isFirst, string excelExportName)
        {
            List<HierarchicalExportEntry> entries = new List<HierarchicalExportEntry>();
            object value = property.GetValue(container.Target, null);
            if (attribute is ExportableLocalizableStringAttribute)
            {
                if (value != null)
                {
                    ExportableLocalizableStringAttribute localizableAttribute = (ExportableLocalizableStringAttribute)attribute;
                    LocalizableString localizableString = (LocalizableString)value;
                    // When no text is found for the current language, no main entry is written.
                    // Per-language entries can still be added below.
                    string text = LanguageHelper.GetText(localizableString);
                    if (text != null)
                    {
                        entries.Add(new HierarchicalExportEntry(attribute.Key, text, prefix, suffix, isFirst, excelExportName, property));
                    }

                    if (localizableAttribute.ExportAllLanguages)
                    {
                        foreach (LocalizedString localizedString in localizableString.LocalizedStrings)
                        {
                            // Dashes in language codes become underscores so the code can form
                            // part of a key. For example, attribute key "Name" with code "de-CH"
                            // gives "Name_de_CH". A null code gives "Name_".
                            string languageCode = localizedString.LanguageCode == null ? string.Empty : localizedString.LanguageCode.Replace(DashCharacter, UnderscoreCharacter);
                            string entryKey = string.Format(CultureInfo.InvariantCulture, KeyPrefixFormatString, attribute.Key, languageCode);
                            // Keys are compared case-insensitively. When two languages produce the
                            // same key, only the first is kept, and a language key equal to the
                            // main key is skipped.
                            if (!entries.Any(e => string.Equals(e.Key, entryKey, StringComparison.InvariantCultureIgnoreCase)))
                            {
                                entries.Add(new HierarchicalExportEntry(entryKey, localizedString.Text, prefix, suffix, isFirst, excelExportName, property));
                            }
                        }
                    }
                }
            }
            else
            {
                if (value != null)
                {
                    entries.Add(new HierarchicalExportEntry(attribute.Key, value, prefix, suffix, isFirst, excelExportName, property));
                }

                if (!string.IsNullOrEmpty(attribute.ExportableEnumKey))
                {
                    // A null value still produces an enum key entry with a null value. The enum
                    // column then exists even when the property is unset.
                    if (value == null)
                    {
                        entries.Add(new HierarchicalExportEntry(attribute.ExportableEnumKey, null, prefix, suffix, isFirst, excelExportName, property));
                    }
                    else
                    {
                        ExportableCodeAttribute codeAttribute;
                        // Setting ExportableEnumKey requires the property value to be an Enum,
                        // because this cast throws otherwise. An enum member without a code
                        // attribute adds no entry.
                        if (ExportablePropertyScanner.TryGetEnumAttribute((Enum)value, out codeAttribute))
                        {
                            entries.Add(new HierarchicalExportEntry(attribute.ExportableEnumKey, codeAttribute.Value, prefix, suffix, isFirst, excelExportName, property));
                        }
                    }
                }
            }

            return entries;
        }

        /// <summary>
        /// Processes a child object that exists with the same export name in the export and the result object.
        /// </summary>
        /// <param name="exportProperty">The child property of the export object.</param>
        /// <param name="attribute">The child object attribute.</param>
        /// <param name="exportContainer">The container of the export object.</param>
        /// <param name="resultProperty">The child property of the result object.</param>
        /// <param name="resultContainer">The container of the result object.</param>
        /// <param name="suffix">The suffix.</param>
        /// <param name="isFirst">A value indicating whether this property is the first in a list.</param>
        /// <returns>The created entry or null if both child objects are null.</returns>
        private HierarchicalExportEntry ProcessChildObjectProperty(PropertyInfo exportProperty, ExportableChildObjectAttribute attribute, ExportableObjectMetadata exportContainer, PropertyInfo resultProperty, ExportableObjectMetadata resultContainer, string suffix, bool isFirst)
        {
            object exportValue = exportProperty.GetValue(exportContainer.Target, null);
            object resultValue = resultProperty.GetValue(resultContainer.Target, null);
            // The child suffix is appended to the parent's suffix. For example, parent "_1" with
            // ExportSuffix "_2" gives "_1_2".
            string childSuffix = string.IsNullOrEmpty(attribute.ExportSuffix) ? suffix : suffix + attribute.ExportSuffix;
            if (exportValue == null && resultValue == null)
            {
                return null;
            }

            // When only one side has a value, that side is exported alone through the
            // single-object path.
            if (resultValue == null)
            {
                return this.ProcessHierarchicalObject(attribute.ExportName, exportValue, childSuffix, isFirst, attribute.ExcelExportName);
            }

            if (exportValue == null)
            {
                return this.ProcessHierarchicalObject(attribute.ExportName, resultValue, childSuffix, isFirst, attribute.ExcelExportName);
            }

            return this.ProcessHierarchicalObject(attribute.ExportName, exportValue, resultValue, childSuffix, isFirst, attribute.ExcelExportName);
        }

        /// <summary>
        /// Processes a child object whose matching result is taken from a result list by its primary key.
        /// </summary>
        /// <param name="exportProperty">The child property of the export object.</param>
        /// <param name="attribute">The child object attribute.</param>
        /// <param name="exportContainer">The container of the export object.</param>
        /// <param name="resultProperty">The list property of the result object.</param>
        /// <param name="resultContainer">The container of the result object.</param>
        /// <param name="suffix">The suffix.</param>
        /// <param name="isFirst">A value indicating whether this property is the first in a list.</param>
        /// <returns>The created entry or null if the export child object is null.</returns>
        private HierarchicalExportEntry ProcessMatchingChildObjectProperty(PropertyInfo exportProperty, ExportableChildObjectAttribute attribute, ExportableObjectMetadata exportContainer, PropertyInfo resultProperty, ExportableObjectMetadata resultContainer, string suffix, bool isFirst)
        {
            object exportValue = exportProperty.GetValue(exportContainer.Target, null);
            if (exportValue != null)
            {
                // The export child must expose a primary key, otherwise GetPrimaryKeyProperty
                // throws. The key value must also be non-null, because Equals is called on it.
                object primaryKey = GetPrimaryKeyProperty(exportValue).GetValue(exportValue, null);
                object matchingResult = null;
                object resultValue = resultProperty.GetValue(resultContainer.Target, null);
                if (!(resultValue is IEnumerable))
                {
                    throw new DataExportException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextGetMatchingObjectsInvalidResults, resultContainer.Target.GetType().Name));
                }

                // The loop does not stop at the first hit, so the last result item with an equal
                // key is the one used.
                foreach (object resultItem in (IEnumerable)resultValue)
                {
                    object itemKey = GetPrimaryKeyProperty(resultItem).GetValue(resultItem, null);
                    if (primaryKey.Equals(itemKey))
                    {
                        matchingResult = resultItem;
                    }
                }

                if (matchingResult != null)
                {
                    string childSuffix = string.IsNullOrEmpty(attribute.ExportSuffix) ? suffix : suffix + attribute.ExportSuffix;
                    return this.ProcessHierarchicalObject(attribute.ExportName, exportValue, matchingResult, childSuffix, isFirst, attribute.ExcelExportName);
                }

                // An export child with a value but no result item with the same key aborts the
                // whole export. This differs from lists, where an unmatched item is exported
                // alone.
                throw new DataExportException(string.Format(Resources.ExceptionTextNoMatchingObjectFound, attribute.ExportName));
            }

            // A null export child yields no entry, whatever the result list holds.
            return null;
        }

        /// <summary>
        /// Processes a child object of a single object.
        /// </summary>
        /// <param name="attribute">The child object attribute.</param>
        /// <param name="property">The child property.</param>
        /// <param name="target">The object that holds the child.</param>
        /// <param name="suffix">The suffix.</param>
        /// <param name="isFirst">A value indicating whether this property is the first in a list.</param>
        /// <returns>The created entry or null if the child object is null.</returns>
        private HierarchicalExportEntry ProcessChildObjectPropertyForObject(ExportableChildObjectAttribute attribute, PropertyInfo property, object target, string suffix, bool isFirst)
        {
            // The ExportSuffix is appended to the caller's suffix, or the suffix is left unchanged
            // when the attribute has none.
            string childSuffix = string.IsNullOrEmpty(attribute.ExportSuffix) ? suffix : suffix + attribute.ExportSuffix;
            object value = property.GetValue(target, null);
            // This goes through the internal path, so a null child value gives null instead of an
            // exception.
            return this.InternalProcessHierarchicalObject(attribute.ExportName, value, childSuffix, isFirst, attribute.ExcelExportName);
        }

        /// <summary>
        /// Processes a list that exists in the export and the result object; items are matched by their primary key.
        /// </summary>
        /// <param name="listName">The list name.</param>
        /// <param name="exportListProperty">The list property of the export object.</param>
        /// <param name="exportTarget">The export object.</param>
        /// <param name="resultListProperty">The list property of the result object.</param>
        /// <param name="resultTarget">The result object.</param>
        /// <param name="suffix">The suffix.</param>
        /// <param name="isFirst">A value indicating whether this property is the first in a list.</param>
        /// <returns>The created list entry.</returns>
        private HierarchicalExportEntry ProcessChildListProperties(string listName, PropertyInfo exportListProperty, object exportTarget, PropertyInfo resultListProperty, object resultTarget, string suffix, bool isFirst)
        {
            // The list attribute is read from the export-side property. The item name and interop
            // name of the result list are not used.
            ExportableChildListAttribute listAttribute = GetChildListAttribute(exportListProperty);
            object exportList = exportListProperty.GetValue(exportTarget, null);
            if (!(exportList is IEnumerable))
            {
                throw new DataExportException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextFieldNotAListInClass, exportListProperty.Name, exportTarget.GetType().Name));
            }

            object resultList = resultListProperty.GetValue(resultTarget, null);
            if (!(resultList is IEnumerable))
            {
                throw new DataExportException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextFieldNotAListInClass, resultListProperty.Name, resultTarget.GetType().Name));
            }

            Collection<HierarchicalExportEntry> children = new Collection<HierarchicalExportEntry>();
            // List items are numbered from 1. For example, suffix "_1" gives items "_1_1", "_1_2",
            // and so on.
            int index = 1;
            foreach (object item in (IEnumerable)exportList)
            {
                object primaryKey = GetPrimaryKeyProperty(item).GetValue(item, null);
                string itemSuffix = suffix + string.Format(CultureInfo.InvariantCulture, IndexSuffixFormat, index);
                // Items are paired by primary key, and the first result item with an equal key is
                // used. Result items that match no export item are not exported at all.
                object matchingResult = this.FindMatchingObject(primaryKey, resultList as IEnumerable);
                if (matchingResult != null)
                {
                    // Only the first item of a list that is itself first is marked as first.
                    children.Add(this.ProcessHierarchicalObject(listAttribute.ItemName, item, matchingResult, itemSuffix, isFirst && index == 1, listAttribute.ExcelExportName));
                }
                else
                {
                    // An export item without a matching result item is exported from its own
                    // values only.
                    HierarchicalExportEntry itemEntry = this.InternalProcessHierarchicalObject(listAttribute.ItemName, item, itemSuffix, isFirst && index == 1, listAttribute.ExcelExportName);
                    if (itemEntry != null)
                    {
                        children.Add(itemEntry);
                    }
                }

                index++;
            }

            return new HierarchicalExportEntry(listName, children, isFirst, exportListProperty);
        }

        /// <summary>
        /// Finds the object with the given primary key.
        /// </summary>
        /// <param name="primaryKey">The primary key to look for.</param>
        /// <param name="candidates">The objects to search.</param>
        /// <returns>The matching object or null if none matches.</returns>
        private object FindMatchingObject(object primaryKey, IEnumerable candidates)
        {
            foreach (object candidate in candidates)
            {
                object candidateKey = GetPrimaryKeyProperty(candidate).GetValue(candidate, null);
                // Equals is called on the searched key, so a null primary key throws here. Each
                // candidate must also have a primary key property.
                if (primaryKey.Equals(candidateKey))
                {
                    return candidate;
                }
            }

            return null;
        }

        /// <summary>
        /// Processes a list of a single object.
        /// </summary>
        /// <param name="listName">The list name.</param>
        /// <param name="listProperty">The list property.</param>
        /// <param name="target">The object that holds the list.</param>
        /// <param name="suffix">The suffix.</param>
        /// <param name="isFirst">A value indicating whether this property is the first in a list.</param>
        /// <returns>The created list entry or null if the list is null.</returns>
        private HierarchicalExportEntry ProcessChildListProperty(string listName, PropertyInfo listProperty, object target, string suffix, bool isFirst)
        {
            Collection<HierarchicalExportEntry> children = new Collection<HierarchicalExportEntry>();
            object value = listProperty.GetValue(target, null);
            // A null list gives no entry at all. An empty list gives an entry with no children.
            if (value == null)
            {
                return null;
            }

            // ICollection is required here, while the paired-list path accepts any IEnumerable.
            ICollection list = value as ICollection;
            if (list == null)
            {
                throw new DataExportException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextFieldNotAListInClass, listProperty.Name, target.GetType().Name));
            }

            ExportableChildListAttribute listAttribute = GetChildListAttribute(listProperty);
            int index = 1;
            foreach (object item in list)
            {
                string itemSuffix = suffix + string.Format(CultureInfo.InvariantCulture, IndexSuffixFormat, index);
                // Null items are skipped but still use up an index. For example, [a, null, b]
                // exports "_1" and "_3".
                HierarchicalExportEntry itemEntry = this.InternalProcessHierarchicalObject(listAttribute.ItemName, item, itemSuffix, isFirst && index == 1, listAttribute.ExcelExportName);
                if (itemEntry != null)
                {
                    children.Add(itemEntry);
                }

                index++;
            }

            return new HierarchicalExportEntry(listName, children, isFirst, listProperty);
        }

        /// <summary>
        /// Processes a single object with its values, child objects and lists.
        /// </summary>
        /// <param name="name">The export key.</param>
        /// <param name="exportObject">The object that should contain the export values.</param>
        /// <param name="suffix">The suffix.</param>
        /// <param name="isFirst">A value indicating whether this property is the first in a list.</param>
        /// <param name="excelExportName">The interop export name.</param>
        /// <returns>The created entry or null if the object is null.</returns>
        private HierarchicalExportEntry InternalProcessHierarchicalObject(string name, object exportObject, string suffix, bool isFirst, string excelExportName)
        {
            // Unlike the public overload, a null object returns null so that callers can skip
            // unset children.
            if (exportObject == null)
            {
                return null;
            }

            Collection<HierarchicalExportEntry> children = new Collection<HierarchicalExportEntry>();
            ExportableObjectMetadata container = new ExportableObjectMetadata(exportObject);
            foreach (var valueProperty in container.ValueProperties)
            {
                children.AddRange(ProcessValueProperty(valueProperty.Key, valueProperty.Value, container, this.exportPrefix, suffix, isFirst, excelExportName));
            }

            foreach (var childObjectProperty in container.ChildObjectProperties)
            {
                // This is the same first-flag rule as in the paired overload. Only children
                // without a suffix or with "_1" keep the flag.
                bool isFirstChild = isFirst && (string.IsNullOrEmpty(childObjectProperty.Value.ExportSuffix) || childObjectProperty.Value.ExportSuffix == "_1");
                HierarchicalExportEntry childEntry = this.ProcessChildObjectPropertyForObject(childObjectProperty.Value, childObjectProperty.Key, container.Target, suffix, isFirstChild);
                if (childEntry != null)
                {
                    children.Add(childEntry);
                }
            }

            foreach (string childListName in container.ChildListPropertiesByName.Keys)
            {
                // Lists get the unchanged suffix. The per-item index is added inside
                // ProcessChildListProperty.
                HierarchicalExportEntry listEntry = this.ProcessChildListProperty(childListName, container.ChildListPropertiesByName[childListName], container.Target, suffix, isFirst);
                if (listEntry != null)
                {
                    children.Add(listEntry);
                }
            }

            return new HierarchicalExportEntry(name, children, isFirst, null);
        }

        /// <summary>
        /// Gets the available keywords of an export type combined with a result type.
        /// </summary>
        /// <param name="name">The object name.</param>
        /// <param name="exportType">The export object type.</param>
        /// <param name="resultType">The result object type.</param>
        /// <param name="suffix">The suffix.</param>
        /// <param name="excelExportName">The interop export name.</param>
        /// <returns>A <see cref="HierarchicalExportEntry"/> that describes the available keywords.</returns>
        private HierarchicalExportEntry GetAvailableKeywordsInternal(string name, Type exportType, Type resultType, string suffix, string excelExportName)
        {
            ExportablePropertyScanner exportScanner = new ExportablePropertyScanner(exportType);
            ExportablePropertyScanner resultScanner = new ExportablePropertyScanner(resultType);
            Collection<HierarchicalExportEntry> children = new Collection<HierarchicalExportEntry>();
            foreach (var valueAttribute in exportScanner.ValueAttributes)
            {
                children.AddRange(CreateKeywordEntries(valueAttribute, this.exportPrefix, suffix, true, excelExportName));
            }

            foreach (var valueAttribute in resultScanner.ValueAttributes)
            {
                children.AddRange(CreateKeywordEntries(valueAttribute, this.exportPrefix, suffix, true, excelExportName));
            }

            foreach (PropertyInfo childProperty in exportScanner.ChildObjectAttributes.Keys)
            {
                bool hasAddedSubEntry = false;
                ExportableChildObjectAttribute childAttribute = exportScanner.ChildObjectAttributes[childProperty];
                string childSuffix = string.IsNullOrEmpty(childAttribute.ExportSuffix) ? suffix : suffix + childAttribute.ExportSuffix;
                string childName = childAttribute.ExportName;
                // A child without an ExportName takes the parent's name. This makes the name
                // comparison below true, so its keywords are flattened into this level.
                if (string.IsNullOrEmpty(childName))
                {
                    childName = name;
                }

                Type childType = childProperty.PropertyType;
                KeyValuePair<PropertyInfo, ExportableChildObjectAttribute> matchingChild = resultScanner.ChildObjectAttributes.FirstOrDefault(p => string.Equals(p.Value.ExportName, childAttribute.ExportName, StringComparison.Ordinal));
                if (matchingChild.Key != null && matchingChild.Value != null)
                {
                    HierarchicalExportEntry childEntry = this.GetAvailableKeywordsInternal(childName, childType, matchingChild.Key.PropertyType, childSuffix, childAttribute.ExcelExportName);
                    // Flattening depends on whether the child name equals the parent name, not on
                    // the returned key. This mirrors the value-based path above.
                    if (!string.IsNullOrEmpty(childEntry.Key) && !string.Equals(name, childName, StringComparison.Ordinal))
                    {
                        children.Add(childEntry);
                    }
                    else
                    {
                        children.AddRange(childEntry.Children);
                    }

                    continue;
                }

                foreach (var resultChild in resultScanner.ChildObjectAttributes)
                {
                    if (resultChild.Value.ExportName.Contains(childName))
                    {
                        // The result property is treated as a generic list, and its first type
                        // argument is the item type. A non-generic property gives null here.
                        Type resultItemType = resultChild.Key.PropertyType.GetGenericArguments().FirstOrDefault();
                        HierarchicalExportEntry childEntry = this.GetAvailableKeywordsInternal(childName, childType, resultItemType, childSuffix, childAttribute.ExcelExportName);
                        if (childEntry != null)
                        {
                            children.Add(childEntry);
                        }

                        hasAddedSubEntry = true;
                        break;
                    }
                }

                if (!hasAddedSubEntry)
                {
                    children.Add(this.GetKeywordsForType(childName, childType, childSuffix, true, childAttribute.ExcelExportName));
                }
            }

            foreach (var resultChild in resultScanner.ChildObjectAttributes)
            {
                string childSuffix = string.IsNullOrEmpty(resultChild.Value.ExportSuffix) ? suffix : suffix + resultChild.Value.ExportSuffix;
                // A result child is listed on its own only when its name contains no export child
                // name. This is the reverse of the substring pairing above.
                if (!exportScanner.ChildObjectAttributes.Any(p => resultChild.Value.ExportName.Contains(p.Value.ExportName)))
                {
                    children.Add(this.GetKeywordsForType(resultChild.Value.ExportName, resultChild.Key.PropertyType, childSuffix, true, resultChild.Value.ExcelExportName));
                }
            }

            foreach (var childList in exportScanner.ChildListAttributes)
            {
                // Lists are paired by ListName alone. When no list matches, FirstOrDefault yields
                // a pair with a null Key.
                KeyValuePair<PropertyInfo, ExportableChildListAttribute> matchingList = resultScanner.ChildListAttributes.FirstOrDefault(p => p.Value.ListName == childList.Value.ListName);
                if (matchingList.Key != null && matchingList.Value != null)
                {
                    children.Add(this.GetMatchingChildListKeywords(childList, matchingList, suffix));
                    continue;
                }

                children.Add(this.GetChildListKeywords(childList, suffix, true));
            }

            // Result lists whose ListName appears in no export list are added as standalone
            // keyword lists.
            foreach (var resultChildList in resultScanner.ChildListAttributes)
            {
                bool isContained = false;
                foreach (PropertyInfo exportListProperty in exportScanner.ChildListAttributes.Keys)
                {
                    isContained = exportScanner.ChildListAttributes[exportListProperty].ListName == resultChildList.Value.ListName;
                    if (isContained)
                    {
                        break;
                    }
                }

                if (!isContained)
                {
                    children.Add(this.GetChildListKeywords(resultChildList, suffix, true));
                }
            }

            // Keyword entries are always marked as first, so every keyword is listed with its
            // first-item form.
            return new HierarchicalExportEntry(name, children, true, null);
        }

        /// <summary>
        /// Gets the available keywords of a single export type.
        /// </summary>
        /// <param name="name">The object name.</param>
        /// <param name="type">The export object type.</param>
        /// <param name="suffix">The suffix.</param>
        /// <param name="excelExportName">The interop export name.</param>
        /// <returns>A <see cref="HierarchicalExportEntry"/> that describes the available keywords.</returns>
        private HierarchicalExportEntry GetAvailableKeywordsInternal(string name, Type type, string suffix, string excelExportName)
        {
            ExportablePropertyScanner scanner = new ExportablePropertyScanner(type);
            Collection<HierarchicalExportEntry> children = new Collection<HierarchicalExportEntry>();
            foreach (var valueAttribute in scanner.ValueAttributes)
            {
                children.AddRange(CreateKeywordEntries(valueAttribute, this.exportPrefix, suffix, true, excelExportName));
            }

            foreach (PropertyInfo childProperty in scanner.ChildObjectAttributes.Keys)
            {
                ExportableChildObjectAttribute childAttribute = scanner.ChildObjectAttributes[childProperty];
                string childSuffix = string.IsNullOrEmpty(childAttribute.ExportSuffix) ? suffix : suffix + childAttribute.ExportSuffix;
                children.Add(this.GetAvailableKeywordsInternal(childAttribute.ExportName, childProperty.PropertyType, childSuffix, childAttribute.ExcelExportName));
            }

            foreach (var childList in scanner.ChildListAttributes)
            {
                children.Add(this.GetChildListKeywords(childList, suffix));
            }

            return new HierarchicalExportEntry(name, children, true, null);
        }

        /// <summary>
        /// Gets the keywords of a type that has no counterpart in the result type.
        /// </summary>
        /// <param name="name">The object name.</param>
        /// <param name="type">The object type.</param>
        /// <param name="suffix">The suffix.</param>
        /// <param name="isFirst">A value indicating whether this property is the first in a list.</param>
        /// <param name="excelExportName">The interop export name.</param>
        /// <returns>A <see cref="HierarchicalExportEntry"/> that describes the keywords.</returns>
        private HierarchicalExportEntry GetKeywordsForType(string name, Type type, string suffix, bool isFirst, string excelExportName)
        {
            ExportablePropertyScanner scanner = new ExportablePropertyScanner(type);
            Collection<HierarchicalExportEntry> children = new Collection<HierarchicalExportEntry>();
            foreach (var valueAttribute in scanner.ValueAttributes)
            {
                children.AddRange(CreateKeywordEntries(valueAttribute, this.exportPrefix, suffix, isFirst, excelExportName));
            }

            foreach (PropertyInfo childProperty in scanner.ChildObjectAttributes.Keys)
            {
                ExportableChildObjectAttribute childAttribute = scanner.ChildObjectAttributes[childProperty];
                string childSuffix = string.IsNullOrEmpty(childAttribute.ExportSuffix) ? suffix : suffix + childAttribute.ExportSuffix;
                children.Add(this.GetKeywordsForType(scanner.ChildObjectAttributes[childProperty].ExportName, childProperty.PropertyType, childSuffix, isFirst, scanner.ChildObjectAttributes[childProperty].ExcelExportName));
            }

            // This counter advances per list property, not per item. The n-th list's sample item
            // gets the suffix "_n".
            int index = 1;
            foreach (PropertyInfo childListProperty in scanner.ChildListAttributes.Keys)
            {
                string itemSuffix = suffix + string.Format(CultureInfo.InvariantCulture, IndexSuffixFormat, index);
                index++;
                ExportableChildListAttribute listAttribute = scanner.ChildListAttributes[childListProperty];
                // The list property must be generic, since its first type argument is taken as the
                // item type.
                Type itemType = childListProperty.PropertyType.GetGenericArguments().FirstOrDefault();
                HierarchicalExportEntry itemEntry = this.GetKeywordsForType(listAttribute.ItemName, itemType, itemSuffix, isFirst, listAttribute.ExcelExportName);
                Collection<HierarchicalExportEntry> items = new Collection<HierarchicalExportEntry> { itemEntry };
                children.Add(new HierarchicalExportEntry(listAttribute.ListName, items, isFirst, childListProperty));
            }

            return new HierarchicalExportEntry(name, children, isFirst, null);
        }

        /// <summary>
        /// Creates the keyword entries of a value property.
        /// </summary>
        /// <param name="valueProperty">The value property with its attribute.</param>
        /// <param name="prefix">The export prefix.</param>
        /// <param name="suffix">The suffix.</param>
        /// <param name="isFirst">A value indicating whether this property is the first in a list.</param>
        /// <param name="excelExportName">The interop export name.</param>
        /// <returns>The created keyword entries.</returns>
        private static List<HierarchicalExportEntry> CreateKeywordEntries(KeyValuePair<PropertyInfo, ExportableValueAttribute> valueProperty, string prefix, string suffix, bool isFirst, string excelExportName)
        {
            ExportableValueAttribute attribute = valueProperty.Value;
            List<HierarchicalExportEntry> entries = new List<HierarchicalExportEntry>
            {
                new HierarchicalExportEntry(attribute.Key, null, prefix, suffix, isFirst, excelExportName, valueProperty.Key)
            };
            if (!string.IsNullOrEmpty(attribute.ExportableEnumKey))
            {
                entries.Add(new HierarchicalExportEntry(attribute.ExportableEnumKey, null, prefix, suffix, isFirst, excelExportName, valueProperty.Key));
            }

            return entries;
        }

        /// <summary>
        /// Gets the keywords of a list property.
        /// </summary>
        /// <param name="childList">The list property with its attribute.</param>
        /// <param name="suffix">The suffix.</param>
        /// <param name="isFirst">A value indicating whether this property is the first in a list.</param>
        /// <returns>A <see cref="HierarchicalExportEntry"/> that describes the list keywords.</returns>
        private HierarchicalExportEntry GetChildListKeywords(KeyValuePair<PropertyInfo, ExportableChildListAttribute> childList, string suffix, bool isFirst)
        {
            PropertyInfo listProperty = childList.Key;
            Type itemType = listProperty.PropertyType.GetGenericArguments().FirstOrDefault();
            // A keyword list shows one sample item, always suffixed "_1", to stand for all items.
            Collection<HierarchicalExportEntry> items = new Collection<HierarchicalExportEntry>
            {
                this.GetKeywordsForType(childList.Value.ItemName, itemType, suffix + "_1", isFirst, childList.Value.ExcelExportName)
            };
            return new HierarchicalExportEntry(childList.Value.ListName, items, isFirst, listProperty);
        }

        /// <summary>
        /// Gets the keywords of a list property of a single export type.
        /// </summary>
        /// <param name="childList">The list property with its attribute.</param>
        /// <param name="suffix">The suffix.</param>
        /// <returns>A <see cref="HierarchicalExportEntry"/> that describes the list keywords.</returns>
        private HierarchicalExportEntry GetChildListKeywords(KeyValuePair<PropertyInfo, ExportableChildListAttribute> childList, string suffix)
        {
            PropertyInfo listProperty = childList.Key;
            Type itemType = listProperty.PropertyType.GetGenericArguments().FirstOrDefault();
            Collection<HierarchicalExportEntry> items = new Collection<HierarchicalExportEntry>
            {
                this.GetKeywordsForType(childList.Value.ItemName, itemType, suffix + "_1", true, childList.Value.ExcelExportName)
            };
            return new HierarchicalExportEntry(childList.Value.ListName, items, true, listProperty);
        }

        /// <summary>
        /// Gets the keywords of a list property that exists in the export and the result type.
        /// </summary>
        /// <param name="exportList">The list property of the export type.</param>
        /// <param name="resultList">The list property of the result type.</param>
        /// <param name="suffix">The suffix.</param>
        /// <returns>A <see cref="HierarchicalExportEntry"/> that describes the list keywords.</returns>
        private HierarchicalExportEntry GetMatchingChildListKeywords(KeyValuePair<PropertyInfo, ExportableChildListAttribute> exportList, KeyValuePair<PropertyInfo, ExportableChildListAttribute> resultList, string suffix)
        {
            Type exportItemType = exportList.Key.PropertyType.GetGenericArguments().FirstOrDefault();
            // First throws when the result list type has no generic argument. The export side gets
            // null in that case instead.
            Type resultItemType = resultList.Key.PropertyType.GetGenericArguments().First();
            Collection<HierarchicalExportEntry> items = new Collection<HierarchicalExportEntry>
            {
                this.GetAvailableKeywordsInternal(exportList.Value.ItemName, exportItemType, resultItemType, suffix + "_1", exportList.Value.ExcelExportName)
            };
            return new HierarchicalExportEntry(exportList.Value.ListName, items, true, exportList.Key);
        }

        /// <summary>
        /// Gets the list attribute of a list property.
        /// </summary>
        /// <param name="property">The list property.</param>
        /// <returns>The list attribute.</returns>
        /// <exception cref="DataExportException">The property has no list attribute.</exception>
        private static ExportableChildListAttribute GetChildListAttribute(PropertyInfo property)
        {
            ExportableChildListAttribute attribute;
            // Every list property must carry a list attribute, otherwise the export is aborted.
            if (ExportablePropertyScanner.TryGetPropertyAttribute(property, out attribute))
            {
                return attribute;
            }

            throw new DataExportException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidAttributeForListProperty, property.Name));
        }

        /// <summary>
        /// Gets the primary key property of an object.
        /// </summary>
        /// <param name="item">The object.</param>
        /// <returns>The primary key property.</returns>
        /// <exception cref="DataExportException">The object has no primary key.</exception>
        private static PropertyInfo GetPrimaryKeyProperty(object item)
        {
            // Metadata is rebuilt for each call, so a key is resolved for every item compared.
            ExportableObjectMetadata metadata = new ExportableObjectMetadata(item);
            if (metadata.PrimaryKeyProperty == null)
            {
                throw new DataExportException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptinoTextMissingPrimaryKeyInClass, item.GetType().Name));
            }

            return metadata.PrimaryKeyProperty;
        }

        #endregion
    } // end class ExportableObjectProcessor
}
