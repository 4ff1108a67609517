/*
 * Adds one default leading payment and one default second payment to a domicile, using new
 * payments created by the repository. Each payment's ForLeading flag matches the list it is added
 * to.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.TaxCalculator.Logic
{
    internal static class DomicileHelper
    {
        /// <summary>
        /// A null domicile throws before any payment is created, so the repository is never touched
        /// for bad input.
        /// </summary>
        public static void AddDefaultPayments( this ProvidenceCapitalDomicile domicile )
        {
            if ( domicile == null )
            {
                throw new ArgumentNullException( nameof( domicile ) );
            }

            var payment = Repository.Instance.ProvidenceCapitalVariants.CreateProvidencecapitalPayment();
            payment.ForLeading = true;
            domicile.PaymentsLeading.Add( payment );
 
            payment = Repository.Instance.ProvidenceCapitalVariants.CreateProvidencecapitalPayment();
            payment.ForLeading = false;
            domicile.PaymentsSecond.Add( payment );
        }
    }
}
