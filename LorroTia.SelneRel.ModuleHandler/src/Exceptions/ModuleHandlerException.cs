/*
 * Serializable base exception for the module handler, derived from SelneRelException; its
 * constructors only forward to the base, so callers can catch every handler error derived from it
 * through this one type.
 */
using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.Exceptions;

namespace LorroTia.SelneRel.ModuleHandler.Exceptions
{
  [Serializable]
  public class ModuleHandlerException : SelneRelException
  {
    public ModuleHandlerException() { }

    public ModuleHandlerException(string message)
      : base(message)
    {
    }

    public ModuleHandlerException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    protected ModuleHandlerException(SerializationInfo serializationInfo, StreamingContext streamingContext)
      : base(serializationInfo, streamingContext)
    {
    }
  }
}
