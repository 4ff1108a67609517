using System;
using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public partial class attachedFormsType
    {

        private cantonExtensionType cantonExtensionField;

        private yesNoType attachedPcTaxDeclarationField;

        private bool attachedPcTaxDeclarationFieldSpecified;

        private yesNoType attachedListOfAssetsField;

        private bool attachedListOfAssetsFieldSpecified;

        private yesNoType attachedWageStatementField;

        private bool attachedWageStatementFieldSpecified;

        private yesNoType attachedColumn3aField;

        private bool attachedColumn3aFieldSpecified;

        private yesNoType attachedBalanceField;

        private bool attachedBalanceFieldSpecified;

        private yesNoType attachedQuestionnaireField;

        private bool attachedQuestionnaireFieldSpecified;

        private string attachedQuestionnaireTextField;

        private yesNoType attachedExpensesField;

        private bool attachedExpensesFieldSpecified;

        private yesNoType attachedFreeTextCheckboxField;

        private bool attachedFreeTextCheckboxFieldSpecified;

        private string attachedFreeTextField;

        private string locationAndDateField;

        /// <remarks/>
        public cantonExtensionType cantonExtension
        {
            get
            {
                return this.cantonExtensionField;
            }
            set
            {
                this.cantonExtensionField = value;
            }
        }

        /// <remarks/>
        public yesNoType attachedPcTaxDeclaration
        {
            get
            {
                return this.attachedPcTaxDeclarationField;
            }
            set
            {
                this.attachedPcTaxDeclarationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedPcTaxDeclarationSpecified
        {
            get
            {
                return this.attachedPcTaxDeclarationFieldSpecified;
            }
            set
            {
                this.attachedPcTaxDeclarationFieldSpecified = value;
            }
        }

        /// <remarks/>
        public yesNoType attachedListOfAssets
        {
            get
            {
                return this.attachedListOfAssetsField;
            }
            set
            {
                this.attachedListOfAssetsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedListOfAssetsSpecified
        {
            get
            {
                return this.attachedListOfAssetsFieldSpecified;
            }
            set
            {
                this.attachedListOfAssetsFieldSpecified = value;
            }
        }

        /// <remarks/>
        public yesNoType attachedWageStatement
        {
            get
            {
                return this.attachedWageStatementField;
            }
            set
            {
                this.attachedWageStatementField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedWageStatementSpecified
        {
            get
            {
                return this.attachedWageStatementFieldSpecified;
            }
            set
            {
                this.attachedWageStatementFieldSpecified = value;
            }
        }

        /// <remarks/>
        public yesNoType attachedColumn3a
        {
            get
            {
                return this.attachedColumn3aField;
            }
            set
            {
                this.attachedColumn3aField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedColumn3aSpecified
        {
            get
            {
                return this.attachedColumn3aFieldSpecified;
            }
            set
            {
                this.attachedColumn3aFieldSpecified = value;
            }
        }

        /// <remarks/>
        public yesNoType attachedBalance
        {
            get
            {
                return this.attachedBalanceField;
            }
            set
            {
                this.attachedBalanceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedBalanceSpecified
        {
            get
            {
                return this.attachedBalanceFieldSpecified;
            }
            set
            {
                this.attachedBalanceFieldSpecified = value;
            }
        }

        /// <remarks/>
        public yesNoType attachedQuestionnaire
        {
            get
            {
                return this.attachedQuestionnaireField;
            }
            set
            {
                this.attachedQuestionnaireField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedQuestionnaireSpecified
        {
            get
            {
                return this.attachedQuestionnaireFieldSpecified;
            }
            set
            {
                this.attachedQuestionnaireFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string attachedQuestionnaireText
        {
            get
            {
                return this.attachedQuestionnaireTextField;
            }
            set
            {
                this.attachedQuestionnaireTextField = value;
            }
        }

        /// <remarks/>
        public yesNoType attachedExpenses
        {
            get
            {
                return this.attachedExpensesField;
            }
            set
            {
                this.attachedExpensesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedExpensesSpecified
        {
            get
            {
                return this.attachedExpensesFieldSpecified;
            }
            set
            {
                this.attachedExpensesFieldSpecified = value;
            }
        }

        /// <remarks/>
        public yesNoType attachedFreeTextCheckbox
        {
            get
            {
                return this.attachedFreeTextCheckboxField;
            }
            set
            {
                this.attachedFreeTextCheckboxField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedFreeTextCheckboxSpecified
        {
            get
            {
                return this.attachedFreeTextCheckboxFieldSpecified;
            }
            set
            {
                this.attachedFreeTextCheckboxFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string attachedFreeText
        {
            get
            {
                return this.attachedFreeTextField;
            }
            set
            {
                this.attachedFreeTextField = value;
            }
        }

        /// <remarks/>
        public string locationAndDate
        {
            get
            {
                return this.locationAndDateField;
            }
            set
            {
                this.locationAndDateField = value;
            }
        }
    }
}
