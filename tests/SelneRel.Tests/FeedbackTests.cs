using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using FeedbackService.Client;
using FeedbackService.Models;
using Xunit;

/// <summary>
/// The feedback window's ticket (as FeedbackViewModel.TrySend builds it; the view model itself holds a
/// WPF field and can't load under Mono), delivered to the folder the program's configuration names.
/// </summary>
public class FeedbackTests
{
    [Fact]
    public void ATicketWithTwoAttachmentsIsDeliveredAndReadsBack()
    {
        string folder = Path.Combine(Path.GetTempPath(), "tickets-" + Guid.NewGuid().ToString("N"));
        TicketExtensions.TicketFolder = folder;
        var ticket = new Ticket
        {
            Subject = "Ranking",
            Message = "The ranking shows no map.",
            BuildVersion = "1.0.0.0",
            Attachments = new Collection<Attachment>
            {
                new Attachment { Name = "screen.txt", MimeType = "text/plain", Data = Encoding.UTF8.GetBytes("what the screen showed") },
                new Attachment { Name = "dossier.csv", MimeType = "text/csv", Data = Encoding.UTF8.GetBytes("year;tax\n2024;8380") }
            }
        };

        Assert.True(ticket.TrySend());

        string ticketFolder = Assert.Single(Directory.GetDirectories(folder));
        XElement delivered = XElement.Load(Path.Combine(ticketFolder, "ticket.xml"));
        Assert.Equal("Ranking", (string)delivered.Element("Subject"));
        Assert.Equal("The ranking shows no map.", (string)delivered.Element("Message"));
        Assert.Equal(new[] { "screen.txt", "dossier.csv" }, delivered.Element("Attachments").Elements().Select(a => (string)a.Attribute("Name")));
        Assert.Equal("year;tax\n2024;8380", File.ReadAllText(Path.Combine(ticketFolder, "dossier.csv")));
        Assert.Equal("what the screen showed", File.ReadAllText(Path.Combine(ticketFolder, "screen.txt")));

        // a folder that can't be made (below a file): not delivered
        File.WriteAllText(Path.Combine(folder, "file"), string.Empty);
        TicketExtensions.TicketFolder = Path.Combine(folder, "file", "tickets");
        Assert.False(ticket.TrySend());
    }
}
