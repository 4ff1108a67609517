using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Exceptions
{
  /// <summary>
  /// Base of the program's own exceptions, so that callers can catch them as one family.
  /// </summary>
  [Serializable]
  public class SelneRelException : Exception
  {
    public SelneRelException()
    {
    }

    public SelneRelException(string message)
      : base(message)
    {
    }

    public SelneRelException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    protected SelneRelException(SerializationInfo serializationInfo, StreamingContext streamingContext)
      : base(serializationInfo, streamingContext)
    {
    }
  }
}
