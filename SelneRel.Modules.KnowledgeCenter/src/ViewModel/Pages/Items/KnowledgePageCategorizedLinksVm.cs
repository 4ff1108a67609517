/*
 * Groups loaded links into named categories plus an uncategorized list. After the base fills
 * Links, PostLoadLinks passes the same list here, and the existing collections are updated in
 * place rather than replaced. Categories are matched by name and links by URL ignoring case.
 * Entries not in the new list are removed, and the first category becomes active when none is.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items.Details;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items
{
	public abstract class KnowledgePageCategorizedLinksVm<T> : KnowledgePageLinksVm<T>
		where T : LinkVm
	{
		public KnowledgePageCategorizedLinksVm(KnowledgeViewModel parent)
			: base(parent)
		{
			LinkCategories = new ObservableCollection<LinkCategoryVm>();
			UnCategorizedLinks = new ObservableCollection<LinkVm>();
		}

		/// <summary>
		///     Retrieves the link categories.
		/// </summary>
		public ObservableCollection<LinkCategoryVm> LinkCategories { get; set; }

		public ObservableCollection<LinkVm> UnCategorizedLinks { get; set; }

		/// <summary>
		///     Initializes all default collection assets.
		/// </summary>
		protected virtual void Initialize()
		{
			LinkCategories = new ObservableCollection<LinkCategoryVm>();
			UnCategorizedLinks = new ObservableCollection<LinkVm>();
		}

		protected override void ClearLinkCollections()
		{
			base.ClearLinkCollections();
			LinkCategories?.Clear();
			UnCategorizedLinks?.Clear();
		}

		protected override void PostLoadLinks(IList<T> loadedLinks)
		{
			base.PostLoadLinks(loadedLinks);

			RefreshCategoriesAndLinks(loadedLinks);
		}

		/// <summary>
		///     Searches for all distinct category values within a collection of <see cref="LinkVm" />.
		/// </summary>
		/// <param name="links">Collection to load all available categories</param>
		private void RefreshCategoriesAndLinks(IList<T> links)
		{
			if (LinkCategories == null)
			{
				LinkCategories = new ObservableCollection<LinkCategoryVm>();
			}

			if (UnCategorizedLinks == null)
			{
				UnCategorizedLinks = new ObservableCollection<LinkVm>();
			}

			// On a null or empty list this returns before activation, so no category is created or
			// activated.
			if (links == null || !links.Any())
			{
				return;
			}

			var categoriesToRemove = LinkCategories.ToList();

			// Categories follow their links' Priority order, with the first occurrence winning, so
			// each sits at the position of its lowest Priority link. Links with a null or empty
			// Category are skipped here.
			foreach (string newCategory in links.Where(c => !string.IsNullOrEmpty(c.Category)).OrderBy(l => l.Priority).Select(r => r.Category).Distinct())
			{
				var categoryVm = LinkCategories.SingleOrDefault(i => i.CategoryName == newCategory);

				if (categoryVm == null)
				{
					categoryVm = new LinkCategoryVm { CategoryName = newCategory };
					LinkCategories.Add(categoryVm);
				}

				RefreshLinks(links.Where(lr => lr.Category == newCategory).OrderBy(l => l.Priority), categoryVm);

				categoriesToRemove.Remove(categoryVm);
			}

			RefreshCollection(links.Where(lr => string.IsNullOrEmpty(lr.Category)).OrderBy(l => l.Priority), UnCategorizedLinks);

			HandleActiveCategories();
		}

		private void HandleActiveCategories()
		{
			if (LinkCategories == null || !LinkCategories.Any() || LinkCategories.Any(lc => lc.IsActive))
			{
				return;
			}

			// If categories A and B are both inactive, A becomes active. The property change lets
			// the view pick this up.
			LinkCategories.First().IsActive = true;
			this.RaisePropertyChanged(() => LinkCategories);
		}

		private static void RefreshLinks(IEnumerable<T> newLinks, LinkCategoryVm categoryVm)
		{
			RefreshCollection(newLinks, categoryVm.Links);
		}

		private static void RefreshCollection(IEnumerable<T> newLinks, ObservableCollection<LinkVm> linkCollection)
		{
			// Snapshot of the current entries: each one not matched by URL in the loop is removed
			// afterwards.
			var linksToRemove = linkCollection.ToList();
			foreach (var linkToAddOrInsert in newLinks)
			{
				// Because matching ignores case, a URL that differs only in case keeps the
				// existing instance instead of adding a new one.
				var link = linkCollection.SingleOrDefault(i => string.Equals(i.Url, linkToAddOrInsert.Url, StringComparison.InvariantCultureIgnoreCase));
				if (link == null)
				{
					bool isInserted = false;
					if (linkCollection.Any())
					{
						for (int i = 0; i < linkCollection.Count(); i++)
						{
							// Inserts before the first entry whose Priority is equal or greater,
							// so priorities 1,3,5 with a new 3 become 1,3(new),3,5. If none
							// qualifies, the link is appended below.
							if (linkCollection[i].Priority >= linkToAddOrInsert.Priority)
							{
								linkCollection.Insert(i, linkToAddOrInsert);
								isInserted = true;
								break;
							}
						}
					}
					if (!isInserted)
					{
						linkCollection.Add(linkToAddOrInsert);
					}
				}

				linksToRemove.Remove(link);
			}

			// Before returning make sure that all links not part of newLinks are removed with the update procedure
			foreach (LinkVm link in linksToRemove)
			{
				linkCollection.Remove(link);
			}
		}
	}
}
