using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    /// <summary>
    /// Converts where the tax data is read from between the application and the engine.
    /// </summary>
    public class TaxDataLocationTypeConverter : EnumConverter<TaxDataLocationType, VelbeVik.Interface.TaxDataLocationType>
    {
        private static TaxDataLocationTypeConverter _instance;

        private TaxDataLocationTypeConverter()
        {
        }

        public static TaxDataLocationTypeConverter Instance
        {
            // Created on first access and reused after that; the private constructor leaves this
            // property as the way to get an instance.
            get { return _instance ?? (_instance = new TaxDataLocationTypeConverter()); }
        }

        protected override bool TryConvertValue(VelbeVik.Interface.TaxDataLocationType value, out TaxDataLocationType convertedValue)
        {
            TaxDataLocationType? result = null;

            // ApplicationDirectory is the sole case, so every other engine value returns false.
            switch (value)
            {
                case VelbeVik.Interface.TaxDataLocationType.ApplicationDirectory:
                    result = TaxDataLocationType.ApplicationDirectory;
                    break;
            }

            convertedValue = result ?? default(TaxDataLocationType);

            return result.HasValue;
        }

        protected override bool TryConvertValue(TaxDataLocationType value, out VelbeVik.Interface.TaxDataLocationType convertedValue)
        {
            VelbeVik.Interface.TaxDataLocationType? result = null;

            // Only ApplicationDirectory converts. Any other value returns false, with the zero
            // value of the engine enum as output.
            switch (value)
            {
                case TaxDataLocationType.ApplicationDirectory:
                    result = VelbeVik.Interface.TaxDataLocationType.ApplicationDirectory;
                    break;
            }

            convertedValue = result ?? default(VelbeVik.Interface.TaxDataLocationType);

            return result.HasValue;
        }
    }
}
