/*
 * Raised by PathTypeLocator when the module directory does not exist; every constructor forwards
 * unchanged to ModuleHandlerException, so it carries only a message and an optional inner
 * exception.
 */
using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.ModuleHandler.Exceptions
{
  [Serializable]
  public class ModuleLocationException : ModuleHandlerException
  {
    public ModuleLocationException() { }

    public ModuleLocationException(string message)
      : base(message)
    {
    }

    public ModuleLocationException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    protected ModuleLocationException(SerializationInfo serializationInfo, StreamingContext streamingContext)
      : base(serializationInfo, streamingContext)
    {
    }
  }
}
