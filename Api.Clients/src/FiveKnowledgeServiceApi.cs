/*
 * Typed client for a knowledge service. Each method maps one call to a fixed relative endpoint
 * under api/V1 and passes it to the inherited PostDataAsync, which takes the response type and the
 * body type as generic arguments. Lookups by name or key put the value both in the query string
 * and in the body. The class keeps no state of its own, since the logger and HttpClient go to the
 * base class.
 */
namespace Api.Clients
{
    using System.Net.Http;
    using System.Threading.Tasks;
    using Five.Services.Knowledge.Core.Model.V1.Document;
    using Five.Services.Knowledge.Core.Model.V1.LawLink;
    using Five.Services.Knowledge.Core.Model.V1.Link;
    using Five.Services.Knowledge.Core.Model.V1.Video;
    using Microsoft.Extensions.Logging;

    public class FiveKnowledgeServiceApi : ServiceApiBase<FiveKnowledgeServiceApi>, IKnowledgeServiceApi
    {


        /// <summary>
        /// Both dependencies are only forwarded to the base class, so this constructor does nothing
        /// else.
        /// </summary>
        public FiveKnowledgeServiceApi(ILogger<FiveKnowledgeServiceApi> logger, HttpClient httpClient)
            : base(logger, httpClient)
        {
        }

       
        public async Task<DocumentSearchResponse> GetDocumentLinksAsync(DocumentSearchRequest parameter)
        {
            return await this.PostDataAsync<DocumentSearchResponse, DocumentSearchRequest>("api/V1/Document/GetDocumentLinksAsync", parameter);
        }

        public async Task<DocumentContentResponse> GetTextDocumentAsync(string name)
        {
            // UrlEncode stops characters such as spaces or & from splitting the query string,
            // while the raw name is still sent as the body.
            var endpoint = $"api/V1/Document/GetTextDocumentAsync?name={System.Net.WebUtility.UrlEncode(name)}";
            return await this.PostDataAsync<DocumentContentResponse, string>(endpoint, name);
        }

        public async Task<DocumentContentResponse> GetPreparedHtmlDocumentAsync(string name)
        {
            var endpoint = $"api/V1/Document/GetPreparedHtmlDocumentAsync?name={System.Net.WebUtility.UrlEncode(name)}";
            return await this.PostDataAsync<DocumentContentResponse, string>(endpoint, name);
        }


        public async Task<LawLinkSearchResponse> GetLawLinksAsync(LawLinkSearchRequest parameter)
        {
            return await this.PostDataAsync<LawLinkSearchResponse,LawLinkSearchRequest>("api/V1/LawLink/GetLawLinksAsync", parameter);
        }

        public async Task<LinkSearchResponse> GetLinksAsync(LinkSearchRequest parameter)
        {
            return await this.PostDataAsync<LinkSearchResponse, LinkSearchRequest>("api/V1/Link/GetLinksAsync", parameter);
        }

        public async Task<LinkResponse> GetLinkAsync(string key)
        {
            var endpoint = $"api/V1/Link/GetLinkAsync?key={System.Net.WebUtility.UrlEncode(key)}";
            return await this.PostDataAsync<LinkResponse, string>(endpoint, key);
        }

        public async Task<LinkSearchResponse> GetCantonTaxOfficeUrlsAsync(string language)
        {
            // Unlike the other query-string calls, language is inserted without UrlEncode, so it
            // goes into the URL exactly as given.
            var endpoint = $"api/V1/Link/GetCantonTaxOfficeUrlsAsync?language={language}";
            return await this.PostDataAsync<LinkSearchResponse, string>(endpoint, language);
        }

        /// <summary>
        /// The parameter named language is the whole VideoSearchRequest and is sent as the body.
        /// </summary>
        public async Task<VideoSearchResponse> GetVideosAsync(VideoSearchRequest language)
        {
            return await this.PostDataAsync<VideoSearchResponse,VideoSearchRequest>("api/V1/Video/GetVideosAsync", language);
        }


        public async Task<VideoChannelResponse> GetVideoChannelUrl()
        {
            // The call needs no input, so an empty string is sent as the body.
            return await this.PostDataAsync<VideoChannelResponse, string>("api/V1/Video/GetVideoChannelUrl", string.Empty);
        }

    }
}
