// Classes of the Zurich extension schema (zh-taxdeclaration-it/ech3-0/6) that the generated classes of
// this folder refer to but the folder lacks; their shape is that of the same classes of the 2017
// (ech3-0/5) or 2023 (ech3-0/8) extension schemas of this part; those no mapper reads and no other year
// holds stay empty.
// A class that another year also holds stays: the serializer reads its elements in its year's namespace.
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2018
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6", IsNullable=false)]
    public partial class bookedWritedown {
        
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6", IsNullable=false)]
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6", IsNullable=false)]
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6", IsNullable=false)]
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
    /// The address of the representative; no mapper reads it.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public class addressInformation
    {
    }

    /// <summary>
    /// Zurich data of the representative; no mapper reads it.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public class representativePersonExtension
    {
    }

    /// <summary>
    /// An entry of the supplementary sheet A; no mapper reads it.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public class entry
    {
    }

    /// <summary>
    /// A debit entry of the supplementary sheet A; no mapper reads it.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public class debitEntry
    {
    }

    /// <summary>
    /// Cost of production on sheet A of partner 2; no mapper reads it.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public class revenueExtensionMainRevenueSupportSheetAWithP2CostOfProduction
    {
    }

    /// <summary>
    /// Declared value on sheet A of partner 2; no mapper reads it.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public class revenueExtensionMainRevenueSupportSheetAWithP2DeclarationValue
    {
    }

    /// <summary>
    /// Undervaluation on sheet A of partner 2; no mapper reads it.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public class revenueExtensionMainRevenueSupportSheetAWithP2Underevaluation
    {
    }
}
