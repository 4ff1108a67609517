namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// A tax return read form field by form field, with its eCH-0119 and eCH-0196 totals. Written from its reader
    /// (SelneRel/.../Mapping/DataAccessHelper.cs): only the parts it reads.
    /// </summary>
    [XmlRoot("taxReturn")]
    public class taxReturn
    {
        [XmlArray("content")]
        [XmlArrayItem("documentItem")]
        public taxReturnContent.documentItem[] content { get; set; }

        public taxReturnECH0119 eCH0119 { get; set; }

        public taxReturnECH0196 eCH0196 { get; set; }
    }

    public class taxReturnContent
    {
        /// <summary>
        /// One form of the return (or one copy of it, by attachment or document number) and its fields.
        /// </summary>
        public class documentItem
        {
            [XmlAttribute]
            public int formId { get; set; }

            [XmlAttribute]
            public int attachmentId { get; set; }

            [XmlAttribute]
            public int documentNumber { get; set; }

            [XmlElement("item")]
            public attributsType[] items { get; set; }
        }
    }

    /// <summary>
    /// One field of a form: its file number, field number and second field number, and its text.
    /// </summary>
    public class attributsType
    {
        [XmlAttribute]
        public int fileNumber { get; set; }

        [XmlAttribute]
        public int fieldNumber { get; set; }

        [XmlAttribute]
        public int fieldNumber2 { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    public class taxReturnECH0119
    {
        public decimal? totalTaxableIncome { get; set; }
    }

    public class taxReturnECH0196
    {
        public decimal? totalNetIncome { get; set; }

        public decimal? totalTaxableValue { get; set; }

        public decimal? totalNetValue { get; set; }

        public DateTime? referenceDate { get; set; }
    }
}
