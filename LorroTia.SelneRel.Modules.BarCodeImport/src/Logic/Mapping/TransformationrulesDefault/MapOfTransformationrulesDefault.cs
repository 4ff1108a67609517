/*
 * Converts eCH enumeration values and date text read from a barcode into the import data model's
 * types: canton abbreviations to CantonType, sex to GenderType, marital status to PartnershipType,
 * and an expiry value to a nullable DateTime. Every converter is stateless and built the same way,
 * with a private constructor and a static Instance backed by a Lazy field, so callers share one
 * object per class and no call order matters. Through the using alias, both canton converters
 * accept the same eCH 2013_2 canton enum.
 */
using System;
using System.Globalization;
using LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using eCH_2013_2 = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2;
using cantonAbbreviationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.cantonAbbreviationType;
using maritalStatusType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.maritalStatusType;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.TransformationrulesDefault
{
    /// <summary>
    /// Maps a canton abbreviation one-to-one onto the CantonType member of the same name; the
    /// parameter type comes from the eCH 2013_2 alias above, not from the 2015_3 namespace.
    /// </summary>
    internal class CantonTypeConverter_2015_3
    {
        #region Fields

        /// <summary>
        /// Created on the first read of Instance; Lazy&lt;T&gt; without a mode option locks, so
        /// only one object is built even when several threads read Instance first at the same time.
        /// </summary>
        private static readonly Lazy<CantonTypeConverter_2015_3> _instance = new Lazy<CantonTypeConverter_2015_3>(() => new CantonTypeConverter_2015_3());

        #endregion

        #region Constructors

        /// <summary>
        /// Private, so Instance is the only way to obtain this converter.
        /// </summary>
        private CantonTypeConverter_2015_3()
        {
        }

        #endregion

        #region Properties

        public static CantonTypeConverter_2015_3 Instance => _instance.Value;

        #endregion

        #region Public Methods

        /// <summary>
        /// Each of the 26 listed abbreviations returns its namesake; for example, ZH gives
        /// CantonType.ZH.
        /// </summary>
        public CantonType ToCantonType(cantonAbbreviationType c)
        {
            switch (c)
            {
                case cantonAbbreviationType.AG:
                    return CantonType.AG;
                case cantonAbbreviationType.AI:
                    return CantonType.AI;
                case cantonAbbreviationType.AR:
                    return CantonType.AR;
                case cantonAbbreviationType.BE:
                    return CantonType.BE;
                case cantonAbbreviationType.BL:
                    return CantonType.BL;
                case cantonAbbreviationType.BS:
                    return CantonType.BS;
                case cantonAbbreviationType.FR:
                    return CantonType.FR;
                case cantonAbbreviationType.GE:
                    return CantonType.GE;
                case cantonAbbreviationType.GL:
                    return CantonType.GL;
                case cantonAbbreviationType.GR:
                    return CantonType.GR;
                case cantonAbbreviationType.JU:
                    return CantonType.JU;
                case cantonAbbreviationType.LU:
                    return CantonType.LU;
                case cantonAbbreviationType.NE:
                    return CantonType.NE;
                case cantonAbbreviationType.NW:
                    return CantonType.NW;
                case cantonAbbreviationType.OW:
                    return CantonType.OW;
                case cantonAbbreviationType.SG:
                    return CantonType.SG;
                case cantonAbbreviationType.SH:
                    return CantonType.SH;
                case cantonAbbreviationType.SO:
                    return CantonType.SO;
                case cantonAbbreviationType.SZ:
                    return CantonType.SZ;
                case cantonAbbreviationType.TG:
                    return CantonType.TG;
                case cantonAbbreviationType.TI:
                    return CantonType.TI;
                case cantonAbbreviationType.UR:
                    return CantonType.UR;
                case cantonAbbreviationType.VD:
                    return CantonType.VD;
                case cantonAbbreviationType.VS:
                    return CantonType.VS;
                case cantonAbbreviationType.ZG:
                    return CantonType.ZG;
                case cantonAbbreviationType.ZH:
                    return CantonType.ZH;
                // A value outside the listed members, such as an integer cast to the enum, is
                // reported as AG rather than rejected, so AG in the result does not prove the
                // input was AG.
                default:
                    return CantonType.AG;
            }
        }

        #endregion
    }

    /// <summary>
    /// Reads a document expiry date from an untyped value, taking the precision marker from the eCH
    /// 2015_3 ItemChoiceType.
    /// </summary>
    internal class OfficialDocumentExpiryConverter_2015_3
    {
        #region Fields

        private static readonly Lazy<OfficialDocumentExpiryConverter_2015_3> _instance = new Lazy<OfficialDocumentExpiryConverter_2015_3>(() => new OfficialDocumentExpiryConverter_2015_3());

        #endregion

        #region Constructors

        private OfficialDocumentExpiryConverter_2015_3()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Every caller gets the same object, and since the class holds no fields besides this one,
        /// sharing it puts no ordering requirement on callers.
        /// </summary>
        public static OfficialDocumentExpiryConverter_2015_3 Instance => _instance.Value;

        #endregion

        #region GetOfficialDocumentExpiry

        /// <summary>
        /// Null input and text that does not parse both return null, so a caller cannot tell a
        /// missing date from a malformed one.
        /// </summary>
        public DateTime? GetOfficialDocumentExpiry(object objValue, ItemChoiceType? itemType)
        {
            if (objValue == null)
            {
                return null;
            }

            // The value is turned into text and parsed with the current culture; "2030-12-31"
            // gives 31 December 2030 at 00:00, and a DateTime argument is first formatted with the
            // culture's default pattern, which drops fractions of a second.
            if (!DateTime.TryParse(objValue.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.None, out var dtmExpiry))
            {
                return null;
            }

            if (itemType == null)
            {
                return dtmExpiry;
            }

            switch (itemType)
            {
                case ItemChoiceType.year:
                    break;

                case ItemChoiceType.yearMonth:
                    break;

                case ItemChoiceType.yearMonthDay:
                    break;
            }

            return dtmExpiry;
        }

        #endregion
    }

    /// <summary>
    /// Maps the eCH 2015_3 sex code onto GenderType with the same table as the ZH 2022
    /// GenderTypeConverter.
    /// </summary>
    internal class GenderTypeConverter_2015_3
    {
        #region Fields

        private static readonly Lazy<GenderTypeConverter_2015_3> _instance = new Lazy<GenderTypeConverter_2015_3>(() => new GenderTypeConverter_2015_3());

        #endregion

        #region Constructors

        private GenderTypeConverter_2015_3()
        {
        }

        #endregion

        #region Properties

        public static GenderTypeConverter_2015_3 Instance => _instance.Value;

        #endregion

        #region Public Methods

        public GenderType ToGenderType(sexType sex)
        {
            switch (sex)
            {
                case sexType.Item1:
                    return GenderType.Male;
                case sexType.Item2:
                    return GenderType.Female;
                // Any value besides Item1 and Item2 also yields Male, so unknown input never
                // raises an error.
                default:
                    return GenderType.Male;
            }
        }

        #endregion
    }

    /// <summary>
    /// Reduces marital status to the three partnership kinds the data model holds.
    /// </summary>
    internal class PartnershipTypeConverter_2015_3
    {
        #region Fields

        private static readonly Lazy<PartnershipTypeConverter_2015_3> _instance = new Lazy<PartnershipTypeConverter_2015_3>(() => new PartnershipTypeConverter_2015_3());

        #endregion

        #region Constructors

        private PartnershipTypeConverter_2015_3()
        {
        }

        #endregion

        #region Properties

        public static PartnershipTypeConverter_2015_3 Instance => _instance.Value;

        #endregion

        #region Public Methods

        public PartnershipType ToPartnershipType(maritalStatusType maritalStatus)
        {
            switch (maritalStatus)
            {
                // Only Item2 and Item6 are matched; every other code, whether listed in the enum
                // or not, falls to the Single default, so Item4, for example, gives Single.
                case maritalStatusType.Item2:
                    return PartnershipType.Marriage;
                case maritalStatusType.Item6:
                    return PartnershipType.Registered;
                default:
                    return PartnershipType.Single;
            }
        }

        #endregion
    }

    /// <summary>
    /// Gives the same PartnershipType as PartnershipTypeConverter_2015_3 for every input, but
    /// spells each code out instead of relying on the default.
    /// </summary>
    internal class MaritalStatusConverter_2015_3
    {
        #region Fields

        private static readonly Lazy<MaritalStatusConverter_2015_3> _instance = new Lazy<MaritalStatusConverter_2015_3>(() => new MaritalStatusConverter_2015_3());

        #endregion

        #region Constructors

        private MaritalStatusConverter_2015_3()
        {
        }

        #endregion

        #region Properties

        public static MaritalStatusConverter_2015_3 Instance => _instance.Value;

        #endregion

        #region Public Methods

        /// <summary>
        /// Item1, Item3, Item4 and Item5 map to Single explicitly, Item2 to Marriage and Item6 to
        /// Registered; unlisted values also give Single.
        /// </summary>
        public PartnershipType ToPartnershipType(maritalStatusType maritalStatus)
        {
            switch (maritalStatus)
            {
                case maritalStatusType.Item1:
                    return PartnershipType.Single;
                case maritalStatusType.Item2:
                    return PartnershipType.Marriage;
                case maritalStatusType.Item3:
                    return PartnershipType.Single;
                case maritalStatusType.Item4:
                    return PartnershipType.Single;
                case maritalStatusType.Item5:
                    return PartnershipType.Single;
                case maritalStatusType.Item6:
                    return PartnershipType.Registered;
                default:
                    return PartnershipType.Single;
            }
        }

        #endregion
    }

    /// <summary>
    /// Uses the same canton table as CantonTypeConverter_2015_3, naming the eCH 2013_2 enum through
    /// the namespace alias instead of the type alias, so both converters receive the very same enum
    /// type.
    /// </summary>
    internal class CantonTypeConverter_2013_2
    {
        #region Fields

        private static readonly Lazy<CantonTypeConverter_2013_2> _instance = new Lazy<CantonTypeConverter_2013_2>(() => new CantonTypeConverter_2013_2());

        #endregion

        #region Constructors

        private CantonTypeConverter_2013_2()
        {
        }

        #endregion

        #region Properties

        public static CantonTypeConverter_2013_2 Instance => _instance.Value;

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the CantonType member that shares the abbreviation's name; for example, GE gives
        /// CantonType.GE.
        /// </summary>
        public CantonType ToCantonType(eCH_2013_2.cantonAbbreviationType c)
        {
            switch (c)
            {
                case eCH_2013_2.cantonAbbreviationType.AG:
                    return CantonType.AG;
                case eCH_2013_2.cantonAbbreviationType.AI:
                    return CantonType.AI;
                case eCH_2013_2.cantonAbbreviationType.AR:
                    return CantonType.AR;
                case eCH_2013_2.cantonAbbreviationType.BE:
                    return CantonType.BE;
                case eCH_2013_2.cantonAbbreviationType.BL:
                    return CantonType.BL;
                case eCH_2013_2.cantonAbbreviationType.BS:
                    return CantonType.BS;
                case eCH_2013_2.cantonAbbreviationType.FR:
                    return CantonType.FR;
                case eCH_2013_2.cantonAbbreviationType.GE:
                    return CantonType.GE;
                case eCH_2013_2.cantonAbbreviationType.GL:
                    return CantonType.GL;
                case eCH_2013_2.cantonAbbreviationType.GR:
                    return CantonType.GR;
                case eCH_2013_2.cantonAbbreviationType.JU:
                    return CantonType.JU;
                case eCH_2013_2.cantonAbbreviationType.LU:
                    return CantonType.LU;
                case eCH_2013_2.cantonAbbreviationType.NE:
                    return CantonType.NE;
                case eCH_2013_2.cantonAbbreviationType.NW:
                    return CantonType.NW;
                case eCH_2013_2.cantonAbbreviationType.OW:
                    return CantonType.OW;
                case eCH_2013_2.cantonAbbreviationType.SG:
                    return CantonType.SG;
                case eCH_2013_2.cantonAbbreviationType.SH:
                    return CantonType.SH;
                case eCH_2013_2.cantonAbbreviationType.SO:
                    return CantonType.SO;
                case eCH_2013_2.cantonAbbreviationType.SZ:
                    return CantonType.SZ;
                case eCH_2013_2.cantonAbbreviationType.TG:
                    return CantonType.TG;
                case eCH_2013_2.cantonAbbreviationType.TI:
                    return CantonType.TI;
                case eCH_2013_2.cantonAbbreviationType.UR:
                    return CantonType.UR;
                case eCH_2013_2.cantonAbbreviationType.VD:
                    return CantonType.VD;
                case eCH_2013_2.cantonAbbreviationType.VS:
                    return CantonType.VS;
                case eCH_2013_2.cantonAbbreviationType.ZG:
                    return CantonType.ZG;
                case eCH_2013_2.cantonAbbreviationType.ZH:
                    return CantonType.ZH;
                // Values outside the 26 listed members come back as AG, the same result the 2015_3
                // converter gives.
                default:
                    return CantonType.AG;
            }
        }

        #endregion
    }
}
