using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.DataManager.ImportExport;
using LorroTia.SelneRel.Modules.DataImport.Logic.Validation;
using Xunit;

namespace SelneRel.ProgramFolder.ScanImport.Tests
{
    /// <summary>
    /// The scan import runs in an application domain based in SelneRel.exe's output folder with
    /// SelneRel.exe.config, as the started program has it: the barcode import (048), the reader (062) and
    /// the data import (016) come from that folder.
    /// </summary>
    public class ScanImportTests
    {
        private static readonly string Folder = typeof(ScanImportTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "SelneRelFolder").Value;

        [Fact]
        public void AScannedZurichReturnIsImportedThroughTheScanFilterFromTheProgramFolder()
        {
            string page = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScannedReturnZH2023.png");
            var setup = new AppDomainSetup { ApplicationBase = Folder, ConfigurationFile = Path.Combine(Folder, "SelneRel.exe.config") };
            AppDomain domain = AppDomain.CreateDomain("SelneRel", null, setup);
            try
            {
                var runner = (ScanImportRunner)domain.CreateInstanceFromAndUnwrap(typeof(ScanImportRunner).Assembly.Location, typeof(ScanImportRunner).FullName);
                Assert.Equal("2023 Brunner ZH", runner.ImportScannedReturn(page));
                Assert.Equal(new[] { Folder }, runner.FoldersOf("LorroTia.SelneRel.Modules.BarCodeImport", "LorroTia.SelneRel.Modules.BarCodeReader", "SelneRel.Modules.DataImport"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        public sealed class ScanImportRunner : MarshalByRefObject
        {
            /// <summary>
            /// The folders the named assemblies were loaded from.
            /// </summary>
            public string[] FoldersOf(params string[] assemblyNames)
            {
                return AppDomain.CurrentDomain.GetAssemblies().Where(a => assemblyNames.Contains(a.GetName().Name))
                    .Select(a => Path.GetDirectoryName(a.Location) + Path.DirectorySeparatorChar).Distinct().ToArray();
            }

            /// <summary>
            /// What the program's Open does with a scanned page: 016's DataImportModule takes the scan
            /// filter by this name from beside SelneRel.exe (its canton question and the import wizard are
            /// WPF windows: the canton is ZH here and the user agrees to the import), and the filter reads
            /// the page and imports the tax return into the dossier.
            /// </summary>
            public string ImportScannedReturn(string page)
            {
                Type type = Type.GetType("LorroTia.SelneRel.Modules.BarCodeImport.Logic.ScanFileImportFilter, LorroTia.SelneRel.Modules.BarCodeImport", true);
                Func<CantonType?> askCanton = () => CantonType.ZH;
                Func<string, IDossierValidator> agree = fileName => (IDossierValidator)new Agree().GetTransparentProxy();
                var filter = (IImportFilter)Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { askCanton, agree }, null);

                Repository.Instance.SaveDossier(); // opens the database on first use
                Assert.True(filter.CanHandleFile(page));
                filter.LoadData(page);

                IncomeVariant imported = Repository.Instance.IncomeVariants.GetIncomeVariants().Single();
                return imported.Year + " " + imported.Family.PersonLeading.LastName + " " + imported.TaxPayerLeading.Domiciles.Single().DomicileData.Canton;
            }

            /// <summary>
            /// The user's yes to the import (IDossierValidator.Validate answers true), as a proxy: a class of
            /// this assembly implementing 016's interface would make the test runner's listing of its types
            /// load 016 into the test's own domain, where it does not lie.
            /// </summary>
            private sealed class Agree : RealProxy
            {
                public Agree() : base(typeof(IDossierValidator))
                {
                }

                public override IMessage Invoke(IMessage msg)
                {
                    return new ReturnMessage(true, null, 0, null, (IMethodCallMessage)msg);
                }
            }
        }
    }
}
