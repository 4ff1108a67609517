/*
 * Message carrying the newly selected canton; its public setter lets a receiver overwrite the
 * value.
 */
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Messages
{
    public class DomicileChangedMessage
    {
        public DomicileChangedMessage(CantonType newSelectedCanton)
        {
            NewSelectedCanton = newSelectedCanton;
        }

        public CantonType NewSelectedCanton { get; set; }
    }
}
