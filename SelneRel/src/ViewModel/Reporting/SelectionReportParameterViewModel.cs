/*
 * Editor state for a parameter chosen from a list of key/value options. The selected value is
 * stored in the definition's CurrentValue rather than in a field, so the view model and the
 * definition always agree on it. Options start as the definition's AvailableListObjects and are
 * replaced through SetSelectableValues, which ReportViewModel calls when a parent hierarchy
 * changes.
 */
#region UsingDirectives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;

#endregion

namespace LorroTia.SelneRel.ViewModel.Reporting
{
    public class SelectionReportParameterViewModel : ReportParameterViewModelBase
    {
        /// <summary>
        /// This is the same object as the base Parameter; Value reads and writes through it.
        /// </summary>
        private readonly CustomReportParameterDefinition parameterDefinition;

        /// <summary>
        /// With no Parameter, Initialize does nothing, so Selectables and parameterDefinition both
        /// stay unset.
        /// </summary>
        public SelectionReportParameterViewModel()
        {
            Initialize();
        }

        public SelectionReportParameterViewModel(CustomReportParameterDefinition parameter)
            : base(parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // Initialize uses only the base Parameter, so it can run before parameterDefinition is
            // assigned; Value is read only after that assignment.
            Initialize();

            this.parameterDefinition = parameter;

            // Normal parameters that have options but no stored value default to the first
            // option's inner value; for example, options [("A",1),("B",2)] with CurrentValue null
            // give 1. Other parameter types keep null.
            if (this.ParameterType == ReportParameterType.Normal && this.Selectables.Count > 0 && null == Value)
            {
                this.Value = this.Selectables.First().Value;
            }
        }

        public SelectionReportParameterViewModel(CustomReportParameterDefinition parameter, IEnumerable<KeyValuePair<string, object>> parent)
            : base(parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            Initialize();

            this.parameterDefinition = parameter;
            // A null parent keeps the definition's own options and stored value.
            if (parent == null)
            {
                return;
            }

            this.SetSelectableValues(parent);
        }

        /// <summary>
        /// The setter does no equality check, so every assignment raises PropertyChanged, even when
        /// the value is unchanged.
        /// </summary>
        public object Value
        {
            get { return this.parameterDefinition.CurrentValue; }

            set
            {
                this.parameterDefinition.CurrentValue = value;
                RaisePropertyChanged(PropertyHelper<SelectionReportParameterViewModel>.GetPropertyName(p => p.Value));
            }
        }

        public ObservableCollection<KeyValuePair<string, object>> Selectables { get; private set; }

        public override CustomReportParameterValue GetParameterValue()
        {
            return new CustomReportParameterValue { ParameterKey = this.Parameter.ParameterKey, ParameterValue = Value,
                                                  ProcessingStep = this.Parameter.ProcessingStep };
        }

        /// <summary>
        /// Replaces the options and tries to keep the previous selection by value. If that fails it
        /// falls back to the first option, or to null when the list is empty.
        /// </summary>
        public void SetSelectableValues(IEnumerable<KeyValuePair<string, object>> newValues)
        {
            if (newValues == null)
            {
                throw new ArgumentNullException(nameof(newValues));
            }

            // The old value is captured so that it can be compared against the replacement
            // options.
            var oldValue = this.Value;

            KeyValuePair<string, object>? newValue = null;

            this.Selectables.Clear();
            this.Selectables.AddRange(newValues);

            // The stored value is the option's inner value, so the previous selection is kept
            // when some option still carries an equal value.
            if (oldValue != null && this.Selectables.Any(sel => Equals(sel.Value, oldValue)))
            {
                newValue = this.Selectables.First(sel => Equals(sel.Value, oldValue));
            }


            if (!newValue.HasValue && this.Selectables.Any())
            {
                newValue = this.Selectables.First();
            }

            // For example, with old value 2: options [("C",3),("B",2)] keep 2, options [("C",3)]
            // give 3, and an empty list gives null.
            if (newValue.HasValue)
            {
                // Value is always reassigned, so PropertyChanged always fires and ReportViewModel
                // refreshes this parameter's dependants.
                this.Value = newValue.Value.Value;
            }
            else
            {
                this.Value = null;
            }
        }

        private void Initialize()
        {
            if (Parameter != null)
            {
                // A copy of AvailableListObjects; the ObservableCollection constructor throws
                // ArgumentNullException if that list is null.
                this.Selectables = new ObservableCollection<KeyValuePair<string, object>>(this.Parameter.AvailableListObjects);
                RaisePropertyChanged(() => Selectables);
            }
        }
    }
}
