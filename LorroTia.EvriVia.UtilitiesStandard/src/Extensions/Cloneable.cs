namespace LorroTia.EvriVia.UtilitiesStandard.Extensions
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using LorroTia.EvriVia.UtilitiesStandard.Properties;

    public static class Cloneable
    {
        /// <summary>
        /// A deep copy made by binary serialization, so the type must be [Serializable]; null gives null.
        /// </summary>
        public static T Clone<T>(this T source)
        {
            // For a non-nullable value type T this test is never true.
            if (source == null)
            {
                return default(T);
            }

            // The runtime type is checked, since T may be an interface or a base type.
            if (!source.GetType().IsSerializable)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextCloneObjectNotSerializable, source.GetType().FullName), nameof(source));
            }

            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, source);
                // Rewind so that Deserialize reads from the start of what was just written.
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }
    }
}
