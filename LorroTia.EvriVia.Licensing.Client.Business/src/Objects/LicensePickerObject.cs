using System;

namespace LorroTia.EvriVia.Licensing.Client.Business.Objects
{
    /// <summary>
    /// Pairs a licence key with its licence string so both can be passed around together.
    /// </summary>
    public class LicensePickerObject
    {
        /// <summary>
        /// License key
        /// </summary>
        public Guid Key { get; set; }

        /// <summary>
        /// License string
        /// </summary>
        public string License { get; set; }
    }
}
