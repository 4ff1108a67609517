using System;
using DataModel = LorroTia.SelneRel.Modules.DataImport.DataModel;


namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// Class for converting gender values.
    /// <remarks>It is a singleton.</remarks>
    /// </summary>
    internal class GenderConverter
    {
        /// <summary>
        /// The convert
        /// </summary>
        private static GenderConverter _convert;

        /// <summary>
        /// Prevents a default instance of the <see cref="GenderConverter"/> class from being created.
        /// </summary>
        private GenderConverter()
        {
        }


        /// <summary>
        /// Gets the instance of the converter.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static GenderConverter Instance
        {
            get
            {
                return _convert ?? (_convert = new GenderConverter());
            }
        }

        /// <summary>
        /// Converts the given string value into <see cref="DataModel.GenderType" />.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// A converted value
        /// </returns>
        public DataModel.GenderType GetGenderTypeValue(string value)
        {
            // Throws NullReferenceException for null input, and ToUpper uses the current culture.
            switch (value.ToUpper())
            {
                case "N":
                    return DataModel.GenderType.Male;

                case "A":
                    return DataModel.GenderType.Male;

                case "D":
                    return DataModel.GenderType.Female;

                case "B":
                    return DataModel.GenderType.Male;

                // Any unknown code, including an empty string, falls back to Man rather than
                // Unknown.
                default:
                    return DataModel.GenderType.Male;
            }
        }

    }
}
