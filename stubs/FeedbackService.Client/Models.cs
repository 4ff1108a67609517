// Stand-in for FeedbackService.Models: the ticket the feedback window fills and its attachments.
namespace FeedbackService.Models
{
    using System;
    using System.Collections.ObjectModel;
    using LorroTia.EvriVia.Logging.Appender;

    /// <summary>A file sent with a ticket.</summary>
    public class Attachment
    {
        public string Name { get; set; }

        public string MimeType { get; set; }

        public byte[] Data { get; set; }
    }

    /// <summary>A feedback or error report.</summary>
    public class Ticket
    {
        public string UserName { get; set; }

        public string UserCompany { get; set; }

        public string UserEmail { get; set; }

        public string UserPhone { get; set; }

        public string Subject { get; set; }

        public string Message { get; set; }

        public Collection<LogEntry> LogEntries { get; set; }

        public Exception Exception { get; set; }

        public bool IsError { get; set; }

        public string BuildVersion { get; set; }

        public Collection<Attachment> Attachments { get; set; }
    }
}
