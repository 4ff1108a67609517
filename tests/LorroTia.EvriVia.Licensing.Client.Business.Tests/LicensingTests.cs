using System;
using System.IO;
using System.Runtime.Serialization;
using LorroTia.EvriVia.Licensing.Client.Business;
using LorroTia.EvriVia.Licensing.Client.Business.Enums;
using LorroTia.EvriVia.Licensing.Client.Business.Logic;
using LorroTia.EvriVia.Licensing.Common.LicenseContract;
using LorroTia.EvriVia.Licensing.Server.ServiceContract.Licensing;
using Xunit;

namespace LorroTia.EvriVia.Licensing.Client.Business.Tests
{
    /// <summary>
    /// The licence directories point at a fresh temporary folder per test.
    /// </summary>
    public class LicensingTests : IDisposable
    {
        private static readonly Guid ModuleId = new Guid("DEA9954A-12CC-4BA3-8BD1-DC82547A39C0");
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own folder and Dispose.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public LicensingTests()
        {
            // Set before any Manager call, so key and licence files are looked for in the
            // temporary folder.
            var settings = SettingHelper.Instance.Settings;
            settings.UserProfileDirectory = Path.Combine(folder, "profile");
            settings.ApplicationDirectory = Path.Combine(folder, "app");
        }

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        [Fact]
        public void WithoutKeyAndLicenceNothingIsLicensed()
        {
            Assert.Equal(KeyState.NoKey, Manager.CheckKey());
            Assert.Equal(LicenseState.NoLicense, Manager.CheckLicense());
            Assert.Null(Manager.GetLicense());
            Assert.False(Manager.IsModuleLicensed(ModuleId));
        }

        [Fact]
        public void LicenceWithoutServerSignatureIsRefused()
        {
            var key = Guid.NewGuid();
            Manager.SetKey(key);
            var information = new LicenseInformation { LicenseKey = key, IssueDate = DateTime.Now };
            information.LicensedModules.Add(new LicensedModule { ModuleId = ModuleId });
            // The signature is not one made by the server.
            string forged = Serialize(new LicenseContainer { LicenseInformation = information, Signature = new byte[256] });

            // SetLicense refuses the forged licence, so it is written to the profile folder
            // directly. CheckLicense must then reject a stored one too.
            Assert.Throws<ArgumentException>(() => Manager.SetLicense(forged));
            File.WriteAllText(Path.Combine(folder, "profile", "TaxLic.taxl"), forged);

            Assert.Equal(LicenseState.InvalidLicense, Manager.CheckLicense());
            Assert.False(Manager.IsModuleLicensed(ModuleId));
        }

        [Fact]
        public void UpdateFromTheLicenceServerStoresNoLicence()
        {
            var handler = new LicenseHandler(() => new RefusingLicensingService());
            // Without a key the update reports NoKey.
            Assert.Equal(UpdateState.NoKey, handler.UpdateLicenseSynchronous("1.0", null));

            handler.SetKey(Guid.NewGuid());
            // With a key the refusing service leaves no licence behind.
            Assert.Equal(UpdateState.Refused, handler.UpdateLicenseSynchronous("1.0", null));
            Assert.Equal(LicenseState.NoLicense, handler.CheckLicense());
            Assert.False(handler.IsModuleLicensed(ModuleId));
        }

        private static string Serialize(LicenseContainer container)
        {
            var stream = new MemoryStream();
            new DataContractSerializer(typeof(LicenseContainer)).WriteObject(stream, container);
            // SetLicense takes the container as Base64 of its DataContract XML.
            return Convert.ToBase64String(stream.ToArray());
        }
    }
}
