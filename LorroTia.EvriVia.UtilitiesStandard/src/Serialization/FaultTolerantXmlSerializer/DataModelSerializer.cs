/*
 * Maps an object graph rooted at T to and from XML, using reflection metadata that is built once
 * per T when Instance is first used. The constructor starts from T and follows its public
 * class-typed properties and generic list item types. It collects each class marked with
 * DataModelClassAttribute that has a parameterless constructor into a dictionary keyed by simple
 * type name, then classifies every public property as primitive, child, child list or primitive
 * list and records its required flag and version range. Deserialize parses the XML, checks the
 * root name, reads an optional document version from a root child element and fills new objects
 * recursively through ReadObject. Conversion or setter failures throw for required properties and
 * only warn for optional ones. Serialize first stamps the current model version into the root
 * object and then writes elements recursively through WriteObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Logic;
using LorroTia.EvriVia.UtilitiesStandard.Properties;
using PropertyInfo = LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Logic.PropertyInfo;

namespace LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer
{
    /// <summary>
    /// Hilfklasse, um die Serialisierung und Deserialisierung von diesem mit FT von XML auf das zugrundeliegende Datenmodell zu mappen
    /// </summary>
    /// <typeparam name="T">Typ des Root-Objektes der Serialisierung</typeparam>
    public class DataModelSerializer<T> where T : class
    {
        private static readonly ILogger Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Thread-safe lazy creation makes the reflection analysis run once per closed type T, even
        /// when several threads ask for Instance at the same time. Static fields of a generic class
        /// exist per closed type, so each T has its own instance.
        /// </summary>
        private static readonly Lazy<DataModelSerializer<T>> LazyInstance = new Lazy<DataModelSerializer<T>>(() =>
        {
            return new DataModelSerializer<T>();
        }, LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// Stays null when T has no parameterless constructor, because the root is then never added
        /// to the dictionary. Every read and write path checks this and fails with the
        /// data-model-invalid message.
        /// </summary>
        private ClassInfo rootClass;

        /// <summary>
        /// Taken from DataModelVersionAttribute on T. It is null when that attribute is absent, and
        /// then writing stamps no version and filters no properties.
        /// </summary>
        private int? currentDataStructureVersion;

        /// <summary>
        /// Name of the root property carrying DataModelCurrentVersionAttribute. Reading uses it to
        /// find the document's version element, and it is set only when T also has a version
        /// attribute.
        /// </summary>
        private string currentDocumentVersionElementName;

        /// <summary>
        /// Setter of that same root property, which writing uses to stamp
        /// currentDataStructureVersion into the root object.
        /// </summary>
        private MethodInfo currentDocumentVersionSetter;

        /// <summary>
        /// Keys are simple Type.Name values compared ordinally, so namespaces play no part.
        /// AddClass keeps the first class found for a name and ignores later ones. The same names
        /// serve as list item element names. The dictionary is filled only in the constructor.
        /// </summary>
        private readonly Dictionary<string, ClassInfo> classNameToKnownClasses = new Dictionary<string, ClassInfo>(StringComparer.Ordinal);

        /// <summary>
        /// Private, so the only instance for T is the one reached through Instance.
        /// </summary>
        private DataModelSerializer()
        {
            this.AnalyzeDataStructure();
        }

        public static DataModelSerializer<T> Instance
        {
            get
            {
                return LazyInstance.Value;
            }
        }

        /// <summary>
        /// Only parses the text and compares the root element name with the root class, without
        /// reading any property, so true does not guarantee that Deserialize succeeds. Any
        /// exception, including a parse error, yields false, but null or empty input throws
        /// ArgumentNullException.
        /// </summary>
        public bool CanRead(string xmlContent)
        {
            if (string.IsNullOrEmpty(xmlContent))
            {
                throw new ArgumentNullException("xmlContent");
            }

            // No external logger is attached; the handler is only needed by ValidateStructure to
            // build its exceptions.
            DataModelSerializerErrorHandler errorHandler = this.CreateErrorHandler(null);

            try
            {
                XDocument document = XDocument.Parse(xmlContent);
                this.ValidateStructure(document, errorHandler);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same check as CanRead, applied to a file; I/O errors such as a missing file also yield
        /// false.
        /// </summary>
        public bool CanReadFromFile(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            DataModelSerializerErrorHandler errorHandler = this.CreateErrorHandler(null);

            try
            {
                XDocument document = XDocument.Load(path);
                this.ValidateStructure(document, errorHandler);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Load failures are logged and rethrown through the handler. A loaded document then takes
        /// the same path as Deserialize.
        /// </summary>
        public T DeserializeFromFile(string path, IDeserializeErrorLogger errorLogger = null)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            DataModelSerializerErrorHandler errorHandler = this.CreateErrorHandler(errorLogger);

            XDocument document;
            try
            {
                document = XDocument.Load(path);
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ErrorMessageCannotLoadFile, path, ex.Message);
                // The handler logs the failure with the original exception and returns the
                // exception that is thrown here.
                throw errorHandler.LogErrorExceptionAndCreateException(errorMessage, ex, "Cannot load XML file '{0}'", path);
            }

            return this.Deseralize(document, errorHandler);
        }

        public T Deserialize(string xmlContent, IDeserializeErrorLogger errorLogger = null)
        {
            if (string.IsNullOrEmpty(xmlContent))
            {
                throw new ArgumentNullException("xmlContent");
            }

            DataModelSerializerErrorHandler errorHandler = this.CreateErrorHandler(errorLogger);

            XDocument document;
            try
            {
                document = XDocument.Parse(xmlContent);
            }
            catch (Exception ex)
            {
                // The whole XML text is placed in the message.
                string errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ErrorMessageCannotLoadXMLContent, xmlContent, ex.Message);
                throw errorHandler.LogErrorExceptionAndCreateException(errorMessage, ex, "Cannot load XML content '{0}'", xmlContent);
            }

            return this.Deseralize(document, errorHandler);
        }

        /// <summary>
        /// The version property of value is overwritten before writing. Save writes the UTF-8
        /// declaration created in SerializeNewDocument.
        /// </summary>
        public void SerializeToFile(T value, string path)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            XDocument document = this.SerializeNewDocument(value);
            document.Save(path);
        }

        public string Serialize(T value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // XDocument.ToString leaves out the XML declaration, so this string starts at the root
            // element, unlike the file written by SerializeToFile.
            return this.SerializeNewDocument(value).ToString();
        }

        /// <summary>
        /// Lists every enum in T's assembly that is marked with DataModelEnumAttribute, whether or
        /// not T uses it. Each enum name is followed by its values indented five spaces and two
        /// blank lines. For an enum Color with Red and Green this gives "Color", "     Red", "
        /// Green", "", "".
        /// </summary>
        public string GetEnumValues()
        {
            Type[] types = typeof(T).Assembly.GetTypes();

            StringBuilder result = new StringBuilder();
            foreach (Type type in types)
            {
                if (type.IsEnum && ReflectionHelperNet40Legacy.GetAttribute<DataModelEnumAttribute>(type) != null)
                {
                    result.AppendLine(type.Name);
                    foreach (object value in Enum.GetValues(type))
                    {
                        result.AppendLine(string.Format(CultureInfo.InvariantCulture, "     {0}", value));
                    }

                    result.AppendLine();
                    result.AppendLine();
                }
            }

            return result.ToString();
        }

        private T Deseralize(XDocument document, DataModelSerializerErrorHandler errorHandler)
        {
            // Validation comes first, so a wrong root element fails before any version lookup or
            // object creation.
            this.ValidateStructure(document, errorHandler);

            int? documentVersion = null;
            if (!string.IsNullOrEmpty(this.currentDocumentVersionElementName))
            {
                // SingleOrDefault throws when two root children share the version name, and that
                // exception leaves Deserialize. A missing element or non-integer text, such as
                // "v3", leaves documentVersion null, which turns off version filtering so every
                // property is read; "3" gives 3.
                XElement versionElement = document.Root.Elements().SingleOrDefault(e => string.Equals(e.Name.LocalName, this.currentDocumentVersionElementName, StringComparison.Ordinal));
                int versionNumber;

                if (versionElement != null && int.TryParse(versionElement.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out versionNumber))
                {
                    documentVersion = versionNumber;
                }
            }

            // The root ClassInfo was built from T itself, so the cast yields the created object.
            return this.ReadObject(this.rootClass, document.Root, errorHandler, documentVersion) as T;
        }

        /// <summary>
        /// Checks the analyzed model first, so an unusable T fails no matter what the document
        /// holds. Only the local name of the root is compared; for a T named Project, a root
        /// &lt;Project&gt; passes in any namespace.
        /// </summary>
        private void ValidateStructure(XDocument document, DataModelSerializerErrorHandler errorHandler)
        {
            if (this.rootClass == null)
            {
                throw errorHandler.LogErrorAndCreateException(Resources.ErrorMessageDataModelInvalid, "Cannot deserialize type '{0}', it's not a valid data model", typeof(T).Name);
            }

            if (document.Root == null)
            {
                throw errorHandler.LogErrorAndCreateException(Resources.ErrorMessageXmlFileInvalid, "Cannot load XML file, the root node is missing");
            }

            if (document.Root.Name.LocalName != this.rootClass.ClassName)
            {
                throw errorHandler.LogErrorAndCreateException(Resources.ErrorMessageDataNotCompatible, "Cannot load XML file, the root node must be '{0}' but is '{1}'", this.rootClass.ClassName, document.Root.Name.LocalName);
            }
        }

        private DataModelSerializerErrorHandler CreateErrorHandler(IDeserializeErrorLogger errorLogger)
        {
            return new DataModelSerializerErrorHandler(errorLogger);
        }

        private XDocument SerializeNewDocument(T value)
        {
            // Created without a logger; it is used only to build the exception for an unusable T.
            DataModelSerializerErrorHandler logger = new DataModelSerializerErrorHandler(null);

            if (this.rootClass == null)
            {
                throw logger.LogErrorAndCreateException(Resources.ErrorMessageDataModelInvalid, "Cannot serialize type '{0}', it's not a valid data model", typeof(T).Name);
            }

            XDocument document = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"));

            XElement rootElement = new XElement(this.rootClass.ClassName);
            document.Add(rootElement);

            // Set the current data structure version on the root object
            if (this.currentDocumentVersionSetter != null && this.currentDataStructureVersion.HasValue)
            {
                // This changes the caller's object. The boxed int? arrives at the setter as a
                // plain int because HasValue was checked.
                currentDocumentVersionSetter.Invoke(value, new object[] { this.currentDataStructureVersion });
            }

            // The same version drives property filtering, so properties whose range excludes the
            // current version are not written.
            this.WriteObject(rootElement, value, this.currentDataStructureVersion);
            return document;
        }

        /// <summary>
        /// The parameterless constructor is certain to exist, because AddClassToKnownClasses admits
        /// only such classes. Properties without a matching element keep the values the constructor
        /// set, and elements matching no property are ignored.
        /// </summary>
        private object ReadObject(ClassInfo classInfo, XElement element, DataModelSerializerErrorHandler errorHandler, int? documentVersion)
        {
            object result = Activator.CreateInstance(classInfo.ClassType);

            List<XElement> childElements = element.Elements().ToList();

            foreach (PropertyInfo property in classInfo.Properties)
            {
                // ignore the property if the version doesn not match to the document version
                if (documentVersion.HasValue)
                {
                    // The valid range is inclusive at both ends. With ValidFromVersion 2 and
                    // ValidToVersion 4, document version 3 is read while versions 1 and 5 skip the
                    // property. A skipped property is also never checked as required.
                    if (property.ValidFromVersion > documentVersion.Value)
                    {
                        continue;
                    }

                    if (property.ValidToVersion < documentVersion.Value)
                    {
                        continue;
                    }
                }

                // Matching is by local name; two elements with the same property name make
                // SingleOrDefault throw, and nothing here catches it.
                XElement propertyElement = childElements.SingleOrDefault(e => string.Equals(e.Name.LocalName, property.PropertyName, StringComparison.Ordinal));
                if (propertyElement != null)
                {
                    if (property.PropertyType == PropertyType.Primitive)
                    {
                        // A string element that contains child elements is read as raw inner XML,
                        // so its markup is kept instead of being flattened to text.
                        if (property.Property.PropertyType == typeof(string) && propertyElement.HasElements)
                        {
                            this.ReadPrimitiveRawProperty(errorHandler, propertyElement, property, result);
                        }
                        else
                        {
                            this.ReadPrimitiveProperty(errorHandler, propertyElement, property, result);
                        }
                    }
                    else if (property.PropertyType == PropertyType.Child)
                    {
                        this.ReadChildProperty(errorHandler, property, propertyElement, result, documentVersion);
                    }
                    else if (property.PropertyType == PropertyType.ChildList || property.PropertyType == PropertyType.PrimitiveChildList)
                    {
                        this.ReadCollectionProperty(errorHandler, property, result, propertyElement, documentVersion);
                    }
                }
                else if (property.Required)
                {
                    // Only an absent element counts as missing; an element with unreadable content
                    // is handled by the conversion code instead.
                    string errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ErrorMessageRequiredPropertyDoesNotExists, property.PropertyName);
                    throw errorHandler.LogErrorAndCreateException(errorMessage, "No element found for mandatory property '{0}'", property.PropertyName);
                }
            }

            return result;
        }

        private void ReadPrimitiveProperty(DataModelSerializerErrorHandler errorHandler, XElement propertyElement, PropertyInfo property, object result)
        {
            object value = this.GetPropertyValueFromXmlElement(errorHandler, propertyElement, property, result);
            this.SetPropertyValue(errorHandler, property, result, value);
        }

        private void ReadPrimitiveRawProperty(DataModelSerializerErrorHandler errorHandler, XElement propertyElement, PropertyInfo property, object result)
        {
            using (XmlReader reader = propertyElement.CreateReader())
            {
                // MoveToContent puts the reader on the property element itself, so ReadInnerXml
                // returns its children with their markup. For <Note>a<b>c</b></Note> the value is
                // "a<b>c</b>".
                reader.MoveToContent();
                string value = reader.ReadInnerXml();
                this.SetPropertyValue(errorHandler, property, result, value);
            }
        }

        private void ReadChildProperty(DataModelSerializerErrorHandler errorHandler, PropertyInfo property, XElement propertyElement, object result, int? documentVersion)
        {
            ClassInfo childClassInfo;
            // Lookup is by the declared property type's simple name. When nothing is found, the
            // failure goes only to the static Logger, not to the error handler, and the property
            // keeps its constructor value.
            if (this.classNameToKnownClasses.TryGetValue(property.Property.PropertyType.Name, out childClassInfo))
            {
                var value = this.ReadObject(childClassInfo, propertyElement, errorHandler, documentVersion);
                this.SetPropertyValue(errorHandler, property, result, value);
            }
            else
            {
                Logger.ErrorFormat("Cannot find child class for property '{0}' of type '{1}'", property.PropertyName, property.Property.PropertyType.Name);
            }
        }

        private void ReadCollectionProperty(DataModelSerializerErrorHandler errorHandler, PropertyInfo property, object result, XElement propertyElement, int? documentVersion)
        {
            ClassInfo childPropertyClassInfo;
            // A list counts as a child-class list when its item type name is a known model class;
            // otherwise it is read only if it was classified as a primitive list.
            bool isChildClassList = this.classNameToKnownClasses.TryGetValue(property.ChildListItemPropertyTypeName, out childPropertyClassInfo);

            if (isChildClassList || property.PropertyType == PropertyType.PrimitiveChildList)
            {
                // An existing list, for example one created in the constructor, is reused and the
                // new items are appended after its current contents. Because no setter is called
                // then, get-only collection properties can still be filled.
                IList list = property.Getter.Invoke(result, null) as IList;
                if (list == null)
                {
                    // The declared property type is instantiated directly, so this needs a
                    // concrete list type with a parameterless constructor.
                    list = Activator.CreateInstance(property.Property.PropertyType) as IList;
                    this.SetPropertyValue(errorHandler, property, result, list);
                }

                if (list != null)
                {
                    string childListItemPropertyTypeName = property.ChildListItemPropertyTypeName;
                    // Only children named after the item type are read; for List<int> Counts the
                    // expected form is <Counts><Int32>1</Int32></Counts>, and any other children
                    // are ignored.
                    foreach (XElement listItemElement in propertyElement.Elements().Where(e => string.Equals(e.Name.LocalName, childListItemPropertyTypeName, StringComparison.Ordinal)))
                    {
                        // Primitive items are converted with the item-type converter that
                        // AnalyzeProperties stored for primitive lists.
                        object listItem = isChildClassList ? this.ReadObject(childPropertyClassInfo, listItemElement, errorHandler, documentVersion) : this.GetPropertyValueFromXmlElement(errorHandler, listItemElement, property, result);
                        list.Add(listItem);
                    }
                }
            }
        }

        /// <summary>
        /// Any exception from the setter call is caught. This includes the one raised when a
        /// property has no public setter and Setter is null. A required property then throws; an
        /// optional one only warns, and the target keeps its previous value.
        /// </summary>
        private void SetPropertyValue(DataModelSerializerErrorHandler errorHandler, PropertyInfo property, object targetObject, object propertyValue)
        {
            try
            {
                property.Setter.Invoke(targetObject, new object[] { propertyValue });
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ErrorMessagePropertyNotSet, property.PropertyName);
                if (property.Required)
                {
                    throw errorHandler.LogErrorExceptionAndCreateException(errorMessage, ex, "Cannot set property '{0}'", property.PropertyName);
                }
                else
                {
                    errorHandler.WarnException(propertyValue, property, errorMessage, ex, "Cannot set property '{0}'", property.PropertyName);
                }
            }
        }

        private object GetPropertyValueFromXmlElement(DataModelSerializerErrorHandler errorHandler, XElement propertyElement, PropertyInfo property, object result)
        {
            // XElement.Value joins all descendant text, so any nested markup is dropped here.
            string propertyValueToConvert = propertyElement.Value;

            object propertyValue;
            try
            {
                // The invariant culture makes "1.5" read as 1.5 for a double whatever the current
                // culture is. An empty element gives "", which a string converter accepts but an
                // int converter rejects.
                propertyValue = property.PrimitiveTypeConverter.ConvertFromInvariantString(propertyValueToConvert);
            }
            catch (Exception)
            {
                string errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ErrorMessageValueCouldNotBeRead, property.PropertyName, propertyValueToConvert);

                if (property.Required)
                {
                    // For a primitive list this also fires for a single unreadable item, and the
                    // message then names the list type rather than the item type.
                    throw errorHandler.LogErrorAndCreateException(errorMessage, "Cannot convert value '{0}' of mandantory property '{1}' with type '{2}'", propertyValueToConvert, property.PropertyName, property.Property.PropertyType.Name);
                }
                else
                {
                    // An optional property with an unreadable value falls back to the default of
                    // its type (the item type for a primitive list), for example 0 for int or null
                    // for a reference type, and the value is still assigned.
                    Type listItemType;
                    propertyValue = property.PropertyType == PropertyType.PrimitiveChildList && this.TryGetGenericTypeOfListType(property.Property.PropertyType, out listItemType) ? listItemType.GetDefault() : property.Property.PropertyType.GetDefault();
                    errorHandler.Warn(result, property, errorMessage, "Cannot convert value '{0}' of property '{1}' with type '{2}'", propertyValueToConvert, property.PropertyName, property.Property.PropertyType.Name);
                }
            }

            return propertyValue;
        }

        private void WriteObject(XElement element, object value, int? documentVersion)
        {
            // Lookup uses the runtime type name, so an instance whose class name is not a known
            // model class gets an element with no content.
            string className = value.GetType().Name;

            ClassInfo classInfo;
            if (this.classNameToKnownClasses.TryGetValue(className, out classInfo))
            {
                foreach (PropertyInfo propertyInfo in classInfo.Properties)
                {
                    // ignore the property if the version doesn not match to the document version
                    if (documentVersion.HasValue)
                    {
                        // HasValue was checked above, so these lifted comparisons use the same
                        // inclusive range as ReadObject.
                        if (propertyInfo.ValidFromVersion > documentVersion)
                        {
                            continue;
                        }

                        if (propertyInfo.ValidToVersion < documentVersion)
                        {
                            continue;
                        }
                    }

                    object propertyValue = propertyInfo.Getter.Invoke(value, null);

                    // A null value produces no element, so reading the document back leaves the
                    // constructor's value, and a required property then fails as missing.
                    if (propertyValue != null)
                    {
                        XElement newElement = new XElement(propertyInfo.PropertyName);
                        element.Add(newElement);

                        if (propertyInfo.PropertyType == PropertyType.Primitive)
                        {
                            this.WritePrimitiveProperty(propertyInfo, propertyValue, newElement);
                        }
                        else if (propertyInfo.PropertyType == PropertyType.Child)
                        {
                            this.WriteChildProperty(propertyValue, newElement, documentVersion);
                        }
                        else if (propertyInfo.PropertyType == PropertyType.ChildList || propertyInfo.PropertyType == PropertyType.PrimitiveChildList)
                        {
                            this.WriteChildList(propertyValue, propertyInfo, newElement, documentVersion);
                        }
                    }
                }
            }
        }

        private void WritePrimitiveProperty(PropertyInfo propertyInfo, object propertyValue, XElement newElement)
        {
            // A null result leaves the element empty, written as <Name />.
            string propertyText = propertyInfo.PrimitiveTypeConverter.ConvertToInvariantString(propertyValue);
            if (propertyText != null)
            {
                newElement.Value = propertyText;
            }
        }

        private void WriteChildProperty(object propertyValue, XElement newElement, int? documentVersion)
        {
            if (propertyValue != null)
            {
                this.WriteObject(newElement, propertyValue, documentVersion);
            }
        }

        /// <summary>
        /// A value that is not an IList leaves the property element empty. Each item element is
        /// named after the item type, which is the name ReadCollectionProperty filters on.
        /// </summary>
        private void WriteChildList(object propertyValue, PropertyInfo propertyInfo, XElement newElement, int? documentVersion)
        {
            if (propertyValue != null)
            {
                IList list = propertyValue as IList;

                if (list != null)
                {
                    foreach (object listItem in list)
                    {
                        XElement listItemElement = new XElement(propertyInfo.ChildListItemPropertyTypeName);
                        newElement.Add(listItemElement);

                        if (propertyInfo.PropertyType == PropertyType.ChildList)
                        {
                            this.WriteObject(listItemElement, listItem, documentVersion);
                        }
                        else if (propertyInfo.PropertyType == PropertyType.PrimitiveChildList)
                        {
                            this.WritePrimitiveProperty(propertyInfo, listItem, listItemElement);
                        }
                    }
                }
            }
        }

        #region Helper for class initialization

        /// <summary>
        /// The order matters. All classes must be known before properties are classified, since
        /// Child and ChildList depend on dictionary membership, and the root properties must exist
        /// before AnalyzeRootClass searches them for the version property.
        /// </summary>
        private void AnalyzeDataStructure()
        {
            // Analyze used classes and properties
            Type type = typeof(T);
            // The root goes in without the DataModelClassAttribute check that AddClass applies to
            // every other class.
            this.AddClassToKnownClasses(type);
            this.AnalyzeTypeForChildrenClasses(type);
            this.classNameToKnownClasses.Values.ForEach(this.AnalyzeProperties);
            this.AnalyzeRootClass();
        }

        private void AnalyzeTypeForChildrenClasses(Type type)
        {
            // Type.IsPublic is false for nested types, so a model class nested in another type is
            // not discovered here. String passes this test but is then rejected by the attribute
            // check in AddClass.
            foreach (System.Reflection.PropertyInfo propertyInfo in type.GetProperties())
            {
                Type propertyType = propertyInfo.PropertyType;
                if (propertyType.IsClass && propertyType.IsPublic)
                {
                    Type listItemType;
                    // For a generic list, the item type is followed instead of the list itself. A
                    // list whose item type cannot be found is passed on as a class and is then
                    // kept only if it carries the attribute.
                    if (typeof(IList).IsAssignableFrom(propertyType) && TryGetGenericTypeOfListType(propertyType, out listItemType))
                    {
                        this.AddClass(listItemType);
                    }
                    else
                    {
                        this.AddClass(propertyType);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first generic argument. For a non-generic list it walks up base types while
        /// they implement IList; for class ItemList : List&lt;Item&gt; the result is Item.
        /// </summary>
        private bool TryGetGenericTypeOfListType(Type listType, out Type listItemType)
        {
            if (listType.IsGenericType)
            {
                Type[] genericArgs = listType.GetGenericArguments();

                if (genericArgs.Length > 0)
                {
                    listItemType = genericArgs[0];
                    return true;
                }
                else
                {
                    listItemType = null;
                    return false;
                }
            }
            else
            {
                Type baseType = listType.BaseType;
                if (baseType != null && typeof(IList).IsAssignableFrom(baseType))
                {
                    return TryGetGenericTypeOfListType(baseType, out listItemType);
                }
                else
                {
                    listItemType = null;
                    return false;
                }
            }
        }

        private void AddClass(Type classType)
        {
            // Once a name is in the dictionary, later references to it stop here, which ends the
            // recursion when model classes refer to each other.
            if (!this.classNameToKnownClasses.ContainsKey(classType.Name) && ReflectionHelperNet40Legacy.GetAttribute<DataModelClassAttribute>(classType) != null)
            {
                this.AddClassToKnownClasses(classType);
                this.AnalyzeTypeForChildrenClasses(classType);
            }
        }

        private void AddClassToKnownClasses(Type type)
        {
            // A class without a parameterless constructor is only logged and left out. For the
            // root this leaves rootClass null.
            if (type.GetConstructor(Type.EmptyTypes) != null)
            {
                string className = type.Name;
                ClassInfo classInfo = new ClassInfo() { ClassName = className, ClassType = type };
                this.classNameToKnownClasses.Add(className, classInfo);
            }
            else
            {
                Logger.ErrorFormat("Analyzing data structure: Data model class '{0}' has no empty constructor and will be ignored", type.Name);
            }
        }

        private void AnalyzeRootClass()
        {
            string rootClassName = typeof(T).Name;
            // The out argument writes the field directly, so rootClass becomes null when T was not
            // admitted.
            if (this.classNameToKnownClasses.TryGetValue(rootClassName, out this.rootClass))
            {
                DataModelVersionAttribute versionAttribute = ReflectionHelperNet40Legacy.GetAttribute<DataModelVersionAttribute>(this.rootClass.ClassType);

                if (versionAttribute != null)
                {
                    this.currentDataStructureVersion = versionAttribute.Version;

                    foreach (var property in this.rootClass.Properties)
                    {
                        // If several root properties carry the current-version attribute, the last
                        // one in Properties order wins.
                        if (ReflectionHelperNet40Legacy.GetAttribute<DataModelCurrentVersionAttribute>(property.Property) != null)
                        {
                            this.currentDocumentVersionElementName = property.PropertyName;
                            this.currentDocumentVersionSetter = property.Setter;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one PropertyInfo per public instance property and adds it to classInfo. The
        /// getter and setter are null when the matching public accessor is missing.
        /// </summary>
        private void AnalyzeProperties(ClassInfo classInfo)
        {
            foreach (System.Reflection.PropertyInfo property in classInfo.ClassType.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetField | BindingFlags.GetField))
            {
                PropertyInfo propertyInfo = new PropertyInfo()
                {
                    Property = property,
                    PropertyName = property.Name,
                    Getter = property.GetGetMethod(),
                    Setter = property.GetSetMethod()
                };

                Type propertyType = property.PropertyType;

                PropertyType? propertyTypeInfo;

                ClassInfo ignored;
                // Child is decided only by the simple type name matching a known class.
                if (this.classNameToKnownClasses.TryGetValue(propertyType.Name, out ignored))
                {
                    propertyTypeInfo = Logic.PropertyType.Child;
                }
                else
                {
                    Type genericType;
                    Type propertyTypeParameter = property.PropertyType;

                    if (typeof(IList).IsAssignableFrom(propertyTypeParameter) && this.TryGetGenericTypeOfListType(propertyTypeParameter, out genericType))
                    {
                        if (this.classNameToKnownClasses.TryGetValue(genericType.Name, out ignored))
                        {
                            // For List<Item>, where Item is a model class, items are written and
                            // read as <Item> elements.
                            propertyTypeInfo = Logic.PropertyType.ChildList;
                            propertyInfo.ChildListItemPropertyTypeName = genericType.Name;
                        }
                        else
                        {
                            // For List<string> Tags, the item elements are named String, and the
                            // converter for string turns each item into text and back.
                            propertyTypeInfo = Logic.PropertyType.PrimitiveChildList;
                            propertyInfo.ChildListItemPropertyTypeName = genericType.Name;
                            propertyInfo.PrimitiveTypeConverter = TypeDescriptor.GetConverter(genericType);
                        }
                    }
                    else
                    {
                        // Everything else, including enums and classes that are not model classes,
                        // is stored as element text through its TypeDescriptor converter.
                        propertyTypeInfo = Logic.PropertyType.Primitive;
                        propertyInfo.PrimitiveTypeConverter = TypeDescriptor.GetConverter(propertyType);
                    }
                }

                if (propertyTypeInfo.HasValue)
                {
                    propertyInfo.PropertyType = propertyTypeInfo.Value;

                    // Attributes that are absent leave the corresponding PropertyInfo defaults
                    // unchanged.
                    if (ReflectionHelperNet40Legacy.GetAttribute<DataModelRequiredAttribute>(property) != null)
                    {
                        propertyInfo.Required = true;
                    }

                    var validFromVersionAttribute = ReflectionHelperNet40Legacy.GetAttribute<DataModelValidFromVersionAttribute>(property);
                    if (validFromVersionAttribute != null)
                    {
                        propertyInfo.ValidFromVersion = validFromVersionAttribute.Version;
                    }

                    var validToVersionAttribute = ReflectionHelperNet40Legacy.GetAttribute<DataModelValidToVersionAttribute>(property);
                    if (validToVersionAttribute != null)
                    {
                        propertyInfo.ValidToVersion = validToVersionAttribute.Version;
                    }

                    classInfo.Properties.Add(propertyInfo);
                }
            }
        }

        #endregion
    }
}
