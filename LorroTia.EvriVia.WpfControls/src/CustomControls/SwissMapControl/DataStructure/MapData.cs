#region

using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using LorroTia.EvriVia.Utilities.Geometry;

#endregion

namespace LorroTia.EvriVia.WpfControls.CustomControls.SwissMapControl.DataStructure
{
    #region

    #endregion

    /// <summary>
    ///     This class represents a collection of map layers.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MapData : IMapData, INotifyPropertyChanged
    {
        public MapData()
        {
            // Start with an empty list so consumers can add layers without a null check.
            Layers = new Collection<IMapLayer>();
        }
        /// <summary>
        ///     Gets or sets the map layers.
        /// </summary>
        /// <value>The layers.</value>
        public Collection<IMapLayer> Layers { get; set; }

        string _copyright;
        /// <summary>
        ///     Gets or sets the copyright notice for the map.
        /// </summary>
        /// <value>The copyright notice.</value>
        public string Copyright
        {
            get => _copyright;
            set
            {
                // Every assignment notifies, even when the value is unchanged.
                _copyright = value;
                OnPropertyChanged(nameof(Copyright));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
