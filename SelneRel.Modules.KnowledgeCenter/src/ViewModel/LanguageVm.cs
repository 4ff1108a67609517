using System.Linq.Expressions;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Logic;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;
using SelneRel.Modules.KnowledgeCenter.Config;
using SelneRel.Modules.KnowledgeCenter.Views;
using StringCollection = System.Collections.Specialized.StringCollection;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel
{
    /// <summary>
    /// The language vm.
    /// </summary>
    public class LanguageVm : ViewModelBase
    {
        #region Construktors
        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageVm" /> class.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <param name="priority">The priority.</param>
        public LanguageVm(Language language, int priority)
        {
            this.Language = language;
            this.Priority = priority;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the priority.
        /// </summary>
        public int Priority { get; private set; }

        /// <summary>
        /// Gets the display priority.
        /// </summary>
        public int DisplayPriority => this.Priority + 1;

        /// <summary>
        /// Gets the language.
        /// </summary>
        public Language Language { get; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name => this.Language.Name;
        #endregion

        #region Public Methods

        /// <summary>
        /// Updates the priority.
        /// </summary>
        /// <param name="priority">The priority.</param>
        public void UpdatePriority(int priority)
        {
            this.Priority = priority;
            this.RaisePropertyChanged(() => this.DisplayPriority);
        }
        #endregion
    }
}
