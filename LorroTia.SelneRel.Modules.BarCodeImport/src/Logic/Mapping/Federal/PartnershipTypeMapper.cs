using System;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using V4 = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;
using maritalStatusType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.maritalStatusType;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Federal
{
    /// <summary>
    /// Reads the marital status of an eCH-0119 (version 4) person as the version 3 converter does:
    /// 2 (married) a marriage, 6 (registered partnership) a registered partnership, any other value
    /// single.
    /// </summary>
    internal class PartnershipTypeMapper
    {
        private static readonly Lazy<PartnershipTypeMapper> instance = new Lazy<PartnershipTypeMapper>(() => new PartnershipTypeMapper());

        private PartnershipTypeMapper()
        {
        }

        public static PartnershipTypeMapper Instance => instance.Value;

        public PartnershipType Convert(maritalStatusType maritalStatus)
        {
            switch (maritalStatus)
            {
                case maritalStatusType.Item2:
                    return PartnershipType.Marriage;
                case maritalStatusType.Item6:
                    return PartnershipType.Registered;
                default:
                    return PartnershipType.Single;
            }
        }
    }
}
