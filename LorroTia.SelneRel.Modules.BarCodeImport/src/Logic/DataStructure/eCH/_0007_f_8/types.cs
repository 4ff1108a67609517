// Types of this eCH base standard that its generated classes refer to. Those the eCH-0119 (version 3)
// classes of this part also hold are taken from there; the others no mapper reads and stay empty.
// A type that another folder of this part already holds under the same XML name and namespace
// (one class per XML type in a message) is that class, named here by a using alias; a copy stays
// where the classes differ or the serializer would meet two classes for one XML type.
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0007_f_8
{
    using cantonAbbreviationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.cantonAbbreviationType;
    using cantonFlAbbreviationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.cantonFlAbbreviationType;
    using swissMunicipalityType = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.swissMunicipalityType;

    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
}
