/*
 * Lazily builds one shared knowledge-service API client, configured with the application's proxy
 * settings, base address and Basic authentication, and hands it out through Default. The Lazy in
 * ExecutionAndPublication mode runs CreateInstance only once, even when several threads read
 * Default first. Every caller then shares the same HttpClient, so the settings read at creation
 * stay fixed for the life of the process.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using LorroTia.SelneRel.Config.KnowledgeWebApiSettings;
using Microsoft.Extensions.Logging.Abstractions;

namespace LorroTia.SelneRel.Logic
{
    public class KnowledgeServiceInstance
    {
        private static readonly Lazy<Api.Clients.FiveKnowledgeServiceApi> lazyInstance = new Lazy<Api.Clients.FiveKnowledgeServiceApi>(CreateInstance, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        public static Api.Clients.FiveKnowledgeServiceApi Default => lazyInstance.Value;

        private static Api.Clients.FiveKnowledgeServiceApi CreateInstance()
        {
            var handler = ProxySettings.CreateHttpClientHandlerWithProxySettings();
            var httpClient = new System.Net.Http.HttpClient();
            // A null handler means default proxy credentials are off, so the client built with the
            // default handler is kept.
            if (handler != null)
            {
                httpClient = new System.Net.Http.HttpClient(handler);
            }

            // A missing or non-absolute URL throws here, and the Lazy caches that exception for
            // every later read of Default.
            httpClient.BaseAddress = new Uri(KnowledgeServiceSettings.Instance.KnowledgeApiBaseUrl);

            // Set the Authorization header with the Base64 encoded Username and Password field
            var byteArray = Encoding.ASCII.GetBytes(FormattableString.Invariant($"{KnowledgeServiceSettings.Instance.KnowledgeApiUsername}:{KnowledgeServiceSettings.Instance.KnowledgeApiPassword}"));
            httpClient.DefaultRequestHeaders.Authorization =
               new AuthenticationHeaderValue(
                   "Basic", Convert.ToBase64String(byteArray));

            // The client's own logging is discarded through the null logger.
            return new Api.Clients.FiveKnowledgeServiceApi(NullLogger<Api.Clients.FiveKnowledgeServiceApi>.Instance, httpClient);
        }
    }
}
