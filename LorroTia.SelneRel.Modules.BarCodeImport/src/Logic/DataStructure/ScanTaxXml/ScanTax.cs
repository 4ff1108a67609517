using System;
using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.ScanTaxXml
{
    /// <summary>
    /// A ScanTax document (LU): the tax year, the subject and the values of the forms. A form info is
    /// one area (group) of a form (identification); each item is one value: field number (bref), sub
    /// field (fref) and row (seq).
    /// </summary>
    [XmlRoot("ScanTax", Namespace = "", IsNullable = false)]
    public class ScanTax
    {
        public ScanTaxInterface Interface { get; set; }

        public ScanTaxSubject Subject { get; set; }

        [XmlElement("FormInfo")]
        public ScanTaxFormInfo[] FormInfo { get; set; }
    }

    public class ScanTaxInterface
    {
        [XmlAttribute]
        public int taxYear { get; set; }
    }

    public class ScanTaxSubject
    {
        public string name { get; set; }

        public string city { get; set; }

        public ushort? zipCode { get; set; }

        public DateTime? dateOfBirth { get; set; }
    }

    public class ScanTaxFormInfo
    {
        [XmlAttribute]
        public int identification { get; set; }

        [XmlAttribute]
        public byte group { get; set; }

        [XmlElement("value")]
        public ScanTaxValue[] Items { get; set; }
    }

    public class ScanTaxValue
    {
        [XmlAttribute]
        public int bref { get; set; }

        [XmlAttribute]
        public int fref { get; set; }

        [XmlAttribute]
        public int seq { get; set; }

        [XmlText]
        public string Value { get; set; }
    }
}
