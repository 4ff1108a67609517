using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Threading.Tasks;
using LorroTia.EvriVia.Licensing.Client.Business.Enums;
using LorroTia.EvriVia.Licensing.Client.Business.Properties;
using LorroTia.EvriVia.Licensing.Client.Business.Service;
using LorroTia.EvriVia.Licensing.Common.LicenseContract;
using LorroTia.EvriVia.Licensing.Server.ServiceContract.Licensing;
using LorroTia.EvriVia.Logging;

namespace LorroTia.EvriVia.Licensing.Client.Business.Logic
{
    /// <summary>
    /// Keeps the licensee's key and the licence the server issued for it. A licence counts only
    /// when it carries the licence server's signature and was issued for the stored key; a module
    /// is licensed only by such a licence, and only until its expiration date.
    /// </summary>
    internal sealed class LicenseHandler
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(LicenseHandler));

        private static readonly Lazy<LicenseHandler> LazyInstance = new Lazy<LicenseHandler>(() => new LicenseHandler(() => new LicensingServiceProxy()));

        private readonly Func<ILicensingServiceContract> createService;

        /// <summary>
        /// The last licence text that passed the check, and its content.
        /// </summary>
        private string verifiedLicenseText;
        private LicenseContainer verifiedLicense;

        public static LicenseHandler Instance => LazyInstance.Value;

        /// <summary>
        /// The service is created on each update only, so a missing endpoint costs nothing until the
        /// server is asked.
        /// </summary>
        internal LicenseHandler(Func<ILicensingServiceContract> createService)
        {
            this.createService = createService;
        }

        public event EventHandler<EventArgs> LicenseChangedEvent;

        public event EventHandler<EventArgs> ExceptionChangedEvent;

        public Exception LastException { get; private set; }

        public KeyState CheckKey()
        {
            return FileHandler.LoadKey().HasValue ? KeyState.ValidKey : KeyState.NoKey;
        }

        public Guid? GetKey()
        {
            return FileHandler.LoadKey();
        }

        /// <summary>
        /// A new key makes the licence of the old one worthless, so the stored licence is deleted.
        /// </summary>
        public void SetKey(Guid key)
        {
            FileHandler.SaveKey(key.ToString());
            var settings = SettingHelper.Instance.Settings;
            File.Delete(Path.Combine(settings.UserProfileDirectory, settings.LicenseFileName));
            OnLicenseChanged();
        }

        public LicenseState CheckLicense()
        {
            return Verify(FileHandler.LoadLicense(), out _);
        }

        /// <summary>
        /// Stores a licence entered by hand; one that does not pass the check is refused.
        /// </summary>
        public void SetLicense(string license)
        {
            var state = Verify(license, out _);
            if (state != LicenseState.Valid)
                throw new ArgumentException($"The licence is not accepted ({state}).", nameof(license));

            FileHandler.SaveLicense(license);
            OnLicenseChanged();
        }

        /// <summary>
        /// Asks the licence server for the licence of the stored key and stores it if it passes the
        /// check.
        /// </summary>
        public UpdateState UpdateLicenseSynchronous(string applicationVersion, string additionalInfo)
        {
            Guid? key = FileHandler.LoadKey();
            if (!key.HasValue)
                return UpdateState.NoKey;

            LicenseResult result;
            try
            {
                result = createService().GetLicense(key.Value, SettingHelper.Instance.Settings.ProfileId, applicationVersion, additionalInfo);
            }
            catch (Exception ex)
            {
                Logger.Error("The licence server could not be asked", ex);
                OnException(ex);
                return UpdateState.NoConnection;
            }

            var state = Verify(result?.License, out _);
            if (state != LicenseState.Valid)
            {
                Logger.WarnFormat("The licence server issued no valid licence ({0}): {1}", state, result?.Message);
                return UpdateState.Refused;
            }

            FileHandler.SaveLicense(result.License);
            OnLicenseChanged();
            return UpdateState.Updated;
        }

        /// <summary>
        /// Renews a valid licence in the background once it is older than the check interval (days);
        /// without key or valid licence only a synchronous update can help.
        /// </summary>
        public void UpdateLicenseAsynchronous(string applicationVersion, string additionalInfo)
        {
            if (!FileHandler.LoadKey().HasValue)
                throw new InvalidOperationException(Resources.TextNoKeyException);

            if (Verify(FileHandler.LoadLicense(), out var license) != LicenseState.Valid)
                throw new InvalidOperationException(Resources.SynchronousUpdateNeededExceptionException);

            if (license.LicenseInformation.IssueDate.AddDays(SettingHelper.Instance.Settings.LicenseCheckInterval) > DateTime.Now)
                return;

            Task.Run(() => UpdateLicenseSynchronous(applicationVersion, additionalInfo))
                .ContinueWith(t => OnException(t.Exception.GetBaseException()), TaskContinuationOptions.OnlyOnFaulted);
        }

        public bool IsModuleLicensed(Guid moduleId)
        {
            var license = GetLicense();
            return license != null && license.LicenseInformation.LicensedModules.Any(m =>
                m.ModuleId == moduleId && (m.ExpirationDate == null || m.ExpirationDate > DateTime.Now));
        }

        /// <summary>
        /// The stored licence if it passes the check, else null.
        /// </summary>
        public LicenseContainer GetLicense()
        {
            return Verify(FileHandler.LoadLicense(), out var license) == LicenseState.Valid ? license : null;
        }

        private LicenseState Verify(string licenseText, out LicenseContainer license)
        {
            license = null;
            if (string.IsNullOrEmpty(licenseText))
                return LicenseState.NoLicense;

            lock (this)
            {
                if (licenseText != verifiedLicenseText)
                {
                    LicenseContainer container;
                    try
                    {
                        container = (LicenseContainer)new DataContractSerializer(typeof(LicenseContainer)).ReadObject(new MemoryStream(Convert.FromBase64String(licenseText)));
                    }
                    catch (Exception)
                    {
                        return LicenseState.InvalidLicense;
                    }

                    if (container?.LicenseInformation == null || !HasServerSignature(container))
                        return LicenseState.InvalidLicense;

                    verifiedLicenseText = licenseText;
                    verifiedLicense = container;
                }

                if (verifiedLicense.LicenseInformation.LicenseKey != FileHandler.LoadKey())
                    return LicenseState.WrongKey;

                license = verifiedLicense;
                return LicenseState.Valid;
            }
        }

        /// <summary>
        /// Checks the server's RSA signature over the serialized licence information with the
        /// server's public key (resource LicenseSignaturePublicKey); without a usable key nothing
        /// passes.
        /// </summary>
        private static bool HasServerSignature(LicenseContainer container)
        {
            if (container.Signature == null)
                return false;

            try
            {
                var data = new MemoryStream();
                new DataContractSerializer(typeof(LicenseInformation)).WriteObject(data, container.LicenseInformation);
                using (var rsa = new RSACryptoServiceProvider())
                {
                    rsa.FromXmlString(Resources.LicenseSignaturePublicKey);
                    return rsa.VerifyData(data.ToArray(), "SHA256", container.Signature);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("The licence signature could not be checked", ex);
                return false;
            }
        }

        private void OnLicenseChanged()
        {
            LicenseChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        private void OnException(Exception ex)
        {
            LastException = ex;
            ExceptionChangedEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
