/*
 * Translates asset categories between the import data model's AssetType and the business objects'
 * AssetType, in both directions, as a subclass of EnumConverter. Each direction is a switch that
 * pairs members by identical name, so the two enums' numeric values need not agree. One shared
 * object, reached through Instance, does the work. When no case matches, a conversion returns
 * false but still writes a fallback value, and the two directions use different fallbacks.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter
{
    internal class AssetTypeConverter : EnumConverter<BusinessObjects.AssetType,
        DataModel.AssetType>
    {
        /// <summary>
        /// Holds the shared converter once Instance has been read; null until then.
        /// </summary>
        private static AssetTypeConverter instance;

        /// <summary>
        /// Private, so Instance is the only way to obtain a converter.
        /// </summary>
        private AssetTypeConverter()
        {
        }

        public static AssetTypeConverter Instance
        {
            // Creates the converter on the first read and returns that same object on every later
            // read.
            get { return instance ?? (instance = new AssetTypeConverter()); }
        }

        /// <summary>
        /// Maps an import value to the business-object member of the same name. temp stays null
        /// when no case matches, for example when an integer that names no member has been cast to
        /// the enum.
        /// </summary>
        protected override bool TryConvertValue(DataModel.AssetType value,
            out BusinessObjects.AssetType convertedValue)
        {
            BusinessObjects.AssetType? temp = null;
            switch (value)
            {
                case DataModel.AssetType.Account:
                    temp = BusinessObjects.AssetType.Account;
                    break;

                case DataModel.AssetType.LifeInsurance:
                    temp = BusinessObjects.AssetType.LifeInsurance;
                    break;

                case DataModel.AssetType.Misc:
                    temp = BusinessObjects.AssetType.Misc;
                    break;

                case DataModel.AssetType.Participation:
                    temp = BusinessObjects.AssetType.Participation;
                    break;

                case DataModel.AssetType.Savings:
                    temp = BusinessObjects.AssetType.Savings;
                    break;

                case DataModel.AssetType.Securities:
                    temp = BusinessObjects.AssetType.Securities;
                    break;

                case DataModel.AssetType.UndistributedInheritance:
                    temp = BusinessObjects.AssetType.UndistributedInheritance;
                    break;

                case DataModel.AssetType.Vehicles:
                    temp = BusinessObjects.AssetType.Vehicles;
                    break;
                
                case DataModel.AssetType.Usufruct:
                    temp = BusinessObjects.AssetType.Usufruct;
                    break;
            }

            // On a miss the out value is still set, to Misc, so a caller that ignores the false
            // result would treat the asset as Misc. For example, Usufruct yields Usufruct and
            // true, while an unmatched value yields Misc and false.
            convertedValue = temp ?? BusinessObjects.AssetType.Misc;
            return temp != null;
        }

        /// <summary>
        /// Reverse direction, from business object to import model, using the same name-for-name
        /// pairs. Keep its cases in step with the method above so that a round trip returns the
        /// starting value.
        /// </summary>
        protected override bool TryConvertValue(BusinessObjects.AssetType value,
            out DataModel.AssetType convertedValue)
        {
            DataModel.AssetType? temp = null;
            switch (value)
            {
                case BusinessObjects.AssetType.Account:
                    temp = DataModel.AssetType.Account;
                    break;

                case BusinessObjects.AssetType.LifeInsurance:
                    temp = DataModel.AssetType.LifeInsurance;
                    break;

                case BusinessObjects.AssetType.Misc:
                    temp = DataModel.AssetType.Misc;
                    break;

                case BusinessObjects.AssetType.Participation:
                    temp = DataModel.AssetType.Participation;
                    break;

                case BusinessObjects.AssetType.Savings:
                    temp = DataModel.AssetType.Savings;
                    break;

                case BusinessObjects.AssetType.Securities:
                    temp = DataModel.AssetType.Securities;
                    break;

                case BusinessObjects.AssetType.UndistributedInheritance:
                    temp = DataModel.AssetType.UndistributedInheritance;
                    break;

                case BusinessObjects.AssetType.Vehicles:
                    temp = DataModel.AssetType.Vehicles;
                    break;

                case BusinessObjects.AssetType.Usufruct:
                    temp = DataModel.AssetType.Usufruct;
                    break;
            }

            // Unlike the other direction, a miss here yields default(DataModel.AssetType), the
            // enum's zero value, not Misc, along with false.
            convertedValue = temp.GetValueOrDefault();
            return temp != null;
        }
    }
}
