namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Turkey. </summary>
    public partial class Turkey {
        /// <summary> Initializes a new instance of the Turkey class. </summary>
        public Turkey() => this.InitializeComponent();
    }
}
