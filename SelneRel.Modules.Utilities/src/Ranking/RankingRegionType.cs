namespace SelneRel.Modules.Utilities.Ranking
{
    /// <summary>
    /// The cantons a ranking list compares: the own canton, its neighbourhood, all of Switzerland or
    /// one of the fixed regions.
    /// </summary>
    public enum RankingRegionType
    {
        None,
        Canton,
        NearCanton,
        Switzerland,
        AllSwitzerland,
        RomandeSwitzerland,
        MittellandSwitzerland,
        EastSwitzerland,
        CentralSwitzerland,
        WestSwitzerland,
        GEVDVSSwitzerland,
        FRVDVSSwitzerland,
        Region01,
        Region02,
        Region03,
        Region04,
        Region05,
        Region06,
        Region07
    }
}
