/*
 * Checks a value with RegexUtilities.IsValidEmail, setting a resource message and returning false
 * on failure, or an empty message and true on success.
 */
using LorroTia.EvriVia.Utilities;
using LorroTia.EvriVia.WpfControls.Properties;

namespace LorroTia.EvriVia.WpfControls.Validation
{
    public class EMailAddressRequiredValidator : IValidator
    {
        public bool Validate(object value, out string message)
        {
            message = string.Empty;

            // A value that is not a string becomes null here before the check.
            var addr = value as string;
            if (new RegexUtilities().IsValidEmail(addr) == false)
            {
                message = Resources.ValidatorEmailAddress;
                return false;
            }

            return true;
        }
    }
}
