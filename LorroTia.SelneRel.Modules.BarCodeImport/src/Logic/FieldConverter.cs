using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;
using System.Collections.Generic;
using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// class for converting value types.
    /// <remarks>It is a singleton.</remarks>
    /// </summary>
    internal class FieldConverter
    {

        /// <summary>
        /// The convert
        /// </summary>
        private static FieldConverter _convert;

        /// <summary>
        /// Prevents a default instance of the <see cref="FieldConverter"/> class from being created.
        /// <remarks>It is a singleton.</remarks>
        /// </summary>
        private FieldConverter()
        {
            
        }

        /// <summary>
        /// Gets the instance of the connecter.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static FieldConverter Instance
        {
            get
            {
                return _convert ?? (_convert = new FieldConverter());
            }
        }

        /// <summary>
        /// Tries the get married status.
        /// </summary>
        /// <param name="codeElement">The code element.</param>
        /// <param name="state">The state.</param>
        /// <returns>True if the operation was successful, otherwise false</returns>
        public bool TryGetMarriedStatus(string codeElement, out CivilStateType state)
        {
            // Stays null for any code not listed (including "5", null and empty), which drives the
            // false return below.
            CivilStateType? result = null;

            switch (codeElement)
            {
                case "1":
                    result = CivilStateType.Single;
                    break;
                case "2":
                    result = CivilStateType.Married;
                    break;
                case "3":
                    result = CivilStateType.Divorced;
                    break;
                case "4":
                    result = CivilStateType.Regpartnership;
                    break;
                case "6":
                    result = CivilStateType.Widowed;
                    break;
            }

            // On failure the out value is the enum's default, which callers must not use; check
            // the return value first.
            state = result.GetValueOrDefault();
            return result != null;
        }

        /// <summary>
        /// Tries the get MarriedstatusValues.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="codeElement">The code element.</param>
        /// <returns>True if the operation was successful, otherwise false</returns>
        protected bool TryGetMarriedstatusValues(CivilStateType state, out string codeElement)
        {
            // Mirror of TryGetMarriedStatus; the two switches must be kept in step so a status
            // survives a round trip.
            codeElement = null;

            switch (state)
            {
                case CivilStateType.Married:
                    codeElement = "2";
                    break;
                case CivilStateType.Regpartnership:
                    codeElement = "4";
                    break;
                case CivilStateType.Widowed:
                    codeElement = "6";
                    break;
                case CivilStateType.Divorced:
                    codeElement = "3";
                    break;
                case CivilStateType.Single:
                    codeElement = "1";
                    break;
                default:
                    break;
            }

            return codeElement != null;
        }
    }
}
