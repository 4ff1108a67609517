/*
 * A plain serializable set of descriptive template values plus a module id, which derived classes
 * can redirect by overriding ModuleId.
 */
namespace LorroTia.SelneRel.ExcelLicensing
{
    #region Using Directives
    #endregion Using Directives

    [System.Serializable]
    public class TemplateProperties
    {
        public string Title { get; set; }
        public string Creator { get; set; }
        public string Company { get; set; }
        public string TwId { get; set; }

        public virtual System.Guid ModuleId { get; set; }
    }
}
