namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    using LorroTia.SelneRel.Modules.DataImport.DataModel;

    /// <summary>
    /// Class for converting denomination codes.
    /// <remarks>It is a singleton.</remarks>
    /// </summary>
    internal class DenominationConverter
    {
        /// <summary>
        /// The converter
        /// </summary>
        private static readonly System.Lazy<DenominationConverter> _converter =
            new System.Lazy<DenominationConverter>(() => new DenominationConverter());

        /// <summary>
        /// Prevents a default instance of the <see cref="DenominationConverter"/> class from being created.
        /// <remarks>It is a singleton.</remarks>
        /// </summary>
        private DenominationConverter()
        {
        }

        /// <summary>
        /// Gets the instance of the converter.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static DenominationConverter Instance
        {
            get
            {
                return _converter.Value;
            }
        }

        /// <summary>
        /// Converts the given denomination code into <see cref="DenominationType" />.
        /// </summary>
        /// <param name="value">The code.</param>
        /// <returns>
        /// A converted value
        /// </returns>
        public DenominationType GetDenominationType(string value)
        {
            // Codes are matched exactly; null, padded or unknown codes all map to Other.
            switch (value)
            {
                case "111":
                    return DenominationType.Evangelical;
                case "121":
                    return DenominationType.RomanCatholic;
                case "122":
                    return DenominationType.ChristianCatholic;
                case "211":
                // Three distinct codes all map to the same Jewish denomination.
                case "211201":
                case "211301":
                    return DenominationType.Jewish;
                default:
                    return DenominationType.Other;
            }
        }
    }
}
