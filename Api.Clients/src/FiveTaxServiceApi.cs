/*
 * Exposes the tax service's HTTP endpoints as typed async methods, each tied to one relative path,
 * one request type and one result type. Simple lookups and the lists of available years are
 * fetched with GetDataAsync, while calculations send their parameter object as the body of
 * PostDataAsync. Both helpers come from ServiceApiBase, together with the logger and HttpClient
 * passed in at construction. Only the postal-code and municipality lookups carry their input in
 * the URL, which BuildQueryUrl builds from the parameter's public properties. The class keeps no
 * state of its own, so calls need no particular order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web;
using Api.Clients;
using Microsoft.Extensions.Logging;
using TaxService.Core.Model.Common;
using TaxService.Core.Model.Enums;
using TaxService.Core.Model.IncomeAssetTax.V1;
using TaxService.Core.Model.IncomeAssetTax.V2;
using TaxService.Core.Model.IncomeAssetTaxDetailed.V1;
using TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Base;
using TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Comparison;
using TaxService.Core.Model.IncomeTaxAtSource.V1;
using TaxService.Core.Model.ProfitCapital.V1.Parameter.Municipality;
using TaxService.Core.Model.ProfitCapital.V1.Parameter.ZipCity;
using TaxService.Core.Model.ProfitCapital.V1.Results;
using TaxService.Core.Model.ProfitCapital.V2.Parameter.Fso;
using TaxService.Core.Model.ProfitCapital.V2.Parameter.Municipality;
using TaxService.Core.Model.ProfitCapital.V2.Parameter.ZipCity;
using TaxService.Core.Model.ProfitCapital.V2.Results;
using TaxService.Core.Model.ProvidenceCapital;
using TaxService.Core.Model.ProvidenceCapitalTaxAtSource.V1;
using TaxService.Core.Model.ProvisionAnalysis.Request;
using TaxService.Core.Model.ProvisionAnalysis.Result;

namespace Api.Clients
{
    /// <summary>
    /// The class has no fields, so every call goes through the base class. Headers, error handling
    /// and deserialization are whatever ServiceApiBase and the injected HttpClient provide.
    /// </summary>
    public class FiveTaxServiceApi : ServiceApiBase<FiveTaxServiceApi>, ITaxServiceApi
    {


        /// <summary>
        /// Both dependencies go straight to the base class and the constructor adds nothing. The
        /// HttpClient's configuration, including any base address the relative paths below resolve
        /// against, is decided by whoever creates it.
        /// </summary>
        public FiveTaxServiceApi(ILogger<FiveTaxServiceApi> logger, HttpClient httpClient)
            : base(logger, httpClient)
        {
        }


        /// <summary>
        /// This is a plain GET with no parameters. Unlike most methods further down, the await has
        /// no ConfigureAwait(false), so the continuation resumes on the caller's captured context
        /// if there is one.
        /// </summary>
        public async Task<Version> VersionAsync()
        {
            return await GetDataAsync<Version>("api/Common/Version");
        }
        
        /// <summary>
        /// Every non-null property of parameter becomes a query pair, so a lookup with only one
        /// field set sends just that key. The request is a GET, not a POST with a body.
        /// </summary>
        public async Task<ZipCityLookupResult> PlzCityLookupAsync(ZipCityLookupParameter parameter)
        {
            var uri = BuildQueryUrl("api/Common/PlzCity", parameter);
            return await GetDataAsync<ZipCityLookupResult>(uri);
        }

        /// <summary>
        /// This uses the same query building as PlzCityLookupAsync. The property names of
        /// MunicipalityLookupParameter become the query keys verbatim, so renaming a property
        /// changes what the service receives.
        /// </summary>
        public async Task<MunicipalityLookupResult> MunicipalityLookupAsync(MunicipalityLookupParameter parameter)
        {
            var uri = BuildQueryUrl("api/Common/Municipality", parameter);
            return await GetDataAsync<MunicipalityLookupResult>(uri);
        }

        /// <summary>
        /// The optional language is sent as the POST body rather than in the query. A null argument
        /// is passed to PostDataAsync unchanged, so what goes over the wire in that case is up to
        /// the base class.
        /// </summary>
        public async Task<CantonListResult> CantonListAsync(Language? language = null)
        {
            return await PostDataAsync<CantonListResult, Language?>("api/Common/CantonList", language);
        }

        public async Task<CantonUrlListResult> CantonTaxOfficeUrlListAsync()
        {
            return await GetDataAsync<CantonUrlListResult>("api/Common/CantonTaxOfficeUrlList");
        }
        
        /// <summary>
        /// The reply is deserialized as Collection&lt;int&gt; and returned through the
        /// IEnumerable&lt;int&gt; interface. The other AvailableYears methods follow the same shape
        /// with their own paths.
        /// </summary>
        public async Task<IEnumerable<int>> AvailableYearsAsync()
        {
            return await GetDataAsync<Collection<int>>("api/V1/IncomeAssetTaxDetailed/AvailableYears").ConfigureAwait(false);
        }

        /// <summary>
        /// From here on, each calculation method is a single POST. The parameter object is the
        /// body, and the response is read as the named result type. ConfigureAwait(false) means the
        /// continuation does not need the caller's context.
        /// </summary>
        public async Task<IncomeAssetCalculationResultV1> IncomeAssetTaxDetailedAsync(IncomeAssetCalculationParamsV1 parameter)
        {
            return await PostDataAsync<IncomeAssetCalculationResultV1, IncomeAssetCalculationParamsV1>("api/V1/IncomeAssetTaxDetailed/IncomeAssetTaxDetailed", parameter).ConfigureAwait(false);
        }

        /// <summary>
        /// This returns the base type IncomeAssetCalculationResultBaseV1, not the full
        /// IncomeAssetCalculationResultV1 that IncomeAssetTaxDetailedAsync returns.
        /// </summary>
        public async Task<IncomeAssetCalculationResultBaseV1> IncomeAssetTaxDetailedFromMunicipalityAsync(IncomeAssetCalculationMunicipalityParamsV1 parameter)
        {
            return await PostDataAsync<IncomeAssetCalculationResultBaseV1, IncomeAssetCalculationMunicipalityParamsV1>("api/V1/IncomeAssetTaxDetailed/IncomeAssetTaxDetailedFromMunicipality", parameter).ConfigureAwait(false);
        }

        public async Task<IncomeAssetComparisonResultV1> IncomeAssetComparisonAsync(IncomeAssetComparisonParamsV1 parameter)
        {
            return await PostDataAsync<IncomeAssetComparisonResultV1, IncomeAssetComparisonParamsV1>("api/V1/IncomeAssetTaxDetailed/IncomeAssetComparison", parameter).ConfigureAwait(false);
        }    

        public async Task<IncomeAssetComparisonCantonResultV1> IncomeAssetComparisonCantonAsync(IncomeAssetComparisonCantonParamsV1 parameter)
        {
            return await PostDataAsync<IncomeAssetComparisonCantonResultV1, IncomeAssetComparisonCantonParamsV1>("api/V1/IncomeAssetTaxDetailed/IncomeAssetComparisonCanton", parameter).ConfigureAwait(false);
        }

        public async Task<IncomeAssetComparisonFromFsoResultV1> IncomeAssetComparisonFromFsoAsync(IncomeAssetComparisonFromFsoParamsV1 parameter)
        {
            return await PostDataAsync<IncomeAssetComparisonFromFsoResultV1, IncomeAssetComparisonFromFsoParamsV1>("api/V1/IncomeAssetTaxDetailed/IncomeAssetComparisonFromFso", parameter).ConfigureAwait(false);
        }

        /// <summary>
        /// Tax at source has its own years list, fetched from its own path, separate from the
        /// detailed income and asset years above.
        /// </summary>
        public async Task<IEnumerable<int>> AvailableYearsTaxAtSourceAsync()
        {
            return await GetDataAsync<Collection<int>>("api/V1/IncomeTaxAtSource/AvailableYears").ConfigureAwait(false);
        }

        public async Task<IncomeTaxAtSourceResultV1> IncomeTaxAtSourceAsync(IncomeTaxAtSourceParamsV1 parameter)
        {
            return await PostDataAsync<IncomeTaxAtSourceResultV1, IncomeTaxAtSourceParamsV1>("api/V1/IncomeTaxAtSource/IncomeTaxAtSource", parameter).ConfigureAwait(false);
        }

        /// <summary>
        /// Batch variants send all items in one request and get one combined result back. If the
        /// call fails, it fails for the whole batch rather than for one entry.
        /// </summary>
        public async Task<IncomeTaxAtSourceBatchResultV1> IncomeTaxAtSourceBatchAsync(IncomeTaxAtSourceParamsV1Batch parameter)
        {
            return await PostDataAsync<IncomeTaxAtSourceBatchResultV1, IncomeTaxAtSourceParamsV1Batch>("api/V1/IncomeTaxAtSource/IncomeTaxAtSourceBatch", parameter).ConfigureAwait(false);
        }

        public async Task<IncomeTaxAtSourceFromTariffResultV1> CalculateIncomeTaxAtSourceFromTariffAsync(IncomeTaxAtSourceFromTariffParamsV1 parameter)
        {
            return await PostDataAsync<IncomeTaxAtSourceFromTariffResultV1, IncomeTaxAtSourceFromTariffParamsV1>("api/V1/IncomeTaxAtSource/IncomeTaxAtSourceFromTariff", parameter).ConfigureAwait(false);
        }

        /// <summary>
        /// The Income endpoints sit under api/Income with no version segment, unlike the V1 and V2
        /// groups around them.
        /// </summary>
        public async Task<IncomeTaxResult> IncomeTaxAsync(IncomeTaxMunicipalityParameters parameter)
        {
            return await PostDataAsync<IncomeTaxResult, IncomeTaxMunicipalityParameters>("api/Income/IncomeTax", parameter).ConfigureAwait(false);

        }  
        
        public async Task<IncomeTaxBatchResult> IncomeTaxBatchAsync(IncomeTaxMunicipalityBatchParameters parameter)
        {
            return await PostDataAsync<IncomeTaxBatchResult, IncomeTaxMunicipalityBatchParameters>("api/Income/IncomeTaxBatch", parameter).ConfigureAwait(false);

        }

        public async Task<IncomeTaxCityResult> IncomeTaxFromCityAsync(IncomeTaxCityParameters parameter)
        {
            return await PostDataAsync<IncomeTaxCityResult, IncomeTaxCityParameters>("api/Income/IncomeTaxFromCity", parameter).ConfigureAwait(false);

        }

        public async Task<IncomeTaxCityBatchResult> IncomeTaxFromCityBatchAsync(IncomeTaxCityBatchParameters parameter)
        {
            return await PostDataAsync<IncomeTaxCityBatchResult, IncomeTaxCityBatchParameters>("api/Income/IncomeTaxFromCityBatch", parameter).ConfigureAwait(false);

        }

        public async Task<IEnumerable<int>> AvailableYearsProtitCapitalTaxAsync()
        {
            return await GetDataAsync<Collection<int>>("api/V1/ProfitCapitalTax/AvailableYears").ConfigureAwait(false);
        }

        /// <summary>
        /// Expression-bodied members behave exactly like the block-bodied ones above: one awaited
        /// POST per call, with the parameter as body.
        /// </summary>
        public async Task<ProfitCapitalBeforeTaxResult> ProfitCapitalBeforeTaxAsync(ProfitCapitalBeforeTaxMunicipalityParameter parameter)
            => await PostDataAsync<ProfitCapitalBeforeTaxResult, ProfitCapitalBeforeTaxMunicipalityParameter>("api/V1/ProfitCapitalTax/ProfitCapitalBeforeTax", parameter).ConfigureAwait(false);

        public async Task<ProfitCapitalBeforeTaxCityResult> ProfitCapitalBeforeTaxFromCityAsync(ProfitCapitalBeforeTaxMunicipalityParameter parameter)
            => await PostDataAsync<ProfitCapitalBeforeTaxCityResult, ProfitCapitalBeforeTaxMunicipalityParameter>("api/V1/ProfitCapitalTax/ProfitCapitalBeforeTaxFromCity", parameter).ConfigureAwait(false);

        public async Task<ProfitCapitalTaxResult> ProfitCapitalTaxAsync(ProfitCapitalTaxMunicipalityParameter parameter)
            => await PostDataAsync<ProfitCapitalTaxResult, ProfitCapitalTaxMunicipalityParameter>("api/V1/ProfitCapitalTax/ProfitCapitalTax", parameter).ConfigureAwait(false);

        public async Task<ProfitCapitalTaxCityResult> ProfitCapitalTaxFromCityAsync(ProfitCapitalTaxCityParameter parameter)
            => await PostDataAsync<ProfitCapitalTaxCityResult, ProfitCapitalTaxCityParameter>("api/V1/ProfitCapitalTax/ProfitCapitalTaxFromCity", parameter).ConfigureAwait(false);

        public async Task<IEnumerable<int>> AvailableYearsProvidenceCapitalAsync()
        {
            return await GetDataAsync<Collection<int>>("api/V1/ProvidenceCapital/AvailableYears").ConfigureAwait(false);
        }

        public async Task<ProvidenceCapitalResult> ProvidenceCapitalTaxAsync(ProvidenceCapitalMunicipalityParameters parameter)
            => await PostDataAsync<ProvidenceCapitalResult, ProvidenceCapitalMunicipalityParameters>("api/V1/ProvidenceCapital/ProvidenceCapitalTax", parameter).ConfigureAwait(false);

        public async Task<ProvidenceCapitalBatchResult> ProvidenceCapitalTaxBatchAsync(ProvidenceCapitalMunicipalityBatchParameters parameter)
            => await PostDataAsync<ProvidenceCapitalBatchResult, ProvidenceCapitalMunicipalityBatchParameters>("api/V1/ProvidenceCapital/ProvidenceCapitalTaxBatch", parameter).ConfigureAwait(false);

        public async Task<ProvidenceCapitalCityResult> ProvidenceCapitalTaxFromCityAsync(ProvidenceCapitalCityParameters parameter)
            => await PostDataAsync<ProvidenceCapitalCityResult, ProvidenceCapitalCityParameters>("api/V1/ProvidenceCapital/ProvidenceCapitalTaxFromCity", parameter).ConfigureAwait(false);

        /// <summary>
        /// This shares ProvidenceCapitalCityResult with ProvidenceCapitalTaxFromCityAsync, so both
        /// endpoints must answer in that shape. Only the parameter type and the path differ.
        /// </summary>
        public async Task<ProvidenceCapitalCityResult> ProvidenceCapitalTaxFromCityPartnershipAsync(ProvidenceCaptitalPartnershipCityParameters parameter)
            => await PostDataAsync<ProvidenceCapitalCityResult, ProvidenceCaptitalPartnershipCityParameters>("api/V1/ProvidenceCapital/ProvidenceCapitalTaxFromCityPartnership", parameter).ConfigureAwait(false);

        public async Task<ProvidenceCapitalCityBatchResult> ProvidenceCapitalTaxFromCityBatchAsync(ProvidenceCapitalCityBatchParameters parameter)
            => await PostDataAsync<ProvidenceCapitalCityBatchResult, ProvidenceCapitalCityBatchParameters>("api/V1/ProvidenceCapital/ProvidenceCapitalTaxFromCityBatch", parameter).ConfigureAwait(false);

        public async Task<IEnumerable<int>> AvailableYearsProvidenceCapitalTaxAtSourceAsync()
        {
            return await GetDataAsync<Collection<int>>("api/V1/ProvidenceCapitalTaxAtSource/AvailableYears").ConfigureAwait(false);
        }

        public async Task<ProvidenceCapitalTaxAtSourceResult> ProvidenceCapitalTaxAtSourceTaxAsync(ProvidenceCapitalTaxAtSourceParameters parameter)
            => await PostDataAsync<ProvidenceCapitalTaxAtSourceResult, ProvidenceCapitalTaxAtSourceParameters>("api/V1/ProvidenceCapitalTaxAtSource/ProvidenceCapitalTaxAtSourceTax", parameter).ConfigureAwait(false);

        public async Task<ProvidenceCapitalTaxAtSourceBatchResult> ProvidenceCapitalTaxAtSourceTaxBatchAsync(ProvidenceCapitalTaxAtSourceBatchParameters parameter)
            => await PostDataAsync<ProvidenceCapitalTaxAtSourceBatchResult, ProvidenceCapitalTaxAtSourceBatchParameters>("api/V1/ProvidenceCapitalTaxAtSource/ProvidenceCapitalTaxAtSourceTaxBatch", parameter).ConfigureAwait(false);

        /// <summary>
        /// The whole ProvisionVariant is the request body, and the service's answer is read as
        /// ProvisionVariantResult.
        /// </summary>
        public async Task<ProvisionVariantResult> ProvisionAnalysisAsync(ProvisionVariant parameter)
            => await PostDataAsync<ProvisionVariantResult, ProvisionVariant>("api/V1/ProvisionAnalysis/ProvisionAnalysis", parameter).ConfigureAwait(false);
        #region V2 api

        /// <summary>
        /// No request is made here. The method always completes with an empty list, so callers get
        /// no years for the V2 income and asset area from this client.
        /// </summary>
        public async Task<IEnumerable<int>> AvailableYearsIncomeAssetAsync()
            => await Task.FromResult(new List<int> {}).ConfigureAwait(false);

        /// <summary>
        /// The V2 methods keep the V1 pattern but target paths under api/V2 with their own V2 model
        /// types. Each path is bound to its type in the generic arguments, so passing a V1
        /// parameter type does not compile.
        /// </summary>
        public async Task<IncomeAssetTaxResultV2> IncomeAssetTaxAsync(IncomeAssetTaxMunicipalityParametersV2 parameter)
            => await PostDataAsync<IncomeAssetTaxResultV2, IncomeAssetTaxMunicipalityParametersV2>("api/V2/IncomeAsset/IncomeAssetTax", parameter).ConfigureAwait(false);

        public async Task<IncomeAssetTaxBatchResultV2> IncomeAssetTaxBatchAsync(IncomeAssetTaxMunicipalityBatchParametersV2 parameter)
            => await PostDataAsync<IncomeAssetTaxBatchResultV2, IncomeAssetTaxMunicipalityBatchParametersV2>("api/V2/IncomeAsset/IncomeAssetTaxBatch", parameter).ConfigureAwait(false);

        public async Task<IncomeAssetTaxCityResultV2> IncomeAssetTaxFromCityAsync(IncomeAssetTaxCityParametersV2 parameter)
            => await PostDataAsync<IncomeAssetTaxCityResultV2, IncomeAssetTaxCityParametersV2>("api/V2/IncomeAsset/IncomeAssetTaxFromCity", parameter).ConfigureAwait(false);

        public async Task<IncomeAssetTaxCityBatchResultV2> IncomeAssetTaxFromCityBatchAsync(IncomeAssetTaxCityBatchParametersV2 parameter)
            => await PostDataAsync<IncomeAssetTaxCityBatchResultV2, IncomeAssetTaxCityBatchParametersV2>("api/V2/IncomeAsset/IncomeAssetTaxFromCityBatch", parameter).ConfigureAwait(false);
              
        /// <summary>
        /// This takes the same IncomeAssetTaxCityParametersV2 as IncomeAssetTaxFromCityAsync but
        /// posts to the progression path and reads IncomeAssetTaxCityProgressionResult instead.
        /// </summary>
        public async Task<IncomeAssetTaxCityProgressionResult> IncomeAssetTaxProgressionFromCityAsync(IncomeAssetTaxCityParametersV2 parameter)
            => await PostDataAsync<IncomeAssetTaxCityProgressionResult, IncomeAssetTaxCityParametersV2>("api/V2/IncomeAsset/IncomeAssetTaxProgressionFromCity", parameter).ConfigureAwait(false);

        /// <summary>
        /// V2 profit and capital tax has its own years list, separate from the V1 list fetched by
        /// AvailableYearsProtitCapitalTaxAsync.
        /// </summary>
        public async Task<IEnumerable<int>> AvailableYearsProfitCapitalTaxV2Async()
        {
            return await GetDataAsync<Collection<int>>("api/V2/ProfitCapitalTax/AvailableYears").ConfigureAwait(false);
        }

        public async Task<ProfitCapitalBeforeTaxResultV2> ProfitCapitalBeforeTaxV2Async(ProfitCapitalBeforeTaxMunicipalityParameterV2 parameter)
            => await PostDataAsync<ProfitCapitalBeforeTaxResultV2, ProfitCapitalBeforeTaxMunicipalityParameterV2> ("api/V2/ProfitCapitalTax/ProfitCapitalBeforeTax", parameter).ConfigureAwait(false);

        public async Task<ProfitCapitalBeforeTaxCityResultStatusV2> ProfitCapitalBeforeTaxFromCityV2Async(ProfitCapitalBeforeTaxCityParameterV2 parameter)
            => await PostDataAsync<ProfitCapitalBeforeTaxCityResultStatusV2, ProfitCapitalBeforeTaxCityParameterV2> ("api/V2/ProfitCapitalTax/ProfitCapitalBeforeTaxFromCity", parameter).ConfigureAwait(false);

        /// <summary>
        /// The Fso variants take their parameters from the V2 Parameter.Fso namespace and post them
        /// to the FromFso paths of the V2 profit and capital tax controller.
        /// </summary>
        public async Task<ProfitCapitalBeforeTaxFsoResultV2> ProfitCapitalBeforeTaxFromFsoV2Async(ProfitCapitalBeforeTaxFromFsoParameterV2 parameter)
            => await PostDataAsync<ProfitCapitalBeforeTaxFsoResultV2, ProfitCapitalBeforeTaxFromFsoParameterV2> ("api/V2/ProfitCapitalTax/ProfitCapitalBeforeTaxFromFso", parameter).ConfigureAwait(false);

        public async Task<ProfitCapitalBeforeTaxComparisonFromFsoResultV2> ProfitCapitalBeforeTaxComparisonFromFsoV2Async(ProfitCapitalBeforeTaxComparisonFromFsoParamsV2 parameter) 
            => await PostDataAsync<ProfitCapitalBeforeTaxComparisonFromFsoResultV2, ProfitCapitalBeforeTaxComparisonFromFsoParamsV2>("api/V2/ProfitCapitalTax/ProfitCapitalBeforeTaxComparisonFromFso", parameter).ConfigureAwait(false);

        public async Task<ProfitCapitalTaxesResultStatusV2> ProfitCapitalTaxV2Async(ProfitCapitalTaxMunicipalityParameterV2 parameter) 
            => await PostDataAsync<ProfitCapitalTaxesResultStatusV2, ProfitCapitalTaxMunicipalityParameterV2>("api/V2/ProfitCapitalTax/ProfitCapitalTax", parameter).ConfigureAwait(false);

        public async Task<ProfitCapitalTaxCityResultStatusV2> ProfitCapitalTaxFromCityV2Async(ProfitCapitalTaxCityParameterV2 parameter)
            => await PostDataAsync<ProfitCapitalTaxCityResultStatusV2, ProfitCapitalTaxCityParameterV2>("api/V2/ProfitCapitalTax/ProfitCapitalTaxFromCity", parameter).ConfigureAwait(false);

        public async Task<ProfitCapitalTaxFsoResultV2> ProfitCapitalTaxFromFsoV2Async(ProfitCapitalAfterTaxFromFsoParameterV2 parameter)
            => await PostDataAsync<ProfitCapitalTaxFsoResultV2, ProfitCapitalAfterTaxFromFsoParameterV2>("api/V2/ProfitCapitalTax/ProfitCapitalTaxFromFso", parameter).ConfigureAwait(false);

        public async Task<ProfitCapitalAfterTaxComparisonFromFsoResultV2> ProfitCapitalAfterTaxComparisonFromFsoV2Async(ProfitCapitalAfterTaxComparisonFromFsoParamsV2 parameter)
          => await PostDataAsync<ProfitCapitalAfterTaxComparisonFromFsoResultV2, ProfitCapitalAfterTaxComparisonFromFsoParamsV2>("api/V2/ProfitCapitalTax/ProfitCapitalAfterTaxComparisonFromFso", parameter).ConfigureAwait(false);

        #endregion

        /// <summary>
        /// This builds relativeUrl plus a query string from request by reflection, so it works for
        /// any parameter type without per-type code. Because GetType is called on the argument, a
        /// null request throws before any URL is built. The properties read are those of the
        /// runtime type, not of TParameter.
        /// </summary>
        private string BuildQueryUrl<TParameter>(string relativeUrl, TParameter request)
        {
            // ParseQueryString on an empty string yields an empty name-value collection. Its
            // ToString produces URL-encoded key=value pairs joined by &, which is why it is used
            // here rather than concatenating strings by hand.
            var queryString = HttpUtility.ParseQueryString(string.Empty);

            // GetProperties returns public instance properties only. Their order is not
            // guaranteed, so the order of pairs in the query can vary; that is harmless for keyed
            // lookup by name.
            foreach (var property in request.GetType().GetProperties())
            {
                // Null properties are left out entirely rather than sent as empty values, so an
                // unset nullable field does not reach the service at all.
                if (property.GetValue(request) != null)
                {
                    // Values are formatted by their own ToString under the current culture. An int
                    // 8000 becomes 8000, an enum becomes its member name, and a decimal such as
                    // 1.5 may appear as 1,5 where the culture uses a comma. Assigning through the
                    // indexer replaces any earlier value under the same key.
                    queryString[property.Name] = property.GetValue(request).ToString();
                }
            }

            // The collection encodes as it serializes. For example, a property Zip set to 8000 and
            // a property Town set to "Bern Ost" give Zip=8000&Town=Bern+Ost, with the space
            // encoded as a plus.
            string queryStr = queryString.ToString();
            // If every property is null, the query string is empty and the result still ends in a
            // question mark, for example api/Common/PlzCity? with nothing after it.
            return $"{relativeUrl}?{queryStr}";
        }
    }
}
