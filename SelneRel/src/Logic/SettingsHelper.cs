/*
 * Reads the default value declared for an application setting chosen by a lambda and parses it as
 * T. It checks that the property exists and that its declared type matches T exactly before
 * parsing the default's string.
 */
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using System;
using System.Linq.Expressions;
using System.ComponentModel;
using LorroTia.EvriVia.Utilities;
using LorroTia.SelneRel.Properties;

namespace LorroTia.SelneRel.Logic
{
    class SettingsHelper
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(SettingsHelper));

        /// <summary>
        /// Called as, for example, TryGetDefaultSettingValue(s =&gt; s.ReportingFooterHeight, out
        /// int h). It returns false when the setting is not found or its type is not exactly T (an
        /// int setting asked for as long fails); otherwise the result of GenericParser.TryParse on
        /// the default's string is returned.
        /// </summary>
        internal static bool TryGetDefaultSettingValue<T>(Expression<Func<Settings, T>> selector, out T value)
        {
            if (selector == null)
            {
                throw new ArgumentNullException(nameof(selector));
            }

            // Assigned first so that the out value is default(T) on the early return paths.
            value = default(T);

            var property = Settings.Default.Properties[PropertyHelper<Settings>.GetPropertyName(selector)];
            if (property != null)
            {
                if (property.PropertyType != typeof(T))
                {
                    Logger.ErrorFormat("Setting '{0}' has wrong value type: '{1}' instead of '{2}'", 
                        selector.Body, property.PropertyType.Name, typeof(T).Name);
                    return false;
                }

                return GenericParser.TryParse((string)property.DefaultValue, out value);
            }

            Logger.WarnFormat("Setting '{0}' not found", selector.Body);
            return false;
        }
    }
}
