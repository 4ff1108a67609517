using System.Globalization;
using LorroTia.SelneRel.Logic;
using SelneRel.Modules.KnowledgeCenter.Properties;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items
{
    /// <summary>
    /// This class represents the third pillar of the provision analysis.
    /// </summary>
    public class KnowledgePageProvisionAnalysisThirdPillar : KnowledgePageProvisionAnalysisBase
    {
        /// <summary>
        /// {0} takes the active language's short name, so each language needs its own page, for
        /// example Providence_ThirdPillar_de.html when the short name is "de".
        /// </summary>
        private const string PAGE_NAME = @"Providence_ThirdPillar_{0}.html";

        /// <summary>
        /// Initializes a new instance of the <see cref="KnowledgePageProvisionAnalysisThirdPillar"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public KnowledgePageProvisionAnalysisThirdPillar(KnowledgeViewModel parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <returns>The title.</returns>
        public override string Title => Resources.KnowledgeNavigationItemTitleProvisionAnalysisThirdPillar;

        /// <inheritdoc/>
        protected override string GetContentFilename()
        {
            // The language is read each time this is called, so after a language change the page
            // for the new language is used.
            return string.Format(CultureInfo.InvariantCulture, PAGE_NAME, ActiveLanguageConfiguration.GetActiveLanguage().ShortName);
        }
    }
}
