// Types of this eCH base standard that its generated classes refer to. Those the eCH-0119 (version 3)
// classes of this part also hold are taken from there; the others no mapper reads and stay empty.
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0046_f_4
{
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    /// <summary>
    /// A postal address (eCH-0010): the person or organisation and where it lives.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0010/6")]
    public class addressType
    {
        public postalAddressType postalAddress { get; set; }
    }

    /// <summary>
    /// A person id of a register (eCH-0044).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0044/4")]
    public class namedPersonIdType
    {
        public string personIdCategory { get; set; }
        public string personId { get; set; }
    }

    /// <summary>
    /// The addressee and the address information of a postal address (eCH-0010).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0010/6")]
    public class postalAddressType
    {
        public addressInformationType addressInformation { get; set; }
    }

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
    /// The period a contact is valid (eCH-0046-f/4); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0046-f/4")]
    public class dateRangeType
    {
    }

    /// <summary>
    /// Category of an e-mail address (eCH-0046-f/4); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0046-f/4")]
    public class emailCategoryType
    {
    }

    /// <summary>
    /// Category of an internet address (eCH-0046-f/4); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0046-f/4")]
    public class internetCategoryType
    {
    }

    /// <summary>
    /// Category of a phone number (eCH-0046-f/4); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0046-f/4")]
    public class phoneCategoryType
    {
    }
}
