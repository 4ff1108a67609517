namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2
{
    using System.Xml.Serialization;

    /// <summary>
    /// The cantonal year insert of one real estate in a ZH declaration (written by DeclarationIncomeRealEstate).
    /// </summary>
    public class sincomeRealEstate
    {
        public int yearBuild { get; set; }

        [XmlIgnore]
        public bool yearBuildSpecified { get; set; }

        public bool plannedConversion { get; set; }

        [XmlIgnore]
        public bool plannedConversionSpecified { get; set; }

        public bool historicOld { get; set; }

        [XmlIgnore]
        public bool historicOldSpecified { get; set; }

        public string usageShareCanton { get; set; }

        [XmlIgnore]
        public bool usageShareCantonSpecified { get; set; }
    }

    /// <summary>
    /// A deductions-and-expenses part of a ZH declaration: the expenses of one real estate (PartRealEstateExpenses).
    /// </summary>
    public class sitemPartDeductionsAndExpenses
    {
        public sincomeRealEstate realEstate { get; set; }
    }

    /// <summary>
    /// A municipality part of a ZH declaration: the municipality by its number in the declaration XML (PartMunicipality).
    /// </summary>
    public class sitemPartMunicipality
    {
        public string xmlNumber { get; set; }
    }
}
