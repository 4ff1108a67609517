/*
 * Shows a canton's HTML information page. The inherited HTML loader asks for a file name, and this
 * page builds it from the parent's selected canton and the active language's short name.
 */
using System.Globalization;
using LorroTia.SelneRel.Logic;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items
{
	/// <summary>
	///     ViewModel for the canton information page.
	/// </summary>
	public class KnowledgePageCantonInfoVm : KnowledgePageHtmlVm
	{
		private const string CANTON_INFO_PAGE_FILENAME_TEMPLATE = "CantonInfo_{0}_{1}.html";

		public KnowledgePageCantonInfoVm(KnowledgeViewModel parent)
			: base(parent)
		{
		}

		public override string Title => Properties.Resources.KnowledgeNavigationItemTitleCantonInfo;

		/// <summary>
		/// With invariant formatting, a canton that formats as ZH and the short name de give
		/// CantonInfo_ZH_de.html. The base loader only refetches when this name changes.
		/// </summary>
		protected override string GetContentFilename() => string.Format(CultureInfo.InvariantCulture,
																		 CANTON_INFO_PAGE_FILENAME_TEMPLATE,
																		 Parent.SelectedCanton,
																		 ActiveLanguageConfiguration.GetActiveLanguage().ShortName);
	}
}
