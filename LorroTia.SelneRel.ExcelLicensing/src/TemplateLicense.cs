/*
 * License payload: a module id and the signature bytes made over the template properties.
 */
namespace LorroTia.SelneRel.ExcelLicensing
{
    [System.Serializable]
    public class TemplateLicense
    {
        public System.Guid ModuleId { get; set; }
        public byte[] Hash { get; set; }
    }
}
