/*
 * Common base for the editable report parameter view models. It wraps a
 * CustomReportParameterDefinition, resolves its title and description text once at construction,
 * and forwards key, type, order and list data from the definition. Each subclass supplies
 * GetParameterValue, which turns its edited state into a CustomReportParameterValue for the report
 * run.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

namespace LorroTia.SelneRel.ViewModel.Reporting
{
    public abstract class ReportParameterViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Leaves Parameter null. ParentParameterKey and ParameterKey then return empty strings and
        /// IsRequired returns false, while the other forwarding properties read Parameter directly
        /// and need it set.
        /// </summary>
        protected ReportParameterViewModelBase()
        {
        }

        /// <summary>
        /// The parameter must be non-null, because it is read at once to resolve Title and
        /// Description; later language changes do not update these two texts.
        /// </summary>
        protected ReportParameterViewModelBase(CustomReportParameterDefinition parameter)
        {
            this.Parameter = parameter;

            this.Description = LanguageHelper.GetText(this.Parameter.Description);
            Title = LanguageHelper.GetText(this.Parameter.Title);

        }

        public string Title {get; }

        protected CustomReportParameterDefinition Parameter { get; private set; }

        public string ParentParameterKey
        {
            get
            {
                if (this.Parameter == null)
                {
                    return string.Empty;
                }

                return this.Parameter.ParentParameterKey;
            }
        }

        public string ParameterKey
        {
            get
            {
                if (this.Parameter == null)
                {
                    return string.Empty;
                }

                return this.Parameter.ParameterKey;
            }
        }

        /// <summary>
        /// False when there is no definition.
        /// </summary>
        public bool IsRequired
        {
            get { return this.Parameter != null && this.Parameter.IsRequired; }
        }

        public ReportParameterDisplayType DisplayType
        {
            get { return this.Parameter.DisplayType; }
        }

        public string Description { get; }

        /// <summary>
        /// True only when the definition's option list exists and holds at least one entry.
        /// </summary>
        public bool HasListObject
        {
            get { return this.Parameter.AvailableListObjects != null && this.Parameter.AvailableListObjects.Count > 0; }
        }

        public ReportParameterType ParameterType
        {
            get { return this.Parameter.ParameterType; }
        }

        public int Sequence
        {
            get { return this.Parameter.Sequence; }
        }

        public abstract CustomReportParameterValue GetParameterValue();
    }
}
