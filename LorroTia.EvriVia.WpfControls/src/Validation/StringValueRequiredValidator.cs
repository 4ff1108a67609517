using LorroTia.EvriVia.WpfControls.Properties;

namespace LorroTia.EvriVia.WpfControls.Validation
{
    public class StringValueRequiredValidator : IValidator
    {
        public bool Validate(object value, out string message)
        {
            message = string.Empty;

            // A null value or an empty string fails; any non-string value passes.
            if (value == null || value is string strVal && string.IsNullOrEmpty(strVal))
            {
                message = Resources.ValidatorValueRequired;
                return false;
            }

            return true;
        }
    }
}
