using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    /// <summary>
    /// Mapping of business object to entity and vice versa.
    /// </summary>
    /// <remarks>
    /// <list type="bullet">
    /// <item>
    /// <description>To entity with <see cref="Create{TEntity}"/></description>
    /// </item>
    /// <item>
    /// <description>From entity with <see cref="Create{TEntity}"/></description>
    /// </item>
    /// </list>
    /// </remarks>
    internal class IncomeTaxPayerMapper : Mapper<IncomeTaxPayer, IncomeTaxPayerEntity>
    {
        /// <summary>
        /// Map entity to business.
        /// </summary>
        /// <param name="source">Entity object.</param>
        /// <param name="target">Business object.</param>
        protected override void Perform(IncomeTaxPayerEntity source, IncomeTaxPayer target)
        {
            // The null checks precede all assignments.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // AssignedPersons is not nullable, so every row yields a value.
            // ChildrenResponsibility, the denominations and the federal tariff are nullable and
            // keep null.
            target.AssignedPersons = (AssignedPersonsType)source.AssignedPersonsTypeValue;
            target.ChildrenCount = source.ChildrenCount;
            // Here ChildrenResponsibility is a plain enum cast. The child-care mapper uses
            // ChildrenResponsibilityConverter instead.
            target.ChildrenResponsibility = (ChildrenResponsibilityType?)source.ChildrenResponsibility;
            target.DenominationLeading = (DenominationType?)source.DenominationLeading;
            target.DenominationSecond = (DenominationType?)source.DenominationSecond;
            target.Description = source.Description;
            // The assignment order does not matter, because each assignment writes a separate
            // property.
            target.Id = source.Id;
            target.IncomeVariantId = source.IncomeVariantId;
            target.TariffFederation = (TariffType?)source.TariffTypeFederationValue;
        }

        /// <summary>
        /// Map business object to entity.
        /// </summary>
        /// <param name="source">Business object.</param>
        /// <param name="target">Entity object.</param>
        protected override void Perform(IncomeTaxPayer source, IncomeTaxPayerEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Each enum is stored as its int value. Changing the numbering of AssignedPersonsType,
            // DenominationType, TariffType or ChildrenResponsibilityType changes how existing rows
            // are read.
            target.AssignedPersonsTypeValue = (int)source.AssignedPersons;
            target.ChildrenCount = source.ChildrenCount;
            target.ChildrenResponsibility = (int?)source.ChildrenResponsibility;
            target.DenominationLeading = (int?)source.DenominationLeading;
            target.DenominationSecond = (int?)source.DenominationSecond;
            target.Description = source.Description;
            target.Id = source.Id;
            target.IncomeVariantId = source.IncomeVariantId;
            target.TariffTypeFederationValue = (int?)source.TariffFederation;
        }
    }
}
