using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.DataManager.ImportExport;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.DataImport.Logic.Validation;
using Xunit;

namespace SelneRel.ProgramFolder.ScanImport.Tests
{
    /// <summary>
    /// The imports run in an application domain based in SelneRel.exe's output folder with
    /// SelneRel.exe.config, as the started program has them: the data import module (016), the
    /// barcode import (048) and the reader (062) come from that folder, and the program's Open takes
    /// the filters the module registers there.
    /// </summary>
    public class ScanImportTests
    {
        private static readonly string Folder = typeof(ScanImportTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "SelneRelFolder").Value;

        private static readonly string Data = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void ADossierATax1FileAndAScannedZurichReturnAreOpenedThroughTheDataImportModulesFilters()
        {
            RunInProgramFolder<ImportRunner>(runner =>
            {
                Assert.Equal("2024 Muster ZH", runner.Open(Path.Combine(Data, "Dossier.txwe")));
                Assert.Equal("2024 Odermatt NW", runner.Open(Path.Combine(Data, "Tax1NW.tax")));
                Assert.Equal("2023 Brunner ZH", runner.Open(Path.Combine(Data, "ScannedReturnZH2023.png")));
                Assert.Equal(new[] { Folder }, runner.FoldersOf("LorroTia.SelneRel.Modules.BarCodeImport", "LorroTia.SelneRel.Modules.BarCodeReader", "SelneRel.Modules.DataImport"));
            });
        }

        [Fact]
        public void ATax1FileWithAnUnknownCantonIsRefusedAndTheOpenDossierKept()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tax");
            File.WriteAllText(file, File.ReadAllText(Path.Combine(Data, "Tax1NW.tax")).Replace("<Kanton>NW<", "<Kanton>XX<"));
            try
            {
                RunInProgramFolder<ImportRunner>(runner =>
                {
                    Assert.Equal("2024 Muster ZH", runner.Open(Path.Combine(Data, "Dossier.txwe")));
                    Assert.Equal("Tax1MigrationException; 2024 Muster ZH", runner.Open(file));
                });
            }
            finally
            {
                File.Delete(file);
            }
        }

        internal static void RunInProgramFolder<T>(Action<T> test) where T : MarshalByRefObject
        {
            var setup = new AppDomainSetup { ApplicationBase = Folder, ConfigurationFile = Path.Combine(Folder, "SelneRel.exe.config") };
            AppDomain domain = AppDomain.CreateDomain("SelneRel", null, setup);
            try
            {
                test((T)domain.CreateInstanceFromAndUnwrap(typeof(T).Assembly.Location, typeof(T).FullName));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        public sealed class ImportRunner : MarshalByRefObject
        {
            /// <summary>
            /// As the program starts its modules (TaxModuleManager.InitializeModules), 016's
            /// DataImportModule, taken by its name from beside SelneRel.exe, registers its filters.
            /// Two answers of the user stand in for WPF windows: the scan filter's canton question
            /// (ZH) and its import wizard (the import goes ahead).
            /// </summary>
            public ImportRunner()
            {
                var module = (ITaxModule)Activator.CreateInstance(Type.GetType("LorroTia.SelneRel.Modules.DataImport.DataImportModule, SelneRel.Modules.DataImport", true));
                module.InitializeStartup(TaxModuleManager.Instance, (IUserInterfaceInteractionHandler)new Answer(typeof(IUserInterfaceInteractionHandler), null).GetTransparentProxy());

                IImportFilter scan = Importers().Single(f => f.GetType().Name == "ScanFileImportFilter");
                scan.GetType().GetField("askCanton", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(scan, new Func<CantonType?>(() => CantonType.ZH));
                scan.GetType().GetField("createValidator", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(scan,
                    new Func<string, IDossierValidator>(fileName => (IDossierValidator)new Answer(typeof(IDossierValidator), true).GetTransparentProxy()));
                Repository.Instance.SaveDossier(); // opens the database on first use
            }

            /// <summary>
            /// The folders the named assemblies were loaded from.
            /// </summary>
            public string[] FoldersOf(params string[] assemblyNames)
            {
                return AppDomain.CurrentDomain.GetAssemblies().Where(a => assemblyNames.Contains(a.GetName().Name))
                    .Select(a => Path.GetDirectoryName(a.Location) + Path.DirectorySeparatorChar).Distinct().ToArray();
            }

            /// <summary>
            /// What the program's Open does with a file (MainWindowViewModel.LoadData): the first
            /// registered filter that can handle it loads it into the repository; an error is shown
            /// (here the error's type, before the dossier). Then the income variants open.
            /// </summary>
            public string Open(string file)
            {
                string error = null;
                try
                {
                    typeof(Repository).GetMethod("Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Repository.Instance, new object[] { file, Importers().FirstOrDefault(f => f.CanHandleFile(file)) });
                }
                catch (TargetInvocationException e)
                {
                    error = e.InnerException.GetType().Name + "; ";
                }

                return error + string.Join(", ", Repository.Instance.IncomeVariants.GetIncomeVariants()
                    .Select(v => v.Year + " " + v.Family.PersonLeading.LastName + " " + v.TaxPayerLeading.Domiciles[0].DomicileData.Canton));
            }

            private static IEnumerable<IImportFilter> Importers()
            {
                return (IEnumerable<IImportFilter>)typeof(DataImporterExporterManager).GetProperty("RegisteredImporters", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(DataImporterExporterManager.Instance);
            }

            /// <summary>
            /// An interface of the program's libraries answering every call with one value, as a
            /// proxy: a class of this assembly implementing it would make the test runner's listing
            /// of its types load the library into the test's own domain, where it does not lie.
            /// </summary>
            private sealed class Answer : RealProxy
            {
                private readonly object value;

                public Answer(Type type, object value) : base(type)
                {
                    this.value = value;
                }

                public override IMessage Invoke(IMessage msg)
                {
                    return new ReturnMessage(this.value, null, 0, null, (IMethodCallMessage)msg);
                }
            }
        }
    }
}
