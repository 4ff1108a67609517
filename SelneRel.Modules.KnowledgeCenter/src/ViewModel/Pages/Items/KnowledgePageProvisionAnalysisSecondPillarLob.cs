using System.Globalization;
using LorroTia.SelneRel.Logic;
using SelneRel.Modules.KnowledgeCenter.Properties;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items
{
    /// <summary>
    /// This class represents the second pillar lob of the provision analysis.
    /// </summary>
    public class KnowledgePageProvisionAnalysisSecondPillarLob : KnowledgePageProvisionAnalysisBase
    {
        /// <summary>
        /// {0} takes the active language's short name, so each language needs its own LOB page, for
        /// example Providence_SecondPillar_LOB_it.html when the short name is "it".
        /// </summary>
        private const string PAGE_NAME = @"Providence_SecondPillar_LOB_{0}.html";

        /// <summary>
        /// Initializes a new instance of the <see cref="KnowledgePageProvisionAnalysisSecondPillarLob"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public KnowledgePageProvisionAnalysisSecondPillarLob(KnowledgeViewModel parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <returns>The title.</returns>
        public override string Title => Resources.KnowledgeNavigationItemTitleProvisionAnalysisSecondPillarLob;

        /// <inheritdoc/>
        protected override string GetContentFilename()
        {
            // Invariant culture keeps the file name fixed whatever the UI culture; only the
            // language short name varies.
            return string.Format(CultureInfo.InvariantCulture, PAGE_NAME, ActiveLanguageConfiguration.GetActiveLanguage().ShortName);
        }
    }
}
