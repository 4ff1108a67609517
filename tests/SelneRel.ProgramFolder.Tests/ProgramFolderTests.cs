using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Xml.Linq;
using LorroTia.EvriVia.Licensing.Client.Business;
using LorroTia.EvriVia.Licensing.Client.Business.Enums;
using LorroTia.EvriVia.Licensing.Client.Business.Logic;
using LorroTia.EvriVia.Licensing.Server.ServiceContract.Licensing;
using LorroTia.SelneRel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using LorroTia.SelneRel.Config.ThirdPillarSettings;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Providence3aRoi;
using log4net.Util;
using Xunit;

namespace SelneRel.ProgramFolder.Tests
{
    /// <summary>
    /// The program's jobs run in an application domain based in SelneRel.exe's output folder with
    /// SelneRel.exe.config, as the started program has them: the libraries, and the data they read
    /// beside themselves, come from that folder and not from this test's output. Only plain values
    /// cross the domains, so this test's own domain loads none of the program's libraries.
    /// </summary>
    public class ProgramFolderTests
    {
        private static readonly string Folder = typeof(ProgramFolderTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "SelneRelFolder").Value;

        [Fact]
        public void IncomeAndAssetOasiAnd3aReturnAreCalculatedFromTheProgramFolder()
        {
            RunInProgramFolder<CalculationRunner>(runner =>
            {
                // Made-up data of 018 (NW 2024, Ennetdorf): see IACalculatorTests.
                Assert.Equal(10105m, runner.IncomeAndAssetTaxes());
                // 1,000,000 assets and 20 x 10,000 pensions: see OasiNonGainfulCalculatorTests.
                Assert.Equal(2537.65m, runner.OasiNonGainfulContribution());

                // The first 3a product of Options.xml, a bank account at 1.25 %, as the contract view
                // model preselects it; 7,056 paid in 2024 lowers the canton's simple tax by 6 % of it.
                // The contract is paid out in 2024 too, the one year of the made-up tax data.
                string[] products = runner.ThirdPillarProducts();
                Assert.Equal(new[] { "ThirdPillarA Bank: Pillar 3a bank account", "ThirdPillarA LifeInsurance: Pillar 3a life insurance", "ThirdPillarB Bank: Pillar 3b securities savings" }, products);
                decimal[] result = runner.ThirdPillarReturn(7056m);
                Assert.Equal(0.0125m, result[0]);
                Assert.True(result[1] > 423.36m, "tax saved: " + result[1]);
                Assert.True(result[2] >= 50000m, "capital expected: " + result[2]);

                Assert.Equal(new[] { Folder }, runner.FoldersOf("VelbeVik", "Providence.Calculation.Data", "LorroTia.SelneRel.Config"));
            });
        }

        [Fact]
        public void TheProgramStartsLoggingAndGetsTheLicenceServersRefusal()
        {
            string profile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            try
            {
                RunInProgramFolder<StartRunner>(runner =>
                {
                    Assert.Empty(runner.ConfigureLogging());
                    Assert.Equal("Refused NoLicense", runner.RequestLicence(profile));
                    Assert.Equal(new[] { Folder }, runner.FoldersOf("SelneRel", "LorroTia.EvriVia.Licensing.Client.Business", "LorroTia.EvriVia.Services.WCF"));
                });
            }
            finally
            {
                if (Directory.Exists(profile))
                    Directory.Delete(profile, true);
            }
        }

        private static void RunInProgramFolder<T>(Action<T> test) where T : MarshalByRefObject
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

        public abstract class ProgramFolderRunner : MarshalByRefObject
        {
            /// <summary>
            /// The folders the named assemblies were loaded from.
            /// </summary>
            public string[] FoldersOf(params string[] assemblyNames)
            {
                return AppDomain.CurrentDomain.GetAssemblies().Where(a => assemblyNames.Contains(a.GetName().Name))
                    .Select(a => Path.GetDirectoryName(a.Location) + Path.DirectorySeparatorChar).Distinct().ToArray();
            }
        }

        public sealed class CalculationRunner : ProgramFolderRunner
        {
            public decimal IncomeAndAssetTaxes()
            {
                return IACalculator.Calculate(IncomeVariant()).TaxPayerResults.Single().DomicileResults.Single().TaxesTotal.Value;
            }

            public decimal OasiNonGainfulContribution()
            {
                var variant = new OasiNonGainful
                {
                    Year = 2024,
                    Partnership = PartnershipType.Single,
                    GenderLeading = GenderType.Male,
                    DateOfBirthLeading = new DateTime(1970, 5, 1),
                    CantonLeading = CantonType.NW,
                    Assets = new Collection<OasiNonGainfulAsset> { new OasiNonGainfulAsset { SavingsAccounts = 1000000 } },
                    Pensions = new Collection<OasiNonGainfulPension> { new OasiNonGainfulPension { Pensions = 10000 } }
                };
                return OasiNonGainfulCalculator.Calculate(variant).TotalContributionLeading;
            }

            public string[] ThirdPillarProducts()
            {
                return DefaultProducts().Select(p => p.PillarType + " " + p.ProductType + ": " + p.LocalizedDescriptions.GetText("en-US")).ToArray();
            }

