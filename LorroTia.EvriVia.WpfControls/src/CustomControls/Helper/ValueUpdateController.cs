#region

using System;
using System.Windows.Controls;
using LorroTia.EvriVia.Utilities.Geometry;

#endregion

namespace LorroTia.EvriVia.WpfControls.CustomControls.Helper
{
    /// <summary>
    ///     Helper class to prevent update loops.
    /// </summary>
    public class ValueUpdateController
    {
        /// <summary>
        ///     Gets a value indicating whether this instance is actually updating.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is updating; otherwise, <c>false</c>.
        /// </value>
        public bool IsUpdating { get; private set; }

        /// <summary>
        ///     Begins the update. It has to be wrapped in a <code>using()</code> constructor.
        /// </summary>
        /// <returns>An <see cref="ValueUpdateControllerSupender" />.</returns>
        /// <exception cref="System.InvalidOperationException">Update already running before</exception>
        public ValueUpdateControllerSupender BeginUpdate()
        {
            // Nesting is not allowed, so a second BeginUpdate before disposal throws rather than
            // counting.
            if (IsUpdating)
            {
                throw new InvalidOperationException();
            }

            // The flag is set before the suspender exists; if the suspender is never disposed, the
            // controller stays updating and every later BeginUpdate throws.
            IsUpdating = true;
            return new ValueUpdateControllerSupender(this);
        }

        /// <summary>
        ///     Ends the update.
        /// </summary>
        internal void EndUpdate()
        {
            IsUpdating = false;
        }
    }

    /// <summary>
    /// Disposing ends the update on its controller; disposing twice just clears the flag again.
    /// </summary>
    public class ValueUpdateControllerSupender : IDisposable
    {
        readonly ValueUpdateController valueUpdateController;

        public ValueUpdateControllerSupender(ValueUpdateController valueUpdateController)
        {
            this.valueUpdateController = valueUpdateController;
        }

        public void Dispose()
        {
            valueUpdateController.EndUpdate();
        }
    }
}
