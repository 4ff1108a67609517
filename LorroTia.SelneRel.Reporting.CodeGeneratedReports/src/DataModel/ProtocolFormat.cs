/*
 * Holds a single format name, which is written as the name attribute.
 */
using System;
using System.Xml.Serialization;

namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel
{
    [Serializable]
    public class ProtocolFormat
    {
        [XmlAttribute("name")]
        public string Name { get; set; }
    }
}
