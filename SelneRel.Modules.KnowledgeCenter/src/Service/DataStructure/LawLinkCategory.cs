/*
 * Groups law-link search results under one category name; the constructor creates an empty
 * collection, so LawLinks starts non-null.
 */
using System.Collections.ObjectModel;
using Five.Services.Knowledge.Core.Model.V1.LawLink;

namespace SelneRel.Modules.KnowledgeCenter.Service.DataStructure
{
    public class LawLinkCategory
    {
        public LawLinkCategory()
        {
            LawLinks = new Collection<LawLinkSearchResponseItem>();
        }

        public string CategoryName { get; set; }

        public Collection<LawLinkSearchResponseItem> LawLinks { get; set; }
    }
}
