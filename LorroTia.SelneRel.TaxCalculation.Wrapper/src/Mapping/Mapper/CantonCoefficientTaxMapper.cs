/*
 * Copies a canton's tax coefficients from the VelbeVik interface CoefficientCanton into the
 * business-object CoefficientCanton, together with its tree of municipalities and their parishes.
 * The canton-level values are copied first. Each municipality then becomes a new business
 * CoefficientMunicipality, and its parishes are built inside it before it is appended to the
 * canton. Each parish's denomination goes through the DenominationTypeConverter singleton. The
 * mapper keeps no state of its own, and callers reach it through the lazily created Instance.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.CoefficientTax;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;
using VelbeVik.Interface;
using CoefficientCanton = VelbeVik.Interface.CoefficientCanton;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    /// <summary>
    /// The alias at the top makes the unqualified CoefficientCanton here mean the VelbeVik
    /// interface type. Both imported namespaces define a type of that name, so the type arguments
    /// are the business object first and the interface type second.
    /// </summary>
    internal class CantonCoefficientTaxMapper : Mapper<BusinessObjects.CoefficientTax.CoefficientCanton, CoefficientCanton>
    {
        #region Singleton
        /// <summary>
        /// The singleton instance
        /// </summary>
        private static CantonCoefficientTaxMapper _instance;

        /// <summary>
        /// Private so that Instance is the only way to obtain the mapper.
        /// </summary>
        private CantonCoefficientTaxMapper()
        {
        }

        /// <summary>
        /// Gets singleton instance
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static CantonCoefficientTaxMapper Instance
        {
            // Created on the first read of Instance and returned unchanged on every later read.
            get { return _instance ?? (_instance = new CantonCoefficientTaxMapper()); }
        }
        #endregion

        /// <summary>
        /// Performs mapping from <see cref="VelbeVik.Interface.CoefficientCanton" />
        /// to <see cref="LorroTia.SelneRel.TaxCalculation.BusinessObjects.CoefficientTax.CoefficientCanton" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        protected override void Perform(VelbeVik.Interface.CoefficientCanton source, BusinessObjects.CoefficientTax.CoefficientCanton target)
        {
            // A null source or target throws ArgumentNullException before any value on the target
            // is written.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Canton-level scalar values are copied as they are, with no conversion or rounding.
            target.Coefficient = source.Coefficient;
            target.CoefficientLegalBody = source.CoefficientLegalBody;
            target.CantonName = source.CantonName;
            // A null municipality list is skipped, leaving whatever the target already holds; an
            // empty list adds nothing.
            if (source.CoefficientsMunicipalities != null)
            {
                foreach (VelbeVik.Interface.CoefficientsMunicipality municipality in source.CoefficientsMunicipalities)
                {
                    // Each source municipality yields a fresh business object, so the target never
                    // shares municipality instances with the source.
                    BusinessObjects.CoefficientTax.CoefficientMunicipality targetMunicipality = new BusinessObjects.CoefficientTax.CoefficientMunicipality
                                                                                                 {
                                                                                                     MunicipalityName = municipality.MunicipalityName,
                                                                                                     Coefficient = municipality.Coefficient,
                                                                                                     CoefficientLegalBody = municipality.CoefficientLegalBody,
                                                                                                     CoefficientParishLegalBody = municipality.CoefficientParishLegalBody
                                                                                                 };

                    if (municipality.CoefficientParishes != null)
                    {
                        // Parishes are added to the new municipality before that municipality is
                        // appended to the canton.
                        foreach (VelbeVik.Interface.CoefficientParish parish in municipality.CoefficientParishes)
                        {
                            // Denomination is the only parish value converted rather than copied;
                            // the coefficient and the name are assigned directly.
                            BusinessObjects.CoefficientTax.CoefficientParish targetParish = new BusinessObjects.CoefficientTax.CoefficientParish
                                                                                            {
                                                                                                Coefficient = parish.Coefficient,
                                                                                                Denomination = DenominationTypeConverter.Instance.Convert(parish.Denomination),
                                                                                                ParishName = parish.ParishName
                                                                                            };

                            // Add relies on CoefficientParishes already existing on the newly
                            // constructed municipality, because this mapper never creates that
                            // collection.
                            targetMunicipality.CoefficientParishes.Add(targetParish);
                        }
                    }
                    // Appends rather than replaces, so mapping twice into the same target lists
                    // each municipality twice. The target's CoefficientsMunicipalities collection
                    // must already exist, because the mapper does not create it.
                    target.CoefficientsMunicipalities.Add(targetMunicipality);
                }
            }
        }

        /// <summary>
        /// Performs mapping from <see cref="LorroTia.SelneRel.TaxCalculation.BusinessObjects.CoefficientTax.CoefficientCanton" /> 
        /// to <see cref="VelbeVik.Interface.CoefficientCanton" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        protected override void Perform(BusinessObjects.CoefficientTax.CoefficientCanton source, CoefficientCanton target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            throw new NotImplementedException(" Perform(CoefficientCanton source, VelbeVik.Interface.CoefficientCanton target) ");
        }
    }
}
