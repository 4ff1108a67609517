/*
 * Manages the dossier's list of OasiNonGainful variants, together with their pensions, their
 * assets and an optional family. The create methods return objects with fresh ids from IdGenerator
 * without storing them. The add methods put objects into the dossier list or into a calculator's
 * Pensions or Assets. CloneOasiNonGainfulVariant copies a variant, clears its description, and
 * re-keys the copy, its assets, its pensions and its family so it can sit beside the source.
 * Creating and re-keying families goes through the family helper.
 */
using System;
using System.Collections.Generic;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataManager
{
    public class OasiNonGainfulCalculatorRepository : RepositoryBase<OasiNonGainful>
    {
        internal OasiNonGainfulCalculatorRepository()
        {
        }

        public IList<OasiNonGainful> GetOasiNonGainfulVariants()
        {
            return Dossier.OasiNonGainfulCalculators;
        }

        /// <summary>
        /// Null is rejected before the dossier list is touched.
        /// </summary>
        public void AddOasiNonGainful(OasiNonGainful oasiNonGainful)
        {
            if (oasiNonGainful == null)
            {
                throw new ArgumentException("oasiNonGainful");
            }
            Dossier.OasiNonGainfulCalculators.Add(oasiNonGainful);
        }

        public void RemoveOasiNonGainful(OasiNonGainful oasiNonGainful)
        {
            if (oasiNonGainful == null)
            {
                throw new ArgumentException("oasiNonGainful");
            }
            // The bool result of Remove is discarded, so removing a variant that is not in the
            // list has no visible effect here.
            Dossier.OasiNonGainfulCalculators.Remove(oasiNonGainful);
        }

        /// <summary>
        /// Only Id is set. Pensions, assets and a family are added later through
        /// AddPensionToCalculator, AddAssetToCalculator and CreateFamilyToCalculator.
        /// </summary>
        public OasiNonGainful CreateOasiNonGainful()
        {
            var newCalculator = new OasiNonGainful
                                    {
                                        Id = IdGenerator.Instance.GetNewId()
                                    };

            return newCalculator;
        }

        public OasiNonGainful CloneOasiNonGainfulVariant(OasiNonGainful variant)
        {
            if (variant == null)
            {
                throw new ArgumentException("variant");
            }
            OasiNonGainful clonedCalculator = variant.Clone();
            clonedCalculator.Id = IdGenerator.Instance.GetNewId();
            // The copy's Description is cleared, so it does not carry over the source's text.
            clonedCalculator.Description = string.Empty;
            // reset ids.
            clonedCalculator.DossierId = 0;

            clonedCalculator.FamilyId = 0;
            // ForEach from the Extensions namespace hands each asset and pension to its reset
            // helper. The helper gives the item a new id and sets its OasiNonGainfulId to 0.
            clonedCalculator.Assets.ForEach(ResetOasiNonGainfulAssetIds);
            clonedCalculator.Pensions.ForEach(ResetOasiNonGainfulPensionIds);
            clonedCalculator.FamilyId = null;
            // When a family is present, it is re-keyed through Repository.Instance.FamilyHelper
            // and FamilyId is set to the family's new Id. Without a family, FamilyId stays null.
            if (clonedCalculator.Family is not null)
            {
                Repository.Instance.FamilyHelper.ResetFamilyIds(clonedCalculator.Family);
                clonedCalculator.FamilyId = clonedCalculator.Family.Id;
            }
            return clonedCalculator;
        }

        public OasiNonGainfulPension CreatePension()
        {
            return new OasiNonGainfulPension
                       {
                           Id = IdGenerator.Instance.GetNewId()
                       };
        }
        public OasiNonGainfulAsset CreateAsset()
        {
            return new OasiNonGainfulAsset()
                       {
                           Id = IdGenerator.Instance.GetNewId()
                       };
        }

        /// <summary>
        /// The pension is appended as given. It is expected to come from CreatePension, so that it
        /// already has an id.
        /// </summary>
        public void AddPensionToCalculator(OasiNonGainful calculator, OasiNonGainfulPension calculatorPension)
        {
            if (calculator == null)
            {
                throw new ArgumentNullException("calculator");
            }
            if (calculatorPension == null)
            {
                throw new ArgumentNullException("calculatorPension");
            }
            calculator.Pensions.Add(calculatorPension);
        }

        public void AddAssetToCalculator(OasiNonGainful calculator, OasiNonGainfulAsset calculatorAsset)
        {
            if (calculator == null)
            {
                throw new ArgumentNullException("calculator");
            }
            if (calculatorAsset == null)
            {
                throw new ArgumentNullException("calculatorAsset");
            }
            calculator.Assets.Add(calculatorAsset);
        }

        /// <summary>
        /// Replaces any family the calculator had with a new one from a fresh FamilyHelperClass,
        /// and keeps FamilyId equal to that family's Id.
        /// </summary>
        public void CreateFamilyToCalculator(OasiNonGainful calculator)
        {
            if (calculator == null)
            {
                throw new ArgumentNullException("calculator");
            }
            var familyHelperClass = new FamilyHelperClass();
            calculator.Family = familyHelperClass.CreateFamily();
            calculator.FamilyId = calculator.Family.Id;
        }

        /// <summary>
        /// Used by the clone path to give an asset a new id and to set its link to the owning
        /// calculator to 0.
        /// </summary>
        void ResetOasiNonGainfulAssetIds(OasiNonGainfulAsset asset)
        {
            if (asset == null)
            {
                throw new ArgumentNullException("asset");
            }
            asset.Id = IdGenerator.Instance.GetNewId();
            asset.OasiNonGainfulId = 0;
        }

        /// <summary>
        /// Does the same as ResetOasiNonGainfulAssetIds, but for a pension.
        /// </summary>
        void ResetOasiNonGainfulPensionIds(OasiNonGainfulPension pension)
        {
            if (pension == null)
            {
                throw new ArgumentNullException("pension");
            }
            pension.Id = IdGenerator.Instance.GetNewId();
            pension.OasiNonGainfulId = 0;
        }
    }
}
