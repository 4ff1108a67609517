/*
 * Root view model of the calculator view. It keeps one VariantViewModel per stored variant in a
 * dependency property, and fills it on construction and again whenever the repository reports it
 * has loaded. If the repository has no variants, it creates one, stores it, and shows it, so the
 * collection is never empty after a load.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows;

using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.OasiSelfEmployed.View.Logic;

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.View.ViewModel
{
    public class OasiSelfEmployedViewModel : ViewModelBasePropertyChangedGroup
    {
        private const string VIEW_PROPERTIES = "ViewProperties";

        /// <summary>
        /// The registered name is taken from the property expression, so it stays in step with the
        /// VariantViewModels property below.
        /// </summary>
        public static readonly DependencyProperty VariantViewModelsProperty =
            DependencyProperty.Register(PropertyHelper<OasiSelfEmployedViewModel>.GetPropertyName(x => x.VariantViewModels),
                                        typeof(ObservableCollection<VariantViewModel>),
                                        typeof(OasiSelfEmployedViewModel),
                                        new PropertyMetadata(null));
        public ObservableCollection<VariantViewModel> VariantViewModels
        {
            get { return (ObservableCollection<VariantViewModel>)GetValue(VariantViewModelsProperty); }
            set { SetValue(VariantViewModelsProperty, value); }
        }

        public OasiSelfEmployedViewModel()
        {
            Initialize();
        }

        private void Initialize()
        {
            // The collection is created once and then only cleared and refilled. Bindings keep the
            // same instance across reloads.
            this.VariantViewModels = new ObservableCollection<VariantViewModel>();

            LoadVariants();

            // Subscribed after the first load, so construction does not load twice. Every later
            // RepositoryLoaded raise rebuilds the list.
            Repository.Instance.RepositoryLoaded += RepositoryRepositoryLoaded;
        }

        private void RepositoryRepositoryLoaded(object sender, EventArgs e)
        {
            LoadVariants();
        }

        private void LoadVariants()
        {
            // Rebuilds from scratch. The existing entries are removed, and a new view model is
            // made for every stored variant.
            VariantViewModels.Clear();
            foreach (var oasiSelfEmployed in Repository.Instance.OasiSelfEmployed.GetOasiSelfEmployedVariants())
            {
                var viewModel = new VariantViewModel(this, oasiSelfEmployed);
                VariantViewModels.Add(viewModel);
            }

            if (VariantViewModels.Count == 0)
            {
                // With an empty repository, a new variant is added to the repository, not just
                // shown. Later reads, such as report generation or the default addressee, then
                // find it.
                var newOasiSelfEmployed = BusinessObjectFactory.CreateVariant();

                Repository.Instance.OasiSelfEmployed.AddOasiSelfEmployed(newOasiSelfEmployed);
                var viewModel = new VariantViewModel(this, newOasiSelfEmployed);
                VariantViewModels.Add(viewModel);
            }
        }
    }
}
