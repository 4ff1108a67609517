// Types of this eCH base standard that its generated classes refer to. Those the eCH-0119 (version 3)
// classes of this part also hold are taken from there; the others no mapper reads and stay empty.
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0010_f_6
{
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    /// <summary>
    /// Street, house number, zip code, town and country of an address (eCH-0010).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0010/6")]
    public class addressInformationType
    {
        public string addressLine1 { get; set; }
        public string street { get; set; }
        public string houseNumber { get; set; }
        public string postOfficeBoxText { get; set; }
        public string town { get; set; }
        public string swissZipCode { get; set; }
        public string foreignZipCode { get; set; }
        public string country { get; set; }
    }

    /// <summary>
    /// The organisation a mail address goes to (eCH-0010-f/6); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0010-f/6")]
    public class organisationMailAddressInfoType
    {
    }

    /// <summary>
    /// The person a mail address goes to (eCH-0010-f/6); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0010-f/6")]
    public class personMailAddressInfoType
    {
    }
}
