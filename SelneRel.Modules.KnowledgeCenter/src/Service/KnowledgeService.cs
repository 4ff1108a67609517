/*
 * Wraps the knowledge service client behind one lazily created, shared instance. Each public
 * method builds a search request from the caller's filters plus the UI language captured at
 * construction, then awaits the client. It returns the response items only when the status is
 * Success; any other status becomes an InvalidOperationException with a localized message. Every
 * exception, including that one, is logged and rethrown, so callers must handle failures
 * themselves. Tax-kind flags are split into separate filter entries by GetTaxKindFilter before
 * being sent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Api.Clients;
using Five.Services.Knowledge.Core.Model.V1;
using Five.Services.Knowledge.Core.Model.V1.Document;
using Five.Services.Knowledge.Core.Model.V1.Enums;
using Five.Services.Knowledge.Core.Model.V1.LawLink;
using Five.Services.Knowledge.Core.Model.V1.Link;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Helpers;
using LorroTia.SelneRel.Logic;
using SelneRel.Modules.KnowledgeCenter.Properties;


namespace SelneRel.Modules.KnowledgeCenter.Service
{
    public class KnowledgeService
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(KnowledgeService));
        /// <summary>
        /// ExecutionAndPublication runs the private constructor at most once, even when several
        /// threads read Instance at the same moment.
        /// </summary>
        private static readonly Lazy<KnowledgeService> LazyInstance = new Lazy<KnowledgeService>(() => new KnowledgeService(), LazyThreadSafetyMode.ExecutionAndPublication);
        private const string FEDERAL_CANTON_FILTER_KEY = "CH";
        private const string ENGLISH_LANGUAGE_FILTER_KEY = "EN";
        private const string GERMAN_LANGUAGE_FILTER_KEY = "DE";

        private readonly FiveKnowledgeServiceApi knowledgeClient;
        /// <summary>
        /// Read once when the singleton is built, so a language switch afterwards does not change
        /// the UI language sent with later requests.
        /// </summary>
        private readonly Language activeUiLanguage;

        public static KnowledgeService Instance => LazyInstance.Value;

        private KnowledgeService()
        {
            knowledgeClient = KnowledgeServiceInstance.Default;
            activeUiLanguage = ActiveLanguageConfiguration.GetActiveLanguage();
        }

        public async Task<IList<DocumentSearchResponseItem>> GetDocumentLinksAsync(CantonType? canton, bool filterForFederalOnly,
            DocumentType documentType, TaxKindType? taxKinds, IList<OrderedContentLanguage> orderedContentLanguages,
            int? taxYear = null)
        {
            try
            {
                var taxKindsFilter = GetTaxKindFilter(taxKinds);
                // Federal-only wins over the canton: it sends "CH", otherwise the canton's enum
                // name, or null when no canton is given. The Collection wraps the caller's list
                // rather than copying it, and a null list throws ArgumentNullException, which is
                // logged and rethrown below.
                var request = new DocumentSearchRequest
                {
                    Canton = filterForFederalOnly ? FEDERAL_CANTON_FILTER_KEY : canton?.ToString(),
                    UiLanguage = activeUiLanguage.GetKnowledgeServiceLanguage(),
                    OrderedContentLanguages = new Collection<OrderedContentLanguage>(orderedContentLanguages),
                    TaxYear = taxYear,
                    Type = documentType,
                    TaxKinds = taxKindsFilter
                };

                var response = await knowledgeClient.GetDocumentLinksAsync(request);
                if (response.StatusCode == Five.Services.Knowledge.Core.Model.V1.StatusCode.Success)
                {
                    // A missing item list becomes an empty list, so a successful search never
                    // yields null here; ToList also gives the caller its own copy.
                    return response.DocumentSearchResponseItems?.ToList() ?? new List<DocumentSearchResponseItem>();
                }

                throw new InvalidOperationException(Resources.KnowledgeServiceDocumentLoadingError);

            }
            catch (Exception exception)
            {
                Logger.Error("error while getting GetDocumentLinks", exception);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }


        public async Task<string> GetPreparedHtmlDocument(string documentKey)
        {
            try
            {
                var response = await knowledgeClient.GetPreparedHtmlDocumentAsync(documentKey);
                if (response.StatusCode == Five.Services.Knowledge.Core.Model.V1.StatusCode.Success)
                {
                    return response.Content;
                }

                throw new InvalidOperationException(Resources.KnowledgeServiceHtmlLoadError);

            }
            catch (Exception exception)
            {
                Logger.Error("error while getting GetPreparedHtmlDocument", exception);
                throw;
            }
        }

        public async Task<IList<LinkSearchResponseItem>> GetLinksAsync(CantonType? canton, bool filterForFederalOnly,
            LinkType linkType, IList<OrderedContentLanguage> orderedContentLanguages)
        {
            try
            {
                // Same canton rule as for documents: the federal-only flag replaces any canton
                // with "CH".
                var taxLinkSearchRequest = new LinkSearchRequest
                {
                    Canton = filterForFederalOnly ? FEDERAL_CANTON_FILTER_KEY : canton?.ToString(),
                    UiLanguage = activeUiLanguage.GetKnowledgeServiceLanguage(),
                    OrderedContentLanguages = new Collection<OrderedContentLanguage>(orderedContentLanguages),
                    Type = linkType
                };

                var response = await knowledgeClient.GetLinksAsync(taxLinkSearchRequest);

                if (response.StatusCode == Five.Services.Knowledge.Core.Model.V1.StatusCode.Success)
                {
                    // Returned as received, without the null-to-empty replacement used for
                    // document links.
                    return response.LinkSearchResponseItems;
                }

                throw new InvalidOperationException(Resources.KnowledgeServiceTaxLinkLoadingError);

            }
            catch (Exception exception)
            {
                Logger.Error("Error while getting GetTaxLinks", exception);
                throw;
            }
        }

        public async Task<IList<LawLinkSearchResponseItem>> GetLawLinksAsync(string canton, TaxKindType? taxKinds,
            AreaType areaType, IList<OrderedContentLanguage> orderedContentLanguages)
        {
            try
            {
                var taxKindsFilter = GetTaxKindFilter(taxKinds);
                // Canton is passed through as a plain string here, with no federal-only override.
                var request = new LawLinkSearchRequest
                {
                    Canton = canton,
                    UiLanguage = activeUiLanguage.GetKnowledgeServiceLanguage(),
                    OrderedContentLanguages = new Collection<OrderedContentLanguage>(orderedContentLanguages),
                    TaxKinds = taxKindsFilter,
                    Area = areaType
                };

                var response = await knowledgeClient.GetLawLinksAsync(request);

                if (response.StatusCode == Five.Services.Knowledge.Core.Model.V1.StatusCode.Success)
                {
                    // Returned as received from the response, like the general link search.
                    return response.LawLinkSearchResponseItem;
                }

                throw new InvalidOperationException(Resources.KnowledgeServiceLawLinkLoadingError);

            }
            catch (Exception exception)
            {
                Logger.Error("error while getting GetLawLinks", exception);
                throw;
            }
        }

        /// <summary>
        /// Expands a flags value into one entry per enum member whose bits are all set in it; null
        /// gives an empty collection, which the requests send as the tax-kind filter.
        /// </summary>
        private static Collection<TaxKindType> GetTaxKindFilter(TaxKindType? taxKinds)
        {
            var taxKindsFilter = new Collection<TaxKindType>();
            if (taxKinds != null)
            {
                foreach (TaxKindType value in Enum.GetValues(typeof(TaxKindType)))
                {
                    // HasFlag also matches composite members whose bits are all present, and a
                    // member with value zero always matches. Example: for a value with bits 1 and
                    // 4 set, members 1 and 4 are added, plus a member equal to 5 if one exists.
                    if (taxKinds.Value.HasFlag(value))
                    {
                        taxKindsFilter.Add(value);
                    }
                }
            }

            return taxKindsFilter;
        }
    }
}
