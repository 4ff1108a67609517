// Types of this eCH base standard that its generated classes refer to. Those the eCH-0119 (version 3)
// classes of this part also hold are taken from there; the others no mapper reads and stay empty.
// A type that another folder of this part already holds under the same XML name and namespace
// (one class per XML type in a message) is that class, named here by a using alias; a copy stays
// where the classes differ or the serializer would meet two classes for one XML type.
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0011_f_8
{
    using datePartiallyKnownType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.datePartiallyKnownType;
    using maritalDataType = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.maritalDataType;
    using maritalStatusType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.maritalStatusType;
    using namedPersonIdType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.namedPersonIdType;
    using partnershipAbolitionType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.partnershipAbolitionType;
    using personIdentificationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.personIdentificationType;
    using separationDataType = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.separationDataType;
    using separationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.separationType;
    using sexType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.sexType;

    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    /// <summary>
    /// Which element of <see cref="nameDataType"/> holds the foreign name.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8", IncludeInSchema = false)]
    public enum ItemChoiceType1
    {
        declaredForeignName,
        nameOnForeignPassport
    }

    /// <summary>
    /// Birth of a person (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class birthDataType
    {
    }

    /// <summary>
    /// Contact of a person (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class contactDataType
    {
    }

    /// <summary>
    /// Death of a person (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class deathDataType
    {
    }

    /// <summary>
    /// A foreign name of a person (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class foreignerNameType
    {
    }

    /// <summary>
    /// A main residence (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class mainResidenceType
    {
    }

    /// <summary>
    /// Nationality of a person (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class nationalityDataType
    {
    }

    /// <summary>
    /// Another residence (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class otherResidenceType
    {
    }

    /// <summary>
    /// A place of origin (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class placeOfOriginType
    {
    }

    /// <summary>
    /// Religion of a person (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class religionDataType
    {
    }

    /// <summary>
    /// Residence permit of a person (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class residencePermitDataType
    {
    }

    /// <summary>
    /// A secondary residence (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class secondaryResidenceType
    {
    }
}
