/*
 * Carries a report's header data, meaning title, subtitle, names, date, version and page count,
 * each written as its own child element under the names given in the attributes.
 */
using System;
using System.Xml.Serialization;

namespace LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel
{
    [Serializable]
    public class ProtocolHeader
    {
        [XmlElement("title")]
        public string Title { get; set; }

        [XmlElement("subtitle")]
        public string Subtitle { get; set; }

        [XmlElement("person")]
        public string Person { get; set; }

        /// <summary>
        /// DateTime is written in the XML Schema dateTime text form.
        /// </summary>
        [XmlElement("date")]
        public DateTime Date { get; set; }

        [XmlElement("consultant")]
        public string Consultant { get; set; }

        [XmlElement("kuerzel")]
        public string Kuerzel { get; set; }

        [XmlElement("version")]
        public string Version { get; set; }

        /// <summary>
        /// An int, so it is written as 0 when never set.
        /// </summary>
        [XmlElement("pagecount")]
        public int Pagecount { get; set; }
    }
}
