using System;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using V4 = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;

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

        public PartnershipType Convert(V4.maritalStatusType maritalStatus)
        {
            switch (maritalStatus)
            {
                case V4.maritalStatusType.Item2:
                    return PartnershipType.Marriage;
                case V4.maritalStatusType.Item6:
                    return PartnershipType.Registered;
                default:
                    return PartnershipType.Single;
            }
        }
    }
}
