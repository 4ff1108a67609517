/*
 * Builds the parameter editors for one report definition and collects the values to run it with.
 * Definitions are taken in Sequence order: computed ones are dropped, NotDisplayed ones are set
 * aside with their stored value, and the rest are wrapped in typed view models. Selector and
 * hierarchy view models are watched, so a change pushes new options or text into the parameters
 * whose ParentParameterKey names them. Dependants are filled once after building, and the parent
 * supplies the language used for text parameters.
 */
#region UsingDirectives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.CustomControls;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

#endregion

namespace LorroTia.SelneRel.ViewModel.Reporting
{
    public class ReportViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Backs ReportParameters as a dependency property with a null default; its name is taken
        /// from the property through PropertyHelper, so the two stay in step.
        /// </summary>
        public static readonly DependencyProperty ReportParametersProperty =
            DependencyProperty.Register(
                PropertyHelper<ReportViewModel>.GetPropertyName(p => p.ReportParameters),
                typeof(ObservableCollection<ReportParameterViewModelBase>),
                typeof(ReportViewModel),
                new PropertyMetadata(null));

        private readonly MainReportingViewModel parent;

        /// <summary>
        /// Definitions with NotDisplayed display type: they never get an editor, but their
        /// CurrentValue is still sent by GetParameterValues.
        /// </summary>
        private readonly Collection<CustomReportParameterDefinition> hiddenParameters = new Collection<CustomReportParameterDefinition>();

        #endregion

        #region Constructors

        /// <summary>
        /// Both arguments are required, and parent is checked first. Parameters are built
        /// immediately, so parent.SelectedLanguage must already be readable here.
        /// </summary>
        public ReportViewModel(ReportDefinition definition, MainReportingViewModel parent)
        {
            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            if (definition == null)
            {
                throw new ArgumentNullException(nameof(definition));
            }

            this.ReportDefinition = definition;
            this.parent = parent;
            // The collection must exist before InitializeParameters fills it.
            this.ReportParameters = new ObservableCollection<ReportParameterViewModelBase>();

            this.InitializeParameters();
        }

        #endregion

        #region Properties

        public ObservableCollection<ReportParameterViewModelBase> ReportParameters
        {
            get { return (ObservableCollection<ReportParameterViewModelBase>)GetValue(ReportParametersProperty); }
            private set { SetValue(ReportParametersProperty, value); }
        }

        public ReportDefinition ReportDefinition { get; }

        public Guid ReportId
        {
            get { return this.ReportDefinition.ReportId; }
        }

        #endregion

        #region MethodsPublic

        /// <summary>
        /// Visible parameters come first in Sequence order, then hidden ones, also in Sequence
        /// order; computed parameters appear in neither. For example, A (sequence 2, Text), B
        /// (sequence 1, NotDisplayed) and C (sequence 3, Computed) give [A, B].
        /// </summary>
        public IList<CustomReportParameterValue> GetParameterValues()
        {
            List<CustomReportParameterValue> parameters = new List<CustomReportParameterValue>();
            parameters.AddRange(this.ReportParameters.Select(param => param.GetParameterValue()).ToList());
            parameters.AddRange(this.hiddenParameters.Select(param => new CustomReportParameterValue { ParameterKey = param.ParameterKey, ParameterValue = param.CurrentValue, ProcessingStep = param.ProcessingStep }));
            return parameters;
        }

        /// <summary>
        /// Only string parameters re-resolve their text, using the language read from the parent at
        /// call time, so the parent must update SelectedLanguage first.
        /// </summary>
        public void ReportLanguageChanged()
        {
            this.ReportParameters.OfType<StringReportParameterViewModel>().ForEach(svm => svm.UpdateLanguage(this.parent.SelectedLanguage));
        }

        #endregion

        /// <summary>
        /// Only SelectedValue notifications from a hierarchy view model refresh dependants; all
        /// other notifications are ignored.
        /// </summary>
        private void OnHierarchyReportParameterViewModelPropertyChanged(object sender,
                                                                        PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs == null ||
                propertyChangedEventArgs.PropertyName != PropertyHelper<HierarchyReportParameterViewModel>.GetPropertyName(hrp => hrp.SelectedValue))
            {
                return;
            }

            var viewModel = sender as HierarchyReportParameterViewModel;

