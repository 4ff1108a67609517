// Types of this eCH base standard that its generated classes refer to. Those the eCH-0119 (version 3)
// classes of this part also hold are taken from there; the others no mapper reads and stay empty.
// A type that another folder of this part already holds under the same XML name and namespace
// (one class per XML type in a message) is that class, named here by a using alias; a copy stays
// where the classes differ or the serializer would meet two classes for one XML type.
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0046_f_4
{
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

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
