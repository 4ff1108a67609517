/*
 * Stores LobCalculator objects in the dossier's LobCalculators collection, told apart by their
 * IsLight flag. GetCalculator returns the first entry whose IsLight matches. CreateCalculator
 * builds an unstored calculator with a leading and a second data block, each holding its own plan
 * definition. SetCalculator stores a calculator and first drops an existing entry with the same
 * IsLight.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataManager
{
    public class LobCalculatorRepository : RepositoryBase<LobCalculator>
    {
        internal LobCalculatorRepository()
        {
        }

        public LobCalculator GetCalculator(bool isLight)
        {
            // A null collection is treated as empty and returns null, as does a collection that
            // has no calculator of the requested kind.
            if (Dossier.LobCalculators != null)
            {
                return Dossier.LobCalculators.FirstOrDefault(lc => lc.IsLight == isLight);
            }
            return null;
        }
        
        public LobCalculator CreateCalculator(bool isLight)
        {
            var newCalculator = new LobCalculator
                                  {
                                      Id = IdGenerator.Instance.GetNewId(),
                                      IsLight = isLight
                                  };
            LobCalculatorData leadingData = CreateData();
            leadingData.IsLeading = true;
            newCalculator.LobCalculatorDataLeading = leadingData;
            LobCalculatorData secondData = CreateData();
            secondData.IsLeading = false;
            newCalculator.LobCalculatorDataSecond = secondData;

            return newCalculator;
        }

        public void SetCalculator(LobCalculator calculator)
        {
            if (calculator == null)
            {
                throw new ArgumentNullException("calculator");
            }
            // The collection is created on the first store, so GetCalculator may see null before
            // any calculator has been set.
            if (Dossier.LobCalculators == null)
            {
                Dossier.LobCalculators = new Collection<LobCalculator>();
            }
            // Only the first calculator with the same IsLight is removed before the new one is
            // appended. For example, storing a light calculator when one light and one non-light
            // exist leaves the non-light one plus the new light one.
            LobCalculator oldCalc = Dossier.LobCalculators.FirstOrDefault(lc => lc.IsLight == calculator.IsLight);
            if (oldCalc != null)
            {
                Dossier.LobCalculators.Remove(oldCalc);
            }
            Dossier.LobCalculators.Add(calculator);
        }

        /// <summary>
        /// Each data block is created with its own plan definition, and both get fresh ids.
        /// </summary>
        static LobCalculatorData CreateData()
        {
            return new LobCalculatorData
                       {
                           Id = IdGenerator.Instance.GetNewId(),
                           PlanDefinition = CreateDefinition()
                       };
        }

        static LobCalculatorPlanDefinition CreateDefinition()
        {
            return new LobCalculatorPlanDefinition
                       {
                           Id = IdGenerator.Instance.GetNewId()
                       };
        }
    }
}
