using System;
using System.Runtime.Serialization;

namespace LorroTia.SelneRel.Exceptions
{
  /// <summary>
  /// Raised on the calling thread when work that ran in the background failed; the background
  /// fault is the inner exception.
  /// </summary>
  [Serializable]
  public class AsyncOperationException : SelneRelException
  {
    public AsyncOperationException(Exception innerException)
      : base(innerException?.Message, innerException)
    {
    }

    protected AsyncOperationException(SerializationInfo serializationInfo, StreamingContext streamingContext)
      : base(serializationInfo, streamingContext)
    {
    }
  }
}
