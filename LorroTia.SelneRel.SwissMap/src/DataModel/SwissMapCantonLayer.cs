using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.SwissMap.DataModel
{
    /// <summary>
    /// The canton layer, searchable by canton.
    /// </summary>
    public class SwissMapCantonLayer : SwissMapLayer
    {
        private Dictionary<CantonType, SwissMapCantonFeature> cantons;

        /// <summary>
        /// Indexes the features by canton; the first feature of a canton wins.
        /// </summary>
        public void Initialize()
        {
            cantons = new Dictionary<CantonType, SwissMapCantonFeature>();
            foreach (var canton in Features.OfType<SwissMapCantonFeature>())
            {
                if (!cantons.ContainsKey(canton.Canton))
                {
                    cantons.Add(canton.Canton, canton);
                }
            }
        }

        /// <summary>
        /// The feature of the canton, or null; searches the features until initialized.
        /// </summary>
        public SwissMapCantonFeature GetByCanton(CantonType canton)
        {
            if (cantons == null)
            {
                return Features.OfType<SwissMapCantonFeature>().FirstOrDefault(c => c.Canton == canton);
            }

            cantons.TryGetValue(canton, out var feature);
            return feature;
        }
    }
}
