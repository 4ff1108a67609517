/*
 * Builds a frozen DoubleAnimation toward toValue that lasts 500 ms unless told otherwise. It
 * speeds up over its first tenth, slows over the remaining nine tenths, then holds its end value,
 * and once frozen it cannot be changed.
 */
#region

using System;
using System.Windows;
using System.Windows.Media.Animation;

#endregion

namespace LorroTia.EvriVia.WpfControls.CustomControls.Helper
{
    internal static class AnimationHelper
    {
        public static DoubleAnimation CreateDoubleAnimation(double toValue, int timeInMilliseconds = 500)
        {
            var animation = new DoubleAnimation(toValue, new Duration(TimeSpan.FromMilliseconds(timeInMilliseconds)))
            {
                AccelerationRatio = 0.1,
                DecelerationRatio = 0.9,
                FillBehavior = FillBehavior.HoldEnd
            };
            animation.Freeze();

            return animation;
        }
    }
}
