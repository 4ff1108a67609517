/*
 * Parses a canton string case-insensitively into CantonType, throwing Tax1MigrationException with
 * a formatted resource message on failure.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.Tax1Migration.Exceptions;
using LorroTia.SelneRel.Modules.Tax1Migration.Properties;
using System;
using System.Globalization;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums
{
    internal static class CantonTypeMapper
    {
        public static CantonType Map(string kanton)
        {
            CantonType kantonType;

            // TryParse returns false for null or empty input, and it also accepts numeric strings
            // such as "3".
            if (!Enum.TryParse(kanton, true, out kantonType))
            {
                throw new Tax1MigrationException(string.Format(CultureInfo.CurrentCulture,
                    Resources.ExceptionTextCantonInvalid, kanton));
            }

            return kantonType;
        }
    }
}
