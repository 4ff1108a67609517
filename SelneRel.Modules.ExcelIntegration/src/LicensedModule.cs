using LorroTia.SelneRel.ModuleHandler;
using System;

namespace LorroTia.SelneRel.Modules.ExcelIntegration
{
    /// <summary>
    /// Class to represent a module that is available to use.
    /// </summary>
    internal class LicensedModule : ILicensedModule
    {
        /// <summary>
        /// Plain data holder. The values come from whoever creates it.
        /// </summary>
        public string Title { get; set; }
        public Guid Id { get; set; }
        public bool IsModuleLicensed { get; set; }
        /// <summary>
        /// Always reports itself as not built in, unlike the modules in this assembly.
        /// </summary>
        public bool IsBuiltIn { get { return false; } }
    }
}