            /// <summary>
            /// Expected yield, tax saved and capital expected of one 3a contract on the first 3a product.
            /// </summary>
            public decimal[] ThirdPillarReturn(decimal yearlyPayment)
            {
                ThirdPillarProduct product = DefaultProducts().First(p => p.PillarType == ThirdPillarType.ThirdPillarA);
                IncomeVariant incomeVariant = IncomeVariant();
                var person = new Providence3ARoiPerson { Id = 1, DateOfBirth = new DateTime(1980, 1, 1), Gender = GenderType.Male };
                person.Providence3AContracts.Add(new Providence3ARoiContract { Id = 1, ProductA = product, ProductAId = product.Id, YearlyPayment = yearlyPayment, StartingCapital = 50000m, ExpirationAge = 44 });
                var variant = new Providence3ARoiVariant { IncomeVariant = incomeVariant, IncomeTaxPayer = incomeVariant.TaxPayerLeading, PersonLeading = person };

                var personResult = Providence3ARoiCalculator.Calculate(variant).TaxPayerResults.Single(r => r.IsLeading);
                var contractResult = personResult.ContractResults.Single();
                return new[] { contractResult.ExpectedYieldRate.Value, personResult.TaxGain.Value, contractResult.TotalCapitalExpected.Value };
            }

            /// <summary>
            /// The products SettingsHelper takes when neither the user nor the shared settings hold any
            /// (its Options getter itself is not run: it names WPF's message box).
            /// </summary>
            private static Collection<ThirdPillarProduct> DefaultProducts()
            {
                MethodInfo load = typeof(SettingsHelper).GetMethod("LoadDefaultOptionsFromXml", BindingFlags.NonPublic | BindingFlags.Static);
                return ((Options)load.Invoke(null, null)).Products;
            }

            private static IncomeVariant IncomeVariant()
            {
                return new IncomeVariant
                {
                    Year = 2024,
                    Family = new Family
                    {
                        Partnership = PartnershipType.Single,
                        Children = new Collection<Child>(),
                        PersonLeading = new Person { Gender = GenderType.Male, Denomination = DenominationType.Evangelical, DateOfBirth = new DateTime(1980, 1, 1) }
                    },
                    TaxPayerLeading = new IncomeTaxPayer
                    {
                        Id = 1,
                        AssignedPersons = AssignedPersonsType.Leading,
                        Domiciles = new Collection<IncomeDomicile>
                        {
                            new IncomeDomicile
                            {
                                Id = 1,
                                IsMainTaxDomicile = true,
                                StartDate = new DateTime(2024, 1, 1),
                                EndDate = new DateTime(2024, 12, 31),
                                DomicileData = new DomicileData { Canton = CantonType.NW, Municipality = "Ennetdorf" },
                                TaxableValues = new IncomeTaxableValue { TaxableIncomeCanton = 85000m, TaxableIncomeFederation = 85000m, TaxableAssets = 300000m }
                            }
                        }
                    }
                };
            }
        }

        public sealed class StartRunner : ProgramFolderRunner
        {
            /// <summary>
            /// Mono's WCF finds the configured contract by scanning the loaded assemblies in load order
            /// and listing their types, which fails at SelneRel.exe's WPF types: the contract's assembly
            /// is loaded first.
            /// </summary>
            public StartRunner()
            {
                GC.KeepAlive(typeof(ILicensingServiceContract));
            }

            /// <summary>
            /// The program's first step at start (ApplicationEntryPoint.ConfigureLogging); the errors
            /// log4net reports while it reads SelneRel.exe.config.
            /// </summary>
            public string[] ConfigureLogging()
            {
                var errors = new List<string>();
                LogReceivedEventHandler handler = (sender, e) =>
                {
                    if (e.LogLog.Prefix.Contains("ERROR"))
                        errors.Add(e.LogLog.Message);
                };
                LogLog.LogReceived += handler;
                typeof(ApplicationEntryPoint).GetMethod("ConfigureLogging", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                LogLog.LogReceived -= handler;
                return errors.ToArray();
            }

            /// <summary>
            /// What the licence dialog does with a key entered (LicenseUpdateViewModel.CheckLicense):
            /// it stores the key and asks the licence server for its licence, here the refusing
            /// stand-in served at the address of SelneRel.exe.config's client endpoint; then the
            /// licence state.
            /// </summary>
            public string RequestLicence(string profileFolder)
            {
                string address = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Descendants("endpoint")
                    .Single(e => (string)e.Attribute("name") == "LicensingService").Attribute("address").Value;
                var host = new ServiceHost(typeof(RefusingLicensingService), new Uri(address));
                host.AddServiceEndpoint(typeof(ILicensingServiceContract), new BasicHttpBinding(), string.Empty);
                host.Open();
                try
                {
                    SettingHelper.Instance.Settings.UserProfileDirectory = profileFolder;
                    Manager.SetKey(Guid.NewGuid());
                    UpdateState state = Manager.UpdateLicenseSynchronous(typeof(ApplicationEntryPoint).Assembly.GetName().Version.ToString(), null);
                    return state + " " + Manager.CheckLicense();
                }
                finally
                {
                    host.Close();
                }
            }
        }
    }
}
