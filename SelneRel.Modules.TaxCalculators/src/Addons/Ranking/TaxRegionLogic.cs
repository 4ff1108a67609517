/*
 * Marks which canton entries of a ranking list are ticked for a chosen region. A single lazily
 * created instance holds a fixed map from region values to canton lists, and that map is built
 * when the instance is constructed. Callers pass in their own collection of canton view models,
 * the selected region and the current canton. SetFilteredCantonsInCollection then rewrites each
 * entry's IsChecked flag in place and returns nothing, so its outcome shows only through those
 * view models and the change notifications they raise.
 */
namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;

    using global::SelneRel.Modules.Utilities.Ranking;

    /// <summary>
    /// Has no public constructor, so callers reach it only through Instance.
    /// </summary>
    public class TaxRegionLogic
    {
        #region Static Fields

        /// <summary>
        /// Backing store for Instance; it stays null until that property is first read.
        /// </summary>
        private static TaxRegionLogic instance;

        #endregion

        #region Fields

        /// <summary>
        /// Region-to-cantons table, filled by GetTaxRegionToCantonsList when the instance is
        /// constructed. Its lists are read but never changed here, because the default branch
        /// copies a list before appending to it.
        /// </summary>
        private readonly IDictionary<RankingRegionType, IList<CantonType>> taxRegionToFilterCanton = GetTaxRegionToCantonsList();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Private so that instances are created only by the Instance getter.
        /// </summary>
        private TaxRegionLogic()
        {
        }

        #endregion

        #region Public Properties

        public static TaxRegionLogic Instance
        {
            get
            {
                // Creates the instance on first access and returns the stored one on later reads.
                return instance ?? (instance = new TaxRegionLogic());
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Rewrites IsChecked on every entry of listToFilter according to selectedTaxRegion. Canton
        /// leaves the list untouched and Switzerland ticks everything. NearCanton ticks the entry
        /// for currentCanton, if there is one, and a mapped region ticks that entry along with the
        /// region's own cantons. IsEnabled is never read, so disabled entries can be ticked as
        /// well.
        /// </summary>
        public void SetFilteredCantonsInCollection(
            Collection<RankingCantonViewModel> listToFilter, 
            RankingRegionType selectedTaxRegion, 
            CantonType currentCanton)
        {
            // A null list is rejected before any branch runs, including the Canton early return.
            if (listToFilter == null)
            {
                throw new ArgumentNullException("listToFilter");
            }

            // Canton returns before the reset below, so the existing ticks stay as they were.
            if (selectedTaxRegion.Equals(RankingRegionType.Canton))
            {
                return;
            }

            // Every entry is cleared first, so each branch below only has to tick. An entry that
            // ends up ticked again raises two change notifications, one for false and one for
            // true, because the reset and the re-tick are separate assignments.
            foreach (RankingCantonViewModel rankingCantonViewModel in listToFilter)
            {
                rankingCantonViewModel.IsChecked = false;
            }

            switch (selectedTaxRegion)
            {
                // Ticks only the entry for currentCanton; if the list holds none, every entry
                // stays cleared.
                case RankingRegionType.NearCanton:
                    // FirstOrDefault takes the first match only, so a second entry with the same
                    // Canton stays unchecked.
                    RankingCantonViewModel viewModel = listToFilter.FirstOrDefault(p => p.Canton.Equals(currentCanton));
                    if (viewModel != null)
                    {
                        viewModel.IsChecked = true;
                    }

                    break;

                // Ticks every entry whatever currentCanton is.
                case RankingRegionType.Switzerland:
                    foreach (RankingCantonViewModel rankingCantonViewModel in listToFilter)
                    {
                        rankingCantonViewModel.IsChecked = true;
                    }

                    break;

                // Every other region is resolved through the map. A region with no map entry
                // leaves the whole list cleared.
                default:
                    {
                        IList<CantonType> cantonTypes;
                        if (this.taxRegionToFilterCanton.TryGetValue(selectedTaxRegion, out cantonTypes))
                        {
                            // ToList copies the stored list so the Add below does not grow the
                            // shared map entry; without the copy, each call would append another
                            // canton to it.
                            var filter = cantonTypes.ToList();
                            // currentCanton joins the region's own cantons. If it is already among
                            // them, as with FR and FRVDVSSwitzerland, it is visited twice, and the
                            // second assignment does nothing because the setter ignores an
                            // unchanged value.
                            filter.Add(currentCanton);

                            // For Region04 with currentCanton ZH, filter is GR, TI, ZH, so the
                            // entries for those three end up ticked and all others stay cleared.
                            foreach (CantonType canton in filter)
                            {
                                // Each canton is found by a fresh scan of listToFilter, and a
                                // canton with no entry in the list is skipped without error.
                                RankingCantonViewModel viewModel1 = listToFilter.FirstOrDefault(p => p.Canton.Equals(canton));
                                if (viewModel1 != null)
                                {
                                    viewModel1.IsChecked = true;
                                }
                            }
                        }

                        break;
                    }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a new table on every call. It covers 14 region values. Canton, NearCanton and
        /// Switzerland have no entry, since SetFilteredCantonsInCollection handles them before any
        /// lookup. The lists overlap and do not split the cantons into groups: FR, for example,
        /// appears under RomandeSwitzerland, MittellandSwitzerland, WestSwitzerland, Region03,
        /// Region05 and FRVDVSSwitzerland.
        /// </summary>
        private static IDictionary<RankingRegionType, IList<CantonType>> GetTaxRegionToCantonsList()
        {
            // The order inside each list only sets the order in which entries are ticked, not
            // which ones end up ticked.
            return new Dictionary<RankingRegionType, IList<CantonType>>
                       {
                           {
                               RankingRegionType.RomandeSwitzerland,
                               new List<CantonType>
                                   {
                                       CantonType.FR,
                                       CantonType.GE,
                                       CantonType.JU,
                                       CantonType.NE,
                                       CantonType.VD,
                                       CantonType.VS
                                   }
                           },
                           {
                               RankingRegionType.MittellandSwitzerland,
                               new List<CantonType>
                                   {
                                       CantonType.BE,
                                       CantonType.FR,
                                       CantonType.JU,
                                       CantonType.NE,
                                       CantonType.SO
                                   }
                           },
                           {
                               RankingRegionType.EastSwitzerland,
                               new List<CantonType>
                                   {
                                       CantonType.AI,
                                       CantonType.AR,
                                       CantonType.GL,
                                       CantonType.GR,
                                       CantonType.SG,
                                       CantonType.SH,
                                       CantonType.TG
                                   }
                           },
                           {
                               RankingRegionType.Region01,
                               new List<CantonType>
                                   {
                                       CantonType.AG,
                                       CantonType.BL,
                                       CantonType.BS,
                                       CantonType.SO
                                   }
                           },
                           {
                               RankingRegionType.CentralSwitzerland,
                               new List<CantonType>
                                   {
                                       CantonType.LU,
                                       CantonType.NW,
                                       CantonType.OW,
                                       CantonType.SZ,
                                       CantonType.UR,
                                       CantonType.ZG
                                   }
                           },
                           {
                               RankingRegionType.Region02,
                               new List<CantonType> { CantonType.TI }
                           },
                           {
                               RankingRegionType.WestSwitzerland,
                               new List<CantonType>
                                   {
                                       CantonType.BE,
                                       CantonType.FR,
                                       CantonType.GE,
                                       CantonType.JU,
                                       CantonType.NE,
                                       CantonType.VD,
                                       CantonType.VS
                                   }
                           },
                           {
                               RankingRegionType.Region03,
                               new List<CantonType>
                                   {
                                       CantonType.AG,
                                       CantonType.AI,
                                       CantonType.AR,
                                       CantonType.BE,
                                       CantonType.BL,
                                       CantonType.BS,
                                       CantonType.FR,
                                       CantonType.GL,
                                       CantonType.GR,
                                       CantonType.LU,
                                       CantonType.NW,
                                       CantonType.OW,
                                       CantonType.SG,
                                       CantonType.SH,
                                       CantonType.SO,
                                       CantonType.SZ,
                                       CantonType.TG,
                                       CantonType.UR,
                                       CantonType.VS,
                                       CantonType.ZG,
                                       CantonType.ZH
                                   }
                           },
                           {
                               RankingRegionType.Region04,
                               new List<CantonType> { CantonType.GR, CantonType.TI }
                           },
                           {
                               RankingRegionType.Region05,
                               new List<CantonType>
                                   {
                                       CantonType.BE,
                                       CantonType.FR,
                                       CantonType.SO
                                   }
                           },
                           {
                               RankingRegionType.Region06,
                               new List<CantonType>
                                   {
                                       CantonType.AG,
                                       CantonType.SH,
                                       CantonType.SZ,
                                       CantonType.ZG,
                                       CantonType.ZH
                                   }
                           },
                           {
                               RankingRegionType.Region07,
                               new List<CantonType>
                                   {
                                       CantonType.AG,
                                       CantonType.BL,
                                       CantonType.BS,
                                       CantonType.SO,
                                       CantonType.ZH,
                                       CantonType.SH,
                                       CantonType.JU,
                                       CantonType.TG
                                   }
                           },
                           {
                               RankingRegionType.GEVDVSSwitzerland,
                               new List<CantonType>
                                   {
                                       CantonType.GE, CantonType.VD, CantonType.VS
                                   }
                           },
                           {
                               RankingRegionType.FRVDVSSwitzerland,
                               new List<CantonType>
                                   {
                                       CantonType.FR, CantonType.VD, CantonType.VS
                                   }
                           }
                       };
        }

        #endregion
    }
}
