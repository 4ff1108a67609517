namespace LorroTia.SelneRel.ViewModel.SideBar
{
    /// <summary>
    /// The tabs of the side bar's video list.
    /// </summary>
    public enum VideoCategoryType
    {
        Videos,
        Webinaire
    }
}
