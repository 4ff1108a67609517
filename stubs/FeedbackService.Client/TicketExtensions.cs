// Stand-in for FeedbackService.Client's send call. The vendor's ticket server can't be had, so a ticket is
// delivered to a folder on this machine: the appSetting "FeedbackTicketFolder" of the program's configuration
// (a relative path counts from the program's folder). Each ticket gets a folder of its own holding ticket.xml
// and its attachments under their names.
namespace FeedbackService.Client
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using FeedbackService.Models;

    public static class TicketExtensions
    {
        /// <summary>Where tickets are delivered; read from the program's configuration.</summary>
        private static string TicketFolder { get; } = ConfigurationManager.AppSettings["FeedbackTicketFolder"];

        /// <summary>Delivers the ticket; false when it could not be delivered.</summary>
        public static bool TrySend(this Ticket ticket)
        {
            string folder = TicketFolder;
            if (string.IsNullOrEmpty(folder))
            {
                return false;
            }

            try
            {
                string ticketFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder,
                    DateTime.UtcNow.ToString("yyyyMMdd-HHmmss") + "-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(ticketFolder);
                var attachments = ticket.Attachments?.ToList() ?? new System.Collections.Generic.List<Attachment>();
                foreach (Attachment attachment in attachments)
                {
                    File.WriteAllBytes(Path.Combine(ticketFolder, Path.GetFileName(attachment.Name)), attachment.Data ?? new byte[0]);
                }

                new XElement("Ticket",
                    new XElement("UserName", ticket.UserName),
                    new XElement("UserCompany", ticket.UserCompany),
                    new XElement("UserEmail", ticket.UserEmail),
                    new XElement("UserPhone", ticket.UserPhone),
                    new XElement("Subject", ticket.Subject),
                    new XElement("Message", ticket.Message),
                    new XElement("IsError", ticket.IsError),
                    new XElement("BuildVersion", ticket.BuildVersion),
                    new XElement("Exception", ticket.Exception?.ToString()),
                    new XElement("LogEntries", (ticket.LogEntries ?? new System.Collections.ObjectModel.Collection<LorroTia.EvriVia.Logging.Appender.LogEntry>())
                        .Select(e => new XElement("LogEntry", new XAttribute("TimeStamp", e.TimeStamp), new XAttribute("Level", e.Level ?? string.Empty),
                            new XAttribute("Logger", e.LoggerName ?? string.Empty), e.Message, e.Exception))),
                    new XElement("Attachments", attachments.Select(a => new XElement("Attachment",
                        new XAttribute("Name", Path.GetFileName(a.Name)), new XAttribute("MimeType", a.MimeType ?? string.Empty)))))
                    .Save(Path.Combine(ticketFolder, "ticket.xml"));
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
