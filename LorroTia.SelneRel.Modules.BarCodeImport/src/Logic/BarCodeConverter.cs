using System.Globalization;
using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// Converts coded barcode values (ImporterIncomeDataFile2015). Written from its caller.
    /// </summary>
    internal static class BarCodeConverter
    {
        /// <summary>
        /// The civil state of an eCH-0011 marital status code (1 single, 2 married, 3 widowed, 4 divorced,
        /// 5 unmarried, 6 registered partnership, 7 dissolved partnership); false, and Single, for any other text.
        /// </summary>
        public static bool TryConvert(string value, out CivilStateType civilState)
        {
            int.TryParse(value?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int code);
            switch (code)
            {
                case 1:
                case 5:
                case 7:
                    civilState = CivilStateType.Single;
                    return true;
                case 2:
                    civilState = CivilStateType.Married;
                    return true;
                case 3:
                    civilState = CivilStateType.Widowed;
                    return true;
                case 4:
                    civilState = CivilStateType.Divorced;
                    return true;
                case 6:
                    civilState = CivilStateType.Regpartnership;
                    return true;
                default:
                    civilState = CivilStateType.Single;
                    return false;
            }
        }
    }

    /// <summary>
    /// The amounts ImporterIncomeDataFile2015 computes with.
    /// </summary>
    internal static class Constants
    {
        public const decimal Zero = 0m;

        public const decimal Ten = 10m;

        public const decimal OneHundred = 100m;
    }
}
