namespace LorroTia.EvriVia.UtilitiesStandard.Localization
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Base of the localizers of an enum: subclasses give the text of each value in the current UI
    /// language.
    /// </summary>
    public abstract class EnumLocalizer<T>
    {
        public string GetLocalizedString(T value)
        {
            return this.GetLocalizedEnumString(value);
        }

        public EnumLocalized<T> GetLocalizedEnum(T value)
        {
            return new EnumLocalized<T>(value, this.GetLocalizedEnumString(value));
        }

        /// <summary>
        /// Every value of the enum with its text, in declaration order.
        /// </summary>
        public IList<EnumLocalized<T>> GetLocalizedEnumList()
        {
            return GetValues().Select(this.GetLocalizedEnum).ToList();
        }

        /// <summary>
        /// As GetLocalizedEnumList, ordered by the values' SequenceAttribute.
        /// </summary>
        public IList<EnumLocalized<T>> GetLocalizedEnumListOrderBySequence()
        {
            return GetValues().OrderBy(value => SequenceAttribute.GetEnumSequence((Enum)(object)value)).Select(this.GetLocalizedEnum).ToList();
        }

        protected abstract string GetLocalizedEnumString(T value);

        private static IEnumerable<T> GetValues()
        {
            Type enumType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return Enum.GetValues(enumType).Cast<T>();
        }
    }
}
