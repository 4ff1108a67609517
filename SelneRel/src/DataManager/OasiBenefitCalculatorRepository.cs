/*
 * Manages the dossier's single OasiBenefitCalculator and its two definitions. CreateCalculator
 * builds an unstored calculator whose leading and second definitions each get a new id and a
 * matching IsLeading flag; SetCalculator stores it. SetDefinitionLeading and SetDefinitionSecond
 * replace one definition on the calculator already in the dossier, so SetCalculator must have been
 * called before them.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataManager
{
    public class OasiBenefitCalculatorRepository : RepositoryBase<OasiBenefitCalculator>
    {
        internal OasiBenefitCalculatorRepository()
        {
        }

        public OasiBenefitCalculator GetCalculator()
        {
            return Dossier.OasiBenefitCalculator;
        }
        public OasiBenefitCalculator CreateCalculator()
        {
            var newCalculator = new OasiBenefitCalculator
            {
                Id = IdGenerator.Instance.GetNewId()
            };
            OasiBenefitCalculatorDefinition leadingDefinition = CreateDefinition();
            leadingDefinition.IsLeading = true;
            newCalculator.OasiBenefitCalculatorDefinitionLeading = leadingDefinition;
            OasiBenefitCalculatorDefinition secondDefinition = CreateDefinition();
            secondDefinition.IsLeading = false;
            newCalculator.OasiBenefitCalculatorDefinitionSecond = secondDefinition;

            return newCalculator;
        }

        /// <summary>
        /// The flag is forced to true, so a definition moved here from the second slot reads as
        /// leading. A null definition is accepted and empties the slot.
        /// </summary>
        public void SetDefinitionLeading(OasiBenefitCalculatorDefinition definition)
        {
            if (definition != null)
            {
                definition.IsLeading = true;
            }
            Dossier.OasiBenefitCalculator.OasiBenefitCalculatorDefinitionLeading = definition;
        }

        /// <summary>
        /// Works like SetDefinitionLeading, except that IsLeading is forced to false.
        /// </summary>
        public void SetDefinitionSecond(OasiBenefitCalculatorDefinition definition)
        {
            if (definition != null)
            {
                definition.IsLeading = false;
            }
            Dossier.OasiBenefitCalculator.OasiBenefitCalculatorDefinitionSecond = definition;
        }

        public void SetCalculator(OasiBenefitCalculator calculator)
        {
            if (calculator == null)
            {
                throw new ArgumentNullException("calculator");
            }
            
            Dossier.OasiBenefitCalculator = calculator;
        }

        /// <summary>
        /// Returns a definition that has only a new id. CreateCalculator sets its IsLeading.
        /// </summary>
        OasiBenefitCalculatorDefinition CreateDefinition()
        {
            return new OasiBenefitCalculatorDefinition
            {
                Id = IdGenerator.Instance.GetNewId()
            };
        }
    }
}
