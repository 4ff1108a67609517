namespace SelneRel.Updater
{
   /// <summary>
   /// Describe the state and weather message of an updater.
   /// </summary>
   public class UpdaterStateInfo
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="UpdaterStateInfo"/> class.
      /// </summary>
      /// <param name="updaterState">The state of the updater.</param>
      /// <param name="errorMessage">The message.</param>
      /// <param name="additionalInfo">Optional informations</param>
      public UpdaterStateInfo(UpdaterState updaterState, string errorMessage = null, string additionalInfo = null)
      {
         UpdaterState = updaterState;
         ErrorMessage = errorMessage;
        AdditionalInfo = additionalInfo;
      }

      /// <summary>
      /// Gets the state of the updater.
      /// </summary>
      /// <value>
      /// The state of the updater.
      /// </value>
      public UpdaterState UpdaterState { get; private set; }

      /// <summary>
      /// Gets the error message.
      /// </summary>
      /// <value>
      /// The error message.
      /// </value>
      public string ErrorMessage { get; private set; }

      /// <summary>
      /// Gets additional Informations
      /// </summary>
      public string AdditionalInfo { get; private set; }
   }
}
