using System;

namespace LorroTia.SelneRel.ModuleHandler
{
    /// <summary>
    /// A module as the licence sees it: built-in modules come with every installation, the others
    /// only with a licence.
    /// </summary>
    public interface ILicensedModule
    {
        string Title { get; }

        Guid Id { get; }

        bool IsModuleLicensed { get; }

        bool IsBuiltIn { get; }
    }
}
