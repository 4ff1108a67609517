using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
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
    /// The calls of the tax service web API.
    /// </summary>
    public interface ITaxServiceApi
    {
        /// <summary>
        /// This is the only call with no request model. FiveTaxServiceApi issues a GET to
        /// api/Common/Version.
        /// </summary>
        Task<Version> VersionAsync();

        Task<ZipCityLookupResult> PlzCityLookupAsync(ZipCityLookupParameter parameter);

        Task<MunicipalityLookupResult> MunicipalityLookupAsync(MunicipalityLookupParameter parameter);

        /// <summary>
        /// A default value is taken from the static type of the call. FiveTaxServiceApi also
        /// declares null, and keeping both at null gives the same result whether a caller goes
        /// through this interface or the class.
        /// </summary>
        Task<CantonListResult> CantonListAsync(Language? language = null);

        Task<CantonUrlListResult> CantonTaxOfficeUrlListAsync();

        /// <summary>
        /// Each AvailableYears member reads a different domain's endpoint. FiveTaxServiceApi
        /// returns a Collection&lt;int&gt; behind this IEnumerable&lt;int&gt;.
        /// </summary>
        Task<IEnumerable<int>> AvailableYearsAsync();

        Task<IncomeAssetCalculationResultV1> IncomeAssetTaxDetailedAsync(IncomeAssetCalculationParamsV1 parameter);

        Task<IncomeAssetCalculationResultBaseV1> IncomeAssetTaxDetailedFromMunicipalityAsync(IncomeAssetCalculationMunicipalityParamsV1 parameter);

        Task<IncomeAssetComparisonResultV1> IncomeAssetComparisonAsync(IncomeAssetComparisonParamsV1 parameter);

        Task<IncomeAssetComparisonCantonResultV1> IncomeAssetComparisonCantonAsync(IncomeAssetComparisonCantonParamsV1 parameter);

        Task<IncomeAssetComparisonFromFsoResultV1> IncomeAssetComparisonFromFsoAsync(IncomeAssetComparisonFromFsoParamsV1 parameter);

        Task<IEnumerable<int>> AvailableYearsTaxAtSourceAsync();

        Task<IncomeTaxAtSourceResultV1> IncomeTaxAtSourceAsync(IncomeTaxAtSourceParamsV1 parameter);

        Task<IncomeTaxAtSourceBatchResultV1> IncomeTaxAtSourceBatchAsync(IncomeTaxAtSourceParamsV1Batch parameter);

        Task<IncomeTaxAtSourceFromTariffResultV1> CalculateIncomeTaxAtSourceFromTariffAsync(IncomeTaxAtSourceFromTariffParamsV1 parameter);

        Task<IncomeTaxResult> IncomeTaxAsync(IncomeTaxMunicipalityParameters parameter);

        Task<IncomeTaxBatchResult> IncomeTaxBatchAsync(IncomeTaxMunicipalityBatchParameters parameter);

        Task<IncomeTaxCityResult> IncomeTaxFromCityAsync(IncomeTaxCityParameters parameter);

        Task<IncomeTaxCityBatchResult> IncomeTaxFromCityBatchAsync(IncomeTaxCityBatchParameters parameter);

        /// <summary>
        /// The "Protit" spelling is part of the contract, so implementations must use the same
        /// member name.
        /// </summary>
        Task<IEnumerable<int>> AvailableYearsProtitCapitalTaxAsync();

        Task<ProfitCapitalBeforeTaxResult> ProfitCapitalBeforeTaxAsync(ProfitCapitalBeforeTaxMunicipalityParameter parameter);

        /// <summary>
        /// Takes the municipality parameter type but returns the city result type.
        /// </summary>
        Task<ProfitCapitalBeforeTaxCityResult> ProfitCapitalBeforeTaxFromCityAsync(ProfitCapitalBeforeTaxMunicipalityParameter parameter);

        Task<ProfitCapitalTaxResult> ProfitCapitalTaxAsync(ProfitCapitalTaxMunicipalityParameter parameter);

        Task<ProfitCapitalTaxCityResult> ProfitCapitalTaxFromCityAsync(ProfitCapitalTaxCityParameter parameter);

        Task<IEnumerable<int>> AvailableYearsProvidenceCapitalAsync();

        Task<ProvidenceCapitalResult> ProvidenceCapitalTaxAsync(ProvidenceCapitalMunicipalityParameters parameter);

        Task<ProvidenceCapitalBatchResult> ProvidenceCapitalTaxBatchAsync(ProvidenceCapitalMunicipalityBatchParameters parameter);

        Task<ProvidenceCapitalCityResult> ProvidenceCapitalTaxFromCityAsync(ProvidenceCapitalCityParameters parameter);

        /// <summary>
        /// Shares its result type with ProvidenceCapitalTaxFromCityAsync, and only the parameter
        /// type differs.
        /// </summary>
        Task<ProvidenceCapitalCityResult> ProvidenceCapitalTaxFromCityPartnershipAsync(ProvidenceCaptitalPartnershipCityParameters parameter);

        Task<ProvidenceCapitalCityBatchResult> ProvidenceCapitalTaxFromCityBatchAsync(ProvidenceCapitalCityBatchParameters parameter);

        Task<IEnumerable<int>> AvailableYearsProvidenceCapitalTaxAtSourceAsync();

        Task<ProvidenceCapitalTaxAtSourceResult> ProvidenceCapitalTaxAtSourceTaxAsync(ProvidenceCapitalTaxAtSourceParameters parameter);

        Task<ProvidenceCapitalTaxAtSourceBatchResult> ProvidenceCapitalTaxAtSourceTaxBatchAsync(ProvidenceCapitalTaxAtSourceBatchParameters parameter);

        Task<ProvisionVariantResult> ProvisionAnalysisAsync(ProvisionVariant parameter);

        /// <summary>
        /// FiveTaxServiceApi answers with an empty sequence and sends no request, so an empty
        /// result here does not mean the service has no years.
        /// </summary>
        Task<IEnumerable<int>> AvailableYearsIncomeAssetAsync();

        Task<IncomeAssetTaxResultV2> IncomeAssetTaxAsync(IncomeAssetTaxMunicipalityParametersV2 parameter);

        Task<IncomeAssetTaxBatchResultV2> IncomeAssetTaxBatchAsync(IncomeAssetTaxMunicipalityBatchParametersV2 parameter);

        Task<IncomeAssetTaxCityResultV2> IncomeAssetTaxFromCityAsync(IncomeAssetTaxCityParametersV2 parameter);

        Task<IncomeAssetTaxCityBatchResultV2> IncomeAssetTaxFromCityBatchAsync(IncomeAssetTaxCityBatchParametersV2 parameter);

        /// <summary>
        /// Uses the same parameter type as IncomeAssetTaxFromCityAsync, but a different result type
        /// and endpoint.
        /// </summary>
        Task<IncomeAssetTaxCityProgressionResult> IncomeAssetTaxProgressionFromCityAsync(IncomeAssetTaxCityParametersV2 parameter);

        Task<IEnumerable<int>> AvailableYearsProfitCapitalTaxV2Async();

        Task<ProfitCapitalBeforeTaxResultV2> ProfitCapitalBeforeTaxV2Async(ProfitCapitalBeforeTaxMunicipalityParameterV2 parameter);

        Task<ProfitCapitalBeforeTaxCityResultStatusV2> ProfitCapitalBeforeTaxFromCityV2Async(ProfitCapitalBeforeTaxCityParameterV2 parameter);

        Task<ProfitCapitalBeforeTaxFsoResultV2> ProfitCapitalBeforeTaxFromFsoV2Async(ProfitCapitalBeforeTaxFromFsoParameterV2 parameter);

        Task<ProfitCapitalBeforeTaxComparisonFromFsoResultV2> ProfitCapitalBeforeTaxComparisonFromFsoV2Async(ProfitCapitalBeforeTaxComparisonFromFsoParamsV2 parameter);

        Task<ProfitCapitalTaxesResultStatusV2> ProfitCapitalTaxV2Async(ProfitCapitalTaxMunicipalityParameterV2 parameter);

        Task<ProfitCapitalTaxCityResultStatusV2> ProfitCapitalTaxFromCityV2Async(ProfitCapitalTaxCityParameterV2 parameter);

        /// <summary>
        /// Takes the AfterTax FSO parameter type, although the member is named
        /// ProfitCapitalTaxFromFsoV2Async.
        /// </summary>
        Task<ProfitCapitalTaxFsoResultV2> ProfitCapitalTaxFromFsoV2Async(ProfitCapitalAfterTaxFromFsoParameterV2 parameter);

        Task<ProfitCapitalAfterTaxComparisonFromFsoResultV2> ProfitCapitalAfterTaxComparisonFromFsoV2Async(ProfitCapitalAfterTaxComparisonFromFsoParamsV2 parameter);
    }
}
