// Types of this eCH base standard that its generated classes refer to. Those the eCH-0119 (version 3)
// classes of this part also hold are taken from there; the others no mapper reads and stay empty.
// A type that another folder of this part already holds under the same XML name and namespace
// (one class per XML type in a message) is that class, named here by a using alias; a copy stays
// where the classes differ or the serializer would meet two classes for one XML type.
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0010_f_6
{
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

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
