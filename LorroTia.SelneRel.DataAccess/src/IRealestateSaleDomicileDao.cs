using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IRealestateSaleDomicileDao : IDao<RealestateSaleDomicile>
    {
        /// <summary>
        /// Domiciles are listed per real estate sale tax payer id.
        /// </summary>
        IEnumerable<RealestateSaleDomicile> GetItemsByRealestateSaleTaxPayer(int realestateSaleTaxPayerId);
    }
}
