/*
 * Translates BusinessType between the import data model and the business objects in both
 * directions, pairing SoleProprietorship and CollectiveCompany by name. It follows the same
 * pattern as the asset converter: a shared Instance created on first use and two TryConvertValue
 * overrides that return false for an unmatched value.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter
{
    internal class BusinessTypeConverter : EnumConverter<BusinessObjects.BusinessType,
        DataModel.BusinessType>
    {
        private static BusinessTypeConverter instance;

        private BusinessTypeConverter()
        {
        }

        public static BusinessTypeConverter Instance
        {
            // Creates the converter on the first read and reuses it afterwards.
            get { return instance ?? (instance = new BusinessTypeConverter()); }
        }

        protected override bool TryConvertValue(DataModel.BusinessType value,
            out BusinessObjects.BusinessType convertedValue)
        {
            BusinessObjects.BusinessType? temp = null;
            switch(value)
            {
                case DataModel.BusinessType.SoleProprietorship:
                    temp = BusinessObjects.BusinessType.SoleProprietorship;
                    break;

                case DataModel.BusinessType.CollectiveCompany:
                    temp = BusinessObjects.BusinessType.CollectiveCompany;
                    break;
            }

            // Any value other than the two matched members still comes out as SoleProprietorship,
            // with false returned. The out value alone therefore cannot tell a real sole
            // proprietorship from a miss, so check the bool.
            convertedValue = temp ?? BusinessObjects.BusinessType.SoleProprietorship;
            return temp != null;
        }

        protected override bool TryConvertValue(BusinessObjects.BusinessType value,
            out DataModel.BusinessType convertedValue)
        {
            DataModel.BusinessType? temp = null;
            switch(value)
            {
                case BusinessObjects.BusinessType.SoleProprietorship:
                    temp = DataModel.BusinessType.SoleProprietorship;
                    break;

                case BusinessObjects.BusinessType.CollectiveCompany:
                    temp = DataModel.BusinessType.CollectiveCompany;
                    break;
            }

            // Unlike the asset converter, both directions here fall back to the same member,
            // SoleProprietorship, when nothing matches.
            convertedValue = temp ?? DataModel.BusinessType.SoleProprietorship;
            return temp != null;
        }
    }
}
