using LorroTia.EvriVia.Logging;
using System.Reflection;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic
{
    /// <summary>Base class for converting from a framework type to a excel type and converting from a excel type to a framework type.</summary>
    /// <typeparam name="TSelneRel">The type of the t selnerel.</typeparam>
    /// <typeparam name="TVelbeVik">The type of the t selnerel library.</typeparam>
    /// <seealso cref="LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic.IExcelConverter{TSelneRel, TVelbeVik}" />
    /// <seealso cref="LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic.ISelneRelToExcelConverter" />
    public abstract class ConverterBase<TSelneRel, TVelbeVik> : IExcelConverter<TSelneRel, TVelbeVik>, ISelneRelToExcelConverter
    {
        /// <summary>
        /// Created on first use by the Logger property.
        /// </summary>
        private ILogger logger;

        /// <summary>Converts the passed enum value to a framework standart type <see cref="T:System.String" />.</summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A framework standart type of type <see cref="T:System.String" />.</returns>
        protected virtual string DoConvert(TSelneRel value) => throw new System.NotImplementedException();

        /// <summary>Converts the passed string to a enum value.</summary>
        /// <param name="value">The String representation of the enum that should be converted.</param>
        /// <returns>A enum value of type <see cref="T:TVelbeVik" />.</returns>
        protected abstract TVelbeVik DoConvert(string value);
        

        /// <summary>Gets the logger of the class.</summary>
        protected ILogger Logger
        {
            // MethodBase.GetCurrentMethod().DeclaringType is the declaring class of this getter,
            // so every derived converter logs under the ConverterBase logger, not its own type.
            get { return logger ?? (logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType)); }
        }

        /// <summary>Converts the framework type to a string type to be used by an excel sheet.</summary>
        /// <param name="value">The framework value to be converted.</param>
        /// <returns>A string representation of the framework value.</returns>
        /// <seealso cref="LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic.ISelneRelToExcelConverter.ConvertToExcelValue(object)" />
        public string ConvertToExcelValue(object value)
        {
            // The direct cast throws InvalidCastException when the object is not a TSelneRel, and a
            // NullReferenceException when it is null and TSelneRel is a value type.
            TSelneRel parameter = (TSelneRel)value;

            return Convert(parameter);
        }

        /// <summary>Converts the enum value of a selnerel framework to a <see cref="T:System.String" />.</summary>
        /// <param name="value">The enum value that should be converted.</param>
        /// <returns>Returns a <see cref="T:System.String" /> from the enum value.</returns>
        /// <seealso cref="LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic.IExcelConverter{TSelneRel, TVelbeVik}.Convert(TSelneRel)" />
        /// <exception cref="System.InvalidCastException">Thrown when the conversion from input type to excel sheet type is not possible.</exception>
        public string Convert(TSelneRel value)
        {
            // Several derived converters throw NotImplementedException from this direction, so
            // only the string-to-value path is usable for them.
            return DoConvert(value);
        }

        /// <summary>Converts a string to a enum value of a selnerel framework.</summary>
        /// <param name="value">The string value that should be converted.</param>
        /// <returns>Returns a TVelbeVik from the string value.</returns>
        /// <seealso cref="LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic.IExcelConverter{TSelneRel, TVelbeVik}.Convert(String)" />
        /// <exception cref="System.InvalidCastException">Thrown when the conversion from excel sheet type to the input type is not possible.</exception>
        public TVelbeVik Convert(string value)
        {
            // Null is passed straight through; each DoConvert decides how to treat null or blank
            // input.
            return DoConvert(value);
        }
    }
}
