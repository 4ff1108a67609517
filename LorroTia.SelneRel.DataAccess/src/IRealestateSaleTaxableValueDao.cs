using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IRealestateSaleTaxableValueDao : IDao<RealestateSaleTaxableValue>
    {
        /// <summary>
        /// Taxable values are listed per real estate sale domicile id.
        /// </summary>
        IEnumerable<RealestateSaleTaxableValue> GetItemsByRealestateSaleDomicile(int realestateSaleDomicileId);
    }
}
