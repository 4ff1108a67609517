using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic
{
    /// <summary>
    /// Converts the text of a cell to an engine enum through a framework enum: the text is a numeric code
    /// (<see cref="TryConvertFromCode"/>), the localized text of a value, or the value's name. The framework
    /// value is then mapped to the engine's by <see cref="GetEnumConverter"/>.
    /// </summary>
    /// <typeparam name="TSelneRel">The framework enum.</typeparam>
    /// <typeparam name="TVelbeVik">The engine enum.</typeparam>
    public abstract class EnumConverterBase<TSelneRel, TVelbeVik> : ConverterBase<TSelneRel, TVelbeVik>
        where TSelneRel : struct
    {
        /// <summary>When set, an empty cell stands for the framework enum's default value.</summary>
        protected bool AllowNullInput { get; set; }

        protected abstract EnumLocalizer<TSelneRel> GetEnumLocalizer();

        protected abstract EnumConverter<TSelneRel, TVelbeVik> GetEnumConverter();

        protected abstract bool TryConvertFromCode(int code, out TSelneRel result);

        /// <summary>The localized text of a framework value, as the cells' lists show it.</summary>
        public string GetLocalizedEnumString(TSelneRel value) => GetEnumLocalizer().GetLocalizedString(value);

        /// <summary>The localized texts of all framework values, in their sequence (the lists of the cells' combo boxes).</summary>
        public IList<string> GetLocalizedEnumString()
            => GetEnumLocalizer().GetLocalizedEnumListOrderBySequence().Select(e => e.Description).ToList();

        /// <summary>Converts an engine value back to the localized text of its framework value.</summary>
        public string Convert(TVelbeVik value) => GetLocalizedEnumString(GetEnumConverter().Convert(value));

        protected override string DoConvert(TSelneRel value) => GetLocalizedEnumString(value);

        protected override TVelbeVik DoConvert(string value)
        {
            var text = value?.Trim();
            TSelneRel result;

            if (string.IsNullOrEmpty(text))
            {
                if (!AllowNullInput)
                {
                    throw CannotCast(Properties.Resources.ExceptionTextCannotCastValueToType, value ?? string.Empty);
                }

                result = default;
            }
            else if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var code))
            {
                if (!TryConvertFromCode(code, out result))
                {
                    throw CannotCast(Properties.Resources.ExceptionTextCannotCastCodeToType, text);
                }
            }
            else
            {
                var localized = GetEnumLocalizer().GetLocalizedEnumList()
                    .FirstOrDefault(e => string.Equals(e.Description, text, StringComparison.CurrentCultureIgnoreCase));
                if (localized != null)
                {
                    result = localized.Value;
                }
                else if (!Enum.TryParse(text, true, out result))
                {
                    throw CannotCast(Properties.Resources.ExceptionTextCannotCastValueToType, text);
                }
            }

            Logger.DebugFormat("Converted value from '{0}' to '{1}'", value, result);
            return GetEnumConverter().Convert(result);
        }

        private InvalidCastException CannotCast(string format, string value)
        {
            Logger.DebugFormat("Can not convert value from '{0}' to type '{1}'", value, typeof(TSelneRel));
            return new InvalidCastException(string.Format(CultureInfo.CurrentCulture, format, value, typeof(TSelneRel)));
        }
    }
}
