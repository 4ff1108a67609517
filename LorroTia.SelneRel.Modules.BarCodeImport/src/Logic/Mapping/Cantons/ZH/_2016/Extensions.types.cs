// Classes of the Zurich extension schema (zh-taxdeclaration-it/ech3-0/4) that the generated classes of this
// folder refer to but the folder lacks; their shape is that of the same classes of the neighbouring
// years' extension schemas of this part; those no other year holds stay empty.
// amount, read only as a nested element whose own elements name their namespace (eCH-0119/3), is 2017's.
// A class that another year also holds stays: the serializer reads its elements in its year's namespace.
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2016
{
    using amount = LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2017.amount;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public partial class contentExtensionListOfPropertiesPropertyPropertyEarningsEarningsDetail {
        
        private string floorField;
        
        private string tenantField;
        
        /// <remarks/>
        public string floor {
            get {
                return this.floorField;
            }
            set {
                this.floorField = value;
            }
        }
        
        /// <remarks/>
        public string tenant {
            get {
                return this.tenantField;
            }
            set {
                this.tenantField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public partial class deductionExtensionFurtherDeductionFreeTextDetail {
        
        private string kindField;
        
        private string descriptionField;
        
        private amount[] amountField;
        
        public string kind {
            get {
                return this.kindField;
            }
            set {
                this.kindField = value;
            }
        }
        
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("amount")]
        public amount[] amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4", IsNullable=false)]
    public partial class valueBeforeWritedown {
        
        private string businessPropertyField;
        
        private string vehiclesField;
        
        private string toolsField;
        
        private string facilitiesField;
        
        private string movableGoodsField;
        
        private string freeOptionField;
        
        public string businessProperty {
            get {
                return this.businessPropertyField;
            }
            set {
                this.businessPropertyField = value;
            }
        }
        
        public string vehicles {
            get {
                return this.vehiclesField;
            }
            set {
                this.vehiclesField = value;
            }
        }
        
        public string tools {
            get {
                return this.toolsField;
            }
            set {
                this.toolsField = value;
            }
        }
        
        public string facilities {
            get {
                return this.facilitiesField;
            }
            set {
                this.facilitiesField = value;
            }
        }
        
        public string movableGoods {
            get {
                return this.movableGoodsField;
            }
            set {
                this.movableGoodsField = value;
            }
        }
        
        public string freeOption {
            get {
                return this.freeOptionField;
            }
            set {
                this.freeOptionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4", IsNullable=false)]
    public partial class valueFiscalYearEnd {
        
        private string businessPropertyField;
        
        private string vehiclesField;
        
        private string toolsField;
        
        private string facilitiesField;
        
        private string movableGoodsField;
        
        private string freeOptionField;
        
        public string businessProperty {
            get {
                return this.businessPropertyField;
            }
            set {
                this.businessPropertyField = value;
            }
        }
        
        public string vehicles {
            get {
                return this.vehiclesField;
            }
            set {
                this.vehiclesField = value;
            }
        }
        
        public string tools {
            get {
                return this.toolsField;
            }
            set {
                this.toolsField = value;
            }
        }
        
        public string facilities {
            get {
                return this.facilitiesField;
            }
            set {
                this.facilitiesField = value;
            }
        }
        
        public string movableGoods {
            get {
                return this.movableGoodsField;
            }
            set {
                this.movableGoodsField = value;
            }
        }
        
        public string freeOption {
            get {
                return this.freeOptionField;
            }
            set {
                this.freeOptionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4", IsNullable=false)]
    public partial class valueFiscalYearStart {
        
        private string businessPropertyField;
        
        private string vehiclesField;
        
        private string toolsField;
        
        private string facilitiesField;
        
        private string movableGoodsField;
        
        private string freeOptionField;
        
        public string businessProperty {
            get {
                return this.businessPropertyField;
            }
            set {
                this.businessPropertyField = value;
            }
        }
        
        public string vehicles {
            get {
                return this.vehiclesField;
            }
            set {
                this.vehiclesField = value;
            }
        }
        
        public string tools {
            get {
                return this.toolsField;
            }
            set {
                this.toolsField = value;
            }
        }
        
        public string facilities {
            get {
                return this.facilitiesField;
            }
            set {
                this.facilitiesField = value;
            }
        }
        
        public string movableGoods {
            get {
                return this.movableGoodsField;
            }
            set {
                this.movableGoodsField = value;
            }
        }
        
        public string freeOption {
            get {
                return this.freeOptionField;
            }
            set {
                this.freeOptionField = value;
            }
        }
    }

    /// <summary>
    /// A free-text entry of other revenue; no mapper reads it.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class revenueExtensionRevenueRestRevenueFreeTextDetail
    {
    }
}
