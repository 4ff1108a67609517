using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Localization;

namespace SelneRel.Modules.Utilities.Reporting
{
    /// <summary>
    /// The values of an enum as the choices of a report parameter: the localized text as key, the value itself
    /// as value, in declaration order.
    /// </summary>
    public class ReportingParameterLocalizer<T>
    {
        private readonly EnumLocalizer<T> enumLocalizer;

        public ReportingParameterLocalizer(EnumLocalizer<T> enumLocalizer)
        {
            this.enumLocalizer = enumLocalizer;
        }

        public IEnumerable<KeyValuePair<string, object>> GetLocalizedList()
        {
            return enumLocalizer.GetLocalizedEnumList().Select(item => new KeyValuePair<string, object>(item.Description, item.Value));
        }
    }
}
