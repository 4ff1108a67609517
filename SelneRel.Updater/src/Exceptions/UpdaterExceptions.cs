namespace SelneRel.Updater.Exceptions
{
   using System;

   [Serializable]
   public class UpdaterException : Exception
   {
      public UpdaterException(string message, Exception innerException = null)
         : base(message, innerException)
      {
      }
   }

   /// <summary>
   /// An update was found but could not be applied; the message is meant for the user.
   /// </summary>
   [Serializable]
   public class PerformUpdateException : UpdaterException
   {
      public PerformUpdateException(string message, Exception innerException = null)
         : base(message, innerException)
      {
      }
   }

   [Serializable]
   public class NoUpdateAvailableException : UpdaterException
   {
      public NoUpdateAvailableException(string message)
         : base(message)
      {
      }
   }
}
