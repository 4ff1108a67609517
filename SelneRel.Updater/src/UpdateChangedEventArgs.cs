namespace SelneRel.Updater
{
   using System;

   /// <summary>
   /// Event arguments for event changed status
   /// </summary>
   public class UpdateChangedEventArgs : EventArgs
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="UpdateChangedEventArgs"/> class.
      /// </summary>
      /// <param name="newState">The new state of the updater.</param>
      public UpdateChangedEventArgs(UpdaterStateInfo newState)
      {
         // The state object is shared, not copied. UpdaterStateInfo is immutable from outside, so
         // this is harmless.
         UpdaterState = newState;
      }

      /// <summary>
      /// Gets the state of the updater.
      /// </summary>
      /// <value>
      /// The state of the updater.
      /// </value>
      public UpdaterStateInfo UpdaterState { get; private set; }
   }
}
