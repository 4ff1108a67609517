/*
 * Raised by TaxModuleManager when Initialize is called a second time or LoadModules runs before
 * Initialize; it adds nothing beyond ModuleHandlerException and forwards each constructor to it.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.ModuleHandler.Exceptions
{
  [Serializable]
  public class ModuleHandlerInitializationException : ModuleHandlerException
  {
    public ModuleHandlerInitializationException() { }

    public ModuleHandlerInitializationException(string message)
      : base(message)
    {
    }

    public ModuleHandlerInitializationException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    protected ModuleHandlerInitializationException(SerializationInfo serializationInfo, StreamingContext streamingContext)
      : base(serializationInfo, streamingContext)
    {
    }
  }
}
