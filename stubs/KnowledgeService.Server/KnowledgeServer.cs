// Stand-in for the knowledge web API's server (the vendor's service can't be had). It answers the
// routes that Api.Clients.FiveKnowledgeServiceApi posts to, on a loopback address, from the made-up
// data file knowledge.json: searches filter by canton, language, kind, tax kinds and tax year.
// Start: mono KnowledgeService.Server.exe [prefix] [data file]; the default prefix is the one the
// program's setting KnowledgeApiBaseUrl names.
namespace KnowledgeService.Server
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Text.Json;
    using System.Threading;
    using System.Threading.Tasks;
    using Five.Services.Knowledge.Core.Model.V1;
    using Five.Services.Knowledge.Core.Model.V1.Document;
    using Five.Services.Knowledge.Core.Model.V1.Enums;
    using Five.Services.Knowledge.Core.Model.V1.LawLink;
    using Five.Services.Knowledge.Core.Model.V1.Link;
    using Five.Services.Knowledge.Core.Model.V1.Video;

    /// <summary>One entry of the data file; which members count depends on its list.</summary>
    public class Entry
    {
        public string Key { get; set; }
        public string Canton { get; set; }
        public LanguageType Language { get; set; }
        public int Kind { get; set; }
        public TaxKindType TaxKinds { get; set; }
        public int? TaxYear { get; set; }
        public string Url { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public int Priority { get; set; }
        public string Text { get; set; }
        public string Html { get; set; }
        public bool IsTaxOffice { get; set; }
        public double DurationInSeconds { get; set; }
        public DateTime? PublishedAt { get; set; }
        public string ImageUrl { get; set; }
        public ulong? ViewCount { get; set; }
    }

    public class KnowledgeData
    {
        public List<Entry> Documents { get; set; } = new List<Entry>();
        public List<Entry> LawLinks { get; set; } = new List<Entry>();
        public List<Entry> Links { get; set; } = new List<Entry>();
        public List<Entry> Videos { get; set; } = new List<Entry>();
        public string ChannelUrl { get; set; }
    }

    public sealed class KnowledgeServer : IDisposable
    {
        public const string DefaultPrefix = "http://127.0.0.1:5086/";

        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
        private readonly HttpListener listener = new HttpListener();
        private readonly KnowledgeData data;

        public KnowledgeServer(string prefix, string dataFile)
        {
            data = JsonSerializer.Deserialize<KnowledgeData>(File.ReadAllText(dataFile), Options);
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(Serve);
        }

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : DefaultPrefix;
            string file = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "knowledge.json");
            using (new KnowledgeServer(prefix, file))
            {
                Console.WriteLine("Knowledge stand-in listening on " + prefix + " until stopped (Ctrl+C or kill).");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose() => listener.Close();

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }

                try
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    object answer = Answer(context.Request.Url.AbsolutePath.TrimEnd('/'), context.Request.QueryString, body);
                    context.Response.StatusCode = answer == null ? 404 : 200;
                    byte[] bytes = Encoding.UTF8.GetBytes(answer == null ? string.Empty : JsonSerializer.Serialize(answer, answer.GetType()));
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                catch (JsonException)
                {
                    context.Response.StatusCode = 400;
                }

                context.Response.Close();
            }
        }

        private object Answer(string path, System.Collections.Specialized.NameValueCollection query, string body)
        {
            switch (path.Substring(path.LastIndexOf("/api/", StringComparison.OrdinalIgnoreCase) + 1))
            {
                case "api/V1/Document/GetDocumentLinksAsync":
                    var documents = JsonSerializer.Deserialize<DocumentSearchRequest>(body, Options);
                    return new DocumentSearchResponse
                    {
                        DocumentSearchResponseItems = new System.Collections.ObjectModel.Collection<DocumentSearchResponseItem>(
                            Search(data.Documents, documents, (int)documents.Type, documents.TaxKinds)
                                .Where(d => documents.TaxYear == null || d.TaxYear == null || d.TaxYear == documents.TaxYear)
                                .Select(d => new DocumentSearchResponseItem { Link = d.Key, Description = d.Description, Category = d.Category, TaxYear = d.TaxYear, Priority = d.Priority }).ToList())
                    };
                case "api/V1/Document/GetTextDocumentAsync":
                    return Content(query["name"], d => d.Text);
                case "api/V1/Document/GetPreparedHtmlDocumentAsync":
                    return Content(query["name"], d => d.Html);
                case "api/V1/LawLink/GetLawLinksAsync":
                    var lawLinks = JsonSerializer.Deserialize<LawLinkSearchRequest>(body, Options);
                    return new LawLinkSearchResponse
                    {
                        LawLinkSearchResponseItem = Search(data.LawLinks, lawLinks, (int)lawLinks.Area, lawLinks.TaxKinds)
                            .Select(l => new LawLinkSearchResponseItem { Url = l.Url, Description = l.Description, Category = l.Category, Priority = l.Priority }).ToList()
                    };
                case "api/V1/Link/GetLinksAsync":
                    var links = JsonSerializer.Deserialize<LinkSearchRequest>(body, Options);
                    return LinkList(Search(data.Links, links, (int)links.Type, null));
                case "api/V1/Link/GetLinkAsync":
                    Entry link = data.Links.FirstOrDefault(l => l.Key == query["key"]);
                    return link == null ? Failed<LinkResponse>() : new LinkResponse { Link = new LinkItem { Url = link.Url, Description = link.Description, Category = link.Category, Priority = link.Priority } };
                case "api/V1/Link/GetCantonTaxOfficeUrlsAsync":
                    LanguageType language = Language(query["language"]);
                    return LinkList(data.Links.Where(l => l.IsTaxOffice && l.Language == language));
                case "api/V1/Video/GetVideosAsync":
                    var videos = JsonSerializer.Deserialize<VideoSearchRequest>(body, Options);
                    return new VideoSearchResponse
                    {
                        Videos = new System.Collections.ObjectModel.Collection<VideoSearchResponseItem>(data.Videos.Where(v => v.Language == videos.UILanguage)
                            .Select(v => new VideoSearchResponseItem { Id = v.Key, Title = v.Title, Description = v.Description, Categories = new List<string> { v.Category }, DurationInSeconds = v.DurationInSeconds, PublishedAt = v.PublishedAt, ImageUrl = v.ImageUrl, VideoUrl = v.Url, ViewCount = v.ViewCount }).ToList())
                    };
                case "api/V1/Video/GetVideoChannelUrl":
                    return new VideoChannelResponse { ChannelUrl = data.ChannelUrl };
                default:
                    return null;
            }
        }

        /// <summary>Entries of the kind asked for, in the canton asked for (all cantons when none), in the content languages asked for, by priority.</summary>
        private static IEnumerable<Entry> Search(IEnumerable<Entry> entries, SearchRequestBase request, int kind, ICollection<TaxKindType> taxKinds)
        {
            var languages = request.OrderedContentLanguages.Count > 0
                ? request.OrderedContentLanguages.OrderBy(l => l.Sequence).Select(l => l.LanguageType).ToList()
                : new List<LanguageType> { request.UiLanguage };
            return entries.Where(e => e.Kind == kind
                    && (string.IsNullOrEmpty(request.Canton) || string.Equals(e.Canton, request.Canton, StringComparison.OrdinalIgnoreCase))
                    && languages.Contains(e.Language)
                    && (taxKinds == null || taxKinds.Count == 0 || taxKinds.Any(t => (e.TaxKinds & t) != 0)))
                .OrderBy(e => languages.IndexOf(e.Language)).ThenBy(e => e.Priority);
        }

        private static LinkSearchResponse LinkList(IEnumerable<Entry> links) => new LinkSearchResponse
        {
            LinkSearchResponseItems = links.Select(l => new LinkSearchResponseItem { Url = l.Url, Description = l.Description, Category = l.Category, Priority = l.Priority, Canton = l.Canton }).ToList()
        };

        private DocumentContentResponse Content(string name, Func<Entry, string> content)
        {
            Entry document = data.Documents.FirstOrDefault(d => d.Key == name);
            return document == null || content(document) == null ? Failed<DocumentContentResponse>() : new DocumentContentResponse { Content = content(document) };
        }

        private static T Failed<T>() where T : ResponseBase, new() => new T { StatusCode = StatusCode.Error };

        /// <summary>The language of a short name ("de", "fr", "it", "en").</summary>
        private static LanguageType Language(string shortName)
        {
            switch ((shortName ?? string.Empty).ToLowerInvariant())
            {
                case "fr": return LanguageType.French;
                case "it": return LanguageType.Italian;
                case "en": return LanguageType.English;
                default: return LanguageType.German;
            }
        }
    }
}
