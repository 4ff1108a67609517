/*
 * Raised by TaxModuleManager when a module type cannot be instantiated or a module fails
 * InitializeStartup; the original error travels as the inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.ModuleHandler.Exceptions
{
  [Serializable]
  public class ModuleLoadException : ModuleHandlerException
  {
    public ModuleLoadException() { }

    public ModuleLoadException(string message)
      : base(message)
    {
    }

    public ModuleLoadException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    protected ModuleLoadException(SerializationInfo serializationInfo, StreamingContext streamingContext)
      : base(serializationInfo, streamingContext)
    {
    }
  }
}
