using System.Collections.Generic;
using System.Collections.ObjectModel;
using Five.Services.Knowledge.Core.Model.V1.Enums;

namespace Five.Services.Knowledge.Core.Model.V1.Document
{
    public class DocumentSearchRequest : SearchRequestBase
    {
        /// <summary>
        /// Nullable, so a request can leave the tax year out.
        /// </summary>
        public int? TaxYear { get; set; }

        /// <summary>
        /// Defaults to Instructions, the first member, when not set.
        /// </summary>
        public DocumentType Type { get; set; }

        /// <summary>
        /// Starts empty rather than null, with one entry per kind instead of combined flags.
        /// </summary>
        public Collection<TaxKindType> TaxKinds { get; set; } = new Collection<TaxKindType>();
    }

    public class DocumentSearchResponse : ResponseBase
    {
        /// <summary>
        /// Not initialized, so it is null unless the service fills it, for example on Error.
        /// </summary>
        public Collection<DocumentSearchResponseItem> DocumentSearchResponseItems { get; set; }
    }

    public class DocumentSearchResponseItem
    {
        public string Link { get; set; }

        public string Description { get; set; }

        public string Category { get; set; }

        /// <summary>
        /// Nullable, because an item need not belong to a tax year.
        /// </summary>
        public int? TaxYear { get; set; }

        public int Priority { get; set; }
    }

    /// <summary>
    /// A document's text or prepared HTML.
    /// </summary>
    public class DocumentContentResponse : ResponseBase
    {
        public string Content { get; set; }
    }
}

namespace Five.Services.Knowledge.Core.Model.V1.LawLink
{
    public class LawLinkSearchRequest : SearchRequestBase
    {
        public Collection<TaxKindType> TaxKinds { get; set; } = new Collection<TaxKindType>();

        public AreaType Area { get; set; }
    }

    public class LawLinkSearchResponse : ResponseBase
    {
        /// <summary>
        /// Not initialized, so it is null unless set.
        /// </summary>
        public IList<LawLinkSearchResponseItem> LawLinkSearchResponseItem { get; set; }
    }

    /// <summary>
    /// A law link; InactiveSinceDescription says since when a repealed law no longer applies.
    /// </summary>
    public class LawLinkSearchResponseItem : LinkItem
    {
        public string InactiveSinceDescription { get; set; }
    }
}

namespace Five.Services.Knowledge.Core.Model.V1.Link
{
    public class LinkSearchRequest : SearchRequestBase
    {
        /// <summary>
        /// Defaults to Instructions, the first member, when not set.
        /// </summary>
        public LinkType Type { get; set; }
    }

    public class LinkSearchResponse : ResponseBase
    {
        public IList<LinkSearchResponseItem> LinkSearchResponseItems { get; set; }
    }

    /// <summary>
    /// A link and the canton (short name) it belongs to.
    /// </summary>
    public class LinkSearchResponseItem : LinkItem
    {
        public string Canton { get; set; }
    }

    /// <summary>
    /// The link stored under a key.
    /// </summary>
    public class LinkResponse : ResponseBase
    {
        public LinkItem Link { get; set; }
    }
}

namespace Five.Services.Knowledge.Core.Model.V1.Video
{
    /// <summary>
    /// Does not derive from SearchRequestBase. The property name UILanguage differs in case from
    /// UiLanguage there.
    /// </summary>
    public class VideoSearchRequest
    {
        public LanguageType UILanguage { get; set; }
    }

    public class VideoSearchResponse : ResponseBase
    {
        public Collection<VideoSearchResponseItem> Videos { get; set; }
    }

    /// <summary>
    /// A video of the vendor's channel.
    /// </summary>
    public class VideoSearchResponseItem
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public IList<string> Categories { get; set; }

        /// <summary>
        /// A double, so fractional seconds are kept.
        /// </summary>
        public double DurationInSeconds { get; set; }

        public System.DateTime? PublishedAt { get; set; }

        public string ImageUrl { get; set; }

        public string VideoUrl { get; set; }

        /// <summary>
        /// Unsigned and nullable, so an unknown count stays null rather than zero.
        /// </summary>
        public ulong? ViewCount { get; set; }
    }

    public class VideoChannelResponse : ResponseBase
    {
        public string ChannelUrl { get; set; }
    }
}
