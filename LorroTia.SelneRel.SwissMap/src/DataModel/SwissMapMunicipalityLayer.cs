using System.Collections.Generic;
using System.Linq;

namespace LorroTia.SelneRel.SwissMap.DataModel
{
    /// <summary>
    /// The municipality layer, searchable by BFS number.
    /// </summary>
    public class SwissMapMunicipalityLayer : SwissMapLayer
    {
        private Dictionary<int, SwissMapMunicipalityFeature> municipalitiesByBfs;

        /// <summary>
        /// Indexes the features by BFS number; the first feature of a number wins.
        /// </summary>
        public void InitializeMunicipalities()
        {
            municipalitiesByBfs = new Dictionary<int, SwissMapMunicipalityFeature>();
            foreach (var municipality in Features.OfType<SwissMapMunicipalityFeature>())
            {
                if (!municipalitiesByBfs.ContainsKey(municipality.Bfs))
                {
                    municipalitiesByBfs.Add(municipality.Bfs, municipality);
                }
            }
        }

        /// <summary>
        /// The municipality with the BFS number, or null; searches the features until initialized.
        /// </summary>
        public SwissMapMunicipalityFeature GetByBfs(int bfs)
        {
            if (municipalitiesByBfs == null)
            {
                return Features.OfType<SwissMapMunicipalityFeature>().FirstOrDefault(m => m.Bfs == bfs);
            }

            municipalitiesByBfs.TryGetValue(bfs, out var municipality);
            return municipality;
        }
    }
}
