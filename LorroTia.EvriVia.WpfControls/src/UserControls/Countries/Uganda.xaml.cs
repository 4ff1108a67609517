namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Uganda. </summary>
    public partial class Uganda {
        /// <summary> Initializes a new instance of the Uganda class. </summary>
        public Uganda() => this.InitializeComponent();
    }
}
