/*
 * Abstract base for property validation attributes; ViewModelBase calls GetValidator on each one
 * to get the validator it registers.
 */
using System;

namespace LorroTia.EvriVia.WpfControls.Validation
{
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class ValidatorAttribute : Attribute
    {
        protected ValidatorAttribute()
        {
        }

        internal abstract IValidator GetValidator();
    }
}
