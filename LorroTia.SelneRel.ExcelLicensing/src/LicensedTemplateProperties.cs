/*
 * Template properties that also carry a license object. The module id is stored inside that
 * license rather than in the base property.
 */
using System;

namespace LorroTia.SelneRel.ExcelLicensing
{
    #region Using Directives
    using System.Xml.Serialization;
    #endregion Using Directives

    [Serializable]
    public class LicensedTemplateProperties : TemplateProperties
    {
        public LicensedTemplateProperties()
        {
            TwLicenseObject = new TemplateLicense();
        }

        [XmlIgnore]
        public TemplateLicense TwLicenseObject { get; set; }

        [XmlIgnore]
        public string TwLicense { get; set; }

        /// <summary>
        /// Reads and writes through TwLicenseObject, so replacing that object also replaces the
        /// ModuleId value.
        /// </summary>
        public override Guid ModuleId
        {
            get { return TwLicenseObject.ModuleId; }
            set { TwLicenseObject.ModuleId = value; }
        }
    }
}
