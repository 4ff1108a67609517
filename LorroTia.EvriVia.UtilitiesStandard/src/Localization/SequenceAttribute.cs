namespace LorroTia.EvriVia.UtilitiesStandard.Localization
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// The position of an enum value in ordered lists; values without it come last.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SequenceAttribute : Attribute
    {
        public SequenceAttribute(int sequence)
        {
            this.Sequence = sequence;
        }

        public int Sequence { get; }

        public static int GetEnumSequence(Enum value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            FieldInfo field = value.GetType().GetField(value.ToString(), BindingFlags.Public | BindingFlags.Static);
            SequenceAttribute attribute = field?.GetCustomAttribute<SequenceAttribute>(false);
            return attribute?.Sequence ?? int.MaxValue;
        }

        /// <summary>
        /// All values of the enum except the excluded ones, ordered by sequence.
        /// </summary>
        public static IEnumerable<T> GetEnumOrderedBySequence<T>(IEnumerable<T> excluded)
            where T : struct
        {
            HashSet<T> excludedValues = new HashSet<T>(excluded ?? Enumerable.Empty<T>());
            return Enum.GetValues(typeof(T)).Cast<T>().Where(value => !excludedValues.Contains(value)).OrderBy(value => GetEnumSequence((Enum)(object)value)).ToList();
        }
    }
}
