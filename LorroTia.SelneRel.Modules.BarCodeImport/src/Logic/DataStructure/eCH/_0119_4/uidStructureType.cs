using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4
{
    using uidOrganisationIdCategorieType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.uidOrganisationIdCategorieType;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0097/5")]
    public class uidStructureType {

        private uidOrganisationIdCategorieType uidOrganisationIdCategorieField;

        private string uidOrganisationIdField;

        public uidOrganisationIdCategorieType uidOrganisationIdCategorie {
            get {
                return this.uidOrganisationIdCategorieField;
            }
            set {
                this.uidOrganisationIdCategorieField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
        public string uidOrganisationId {
            get {
                return this.uidOrganisationIdField;
            }
            set {
                this.uidOrganisationIdField = value;
            }
        }
    }
}
