using System;
using System.Globalization;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Properties;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    /// <summary>
    /// Encapsulates mapping betwen tax wrapper canton and string
    /// </summary>
    public class CantonMapper
    {
        private CantonMapper()
        {
        }

        /// <summary>
        /// The singleton instance
        /// </summary>
        private static CantonMapper _instance;

        /// <summary>
        /// The canton ch literal
        /// </summary>
        private const string CANTON_CH_STRING = "CH";

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(CantonMapper));

        /// <summary>
        /// Gets singleton instance
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static CantonMapper Instance
        {
            get { return _instance ?? (_instance = new CantonMapper()); }
        }

        /// <summary>
        /// Maps the specified canton.
        /// </summary>
        /// <param name="source">The canton.</param>
        /// <returns></returns>
        /// <exception cref="UndefinedCantonException"></exception>
        public string Map(CantonType? source)
        {
            // A missing canton maps to "CH", the code this mapper uses for Switzerland as a whole.
            if (source == null)
            {
                return CANTON_CH_STRING;
            }

            // A cast integer with no matching member would otherwise turn into a bare number
            // string, so it is logged and rejected here.
            if (!Enum.IsDefined(typeof(CantonType), source))
            {
                Logger.ErrorFormat("Canton value '{0}' could not be converted, it is undefined", source);
                throw new UndefinedCantonException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextCantonUndefined, source));
            }

            // Enum names are upper-cased with the invariant culture, so a member named Zh becomes
            // "ZH" whatever the current culture is.
            return source.ToString().ToUpper(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Maps the specified canton.
        /// </summary>
        /// <param name="source">The canton.</param>
        /// <returns></returns>
        /// <exception cref="UndefinedCantonException"></exception>
        public CantonType Map(string source)
        {
            // Parsing ignores case, so both "zh" and "ZH" are accepted. Enum.TryParse also accepts
            // numeric strings, and null or empty input fails and throws UndefinedCantonException.
            if (!Enum.TryParse(source, true, out CantonType canton))
            {
                Logger.ErrorFormat("Canton '{0}' could not be converted, it is undefined", source);
                throw new UndefinedCantonException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextCantonUndefined, source));
            }

            return canton;
        }
    }
}
