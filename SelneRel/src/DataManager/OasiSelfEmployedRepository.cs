/*
 * Manages the dossier's list of OasiSelfEmployed calculators, each holding an equity capital part
 * and a relevant income part. CreateOasiSelfEmployed builds an unstored calculator with both parts
 * present and fresh ids for all three objects. Add and Remove change the dossier list.
 * CloneOasiSelfEmployed copies a calculator, then re-keys the copy and whichever parts it has,
 * setting their back links to 0, so the copy can be added beside the source.
 */
using System;
using System.Collections.Generic;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataManager
{
    public class OasiSelfEmployedRepository : RepositoryBase<OasiSelfEmployed>
    {
        internal OasiSelfEmployedRepository()
        {
        }
        public IList<OasiSelfEmployed> GetOasiSelfEmployedVariants()
        {
            return Dossier.OasiSelfEmployedCalculators;
        }

        /// <summary>
        /// Null is rejected before the dossier list is touched.
        /// </summary>
        public void AddOasiSelfEmployed(OasiSelfEmployed oasiSelfEmployed)
        {
            if (oasiSelfEmployed == null)
            {
                throw new ArgumentNullException("oasiSelfEmployed");
            }
            Dossier.OasiSelfEmployedCalculators.Add(oasiSelfEmployed);
        }

        public void RemoveOasiSelfEmployed(OasiSelfEmployed oasiSelfEmployed)
        {
            if (oasiSelfEmployed == null)
            {
                throw new ArgumentNullException("oasiSelfEmployed");
            }
            // The bool result of Remove is discarded, so removing a calculator that is not in the
            // list has no visible effect here.
            Dossier.OasiSelfEmployedCalculators.Remove(oasiSelfEmployed);
        }

        public OasiSelfEmployed CloneOasiSelfEmployed(OasiSelfEmployed oasiSelfEmployed)
        {
            if (oasiSelfEmployed == null)
            {
                throw new ArgumentNullException("oasiSelfEmployed");
            }
            OasiSelfEmployed clone = oasiSelfEmployed.Clone();
            clone.Id = IdGenerator.Instance.GetNewId();
            // reset ids.
            clone.DossierId = 0;
            // Either part may be null, so each is checked first. A part that exists gets a new Id,
            // and its OasiSelfEmployedId is set to 0.
            if (clone.EquityCapital is not null)
            {
                clone.EquityCapital.Id = IdGenerator.Instance.GetNewId();
                clone.EquityCapital.OasiSelfEmployedId = 0;
            }
            if (clone.RelevantIncome is not null)
            {
                clone.RelevantIncome.Id = IdGenerator.Instance.GetNewId();
                clone.RelevantIncome.OasiSelfEmployedId = 0;
            }

            return clone;
        }

        /// <summary>
        /// Both parts are created up front, so a new calculator never starts with EquityCapital or
        /// RelevantIncome null. Each of the three objects draws its own id.
        /// </summary>
        public OasiSelfEmployed CreateOasiSelfEmployed()
        {
            var newCalculator = new OasiSelfEmployed
            {
                Id = IdGenerator.Instance.GetNewId(),
                EquityCapital = new OasiSelfEmployedEquityCapital
                {
                    Id = IdGenerator.Instance.GetNewId()
                },
                RelevantIncome = new OasiSelfEmployedRelevantIncome
                {
                    Id = IdGenerator.Instance.GetNewId()
                }
            };

            return newCalculator;
        }
    }
}
