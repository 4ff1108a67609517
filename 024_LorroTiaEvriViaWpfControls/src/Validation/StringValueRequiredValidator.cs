using LorroTia.EvriVia.WpfControls.Properties;

namespace LorroTia.EvriVia.WpfControls.Validation
{
    public class StringValueRequiredValidator : IValidator
    {
        public bool Validate(object value, out string message)
        {
            message = string.Empty;

            // Only string values are checked; a null value does not match the pattern and passes,
            // as does any non-string value.
            if (value is string strVal && string.IsNullOrEmpty(strVal))
            {
                message = Resources.ValidatorValueRequired;
                return false;
            }

            return true;
        }
    }
}
