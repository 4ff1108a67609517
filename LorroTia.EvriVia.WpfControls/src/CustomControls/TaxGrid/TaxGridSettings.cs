/*
 * Plain settings bag with one brush, one font height and one font weight for each level, numbered
 * zero to six. It raises no change notifications.
 */
using System.Windows;
using System.Windows.Media;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid
{
    public class TaxGridSettings
    {
        /// <summary>
        /// Brushes left unset are null.
        /// </summary>
        public Brush ForeColorLevelZero { get; set; }
        public Brush ForeColorLevelOne { get; set; }
        public Brush ForeColorLevelTwo { get; set; }
        public Brush ForeColorLevelThree { get; set; }
        public Brush ForeColorLevelFour { get; set; }
        public Brush ForeColorLevelFive { get; set; }
        public Brush ForeColorLevelSix { get; set; }

        /// <summary>
        /// Font heights are decimal, so passing one to a WPF FontSize, which is a double, needs an
        /// explicit conversion. Unset heights are 0.
        /// </summary>
        public decimal FontHeightLevelZero { get; set; }

        public decimal FontHeightLevelOne { get; set; }

        public decimal FontHeightLevelTwo { get; set; }

        public decimal FontHeightLevelThree { get; set; }

        public decimal FontHeightLevelFour { get; set; }

        public decimal FontHeightLevelFive { get; set; }

        public decimal FontHeightLevelSix { get; set; }

        public FontWeight FontWeightLevelZero { get; set; }

        public FontWeight FontWeightLevelOne { get; set; }

        public FontWeight FontWeightLevelTwo { get; set; }

        public FontWeight FontWeightLevelThree { get; set; }

        public FontWeight FontWeightLevelFour { get; set; }

        public FontWeight FontWeightLevelFive { get; set; }

        public FontWeight FontWeightLevelSix { get; set; }
    }
}
