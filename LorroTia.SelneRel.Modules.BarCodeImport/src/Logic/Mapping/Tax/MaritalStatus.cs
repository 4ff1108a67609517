/*
 * Converts a marital status code from the barcode data into the import model's partnership type.
 * The class is a singleton created lazily through Instance, and its one method does a stateless
 * switch with no side effects. Six named codes are handled, and any other value falls back to the
 * enum's zero value instead of throwing.
 */
using maritalStatusType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.maritalStatusType;
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Tax
{
    using System;
    using DataImport = LorroTia.SelneRel.Modules.DataImport.DataModel;

    using BarCodeImport = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure;
    using BarCodeImportecH20132 = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2;
    using BarCodeImportecH20153 = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3;
    using BarCodeImportecH20150 = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;

    internal class MaritalStatus
    {
        #region fields

        /// <summary>
        /// Built on the first read of Instance and reused for every later call.
        /// </summary>
        private static readonly Lazy<MaritalStatus> instance = new Lazy<MaritalStatus>(() => new MaritalStatus());

        #endregion

        #region constructors

        private MaritalStatus()
        {
        }

        #endregion

        #region properties

        public static MaritalStatus Instance
        {
            get
            {
                return instance.Value;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Only Item2 (married) and Item6 (registered partnership) map to a partnership. Item1, Item3,
        /// Item4 and Item5 all map to Single.
        /// </summary>
        public DataImport.PartnershipType importmaritalStatus(maritalStatusType maritalStatusData)
        {
            // Each named case returns directly, so the order of the cases does not affect the
            // result; for example, Item5 returns Single.
            switch (maritalStatusData)
            {
                case maritalStatusType.Item1:
                    return DataImport.PartnershipType.Single;
                case maritalStatusType.Item2:
                    return DataImport.PartnershipType.Marriage;
                case maritalStatusType.Item3:
                    return DataImport.PartnershipType.Single;
                case maritalStatusType.Item4:
                    return DataImport.PartnershipType.Single;
                case maritalStatusType.Item5:
                    return DataImport.PartnershipType.Single;
                case maritalStatusType.Item6:
                    return DataImport.PartnershipType.Registered;
            }

            // Only a value outside Item1 to Item6, such as a cast integer, reaches this line. It
            // returns the partnership enum's zero value, with no error.
            return default(DataImport.PartnershipType);
        }

        #endregion
    }
}
