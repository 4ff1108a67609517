/*
 * Maps between XElement trees and plain objects by reflection over their public properties. Each
 * property is handled by its attributes: with IsCollectionAttribute it is a list of repeated child
 * elements, optionally inside a wrapper element; with IsChildObjectAttribute it is a nested object
 * processed recursively; otherwise it is a string taken from a child element or XML attribute of
 * the same name. The write path uses the same naming rules as the read path, so both sides agree
 * on element names.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.Modules.Tax1Migration.Attributes;
using LorroTia.SelneRel.Modules.Tax1Migration.Exceptions;
using LorroTia.SelneRel.Modules.Tax1Migration.Properties;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Logic
{
    internal static class XmlHelper
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(XmlHelper));

        /// <summary>
        /// The new() constraint matches the Activator.CreateInstance call in the private overload,
        /// which needs a public parameterless constructor.
        /// </summary>
        public static TObject ReadXmlObject<TObject>(XElement element) where TObject : new()
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            return (TObject)ReadXmlObject(typeof(TObject), element);
        }

        /// <summary>
        /// Serializes value with its nested objects and collections under a new root element.
        /// </summary>
        public static XElement WriteXmlObject(object value)
        {
            if (value == null) throw new ArgumentNullException("value");

            // The root is always named SelneRelData, whatever type the value has.
            var result = new XElement("SelneRelData");
            WriteXmlObject(value, result);

            return result;
        }

        /// <summary>
        /// Creates the object and fills each public property from element. A collection attribute
        /// takes precedence over a child-object attribute; when AutoRead is off, the property keeps
        /// its constructor value.
        /// </summary>
        private static object ReadXmlObject(Type objectType, XElement element)
        {
            object result = Activator.CreateInstance(objectType);

            foreach (PropertyInfo prop in objectType.GetProperties())
            {
                // fetch attributes
                var isCollectionAttribute = (IsCollectionAttribute)prop.GetCustomAttributes(typeof(IsCollectionAttribute), false).FirstOrDefault();
                var isChildObjectAttribute = (IsChildObjectAttribute)prop.GetCustomAttributes(typeof(IsChildObjectAttribute), false).FirstOrDefault();

                if (isCollectionAttribute != null)
                {
                    if (isCollectionAttribute.AutoRead)
                    {
                        if (isCollectionAttribute.IsNestedCollection)
                        {
                            // A nested collection needs the item element name because the wrapper
                            // element takes the property name.
                            if (string.IsNullOrEmpty(isCollectionAttribute.NestedNodeName))
                            {
                                Logger.ErrorFormat("Nested node name must be defined for nested collections with autoread property. Property: '{0}'", prop);
                                throw new InvalidTaxDataException(Resources.ExceptionTextNestedNodeNotDefined);
                            }

                            // Example: a property Items with NestedNodeName Item reads
                            // <Items><Item/><Item/></Items>; a missing wrapper leaves the list
                            // untouched.
                            XElement nestedNode = element.Element(prop.Name);
                            if (nestedNode != null)
                            {
                                ReadCollection(nestedNode, isCollectionAttribute.NestedNodeName, prop, result);
                            }
                        }
                        else
                        {
                            // Without nesting, the items are direct children that repeat the
                            // property name itself.
                            ReadCollection(element, prop.Name, prop, result);
                        }
                    }
                }
                else if (isChildObjectAttribute != null)
                {
                    if (isChildObjectAttribute.AutoRead)
                    {
                        XElement childElement = element.Element(prop.Name);

                        // A missing child element leaves the property at its constructor value
                        // instead of setting null.
                        if (childElement != null)
                        {
                            object childObject = ReadXmlObject(prop.PropertyType, childElement);
                            prop.SetValue(result, childObject, null);
                        }
                    }
                }
                else
                {
                    // Every other property receives a trimmed string, empty when nothing is found,
                    // so it must be writable and accept a string; SetValue throws otherwise.
                    string valueRead = ReadProperty(element, prop.Name);
                    prop.SetValue(result, valueRead, null);
                }
            }

            return result;
        }

        /// <summary>
        /// Appends to element one node or attribute per public property, following the same
        /// attribute rules as the read path.
        /// </summary>
        private static void WriteXmlObject(object value, XElement element)
        {
            foreach (PropertyInfo property in value.GetType().GetProperties())
            {
                var attrCollection = (IsCollectionAttribute)property.GetCustomAttributes(typeof(IsCollectionAttribute), false).FirstOrDefault();
                var attrChild = (IsChildObjectAttribute)property.GetCustomAttributes(typeof(IsChildObjectAttribute), false).FirstOrDefault();

                if (attrCollection != null)
                {
                    if (attrCollection.AutoRead)
                    {
                        if (attrCollection.IsNestedCollection)
                        {
                            if (string.IsNullOrEmpty(attrCollection.NestedNodeName))
                            {
                                Logger.ErrorFormat("Nested node name must be defined for nested collections with autoread property. Property: '{0}'", property);
                                throw new InvalidTaxDataException(Resources.ExceptionTextNestedNodeNotDefined);
                            }

                            // The wrapper is added before the items, so an empty list still writes
                            // an empty wrapper element.
                            var nestedNode = new XElement(property.Name);
                            element.Add(nestedNode);
                            WriteCollection(nestedNode, attrCollection.NestedNodeName, property, value);
                        }
                        else
                        {
                            WriteCollection(element, property.Name, property, value);
                        }
                    }
                }
                else if (attrChild != null)
                {
                    if (attrChild.AutoRead)
                    {
                        object childValue = property.GetValue(value, null);

                        // A null child object writes no element.
                        if (childValue != null)
                        {
                            var childElement = new XElement(property.Name);
                            element.Add(childElement);
                            WriteXmlObject(childValue, childElement);
                        }
                    }
                }
                else
                {
                    // Non-string values give null here and, like null strings, are not written.
                    string propValue = property.GetValue(value, null) as string;
                    if (propValue != null)
                    {
                        // Properties marked with XmlAttributeAttribute become XML attributes;
                        // ReadProperty accepts either form on reading.
                        if (property.GetCustomAttributes(typeof(XmlAttributeAttribute), false).SingleOrDefault() != null)
                        {
                            // we do have an attribute here
                            var newValue = new XAttribute(property.Name, propValue);
                            element.Add(newValue);
                        }
                        else
                        {
                            // we do have a node here
                            var newValue = new XElement(property.Name) { Value = propValue };
                            element.Add(newValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends to the list the property already holds; it neither creates nor clears that list.
        /// </summary>
        private static void ReadCollection(XElement element, string elementItemsName, PropertyInfo prop, object result)
        {
            var collection = prop.GetValue(result, null) as IList;
            if (collection == null)
            {
                Logger.ErrorFormat("Invalid structure, a collection needs to be initialized and implement IList. Property: '{0}', PropertyType: '{1}'", prop.Name, prop.PropertyType);
                throw new InvalidTaxDataException(Resources.ExceptionTextInvalidListStructure);
            }

            // The item type is the first generic argument of the declared property type, for
            // example Collection<Foo> gives Foo; a non-generic list type is rejected.
            Type collectionType = prop.PropertyType.GetGenericArguments().FirstOrDefault();

            if (collectionType == null)
            {
                Logger.ErrorFormat("Invalid structure, a collection needs to be a generic collection. Property: '{0}', PropertyType: '{1}'", prop.Name, prop.PropertyType);
                throw new InvalidTaxDataException(Resources.ExceptionTextInvalidGenericCollection);
            }

            foreach (XElement itemElement in element.Elements(elementItemsName))
            {
                object item;

                // String items take the element's raw text, without the trimming ReadProperty
                // applies.
                if (collectionType == typeof(string))
                {
                    item = itemElement.Value;
                }
                else
                {
                    item = ReadXmlObject(collectionType, itemElement);
                }

                if (item != null)
                {
                    collection.Add(item);
                }
            }
        }

        /// <summary>
        /// Writes one element named elementItemsName per non-null item; strings become the element
        /// text, other items are written recursively.
        /// </summary>
        private static void WriteCollection(XElement element, string elementItemsName, PropertyInfo prop, object result)
        {
            var collection = prop.GetValue(result, null) as IList;
            if (collection == null)
            {
                Logger.ErrorFormat("Invalid structure, a collection needs to be initialized and implement IList. Property: '{0}', PropertyType: '{1}'", prop.Name, prop.PropertyType);
                throw new InvalidTaxDataException(Resources.ExceptionTextInvalidListStructure);
            }

            foreach (object oItem in collection)
            {
                if (oItem != null)
                {
                    var itemElement = new XElement(elementItemsName);
                    element.Add(itemElement);
                    if (oItem is string)
                    {
                        itemElement.Value = (string)oItem;
                    }
                    else
                    {
                        WriteXmlObject(oItem, itemElement);
                    }
                }
            }
        }

        /// <summary>
        /// Lookup order: a child element of that name, then an attribute of that name, then, only
        /// for the name Value, the parent's own text; nothing found gives an empty string.
        /// </summary>
        private static string ReadProperty(XElement parentElement, string elementToRead)
        {
            string result = string.Empty;

            XElement writeParentElement = parentElement.Element(elementToRead);

            if (writeParentElement != null)
            {
                result = writeParentElement.Value;
            }
            else
            {
                XAttribute attribute = parentElement.Attribute(elementToRead);

                if (attribute != null)
                {
                    // found in attribute
                    result = attribute.Value;
                }
                else if (elementToRead == "Value")
                {
                    // copy value of the element
                    result = parentElement.Value;
                }
            }

            // Example: an attribute PLZ=" 1234 " with no PLZ child element returns "1234".
            return result.Trim();
        }
    }
}
