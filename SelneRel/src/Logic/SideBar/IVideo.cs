namespace LorroTia.SelneRel.Logic.SideBar
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A video of the help side bar.
    /// </summary>
    public interface IVideo
    {
        string Id { get; }

        string Title { get; }

        string Description { get; }

        DateTime? PublishedAt { get; }

        string ImageUrl { get; }

        string VideoUrl { get; }

        /// <summary>
        /// ViewCount and PublishedAt may be null. Duration always has a value.
        /// </summary>
        long? ViewCount { get; }

        TimeSpan Duration { get; }

        IList<string> Categories { get; }
    }
}
