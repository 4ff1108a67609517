using System.Threading.Tasks;
using Five.Services.Knowledge.Core.Model.V1.Document;
using Five.Services.Knowledge.Core.Model.V1.LawLink;
using Five.Services.Knowledge.Core.Model.V1.Link;
using Five.Services.Knowledge.Core.Model.V1.Video;

namespace Api.Clients
{
    /// <summary>
    /// The calls of the knowledge service web API.
    /// </summary>
    public interface IKnowledgeServiceApi
    {
        Task<DocumentSearchResponse> GetDocumentLinksAsync(DocumentSearchRequest parameter);

        Task<DocumentContentResponse> GetTextDocumentAsync(string name);

        Task<DocumentContentResponse> GetPreparedHtmlDocumentAsync(string name);

        Task<LawLinkSearchResponse> GetLawLinksAsync(LawLinkSearchRequest parameter);

        Task<LinkSearchResponse> GetLinksAsync(LinkSearchRequest parameter);

        /// <summary>
        /// The key is sent both URL-encoded in the query and as the POST body.
        /// </summary>
        Task<LinkResponse> GetLinkAsync(string key);

        Task<LinkSearchResponse> GetCantonTaxOfficeUrlsAsync(string language);

        /// <summary>
        /// The language parameter has the type VideoSearchRequest and is posted whole.
        /// </summary>
        Task<VideoSearchResponse> GetVideosAsync(VideoSearchRequest language);

        Task<VideoChannelResponse> GetVideoChannelUrl();
    }
}
