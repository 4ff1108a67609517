namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax {
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=true)]
    public class field {
        
        private string idField;
        
        private string valueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id {
            get => this.idField;
            set => this.idField = value;
        }
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get => this.valueField;
            set => this.valueField = value;
        }

        // The field's code and name attributes, read by the Vaud importer's parts (VaudTaxImporter.InvestmentIncome.cs, .Payroll.cs);
        // uniqueID and Name, read by VaudtaxImporter.
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string code { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string uniqueID { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name { get; set; }

        // number, ExportName and rule, read by the Vaud importer's parts (VaudTaxImporter.Pensions.cs,
        // .DebtsBusinessesRealEstates.cs, .AssetRecords.cs).
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string number { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ExportName { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string rule { get; set; }
        // date, the ISO date since which a marital status holds, read by RetrieverVaudTax (GetMaritalStatusSince).
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string date { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute("file", Namespace="", IsNullable=false)]
    public class File {
        
        private fileTax[] taxField;
        
        private fileForm[] formField;
        
        private string periodField;
        
        private string dateField;
        
        private string providerField;
        
        private string versionField;
        
        [System.Xml.Serialization.XmlElementAttribute("tax", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public fileTax[] tax {
            get => this.taxField;
            set => this.taxField = value;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("form", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public fileForm[] form {
            get => this.formField;
            set => this.formField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string period {
            get => this.periodField;
            set => this.periodField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string date {
            get => this.dateField;
            set => this.dateField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string provider {
            get => this.providerField;
            set => this.providerField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string version {
            get => this.versionField;
            set => this.versionField = value;
        }
        // The fields of all the file's forms, in form order, and the file's dossier setup, read by RetrieverVaudTax.
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Collections.Generic.IEnumerable<field> field =>
            System.Linq.Enumerable.SelectMany(this.form ?? new fileForm[0], f => (System.Collections.Generic.IEnumerable<field>)f?.field ?? new field[0]);

        [System.Xml.Serialization.XmlElementAttribute("dossierSetup", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DossierSetup DossierSetup { get; set; }
    }

    /// <summary>
    /// The dossier setup a VaudTax file carries; RetrieverVaudTax hands it to TranslateMaritalStatus. No file reads a
    /// member of it.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class DossierSetup {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class fileTax {
        
        private string communeField;
        
        private string firstnameField;
        
        private string nameField;
        
        private string addressField;
        
        private string zipField;
        
        private string cityField;
        
        private string noField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string commune {
            get => this.communeField;
            set => this.communeField = value;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string firstname {
            get => this.firstnameField;
            set => this.firstnameField = value;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string name {
            get => this.nameField;
            set => this.nameField = value;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string address {
            get => this.addressField;
            set => this.addressField = value;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string zip {
            get => this.zipField;
            set => this.zipField = value;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string city {
            get => this.cityField;
            set => this.cityField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string no {
            get => this.noField;
            set => this.noField = value;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class fileForm {
        
        private System.Collections.ObjectModel.Collection<field> fieldField;
        
        private fileFormTable[] tableField;
        
        private string codeField;
        
        [System.Xml.Serialization.XmlElementAttribute("field", IsNullable=true)]
        public System.Collections.ObjectModel.Collection<field> field {
            get => this.fieldField;
            set => this.fieldField = value;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("table")]
        public fileFormTable[] table {
            get => this.tableField;
            set => this.tableField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string code {
            get => this.codeField;
            set => this.codeField = value;
        }
        // mainform, num and fileName, read by the Vaud importer's parts (VaudTaxImporter.DebtsBusinessesRealEstates.cs,
        // .AssetRecords.cs, .AcquisitionsAndSales.cs).
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string mainform { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string num { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fileName { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class fileFormTable {
        
        private Line[] lineField;
        
        private string typeField;
        
        [System.Xml.Serialization.XmlElementAttribute("line")]
        public Line[] lines {
            get => this.lineField;
            set => this.lineField = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type {
            get => this.typeField;
            set => this.typeField = value;
        }

        // tableLayout and code, read by the Vaud importer's parts (VaudTaxImporter.DebtsBusinessesRealEstates.cs, .AssetRecords.cs).
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string tableLayout { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string code { get; set; }
    }

    public class Line {
        
        private field[] fieldField;
        
        [System.Xml.Serialization.XmlElementAttribute("field")]
        public field[] fields {
            get => this.fieldField;
            set => this.fieldField = value;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class NewDataSet {
        
        private object[] itemsField;
        
        [System.Xml.Serialization.XmlElementAttribute("field", typeof(field), IsNullable=true)]
        [System.Xml.Serialization.XmlElementAttribute("file", typeof(File))]
        public object[] Items {
            get => this.itemsField;
            set => this.itemsField = value;
        }
    }
}
