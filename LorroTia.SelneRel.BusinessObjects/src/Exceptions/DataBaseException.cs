using System;
using System.Runtime.Serialization;
using LorroTia.SelneRel.Exceptions;

namespace SelneRel.DataAccess.DataBase.Exceptions
{
  /// <summary>
  /// Base of the errors of the database layer (the migration errors derive from it).
  /// </summary>
  [Serializable]
  public class DataBaseException : SelneRelException
  {
    public DataBaseException()
    {
    }

    public DataBaseException(string message)
      : base(message)
    {
    }

    public DataBaseException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    protected DataBaseException(SerializationInfo serializationInfo, StreamingContext streamingContext)
      : base(serializationInfo, streamingContext)
    {
    }
  }
}
