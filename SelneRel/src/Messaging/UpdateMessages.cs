/*
 * Two message classes: one carries a canton value, and the other carries no data, so its type
 * alone is the signal.
 */
namespace LorroTia.SelneRel.Messaging
{
    using LorroTia.SelneRel.BusinessObjects;

    public class CantonFlagChangeLogMessage
    {
        public CantonFlagChangeLogMessage(CantonType canton)
        {
            Canton = canton;
        }

        public CantonType Canton { get; set; }
    }

    public class UpdateReportingOptionsMessage
    {
        public UpdateReportingOptionsMessage()
        {
        }
    }
}
