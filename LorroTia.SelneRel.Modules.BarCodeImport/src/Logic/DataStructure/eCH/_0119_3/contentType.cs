using System.Xml.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3
{
    using cantonExtensionType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.cantonExtensionType;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public class contentType
    {
        private mainFormType mainFormField;

        private listOfSecuritiesType listOfSecuritiesField;

        private listOfLiabilitiesType listOfLiabilitiesField;

        private qualifiedInvestmentsPrivateType qualifiedInvestmentsPrivateField;

        private qualifiedInvestmentsBusinessType qualifiedInvestmentsBusinessField;

        private jobExpensesFormType jobExpensesField;

        private jobOrientedFurtherEducationCostType jobOrientedFurtherEducationCostField;

        private insurancePremiumsType insurancePremiumsField;

        private diseaseAndAccidentExpensesType diseaseAndAccidentExpensesField;

        private handicapExpensesType handicapExpensesField;

        private cantonExtensionType cantonExtensionField;

        public mainFormType mainForm
        {
            get
            {
                return mainFormField;
            }
            set
            {
                mainFormField = value;
            }
        }

        public listOfSecuritiesType listOfSecurities
        {
            get
            {
                return listOfSecuritiesField;
            }
            set
            {
                listOfSecuritiesField = value;
            }
        }

        public listOfLiabilitiesType listOfLiabilities
        {
            get
            {
                return listOfLiabilitiesField;
            }
            set
            {
                listOfLiabilitiesField = value;
            }
        }

        public qualifiedInvestmentsPrivateType qualifiedInvestmentsPrivate
        {
            get
            {
                return qualifiedInvestmentsPrivateField;
            }
            set
            {
                qualifiedInvestmentsPrivateField = value;
            }
        }

        public qualifiedInvestmentsBusinessType qualifiedInvestmentsBusiness
        {
            get
            {
                return qualifiedInvestmentsBusinessField;
            }
            set
            {
                qualifiedInvestmentsBusinessField = value;
            }
        }

        public jobExpensesFormType jobExpenses
        {
            get
            {
                return jobExpensesField;
            }
            set
            {
                jobExpensesField = value;
            }
        }

        public jobOrientedFurtherEducationCostType jobOrientedFurtherEducationCost
        {
            get
            {
                return jobOrientedFurtherEducationCostField;
            }
            set
            {
                jobOrientedFurtherEducationCostField = value;
            }
        }

        public insurancePremiumsType insurancePremiums
        {
            get
            {
                return insurancePremiumsField;
            }
            set
            {
                insurancePremiumsField = value;
            }
        }

        public diseaseAndAccidentExpensesType diseaseAndAccidentExpenses
        {
            get
            {
                return diseaseAndAccidentExpensesField;
            }
            set
            {
                diseaseAndAccidentExpensesField = value;
            }
        }

        public handicapExpensesType handicapExpenses
        {
            get
            {
                return handicapExpensesField;
            }
            set
            {
                handicapExpensesField = value;
            }
        }

        public cantonExtensionType cantonExtension
        {
            get
            {
                return cantonExtensionField;
            }
            set
            {
                cantonExtensionField = value;
            }
        }
    }
}
