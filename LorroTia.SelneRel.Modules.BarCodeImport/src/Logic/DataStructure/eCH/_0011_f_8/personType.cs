using System.Xml.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0011_f_8
{
    using maritalDataType = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.maritalDataType;
    using personIdentificationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.personIdentificationType;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class personType
    {
        private personIdentificationType personIdentificationField;

        private nameDataType nameDataField;

        private birthDataType birthDataField;

        private religionDataType religionDataField;

        private maritalDataType maritalDataField;

        private nationalityDataType nationalityDataField;

        private deathDataType deathDataField;

        private contactDataType contactDataField;

        private string languageOfCorrespondanceField;

        private bool restrictedVotingAndElectionRightFederationField;

        private bool restrictedVotingAndElectionRightFederationFieldSpecified;

        private object[] itemsField;

        public personIdentificationType personIdentification
        {
            get
            {
                return personIdentificationField;
            }
            set
            {
                personIdentificationField = value;
            }
        }

        public nameDataType nameData
        {
            get
            {
                return nameDataField;
            }
            set
            {
                nameDataField = value;
            }
        }

        public birthDataType birthData
        {
            get
            {
                return birthDataField;
            }
            set
            {
                birthDataField = value;
            }
        }

        public religionDataType religionData
        {
            get
            {
                return religionDataField;
            }
            set
            {
                religionDataField = value;
            }
        }

        public maritalDataType maritalData
        {
            get
            {
                return maritalDataField;
            }
            set
            {
                maritalDataField = value;
            }
        }

        public nationalityDataType nationalityData
        {
            get
            {
                return nationalityDataField;
            }
            set
            {
                nationalityDataField = value;
            }
        }

        public deathDataType deathData
        {
            get
            {
                return deathDataField;
            }
            set
            {
                deathDataField = value;
            }
        }

        public contactDataType contactData
        {
            get
            {
                return contactDataField;
            }
            set
            {
                contactDataField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string languageOfCorrespondance
        {
            get
            {
                return languageOfCorrespondanceField;
            }
            set
            {
                languageOfCorrespondanceField = value;
            }
        }

        public bool restrictedVotingAndElectionRightFederation
        {
            get
            {
                return restrictedVotingAndElectionRightFederationField;
            }
            set
            {
                restrictedVotingAndElectionRightFederationField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool restrictedVotingAndElectionRightFederationSpecified
        {
            get
            {
                return restrictedVotingAndElectionRightFederationFieldSpecified;
            }
            set
            {
                restrictedVotingAndElectionRightFederationFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("placeOfOrigin", typeof(placeOfOriginType))]
        [System.Xml.Serialization.XmlElementAttribute("residencePermit", typeof(residencePermitDataType))]
        public object[] Items
        {
            get
            {
                return itemsField;
            }
            set
            {
                itemsField = value;
            }
        }
    }
}
