/*
 * Holds fill, outline, highlight and tooltip settings, with brush views of the colours for
 * binding. Each notifying setter raises PropertyChanged even when the value is unchanged. The
 * colour setters also raise the matching brush property, because the brushes are computed on each
 * read and have no setters of their own. The highlight properties are plain auto-properties and
 * raise no notifications.
 */
#region

using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using LorroTia.EvriVia.Utilities.Geometry;
using Color = LorroTia.EvriVia.Utilities.Geometry.Color;

#endregion

namespace LorroTia.EvriVia.WpfControls.CustomControls.SwissMapControl.DataStructure
{
    #region

    #endregion

    /// <summary>
    ///     This class represents styles that can be applied in a <see cref="Map" />.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FeatureStyle : IFeatureStyle, INotifyPropertyChanged
    {
        #region Properties

        Color? _background;

        public Color? Background
        {
            get => _background;
            set
            {
                _background = value;
                OnPropertyChanged(nameof(Background));
                // Without this second notification, a binding to BackgroundBrush would keep
                // showing the old brush.
                OnPropertyChanged(nameof(BackgroundBrush));
            }
        }

        /// <summary>
        /// Null when Background is null; otherwise the brush is converted from the colour through
        /// ToBrush on every read.
        /// </summary>
        public Brush BackgroundBrush => Background?.ToBrush();

        Color? _stroke;
        public Color? Stroke
        {
            get => _stroke;
            set
            {
                _stroke = value;
                OnPropertyChanged(nameof(Stroke));
                OnPropertyChanged(nameof(StrokeBrush));
            }
        }

        public Brush StrokeBrush => Stroke?.ToBrush();

        double _strokeThickness;
        public double StrokeThickness
        {
            get => _strokeThickness;
            set
            {
                _strokeThickness = value;
                OnPropertyChanged(nameof(StrokeThickness));
            }
        }

        /// <summary>
        /// Changes here reach bound controls only when they read the value again, as no
        /// PropertyChanged is raised.
        /// </summary>
        public Color? HighlightBackground { get; set; }

        public Color? HighlightStroke { get; set; }

        public double HighlightStrokeThickness { get; set; }

        object _toolTip;
        public object ToolTip
        {
            get => _toolTip;
            set
            {
                _toolTip = value;
                OnPropertyChanged(nameof(ToolTip));
            }
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
