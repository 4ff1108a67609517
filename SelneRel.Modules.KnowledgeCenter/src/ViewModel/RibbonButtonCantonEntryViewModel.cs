using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LorroTia.EvriVia.Statistics.Client;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;
using LorroTia.SelneRel.ViewModel;
using SelneRel.Modules.KnowledgeCenter.Views;
using EventArgs = System.EventArgs;
using Resources = SelneRel.Modules.KnowledgeCenter.Properties.Resources;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel
{
    /// <summary>
    /// The ribbon button entry view model.
    /// </summary>
    public class RibbonButtonCantonEntryViewModel : ViewModelBase
    {
        #region Public Properties
        
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the knowledge center start params.
        /// </summary>
        public StartParams KnowledgeCenterStartParams { get; set; }

        /// <summary>
        /// Gets the command.
        /// </summary>
        public ICommand OpenKnowledgeCommand => this.openKnowledgeCommand ?? (this.openKnowledgeCommand = new RelayCommand(this.OpenKnowledge));
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonButtonCantonEntryViewModel"/> class.
        /// </summary>
        /// <param name="description">The description for the view that shows up as a tooltip.</param>
        /// <param name="knowledgeCenterStartParams">The start params for the knowledge center.</param>
        public RibbonButtonCantonEntryViewModel(string description, StartParams knowledgeCenterStartParams)
        {
            this.Description = description;
            this.KnowledgeCenterStartParams = knowledgeCenterStartParams;
        }
        
        /// <summary>
        /// Each click builds a new view model and control, so no page selection or filter carries
        /// over from an earlier opening. The same start params are reused each time.
        /// </summary>
        private void OpenKnowledge(object o)
        {
            // Logged before construction, so an opening counts even if building the view fails.
            StatisticsManager.Instance.LogStatistic(8050, Resources.StatisticOpenKnowledgeCenter);
            var knowledgeViewModel = new KnowledgeViewModel(this.KnowledgeCenterStartParams);
            var knowledgeControl = new KnowledgeControl { DataContext = knowledgeViewModel };
            // Shown as overlay content on the main window rather than in a separate window.
            ViewModelLocator.MainWindow.SetOverlayContent(knowledgeControl);
        }

        #region Private Fields

        private ICommand openKnowledgeCommand;
        #endregion
    }
}