            if (viewModel != null)
            {
                SetHierarchyDependantParameters(viewModel);
            }
        }

        /// <summary>
        /// Passes initialize as false, so dependent text parameters are overwritten even when they
        /// already hold text.
        /// </summary>
        private void OnSelectionReportParameterViewModelPropertyChanged(object sender,
                                                                        PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs == null ||
                propertyChangedEventArgs.PropertyName != PropertyHelper<SelectionReportParameterViewModel>.GetPropertyName(reportParameterViewModel => reportParameterViewModel.Value))
            {
                return;
            }

            var viewModel = sender as SelectionReportParameterViewModel;

            if (viewModel != null)
            {
                SetDropListDependantParameters(viewModel, false);
            }
        }

        private void InitializeParameters()
        {
            this.ReportParameters.Clear();
            

            // OrderBy is stable, so definitions with equal Sequence keep their definition order.
            foreach (var paramDef in this.ReportDefinition.ReportParameter.OrderBy(p => p.Sequence))
            {
                if (paramDef.ParameterType == ReportParameterType.Computed)
                {
                    continue;
                }
                // An unlisted display type throws and stops construction of the whole view model.
                switch (paramDef.DisplayType)
                {
                    case ReportParameterDisplayType.NotDisplayed:
                        this.hiddenParameters.Add(paramDef);
                        break;
                    case ReportParameterDisplayType.Text:
                        this.ReportParameters.Add(new StringReportParameterViewModel(paramDef, this.parent.SelectedLanguage));
                        break;
                    case ReportParameterDisplayType.Integer:
                        this.ReportParameters.Add(new IntegerReportParameterViewModel(paramDef));
                        break;
                    case ReportParameterDisplayType.Boolean:
                        this.ReportParameters.Add(new BooleanReportParameterViewModel(paramDef));
                        break;
                    case ReportParameterDisplayType.Selector:
                        var selectionViewModel = new SelectionReportParameterViewModel(paramDef);
                        // The subscription is made after the constructor has set the initial
                        // value, so that first assignment triggers no dependant update.
                        selectionViewModel.PropertyChanged += this.OnSelectionReportParameterViewModelPropertyChanged;
                        this.ReportParameters.Add(selectionViewModel);
                        break;
                    case ReportParameterDisplayType.Hierarchy:
                        var hierarchyViewModel = new HierarchyReportParameterViewModel(paramDef);
                        hierarchyViewModel.PropertyChanged += this.OnHierarchyReportParameterViewModelPropertyChanged;
                        this.ReportParameters.Add(hierarchyViewModel);
                        break;
                    default:
                        throw new NotImplementedException("Invalid parameter type which is not supported");
                }
            }

            // Runs only after every view model exists, because a dependant may come before or
            // after its parent in Sequence order.
            this.InitializeDependantValues();
        }

        private void InitializeDependantValues()
        {
            // set dependant values 
            this.ReportParameters.OfType<HierarchyReportParameterViewModel>().ForEach(SetHierarchyDependantParameters);
            // Hierarchies run first, so a selector fed by a hierarchy already has its options and
            // value when its own string dependants are filled. Initialize as true keeps text that
            // is already present.
            this.ReportParameters.OfType<SelectionReportParameterViewModel>().ForEach(model => SetDropListDependantParameters(model, true));
        }

        /// <summary>
        /// Every parameter whose ParentParameterKey equals the hierarchy's key under ordinal
        /// comparison must be a selector; it gets DependantValues as its new options, and any other
        /// kind throws NotImplementedException.
        /// </summary>
        private void SetHierarchyDependantParameters(HierarchyReportParameterViewModel viewModel)
        {
            var dependand = this.ReportParameters.Where(rp => string.Equals(rp.ParentParameterKey, viewModel.ParameterKey, StringComparison.Ordinal));

            foreach (ReportParameterViewModelBase vm in dependand)
            {
                var dropDownList = vm as SelectionReportParameterViewModel;
                if (dropDownList != null)
                {
                    // SetSelectableValues assigns the selector's Value, which raises
                    // PropertyChanged and reaches
                    // OnSelectionReportParameterViewModelPropertyChanged. That in turn updates the
                    // selector's own dependants with initialize as false.
                    dropDownList.SetSelectableValues(viewModel.DependantValues);
                    continue;
                }

                throw new NotImplementedException("dependant type for hierarchy is not supported");
            }
        }

        /// <summary>
        /// String dependants receive the selector's value, selector dependants are skipped, and any
        /// other kind throws.
        /// </summary>
        private void SetDropListDependantParameters(SelectionReportParameterViewModel viewModel, bool initialize)
        {
            var dependand =
                this.ReportParameters.Where(
                    rp => string.Equals(rp.ParentParameterKey, viewModel.ParameterKey, StringComparison.Ordinal));

            foreach (ReportParameterViewModelBase vm in dependand)
            {
                var s = vm as StringReportParameterViewModel;
                if (s != null)
                {
                    // For example, during initialization a dependant holding "X" keeps it and a
                    // blank one takes the selector's value; after a user change, both are
                    // replaced.
                    if (!initialize || string.IsNullOrWhiteSpace(s.Value))
                    {
                        // The raw object is passed on, so a LocalizableString value is resolved in
                        // the string parameter's report language.
                        s.UpdateValue(viewModel.Value);
                    }

                    continue;
                }

                if (vm is SelectionReportParameterViewModel)
                {
                    continue;
                }

                throw new NotImplementedException("dependant type for droplist is not supported");
            }
        }
    }
}
