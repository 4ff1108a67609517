// Classes of the Zurich extension schema (zh-taxdeclaration-it/ech2-3/2013/3) that the generated classes of this
// folder refer to but the folder lacks; their shape is that of the same classes of the neighbouring
// years' extension schemas of this part; those no other year holds stay empty.
// A class that another year also holds stays: the serializer reads its elements in its year's namespace.
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2015
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech2-3/2013/3")]
    public class contentExtensionListOfProperties
    {

        private string capitalizedValueTotalField;

        private string commercialValueTotalField;

        private string earningsOtherPropertiesTotalField;

        private contentExtensionListOfPropertiesProperty[] propertyField;

        public string capitalizedValueTotal
        {
            get
            {
                return this.capitalizedValueTotalField;
            }
            set
            {
                this.capitalizedValueTotalField = value;
            }
        }

        public string commercialValueTotal
        {
            get
            {
                return this.commercialValueTotalField;
            }
            set
            {
                this.commercialValueTotalField = value;
            }
        }

        public string earningsOtherPropertiesTotal
        {
            get
            {
                return this.earningsOtherPropertiesTotalField;
            }
            set
            {
                this.earningsOtherPropertiesTotalField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("property")]
        public contentExtensionListOfPropertiesProperty[] property
        {
            get
            {
                return this.propertyField;
            }
            set
            {
                this.propertyField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech2-3/2013/3")]
    public class revenueExtensionEmployedMainRevenueDetailP1 {
        
        private string beginDateField;
        
        private string endDateField;
        
        private string entrepreneurField;
        
        private string revenueField;

        public string beginDate {
            get {
                return this.beginDateField;
            }
            set {
                this.beginDateField = value;
            }
        }

        public string endDate {
            get {
                return this.endDateField;
            }
            set {
                this.endDateField = value;
            }
        }

        public string entrepreneur {
            get {
                return this.entrepreneurField;
            }
            set {
                this.entrepreneurField = value;
            }
        }

        public string revenue {
            get {
                return this.revenueField;
            }
            set {
                this.revenueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech2-3/2013/3")]
    public class revenueExtensionEmployedMainRevenueDetailP2 {
        
        private string beginDateField;
        
        private string endDateField;
        
        private string entrepreneurField;
        
        private string revenueField;

        public string beginDate {
            get {
                return this.beginDateField;
            }
            set {
                this.beginDateField = value;
            }
        }

        public string endDate {
            get {
                return this.endDateField;
            }
            set {
                this.endDateField = value;
            }
        }

        public string entrepreneur {
            get {
                return this.entrepreneurField;
            }
            set {
                this.entrepreneurField = value;
            }
        }

        public string revenue {
            get {
                return this.revenueField;
            }
            set {
                this.revenueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech2-3/2013/3")]
    public class revenueExtensionEmployedSidelineRevenueDetailP1 {
        
        private string beginDateField;
        
        private string endDateField;
        
        private string descriptionField;
        
        private string revenueField;

        public string beginDate {
            get {
                return this.beginDateField;
            }
            set {
                this.beginDateField = value;
            }
        }

        public string endDate {
            get {
                return this.endDateField;
            }
            set {
                this.endDateField = value;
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

        public string revenue {
            get {
                return this.revenueField;
            }
            set {
                this.revenueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech2-3/2013/3")]
    public class revenueExtensionEmployedSidelineRevenueDetailP2 {
        
        private string beginDateField;
        
        private string endDateField;
        
        private string descriptionField;
        
        private string revenueField;

        public string beginDate {
            get {
                return this.beginDateField;
            }
            set {
                this.beginDateField = value;
            }
        }

        public string endDate {
            get {
                return this.endDateField;
            }
            set {
                this.endDateField = value;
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

        public string revenue {
            get {
                return this.revenueField;
            }
            set {
                this.revenueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech2-3/2013/3")]
    public class revenueExtensionPensionDetailP1 {
        
        private string descriptionField;
        
        private string amount100Field;
        
        private string percentageField;
        
        private string amountFinalField;

        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        public string amount100 {
            get {
                return this.amount100Field;
            }
            set {
                this.amount100Field = value;
            }
        }

        public string percentage {
            get {
                return this.percentageField;
            }
            set {
                this.percentageField = value;
            }
        }

        public string amountFinal {
            get {
                return this.amountFinalField;
            }
            set {
                this.amountFinalField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech2-3/2013/3")]
    public partial class revenueExtensionPensionDetailP2 {
        
        private string descriptionField;
        
        private string amount100Field;
        
        private string percentageField;
        
        private string amountFinalField;
        
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public string amount100 {
            get {
                return this.amount100Field;
            }
            set {
                this.amount100Field = value;
            }
        }
        
        public string percentage {
            get {
                return this.percentageField;
            }
            set {
                this.percentageField = value;
            }
        }
        
        public string amountFinal {
            get {
                return this.amountFinalField;
            }
            set {
                this.amountFinalField = value;
            }
        }
    }
}
