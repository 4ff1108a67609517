/*
 * Backs the import wizard's error page for one dossier, owning the technical-warnings and
 * expert-errors child view models that the page displays.
 */
namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels
{
    using DataModel;

    using Logic.Helper;

    using Properties;

    using TechnicalWarnings;

    public class ErrorWizardPageViewModel : WizardPageViewModelBase
    {
        private readonly Dossier importDossier;

        public ErrorWizardPageViewModel(Dossier importDossier)
        {
            this.importDossier = importDossier;
            Title = Resources.ImportWizardPageError;

            TechnicalWarningsViewModel = new TechnicalWarningsViewModel();
            this.ExpertErrorsViewModel = new ExpertErrorsViewModel();
        }

        /// <summary>
        /// Merges the dossier's domiciles that share a municipality before the base class decides;
        /// this runs on every forward attempt, even one the base then refuses.
        /// </summary>
        public override bool OnBeforeGoForward()
        {
            AutoMerge();
            return base.OnBeforeGoForward();
        }

        public void AutoMerge()
        {
            DossierHelper.MergeDomicilesWithSameMunicipality(importDossier);
        }

        public TechnicalWarningsViewModel TechnicalWarningsViewModel { get; }

        public ExpertErrorsViewModel ExpertErrorsViewModel { get; }
    }
}
