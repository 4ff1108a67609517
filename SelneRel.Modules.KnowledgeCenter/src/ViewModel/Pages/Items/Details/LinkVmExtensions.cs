/*
 * Converts knowledge-service search results into link view models and appends them to existing
 * lists. It also offers case-insensitive substring checks for filtering those view models by
 * description or category. The Add methods ignore a null source and never clear the target, so
 * repeated calls append duplicates. Document results are sorted by Priority before being added;
 * general and law links keep their source order.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Five.Services.Knowledge.Core.Model.V1.Document;
using Five.Services.Knowledge.Core.Model.V1.LawLink;
using Five.Services.Knowledge.Core.Model.V1.Link;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items.Details
{
    internal static class LinkVmExtensions
    {
        public static void AddItemsAsDocumentLinkVms(this IList<LinkVm> linksVms, IEnumerable<DocumentSearchResponseItem> documentSearchItems)
        {
            if (documentSearchItems == null)
            {
                return;
            }

            // OrderBy is stable and ascending, so lower Priority comes first and ties keep their
            // incoming order; each DocumentLinkVm fits the LinkVm list because it is a LinkVm.
            documentSearchItems
                .OrderBy(d => d.Priority)
                .ForEach(item => linksVms.Add(Map(item)));
        }

        public static void AddItemsAsDocumentLinkVms(this IList<DocumentLinkVm> linksVms, IEnumerable<DocumentSearchResponseItem> documentSearchItems)
        {
            if (documentSearchItems == null)
            {
                return;
            }

            documentSearchItems
                .OrderBy(d => d.Priority)
                .ForEach(item => linksVms.Add(Map(item)));
        }

        public static void AddItemsAsLinkVms(this IList<LinkVm> linkVms, IEnumerable<LinkSearchResponseItem> linkSearchItems)
        {
            if (linkSearchItems == null)
            {
                return;
            }

            linkSearchItems.ForEach(item => linkVms.Add(Map(item)));
        }

        public static void AddItemsAsLawLinkVms(this IList<LawLinkVm> lawLinkVms, IEnumerable<LawLinkSearchResponseItem> lawLinkSearchResponseItems)
        {
            if (lawLinkSearchResponseItems == null)
            {
                return;
            }

            lawLinkSearchResponseItems.ForEach(item => lawLinkVms.Add(Map(item)));
        }

        public static bool MatchesToDescription(this LinkVm linkVm, string filterDescription)
        {
            // A null view model or description counts as no match rather than an error.
            if (linkVm?.Description == null)
            {
                return false;
            }

            // Invariant-culture IndexOf with IgnoreCase finds the filter anywhere in the text,
            // e.g. "tax" matches "Income Tax Guide"; an empty filter matches everything, and a
            // null filter throws ArgumentNullException.
            return CultureInfo.InvariantCulture.CompareInfo.IndexOf(linkVm.Description, filterDescription, CompareOptions.IgnoreCase) >= 0;
        }

        public static bool MatchesToCategory(this LinkVm linkVm, string filterCategory)
        {
            if (linkVm?.Category == null)
            {
                return false;
            }

            return CultureInfo.InvariantCulture.CompareInfo.IndexOf(linkVm.Category, filterCategory, CompareOptions.IgnoreCase) >= 0;
        }

        private static DocumentLinkVm Map(DocumentSearchResponseItem value)
        {
            // Priority is used for sorting but is not copied onto the document view model.
            return new DocumentLinkVm
            {
                Url = value.Link,
                Description = value.Description,
                TaxYear = value.TaxYear,
                Category = value.Category
            };
        }

        private static LinkVm Map(LinkSearchResponseItem value)
        {
            return new LinkVm
            {
                Url = value.Url,
                Description = value.Description,
                Priority = value.Priority,
                Category = value.Category
            };
        }

        private static LawLinkVm Map(LawLinkSearchResponseItem t)
        {
            // The inactive-since text is carried over as InactiveDescription; the LinkItem mapping
            // below leaves it unset.
            return new LawLinkVm
            {
                Category = t.Category,
                Url = t.Url,
                Priority = t.Priority,
                Description = t.Description,
                InactiveDescription = t.InactiveSinceDescription
            };
        }

        private static LawLinkVm Map(Five.Services.Knowledge.Core.Model.V1.LinkItem l)
        {
            return new LawLinkVm
            {
                Category = l.Category,
                Url = l.Url,
                Priority = l.Priority,
                Description = l.Description
            };
        }
    }
}
