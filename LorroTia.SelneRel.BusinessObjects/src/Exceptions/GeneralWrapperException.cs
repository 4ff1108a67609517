using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.Exceptions;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Exceptions
{
  /// <summary>
  /// Wraps any error of the tax calculation library, raised by the tax calculation wrapper.
  /// </summary>
  [Serializable]
  public class GeneralWrapperException : SelneRelException
  {
    public GeneralWrapperException()
    {
    }

    public GeneralWrapperException(string message)
      : base(message)
    {
    }

    public GeneralWrapperException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    protected GeneralWrapperException(SerializationInfo serializationInfo, StreamingContext streamingContext)
      : base(serializationInfo, streamingContext)
    {
    }
  }
}
