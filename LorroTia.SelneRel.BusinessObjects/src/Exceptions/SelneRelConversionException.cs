using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Exceptions
{
  /// <summary>
  /// Raised when imported data cannot be converted into the program's business objects.
  /// </summary>
  [Serializable]
  public class SelneRelConversionException : SelneRelException
  {
    public SelneRelConversionException()
    {
    }

    public SelneRelConversionException(string message)
      : base(message)
    {
    }

    public SelneRelConversionException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    protected SelneRelConversionException(SerializationInfo serializationInfo, StreamingContext streamingContext)
      : base(serializationInfo, streamingContext)
    {
    }
  }
}
