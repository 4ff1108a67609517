/*
 * Generic editor state for a parameter that holds one value of type T. The value lives in a
 * private field and raises PropertyChanged when set, and GetParameterValue packages it with the
 * definition's key and processing step.
 */
#region UsingDirectives

using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

#endregion

namespace LorroTia.SelneRel.ViewModel.Reporting
{
    internal class SimpleValueReportParameterViewModel<T> : ReportParameterViewModelBase
    {
        #region Fields

        /// <summary>
        /// Edits stay in this field and are not written back to the definition's CurrentValue.
        /// </summary>
        private T currentValue;

        #endregion

        #region Constructors

        public SimpleValueReportParameterViewModel()
        {
        }

        /// <summary>
        /// Unless skipInitValue is set, CurrentValue is cast to T. The cast throws
        /// InvalidCastException for a value of another type, and NullReferenceException when T is a
        /// value type and the stored value is null.
        /// </summary>
        public SimpleValueReportParameterViewModel(CustomReportParameterDefinition parameter, bool skipInitValue = false)
            : base(parameter)
        {
            if (!skipInitValue)
            {
                Value = (T)parameter.CurrentValue;
            }
        }

        #endregion

        #region Properties

        public T Value
        {
            get { return currentValue; }

            set
            {
                currentValue = value;
                RaisePropertyChanged(() => Value);
            }
        }

        #endregion

        #region MethodsPublic

        public override CustomReportParameterValue GetParameterValue()
        {
            return new CustomReportParameterValue { ParameterKey = Parameter.ParameterKey, ParameterValue = Value, ProcessingStep = Parameter.ProcessingStep };
        }

        #endregion
    }
}
