using System;
using LorroTia.SelneRel.ModuleHandler.BasicModule;

namespace SelneRel.Modules.Sample
{
    /// <summary>
    /// A module that is licensed, as every module, only by the licence.
    /// </summary>
    public class SampleModule : BasicTaxModule
    {
        public override string Title => "Sample";

        public override Guid Id => new Guid("6F1B3E0C-2A55-4F7B-9C1E-7D3A4B5C6D7E");

        public override string Description => "A module for tests";
    }
}
