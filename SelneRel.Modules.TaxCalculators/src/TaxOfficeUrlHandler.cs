/*
 * Process-wide cache of cantonal tax office links, fetched from the knowledge service in the
 * active UI language. LoadUrls starts the fetch and returns without waiting for it; when the fetch
 * completes, each URL is stored under its canton string. GetTaxOfficeUrl reads the cache by the
 * canton enum's name. It returns null until the fetch has filled that entry, and also when the
 * fetch was skipped or failed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Logic;
using Five.Services.Knowledge.Core.Model.V1;
using Five.Services.Knowledge.Core.Model.V1.Link;

namespace LorroTia.SelneRel.Modules.TaxCalculators {
    public class TaxOfficeUrlHandler {
        private static readonly Lazy<TaxOfficeUrlHandler> LazySingleInstance =
            new Lazy<TaxOfficeUrlHandler>(() => new TaxOfficeUrlHandler(), LazyThreadSafetyMode.ExecutionAndPublication);

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(TaxOfficeUrlHandler));

        private readonly ConcurrentDictionary<string, string> taxApiOfficeUrls = new ConcurrentDictionary<string, string>();

        private TaxOfficeUrlHandler() {
        }

        public static TaxOfficeUrlHandler SingleInstance => LazySingleInstance.Value;

        public void LoadUrls() {
            RunAsync().GetAwaiter();
        }

        private async Task RunAsync() {
            // Nothing is fetched while the feedback setting is off, so every lookup then returns
            // null.
            if (!SelneRelSettings.Instance.IncludeSendFeedback) { return; }

            var taxOfficeUrls = await GetCantonTaxOfficeUrlListAsync();

            if (taxOfficeUrls == null || !taxOfficeUrls.Any()) { return; }

            // TryAdd keeps the first URL when a canton appears twice, including when LoadUrls runs
            // again.
            foreach (var taxOfficeUrl in taxOfficeUrls) { taxApiOfficeUrls.TryAdd(taxOfficeUrl.Canton, taxOfficeUrl.Url); }
        }

        public string GetTaxOfficeUrl(CantonType canton) {
            // Keys come from CantonType.ToString(), so a lookup matches only when the service's
            // canton string equals the enum name.
            return !taxApiOfficeUrls.TryGetValue(canton.ToString(), out var url) ? null : url;
        }

        private async Task<IList<LinkSearchResponseItem>> GetCantonTaxOfficeUrlListAsync() {
            // Any exception is logged as a warning and turned into null, the same result as a
            // non-success status code.
            try {
                var shortLanguageName = ActiveLanguageConfiguration.GetActiveLanguage().ShortName;
                var result = await KnowledgeServiceInstance.Default.GetCantonTaxOfficeUrlsAsync(shortLanguageName);

                if (result.StatusCode == StatusCode.Success) {
                    return result.LinkSearchResponseItems;
                }
            } catch (Exception ex) {
                Logger.Warn("Cannot retrieve cantonal tax office urls", ex);
            }

            return null;
        }
    }
}
