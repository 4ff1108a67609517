using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ViewModels.Edit
{
    /// <summary>
    /// The providence capital payments of a variant's persons while they are edited: working copies that
    /// are written back to the persons only when the edit mode is finalized.
    /// </summary>
    internal class VariantCapitalPaymentsViewModel : ViewModelBase
    {
        private readonly VariantViewModel variant;

        public VariantCapitalPaymentsViewModel(VariantViewModel variant)
        {
            this.variant = variant;
            PaymentsLeading = Copy(variant.RoiVariant.PersonLeading);
            PaymentsSecond = Copy(variant.RoiVariant.PersonSecond);
        }

        public string Description => variant.Description;

        /// <summary>
        /// Gets the payments of the leading person.
        /// </summary>
        public ObservableCollection<Providence3ARoiCapitalPayment> PaymentsLeading { get; }

        /// <summary>
        /// Gets the payments of the second person; null when the variant has none.
        /// </summary>
        public ObservableCollection<Providence3ARoiCapitalPayment> PaymentsSecond { get; }

        /// <summary>
        /// Resets the edited payments to none.
        /// </summary>
        public void ResetProvidenceCapitalPayments()
        {
            PaymentsLeading.Clear();
            PaymentsSecond?.Clear();
        }

        /// <summary>
        /// Writes the edited payments to the persons and recalculates the variant.
        /// </summary>
        public void FinalizeProvidenceCapitalPayments()
        {
            using (variant.RecalcDelayed())
            {
                WriteBack(variant.RoiVariant.PersonLeading, PaymentsLeading);
                WriteBack(variant.RoiVariant.PersonSecond, PaymentsSecond);
            }
        }

        private static ObservableCollection<Providence3ARoiCapitalPayment> Copy(Providence3ARoiPerson person)
        {
            if (person == null)
            {
                return null;
            }

            return new ObservableCollection<Providence3ARoiCapitalPayment>(person.ProvidenceCapitalPayments.OrderBy(p => p.Sequence).Select(p => new Providence3ARoiCapitalPayment
            {
                Id = p.Id,
                Year = p.Year,
                Capital = p.Capital,
                ProvidenceCapitalType = p.ProvidenceCapitalType,
                Providence3ARoiPersonId = p.Providence3ARoiPersonId,
                Sequence = p.Sequence,
            }));
        }

        private static void WriteBack(Providence3ARoiPerson person, ObservableCollection<Providence3ARoiCapitalPayment> payments)
        {
            if (person == null || payments == null)
            {
                return;
            }

            person.ProvidenceCapitalPayments.Clear();
            var sequence = 0;
            foreach (var payment in payments)
            {
                payment.Providence3ARoiPersonId = person.Id;
                payment.Sequence = sequence++;
                person.ProvidenceCapitalPayments.Add(payment);
            }
        }
    }
}
