using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Functions
{
    /// <summary>
    /// Represents a function which will be added to the excel workbook.
    /// </summary>
    public class Function
    {
        #region Properties

        /// <summary>
        /// The ID of the function.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The visible name of the function. This name will be replaced with the <see cref="InternalName"/>-value after the function was added to the cell.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The internal function name which is known to excel specified by the function developer.
        /// </summary>
        public string InternalName { get; set; }

        /// <summary>
        /// The description of the function.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// A helper-property which determines if the function should be visible to the end-user.
        /// If true it should never be visible.
        /// </summary>
        public bool IsHidden { get; set; }

        /// <summary>
        /// The parameter list of the function.
        /// </summary>
        public IList<Parameter> Parameters { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the ful function name which will be used as function-string. The string contains the function-name and all parameters as excel would require.
        /// </summary>
        /// <param name="variant">The <see cref="VariantBase"/> object.</param>
        /// <returns>The function-string such as =sum(1,2,3) if the function is a sum function.</returns>
        public string GetFullFunctionName(VariantBase variant)
        {
            // Parameters are joined in list order with commas, so the order in Parameters must
            // match the function's signature.
            string parameterString = string.Join(",", this.Parameters.Select(p => p.GetDefaultValue(variant)));

            // Example: Name "SUM" with defaults 1, 2, 3 gives "=SUM(1,2,3)". With no parameters
            // the result is "=SUM()".
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "={0}({1})", this.Name, parameterString);
        }

        public Function()
        {
            // Starts empty, so GetFullFunctionName works without any parameters being added.
            this.Parameters = new List<Parameter>();
        }
        
        #endregion
    }
}
