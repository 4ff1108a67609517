// Stands in for the exceptions of the AppLife Update controller (not served) that the updater catches.
using System;

namespace Kjs.AppLife.Update.Controller
{
    public class UpdateException : Exception
    {
        public UpdateException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class DownloadException : Exception
    {
        public DownloadException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class ValidationException : Exception
    {
        public ValidationException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    public class InstanceShutdownException : Exception
    {
        public InstanceShutdownException(string message, Exception innerException = null) : base(message, innerException) { }
    }
}
