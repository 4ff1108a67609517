using System;
using System.IO;
using System.Linq;
using DevExpress.Xpf.Ribbon;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ModuleHandler.Exceptions;
using LorroTia.SelneRel.ModuleHandler.ModuleLoading;
using Xunit;

namespace LorroTia.SelneRel.ModuleHandler.Tests
{
    public class TaxModuleManagerTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own module folder, deleted in Dispose.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public TaxModuleManagerTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// No licence grants the module, so it is loaded but never registered.
        /// </summary>
        [Fact]
        public void ModuleWithoutLicenceIsLoadedButNotRegistered()
        {
            // The module assembly is copied twice, the second time under a different file name.
            // Exactly one module must come out of the two files.
            string moduleFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SelneRel.Modules.Sample.dll");
            File.Copy(moduleFile, Path.Combine(folder, "SelneRel.Modules.Sample.dll"));
            File.Copy(moduleFile, Path.Combine(folder, "Other.Sample.dll"));
            var manager = new TaxModuleManager();
            manager.Initialize(new PathTypeLocator(folder), new MenuHandler());

            manager.LoadModules();

            var module = Assert.Single(manager.AllModules);
            Assert.Equal("SelneRel.Modules.Sample.SampleModule", module.GetType().FullName);
            Assert.False(module.IsModuleLicensed);
            Assert.Empty(manager.GetRegisteredModules());
            // An unregistered module cannot be activated, and the failed attempt leaves no active
            // module.
            Assert.Throws<ModuleNotRegisteredException>(() => manager.ActivateModule(module));
            Assert.Null(manager.ActiveModule);
        }

        [Fact]
        public void MissingModuleFolderIsRefused()
        {
            Assert.Throws<ModuleLocationException>(() => new PathTypeLocator(Path.Combine(folder, "missing")));
        }

        /// <summary>
        /// Hands out bare ribbon pages, so the manager runs without a window.
        /// </summary>
        private class MenuHandler : IUserInterfaceInteractionHandler
        {
            public RibbonPage GetRibbonPage(string caption, string sharedKey = null) => new RibbonPage { Caption = caption, Name = sharedKey };

            public void ActivateRibbonPageTab(string key)
            {
            }
        }
    }
}
