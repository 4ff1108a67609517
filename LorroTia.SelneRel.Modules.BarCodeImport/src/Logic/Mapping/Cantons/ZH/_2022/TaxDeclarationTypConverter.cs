/*
 * Maps eCH person codes from a barcode record onto the import data model, sex onto GenderType and
 * marital status onto PartnershipType. Each converter is a stateless object with a private
 * constructor, reached through a static Instance that is created lazily and thread-safely on first
 * use.
 */
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using System;
using maritalStatusType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.maritalStatusType;
using sexType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.sexType;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2022
{
    internal class GenderTypeConverter
    {
        #region Fields

        private static readonly Lazy<GenderTypeConverter> _instance = new Lazy<GenderTypeConverter>(() => new GenderTypeConverter());

        #endregion

        #region Constructors

        private GenderTypeConverter()
        {
        }

        #endregion

        #region Properties

        public static GenderTypeConverter Instance => _instance.Value;

        #endregion

        #region Public Methods

        public GenderType ToGenderType(sexType sex)
        {
            switch (sex)
            {
                // Item1 gives Male and Item2 gives Female; any other value, such as an integer
                // cast to the enum, falls to the default and also gives Male.
                case sexType.Item1:
                    return GenderType.Male;
                case sexType.Item2:
                    return GenderType.Female;
                default:
                    return GenderType.Male;
            }
        }

        #endregion
    }

    internal class PartnershipTypeConverter
    {
        #region Fields

        private static readonly Lazy<PartnershipTypeConverter> _instance = new Lazy<PartnershipTypeConverter>(() => new PartnershipTypeConverter());

        #endregion

        #region Constructors

        private PartnershipTypeConverter()
        {
        }

        #endregion

        #region Properties

        public static PartnershipTypeConverter Instance => _instance.Value;

        #endregion

        #region Public Methods

        public PartnershipType ToPartnershipType(maritalStatusType maritalStatus)
        {
            // Only Item2 yields Marriage and only Item6 yields Registered; Item1, Item3, Item4,
            // Item5 and any unlisted value all yield Single, so the result does not tell these
            // statuses apart.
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
}
