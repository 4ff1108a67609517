namespace LorroTia.SelneRel.CantonFlag
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Holds the canton info providers that the program and its modules register at start-up.
    /// </summary>
    public class CantonInfoProviderController
    {
        private static readonly Lazy<CantonInfoProviderController> LazyInstance = new Lazy<CantonInfoProviderController>(() => new CantonInfoProviderController());

        private readonly List<ICantonInfoProvider> infoProviders = new List<ICantonInfoProvider>();

        private CantonInfoProviderController()
        {
        }

        public static CantonInfoProviderController Instance => LazyInstance.Value;

        /// <summary>
        /// The registered providers by their sequence.
        /// </summary>
        public IEnumerable<ICantonInfoProvider> InfoProviders => infoProviders.OrderBy(p => p.Squence).ToList();

        public void RegisterInfoProvider(ICantonInfoProvider infoProvider)
        {
            if (infoProvider == null)
            {
                throw new ArgumentNullException(nameof(infoProvider));
            }

            infoProviders.Add(infoProvider);
        }
    }
}
