/*
 * Fetches video metadata and the channel link from the knowledge service for the side bar, through
 * one lazily created shared instance. Videos are requested in the active UI language and copied
 * into YoutubeVideo objects. Failures are logged as warnings instead of thrown, so callers receive
 * null and must handle it.
 */
using Five.Services.Knowledge.Core.Model.V1.Video;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace LorroTia.SelneRel.Logic.SideBar
{
    public class YoutubeVideoProvider
    {
        #region Fields

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(YoutubeVideoProvider));

        /// <summary>
        /// ExecutionAndPublication: concurrent first calls still build only one instance.
        /// </summary>
        private static readonly Lazy<YoutubeVideoProvider> LazyInstance = new Lazy<YoutubeVideoProvider>(() => new YoutubeVideoProvider(), LazyThreadSafetyMode.ExecutionAndPublication);

        #endregion

        #region Properties

        public static YoutubeVideoProvider Instance => LazyInstance.Value;

        #endregion

        #region Methods

        public async Task<ICollection<IVideo>> GetVideosAsync()
        {
            return await GetYouTubeVideos();
        }

        /// <summary>
        /// Blocks the calling thread until the service answers; a non-success status, or any
        /// exception after it is logged, gives null.
        /// </summary>
        public string GetChannelUrl()
        {
            try
            {
                // .Result wraps a task failure in an AggregateException, which the catch below
                // handles like any other.
                var response = Task.Run(async () => await KnowledgeServiceInstance.Default.GetVideoChannelUrl()).Result;
                if (response.StatusCode == Five.Services.Knowledge.Core.Model.V1.StatusCode.Success)
                {
                    return response.ChannelUrl;
                }
            }
            catch (Exception e)
            {
                Logger.Warn("Cannot retrieve youtube channel url", e);
            }

            return null;
        }

        /// <summary>
        /// Three outcomes: a filled collection on success, an empty one when the service reports a
        /// non-success status, and null after any exception, including one while mapping a single
        /// video, which discards the whole list.
        /// </summary>
        private async Task<ICollection<IVideo>> GetYouTubeVideos()
        {
            var youTubeVideoCollection = new Collection<IVideo>();
            try
            {
                // Unsupported UI languages request German, through LanguageExtensions.
                var request = new VideoSearchRequest
                {
                    UILanguage = ActiveLanguageConfiguration.GetActiveLanguage().GetKnowledgeServiceLanguage()
                };
                var videoSearchResponse = await KnowledgeServiceInstance.Default.GetVideosAsync(request);
                if (videoSearchResponse.StatusCode == Five.Services.Knowledge.Core.Model.V1.StatusCode.Success)
                {
                    foreach (var video in videoSearchResponse.Videos)
                    {
                        // Duration arrives in seconds; e.g. 95 becomes 1 minute 35 seconds.
                        youTubeVideoCollection.Add(new YoutubeVideo
                        {
                            Categories = video.Categories,
                            Description = video.Description,
                            Duration = TimeSpan.FromSeconds(video.DurationInSeconds),
                            Id = video.Id,
                            ImageUrl = video.ImageUrl,
                            PublishedAt = video.PublishedAt,
                            Title = video.Title,
                            VideoUrl = video.VideoUrl,
                            ViewCount = (long)video.ViewCount.Value
                        });
                    }
                }

                return youTubeVideoCollection;
            }
            catch (Exception e)
            {
                Logger.Warn("Cannot retrieve youtube videos", e);
            }

            return null;
        }

        #endregion
    }
}
