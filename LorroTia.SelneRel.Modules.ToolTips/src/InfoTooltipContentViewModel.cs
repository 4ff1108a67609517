namespace LorroTia.SelneRel.Modules.ToolTips
{
    /// <summary>
    /// What an information tooltip shows: its state, title and text.
    /// </summary>
    public class InfoTooltipContentViewModel
    {
        public InfoTooltipContentViewModel(InfoTooltipStateType state, string title, string text)
        {
            State = state;
            Title = title;
            Text = text;
        }

        public InfoTooltipStateType State { get; }

        public string Title { get; }

        public string Text { get; }

        public bool IsWarning => State == InfoTooltipStateType.Warning || State == InfoTooltipStateType.Important;
    }
}
