/*
 * Base view model that combines change notification with validation driven by attributes, for WPF
 * binding. At construction it scans the runtime type's public properties for ValidatorAttribute
 * subclasses and stores each attribute's validator under the property name; AddValidator can
 * append more later. The IDataErrorInfo indexer finds a property's validators, reads its current
 * value by reflection and returns the first failure message, so an empty string means valid.
 * ValidateRestictionsFromAttributes runs the same indexer over every registered property to give
 * one overall result.
 */
using System.Windows;
using System.ComponentModel;
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using LorroTia.EvriVia.WpfControls.Validation;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.EvriVia.WpfControls.ViewModel
{
    public abstract class ViewModelBase : DependencyObject, IDataErrorInfo, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Maps a property name to its PropertyInfo and its ordered validators; only properties
        /// with at least one validator get an entry.
        /// </summary>
        private readonly Dictionary<string, PropertyAndValidators> validators = new Dictionary<string, PropertyAndValidators>();

        protected ViewModelBase()
        {
            // GetType() yields the derived type, so attributes on subclass properties are found
            // even though this runs before the subclass constructor body.
            this.ReadValidationAttributes();
        }

        /// <summary>
        /// Returns the first failing validator's message for the named property, or empty when all
        /// pass or none are registered.
        /// </summary>
        public virtual string this[string columnName]
        {
            get
            {
                return this.ValidateValues(columnName);
            }
        }

        /// <summary>
        /// The object-level error is always empty; errors are reported only per property through
        /// the indexer.
        /// </summary>
        public string Error
        {
            get
            {
                return string.Empty;
            }
        }

        protected string ValidateValues(string columnName)
        {
            PropertyAndValidators propertyAndValidators;
            if (this.validators.TryGetValue(columnName, out propertyAndValidators))
            {
                var value = propertyAndValidators.PropertyInfo.GetValue(this, null);
                // Validators run in registration order, attribute ones from the constructor first
                // and then those from AddValidator; once one fails, the rest are skipped.
                foreach (var validator in propertyAndValidators.Validators)
                {
                    string message;
                    if (!validator.Validate(value, out message))
                    {
                        return message;
                    }
                }
            }

            return string.Empty;
        }

        public bool ValidateRestictionsFromAttributes()
        {
            foreach (var propertyName in this.validators.Keys)
            {
                // Uses the indexer, which is virtual, so an override changes this result too; with
                // no registered properties the method returns true.
                if (!string.IsNullOrEmpty(this[propertyName]))
                {
                    return false;
                }
            }

            return true;
        }

        public void AddValidator<T>(Expression<Func<T>> property, IValidator validator)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            if (validator == null)
            {
                throw new ArgumentNullException(nameof(validator));
            }

            // Resolves the PropertyInfo from an expression such as () => Name, so the validator is
            // keyed by that property's name.
            var propertyInfo = PropertyHelper<T>.GetProperty(property);
            this.AddValidator(propertyInfo, validator);
        }


        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var propertyName = PropertyHelper<T>.GetPropertyName(property);
            this.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// When a property setter calls this without an argument, the compiler supplies the
        /// setter's property name; for example, Name's setter raises PropertyChanged with "Name".
        /// </summary>
        public void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            this.OnPropertyChanged(propertyName);
        }

        private void ReadValidationAttributes()
        {
            var properties = this.GetType().GetProperties();

            foreach (var propertyInfo in properties)
            {
                foreach (var attribute in propertyInfo.GetCustomAttributes(typeof(ValidatorAttribute), false))
                {
                    var validation = attribute as ValidatorAttribute;
                    if (validation != null)
                    {
                        var validator = validation.GetValidator();
                        this.AddValidator(propertyInfo, validator);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the entry on first use; adding the same validator twice makes it run twice.
        /// </summary>
        private void AddValidator(PropertyInfo property, IValidator validator)
        {
            PropertyAndValidators validatorsForProperty;
            if (!this.validators.TryGetValue(property.Name, out validatorsForProperty))
            {
                validatorsForProperty = new PropertyAndValidators(property);
                this.validators.Add(property.Name, validatorsForProperty);
            }
            validatorsForProperty.Validators.Add(validator);
        }

        private class PropertyAndValidators
        {
            public PropertyAndValidators(PropertyInfo propertyInfo)
            {
                if (propertyInfo == null)
                {
                    throw new ArgumentNullException(nameof(propertyInfo));
                }

                this.PropertyInfo = propertyInfo;
            }

            public IList<IValidator> Validators { get; } = new List<IValidator>();

            public PropertyInfo PropertyInfo { get; private set; }
        }
    }
}
