using System;
using System.Globalization;
using System.Threading.Tasks;
using LorroTia.EvriVia.Logging;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages
{
	/// <summary>
	///     Base class to load HTML based pages.
	/// </summary>
	public abstract class KnowledgePageHtmlVm : KnowledgePageVm
	{
		/// <summary>
		///     Name of the default StyleSheet (CSS) file.
		/// </summary>
		private const string DEFAULT_INFO_STYLE_SHEET_FILENAME = "ContentInfo.css";

		private static readonly ILogger Logger = LogManager.GetLogger(typeof(KnowledgePageVm));

		private string currentContentFilename;
		private string currentStyleSheetFilename;
		private string styleSheet;
		private string pageContent;

		/// <summary>
		/// Retrieves the content name of the page.
		/// </summary>
		protected abstract string GetContentFilename();

		/// <summary>
		///     Initializes a new instance of the KnowledgePageHtmlVm class.
		/// </summary>
		/// <param name="parent">Parent view model</param>
		protected KnowledgePageHtmlVm(KnowledgeViewModel parent)
			: base(parent)
		{
		}

		/// <summary>
		///     A short text which briefly describes the content of the page.
		/// </summary>
		public override string Description => null;

		/// <inheritdoc/>
		protected override async Task RefreshPage()
		{
			// The stylesheet is loaded before the content so both properties are set by the time
			// the page shows its content.
			await LoadStyleSheet();

			await LoadContent();
		}

		/// <summary>
		///     Gets the style-sheet language.
		/// </summary>
		public string StyleSheet
		{
			get => styleSheet;
			private set
			{
				styleSheet = value;
				this.RaisePropertyChanged(nameof(StyleSheet));
			}
		}

		/// <summary>
		///     Gets the page content.
		/// </summary>
		public string PageContent
		{
			get => pageContent;
			private set
			{
				pageContent = value;
				this.RaisePropertyChanged(nameof(PageContent));
			}
		}

		/// <summary>
		///     Retrieves the name of the Stylesheet page.
		/// </summary>
		protected virtual string GetStyleSheetFilename() => DEFAULT_INFO_STYLE_SHEET_FILENAME;

		/// <summary>
		///     Loads current style-sheet page.
		/// </summary>
		private async Task LoadStyleSheet()
		{
			var newStyleSheetFilename = GetStyleSheetFilename();
			// A reload happens only when the filename changed (ordinal compare), so repeated
			// refreshes of the same page keep the cached stylesheet and skip the service call.
			if (!string.Equals(currentStyleSheetFilename, newStyleSheetFilename, StringComparison.Ordinal))
			{
				currentStyleSheetFilename = newStyleSheetFilename;

				// A null or whitespace filename clears the stylesheet instead of asking the
				// service.
				if (string.IsNullOrWhiteSpace(currentStyleSheetFilename))
				{
					StyleSheet = null;
				}
				else
				{
					try
					{
						StyleSheet = await Service.KnowledgeService.Instance.GetPreparedHtmlDocument(currentStyleSheetFilename);
					}
					catch (Exception ex)
					{
						Logger.Error($"Cannot load stylesheet ({currentStyleSheetFilename})", ex);
						StyleSheet = null;
					}
				}
			}
		}

		/// <summary>
		///     Loads current page.
		/// </summary>
		private async Task LoadContent()
		{
			string newContentFilename = GetContentFilename();
			// Content is reloaded only when the filename differs; an unchanged page keeps its
			// content and its current error message.
			if (!string.Equals(currentContentFilename, newContentFilename, StringComparison.Ordinal))
			{
				// The error is cleared before the filename is stored so a previous failure does
				// not stay visible for a new page.
				ClearErrorMessage();

				currentContentFilename = newContentFilename;

				if (string.IsNullOrWhiteSpace(currentContentFilename))
				{
					PageContent = null;
				}
				else
				{
					try
					{
						PageContent = await Service.KnowledgeService.Instance.GetPreparedHtmlDocument(currentContentFilename);
					}
					catch (Exception ex)
					{
						Logger.Error($"Cannot load page '{currentContentFilename}'", ex);
						PageContent = null;

						SetErrorMessage(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorMessageCannotLoadPage, ex.Message));
					}
				}
			}
		}
	}
}
