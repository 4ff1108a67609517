using System;
using System.Net;
using System.Net.Http;
using LorroTia.SelneRel.Config;

namespace LorroTia.SelneRel.Logic
{
    internal class ProxySettings
    {
        internal static void SetDefaultWebRequestProxySettings()
        {
            if (UseDefaultCredentials && !string.IsNullOrEmpty(NoWebProxyForUris))
            {
                // Null proxy address with bypass-on-local true; each semicolon-separated entry
                // becomes a bypass pattern.
                WebRequest.DefaultWebProxy = new WebProxy((Uri)null, true, NoWebProxyForUris.Split(';'), CredentialCache.DefaultCredentials);
            }
            else if (UseDefaultCredentials)
            {
                // Default credentials are attached to the proxy even when no bypass list is
                // configured.
                WebRequest.DefaultWebProxy = new WebProxy((Uri)null, false, null, CredentialCache.DefaultCredentials);
            }
            else
            {
                // Without default credentials and without a bypass list the existing default proxy
                // is left unchanged.
                if (!string.IsNullOrEmpty(NoWebProxyForUris))
                {
                    WebRequest.DefaultWebProxy = new WebProxy((Uri)null, true, NoWebProxyForUris.Split(';'));
                }
            }
        }

        /// <summary>
        /// Returns null unless default credentials are enabled, and callers must handle that.
        /// </summary>
        internal static HttpClientHandler CreateHttpClientHandlerWithProxySettings()
        {
            if (UseDefaultCredentials)
            {
                return new HttpClientHandler
                {
                    UseDefaultCredentials = true,
                    UseProxy = true,
                    DefaultProxyCredentials = CredentialCache.DefaultCredentials,
                };
            }

            return null;
        }

        /// <summary>
        /// A missing or unreadable setting counts as false.
        /// </summary>
        private static bool UseDefaultCredentials => CustomerSettingsManager.ApplicationSetting.TryGetSetting("UseWebProxyDefaultCredentials", out bool value) ? value : false;

        /// <summary>
        /// A missing setting yields null, which the callers treat the same as an empty list.
        /// </summary>
        private static string NoWebProxyForUris => CustomerSettingsManager.ApplicationSetting.TryGetSetting("NoWebProxyForUris", out string value) ? value : null;
    }
}
