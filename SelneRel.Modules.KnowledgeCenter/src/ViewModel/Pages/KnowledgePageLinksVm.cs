/*
 * Base for pages that show links. RefreshPage clears the shown collections, loads the full list
 * through the subclass's LoadLinksAsync and keeps it in UnFilteredLinks. FilterItems then narrows
 * that list into Links through PostLoadLinks. Subclasses extend PostLoadLinks and
 * ClearLinkCollections to keep extra collections in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items.Details;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages
{
	public abstract class KnowledgePageLinksVm<T> : KnowledgePageVm
		where T : LinkVm
	{
		private static readonly ILogger Logger = LogManager.GetLogger(typeof(KnowledgePageLinksVm<T>));

		private ObservableCollection<T> UnFilteredLinks { get; set; }

		/// <summary>
		/// Loads the links asynchronous.
		/// </summary>
		protected abstract Task<IList<T>> LoadLinksAsync();

		/// <summary>
		///  Implementation of the constructor in classes to avoid abstract class issues with ReSharper
		/// </summary>
		/// <param name="parent">Parent view model</param>
		protected KnowledgePageLinksVm(KnowledgeViewModel parent)
			: base(parent)
		{
			Links = new ObservableCollection<T>();
			UnFilteredLinks = new ObservableCollection<T>();
		}

		/// <inheritdoc/>
		protected override async Task RefreshPage()
		{
			try
			{
				ClearErrorMessage();

				ClearLinkCollections();
				UnFilteredLinks.Clear();

				var links = await LoadLinksAsync();

				UnFilteredLinks.AddRange(links);

				// CanFilterItems is true here, so each reload reapplies the parent's current
				// filter term unless a subclass overrides it.
				if (CanFilterItems)
				{
					await FilterItems(Parent.FilterTerm);
				}
				else
				{
					PostLoadLinks(links);
				}
			}
			catch (Exception ex)
			{
				Logger.Error("Cannot load links", ex);
				ClearLinkCollections();

				SetErrorMessage(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorMessageCannotLoadPage, ex.Message));
			}
		}

		public override async Task FilterItems(string filter)
		{
			ClearLinkCollections();

			var filteredLinks = new List<T>();

			// A null or empty filter passes every loaded link through in load order. Otherwise a
			// link is kept when its description or category matches.
			if (!string.IsNullOrEmpty(filter))
			{
				foreach (T unFilteredLink in UnFilteredLinks)
				{
					// Each check runs in its own awaited Task.Run, one at a time, so matches are
					// added in UnFilteredLinks order.
					await Task.Run(() =>
					{
						if (unFilteredLink.MatchesToDescription(filter) ||
							unFilteredLink.MatchesToCategory(filter))
						{
							filteredLinks.Add(unFilteredLink);
						}
					});
				}

				// Matched priorities 5, 1 and 3 become 1, 3 and 5.
				filteredLinks = filteredLinks.OrderBy(l => l.Priority).ToList();
			}
			else
			{
				filteredLinks.AddRange(UnFilteredLinks);
			}

			PostLoadLinks(filteredLinks);
		}

		public override bool CanFilterItems => true;

		public ObservableCollection<T> Links { get; }

		protected virtual void PostLoadLinks(IList<T> loadedLinks)
		{
			Links.AddRange(loadedLinks);
		}

		protected virtual void ClearLinkCollections()
		{
			Links?.Clear();
		}
	}
}
