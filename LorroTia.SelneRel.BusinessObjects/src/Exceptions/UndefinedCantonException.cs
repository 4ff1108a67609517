using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Exceptions
{
  /// <summary>
  /// Raised by the tax calculation wrapper for a canton value or code that names no canton.
  /// </summary>
  [Serializable]
  public class UndefinedCantonException : GeneralWrapperException
  {
    public UndefinedCantonException()
    {
    }

    public UndefinedCantonException(string message)
      : base(message)
    {
    }

    public UndefinedCantonException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    protected UndefinedCantonException(SerializationInfo serializationInfo, StreamingContext streamingContext)
      : base(serializationInfo, streamingContext)
    {
    }
  }
}
