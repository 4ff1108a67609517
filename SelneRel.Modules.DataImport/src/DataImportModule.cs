namespace LorroTia.SelneRel.Modules.DataImport
{
    using System;

    using SelneRel.DataManager.ImportExport;
    using SelneRel.ModuleHandler;
    using SelneRel.ModuleHandler.BasicModule;

    public class DataImportModule : BasicTaxModule
    {
        /// <summary>
        /// Fixed module identity; changing it makes the module a different one to the module
        /// manager.
        /// </summary>
        private readonly Guid moduleId = new Guid("F4B8668B-8669-4968-B352-AE1D278178E3");

        /// <summary>
        /// No view of its own; the module only contributes a file filter.
        /// </summary>
        public override object View
        {
            get { return null; }
        }

        public override string Title
        {
            get
            {
                return Properties.Resources.ModuleTitle;
            }
        }

        public override Guid Id
        {
            get { return moduleId; }
        }

        public override string Description
        {
            get
            {
                return Properties.Resources.ModuleDescription;
            }
        }

        public override bool IsBuiltIn
        {
            get { return true; }
        }

        public override bool IsModuleLicensed
        {
            get { return true; }
        }

        /// <summary>
        /// Registration happens once at startup; without it the import and export menus would not
        /// offer the transfer format.
        /// </summary>
        public override void InitializeStartup(
            TaxModuleManager moduleManager,
            IUserInterfaceInteractionHandler menuHandler)
        {
            base.InitializeStartup(moduleManager, menuHandler);
            var filter = new DataImportExportFilter();
            DataImporterExporterManager.Instance.RegisterFilter(filter);
            DataImporterExporterManager.Instance.RegisterFilter(new Tax1ImportFilter());

            // The barcode import (048) builds on this module's data model and importer, so this
            // module can't reference it: its filter for scanned tax returns is taken by name from
            // beside SelneRel.exe and asks the canton of taxation here.
            Type scanFilter = Type.GetType("LorroTia.SelneRel.Modules.BarCodeImport.Logic.ScanFileImportFilter, LorroTia.SelneRel.Modules.BarCodeImport");
            if (scanFilter != null)
            {
                var askCanton = new Func<LorroTia.SelneRel.BusinessObjects.CantonType?>(AskCanton);
                DataImporterExporterManager.Instance.RegisterFilter((IImportExportFilter)Activator.CreateInstance(scanFilter, askCanton));
            }
        }

        /// <summary>
        /// The canton question is a WPF window: named only in here, it is reached when the question is
        /// asked, so that the registration above compiles where WPF can't load.
        /// </summary>
        private static LorroTia.SelneRel.BusinessObjects.CantonType? AskCanton()
        {
            return UserInterface.CantonQuestion.Ask();
        }
    }
}
