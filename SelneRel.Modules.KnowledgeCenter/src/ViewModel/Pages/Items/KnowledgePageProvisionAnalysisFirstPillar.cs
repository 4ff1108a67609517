using System.Globalization;
using LorroTia.SelneRel.Logic;
using SelneRel.Modules.KnowledgeCenter.Properties;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items
{
    /// <summary>
    /// This class represents the first pillar of the provision analysis.
    /// </summary>
    public class KnowledgePageProvisionAnalysisFirstPillar : KnowledgePageProvisionAnalysisBase
    {
        /// <summary>
        /// {0} takes the active language's short name, so one HTML file must exist per language,
        /// for example Providence_FirstPillar_de.html when the short name is "de".
        /// </summary>
        private const string PAGE_NAME = @"Providence_FirstPillar_{0}.html";

        /// <summary>
        /// Initializes a new instance of the <see cref="KnowledgePageProvisionAnalysisFirstPillar"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public KnowledgePageProvisionAnalysisFirstPillar(KnowledgeViewModel parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <returns>The title.</returns>
        public override string Title => Resources.KnowledgeNavigationItemTitleProvisionAnalysisFirstPillar;

        /// <inheritdoc/>
        protected override string GetContentFilename()
        {
            // Invariant culture keeps the file name independent of the UI culture; the language is
            // read each time this is called.
            return string.Format(CultureInfo.InvariantCulture, PAGE_NAME, ActiveLanguageConfiguration.GetActiveLanguage().ShortName);
        }
    }
}
