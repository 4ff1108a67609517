// Stand-in for FeedbackService.Client's send call. The ticket server can't be had, so no ticket is sent.
namespace FeedbackService.Client
{
    using FeedbackService.Models;

    public static class TicketExtensions
    {
        /// <summary>Sends the ticket; false when it could not be sent, which is always the case here.</summary>
        public static bool TrySend(this Ticket ticket)
        {
            return false;
        }
    }
}
