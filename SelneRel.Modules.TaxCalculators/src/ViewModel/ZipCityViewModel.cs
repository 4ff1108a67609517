/*
 * Wraps a ZipCityBfsCanton for list controls, showing the zip and city and returning itself as the
 * selected value.
 */
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;

using System;
using System.Globalization;

namespace LorroTia.SelneRel.Modules.TaxCalculators.ViewModel {
    public class ZipCityViewModel {
        public ZipCityViewModel(ZipCityBfsCanton zipCityBfsCanton) {
            Value = zipCityBfsCanton;
        }

        public ZipCityBfsCanton Value { get; private set; }

        public String DisplayMember {
            // The zip and city are joined with a space, for example 8001 and Bern give "8001
            // Bern".
            get { return String.Format(CultureInfo.CurrentCulture, "{0} {1}", Value.Zip.ToString(CultureInfo.InvariantCulture), Value.City); }
        }

        public ZipCityViewModel ValueMember {
            get { return this; }
        }
    }
}
