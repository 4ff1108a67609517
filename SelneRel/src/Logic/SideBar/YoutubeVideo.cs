/*
 * Plain data holder implementing IVideo for one video entry; the nullable members allow a missing
 * publish time or view count.
 */
using System;
using System.Collections.Generic;

namespace LorroTia.SelneRel.Logic.SideBar
{
    public class YoutubeVideo : IVideo
    {
        /// <summary>
        /// The Youtube video id of this video.
        /// </summary>
        public String Id { get; set; }

        public String Title { get; set; }
        public String Description { get; set; }
        public DateTime? PublishedAt { get; set; }
        public String ImageUrl { get; set; }
        public String VideoUrl { get; set; }
        public bool IsNew { get; set; }
        public long? ViewCount { get; set; }
        public TimeSpan Duration { get; set; }
        public IList<string> Categories { get; set; } 
    }
}
