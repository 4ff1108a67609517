/*
 * Loads the custom XML parts that can be reached from a package part and answers XPath text
 * queries against them. LoadParts follows each custom-XML relationship, parses its target into a
 * CustomXmlPart and keeps it. Each part's Load takes its ID from an itemID attribute on the root
 * of a related part. SelectText tries the parts with a matching ID first, then every part, and
 * returns the first element text or attribute value found.
 */
using System;
using System.Collections.Generic;
using Dalronia.Packaging;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;

namespace Dalronia.Formatting.CustomXmlParts
{
    /// <summary>
    /// Represents a collection of the custom XML parts of a package.
    /// </summary>
    internal class CustomXmlPartCollection
    {
        #region constructors

        public CustomXmlPartCollection()
        {
        }
        #endregion //constructors

        /// <summary>
        /// Parts are added in relationship order, and repeated calls append to the same list.
        /// </summary>
        internal void LoadParts(PackagePart configurationZip)
        {
            foreach (var file in configurationZip.Relationships)
            {
                if (file.Value.Type == RelationshipType.CustomXml)
                {
                    CustomXmlPart cfg = new CustomXmlPart();
                    // Whitespace is preserved so that InnerText returns element text exactly as
                    // stored.
                    cfg.PreserveWhitespace = true;
                    cfg.Load(file.Value.GetTargetPart());
                    _configurations.Add(cfg);
                }
            }
        }

        /// <summary>
        /// Returns null when no part yields a value. A null namespaceManager selects the overload
        /// without one, so prefixed XPath expressions need a manager.
        /// </summary>
        public string SelectText(string xpath, string ID, System.Xml.XmlNamespaceManager namespaceManager)
        {
            string value = null;
            foreach (CustomXmlPart config in _configurations)
            {
                if (config.ID == ID)
                {
                    System.Xml.XmlNode selectedNode = (null == namespaceManager) ? config.SelectSingleNode(xpath) : config.SelectSingleNode(xpath, namespaceManager);
                    value = GetNodeText(selectedNode);
                    if (value != null)
                        return value;
                }
            }

            // Fallback pass: any part that matches answers, whatever its ID, including the
            // ID-matching parts already tried.
            if (value == null)
            {
                foreach (CustomXmlPart config in _configurations)
                {
                    System.Xml.XmlNode selectedNode = (null == namespaceManager) ? config.SelectSingleNode(xpath) : config.SelectSingleNode(xpath, namespaceManager);
                    value = GetNodeText(selectedNode);
                    if (value != null)
                        return value;
                }
            }

            return value;
        }
        /// <summary>
        /// Elements give InnerText, which joins all descendant text, and attributes give Value. Any
        /// other node kind, such as the text node returned by a text() step, gives null, so
        /// SelectText moves on to the next part.
        /// </summary>
        protected string GetNodeText(System.Xml.XmlNode node)
        {
            string value = null;
            if (node != null)
            {
                switch (node.NodeType)
                {
                    case System.Xml.XmlNodeType.Element:
                        value = node.InnerText;
                        return value;
                    case System.Xml.XmlNodeType.Attribute:
                        value = node.Value;
                        return value;
                }
            }

            return null;
        }


        List<CustomXmlPart> _configurations = new List<CustomXmlPart>();
    }

    /// <summary>
    /// Represents the XML document of a custom XML part.
    /// </summary>
    internal class CustomXmlPart : System.Xml.XmlDocument
    {
        public CustomXmlPart()
        {
            // With no resolver, external entities and DTD references are not fetched while
            // loading.
            XmlResolver = null;
        }

        /// <summary>
        /// Stays empty when no related part has an itemID, so such a part matches only an empty ID
        /// in SelectText.
        /// </summary>
        public string ID = "";


        /// <summary>
        /// Parses the part's stream, then walks its relationships until a related document's root
        /// has an itemID attribute. The first such value becomes ID and the walk stops.
        /// </summary>
        public virtual void Load(PackagePart configurationZip)
        {
            System.IO.Stream MemStream = configurationZip.ArchiveStream;
            if (null != MemStream)
            {
                base.Load(configurationZip.ArchiveStream);

                foreach (var item in configurationZip.Relationships)
                {
                    // Targets that do not start with the custom XML folder are cut to their text
                    // from the second slash on; a target with no slash after the first character
                    // is used as it is.
                    int slashIndex = item.Value.Target.Length > 1 ? item.Value.Target.IndexOf("/", 1) : -1;
                    // Example: "../customXml/item1.xml" gives "/customXml/item1.xml",
                    // "/customXml/item1.xml" is kept as it is, and "a" is kept because it has no
                    // slash.
                    string partName = item.Value.Target.ToLower().StartsWith("/customxml") || slashIndex < 0 ? item.Value.Target : item.Value.Target.Substring(slashIndex);
                    if (string.IsNullOrEmpty(partName))
                        continue;

                    // Targets that the parent package does not contain are skipped.
                    PackagePart otherPackage = configurationZip.ParentPackage[partName];
                    if (otherPackage == null)
                        continue;
                    else
                    {
                        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                        doc.XmlResolver = null;
                        doc.Load(otherPackage.ArchiveStream);

                        foreach (System.Xml.XmlAttribute attr in doc.DocumentElement.Attributes)
                        {
                            if (attr.LocalName == "itemID")
                            {
                                ID = attr.Value;
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
