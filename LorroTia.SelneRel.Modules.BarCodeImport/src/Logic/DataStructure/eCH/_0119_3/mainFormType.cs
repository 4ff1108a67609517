using System.Xml.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3
{
    using assetType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.assetType;
    using attachedFormsType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.attachedFormsType;
    using benefitType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.benefitType;
    using cantonExtensionType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.cantonExtensionType;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public class mainFormType
    {
        private representativePersonType representativePersonField;

        private personDataPartner1Type personDataPartner1Field;

        private personDataPartner2Type personDataPartner2Field;

        private childDataType[] childDataField;

        private disabledPersonSupportType[] disabledPersonSupportField;

        private revenueType revenueField;

        private deductionType deductionField;

        private revenueCalculationType revenueCalculationField;

        private assetType assetField;

        private benefitType benefitField;

        private attachedFormsType attachedFormsField;

        private cantonExtensionType cantonExtensionField;

        private swissMunicipalityType lastTaxDeclarationField;

        public representativePersonType representativePerson
        {
            get
            {
                return representativePersonField;
            }
            set
            {
                representativePersonField = value;
            }
        }

        public personDataPartner1Type personDataPartner1
        {
            get
            {
                return personDataPartner1Field;
            }
            set
            {
                personDataPartner1Field = value;
            }
        }

        public personDataPartner2Type personDataPartner2
        {
            get
            {
                return personDataPartner2Field;
            }
            set
            {
                personDataPartner2Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("childData")]
        public childDataType[] childData
        {
            get
            {
                return childDataField;
            }
            set
            {
                childDataField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("disabledPersonSupport")]
        public disabledPersonSupportType[] disabledPersonSupport
        {
            get
            {
                return disabledPersonSupportField;
            }
            set
            {
                disabledPersonSupportField = value;
            }
        }

        public revenueType revenue
        {
            get
            {
                return revenueField;
            }
            set
            {
                revenueField = value;
            }
        }

        public deductionType deduction
        {
            get
            {
                return deductionField;
            }
            set
            {
                deductionField = value;
            }
        }

        public revenueCalculationType revenueCalculation
        {
            get
            {
                return revenueCalculationField;
            }
            set
            {
                revenueCalculationField = value;
            }
        }

        public assetType asset
        {
            get
            {
                return assetField;
            }
            set
            {
                assetField = value;
            }
        }

        public benefitType benefit
        {
            get
            {
                return benefitField;
            }
            set
            {
                benefitField = value;
            }
        }

        public attachedFormsType attachedForms
        {
            get
            {
                return attachedFormsField;
            }
            set
            {
                attachedFormsField = value;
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

        public swissMunicipalityType lastTaxDeclaration
        {
            get
            {
                return lastTaxDeclarationField;
            }
            set
            {
                lastTaxDeclarationField = value;
            }
        }
    }
}
