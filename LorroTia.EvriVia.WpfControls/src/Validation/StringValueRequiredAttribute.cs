/*
 * Property attribute that makes ViewModelBase attach a new StringValueRequiredValidator, which
 * fails on null or empty string values.
 */
using System;

namespace LorroTia.EvriVia.WpfControls.Validation
{
    [AttributeUsage(AttributeTargets.Property)]
    public class StringValueRequiredAttribute : ValidatorAttribute
    {
        public StringValueRequiredAttribute()
        {
        }

        internal override IValidator GetValidator() => new StringValueRequiredValidator();
    }
}
