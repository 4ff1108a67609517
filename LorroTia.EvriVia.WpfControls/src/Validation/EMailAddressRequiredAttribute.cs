/*
 * Property attribute that attaches a new e-mail address validator, which ViewModelBase collects
 * when it scans the model's properties.
 */
using System;

namespace LorroTia.EvriVia.WpfControls.Validation
{
    [AttributeUsage(AttributeTargets.Property)]
    public class EMailAddressRequiredAttribute : ValidatorAttribute
    {
        public EMailAddressRequiredAttribute()
        {
        }

        internal override IValidator GetValidator() => new EMailAddressRequiredValidator();
    }
}
