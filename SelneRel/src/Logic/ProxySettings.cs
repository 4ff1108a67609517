/*
 * Applies two application settings to outgoing HTTP traffic: whether the proxy uses the current
 * default credentials, and a semicolon-separated list of regex patterns for hosts that skip the
 * proxy. SetDefaultWebRequestProxySettings replaces the process-wide WebRequest.DefaultWebProxy.
 * CreateHttpClientHandlerWithProxySettings builds a handler for a single HttpClient and does not
 * use the bypass list. Both settings are read again on every property access.
 * SystemProxyWithBypassList wraps the system proxy and goes direct for loopback hosts, dotless
 * host names and matching patterns.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using LorroTia.SelneRel.Config;

namespace LorroTia.SelneRel.Logic
{
    internal class ProxySettings
    {
        internal static void SetDefaultWebRequestProxySettings()
        {
            // Branches run in this order: credentials with bypass list, credentials only, bypass
            // list only. When neither setting is present, DefaultWebProxy is left as it was.
            if (UseDefaultCredentials && !string.IsNullOrEmpty(NoWebProxyForUris))
            {
                // System proxy with local addresses bypassed; each semicolon-separated entry
                // becomes a bypass pattern.
                WebRequest.DefaultWebProxy = new SystemProxyWithBypassList(NoWebProxyForUris.Split(';'), CredentialCache.DefaultCredentials);
            }
            else if (UseDefaultCredentials)
            {
                IWebProxy systemProxy = WebRequest.GetSystemWebProxy();
                systemProxy.Credentials = CredentialCache.DefaultCredentials;
                WebRequest.DefaultWebProxy = systemProxy;
            }
            else
            {
                if (!string.IsNullOrEmpty(NoWebProxyForUris))
                {
                    // Passing null credentials keeps whatever credentials the system proxy already
                    // has.
                    WebRequest.DefaultWebProxy = new SystemProxyWithBypassList(NoWebProxyForUris.Split(';'), null);
                }
            }
        }

        internal static HttpClientHandler CreateHttpClientHandlerWithProxySettings()
        {
            // When default credentials are off this returns null, and the caller falls back to a
            // client with the default handler.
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
        /// A missing setting counts as false.
        /// </summary>
        private static bool UseDefaultCredentials => CustomerSettingsManager.ApplicationSetting.TryGetSetting("UseWebProxyDefaultCredentials", out bool value) ? value : false;

        /// <summary>
        /// A missing setting gives null, which both callers treat like an empty string.
        /// </summary>
        private static string NoWebProxyForUris => CustomerSettingsManager.ApplicationSetting.TryGetSetting("NoWebProxyForUris", out string value) ? value : null;

        private sealed class SystemProxyWithBypassList : IWebProxy
        {
            /// <summary>
            /// Each wrapper takes its own system proxy at construction, and credentials set through
            /// the wrapper go to that object.
            /// </summary>
            private readonly IWebProxy _systemProxy = WebRequest.GetSystemWebProxy();
            private readonly string[] _bypassList;

            internal SystemProxyWithBypassList(string[] bypassList, ICredentials credentials)
            {
                _bypassList = bypassList;
                if (credentials != null)
                {
                    _systemProxy.Credentials = credentials;
                }
            }

            public ICredentials Credentials
            {
                get => _systemProxy.Credentials;
                set => _systemProxy.Credentials = value;
            }

            /// <summary>
            /// Returning the destination itself tells the caller to connect directly.
            /// </summary>
            public Uri GetProxy(Uri destination) => IsBypassed(destination) ? destination : _systemProxy.GetProxy(destination);

            public bool IsBypassed(Uri host)
            {
                // A single-label name such as "intranet" is treated as local and bypassed, just
                // like loopback.
                if (host.IsLoopback || host.Host.IndexOf('.') < 0)
                {
                    return true;
                }

                string target = host.Scheme + "://" + host.Host + (host.IsDefaultPort ? string.Empty : ":" + host.Port);
                foreach (string pattern in _bypassList)
                {
                    // Patterns are unanchored, so a partial match is enough. Empty entries, such
                    // as one left by a trailing ';', are skipped.
                    if (pattern.Length > 0 && Regex.IsMatch(target, pattern, RegexOptions.IgnoreCase))
                    {
                        return true;
                    }
                }

                // Hosts that no pattern matches fall back to the system proxy's own bypass rules.
                return _systemProxy.IsBypassed(host);
            }
        }
    }
}
