/*
 * Maps SchafFiskal barcode data onto the import data model, as the RetrieverBase specialization
 * for SchafFiskalData. GetDossier returns a new Dossier, and GetName supplies the display name
 * from the resources. The helpers copy one person record into a new Family's leading person and
 * pick a children-habitation type from a flag. No fields are kept, so the calls do not depend on
 * each other's order.
 */
using LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2;
using LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DataModel = LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Dossier
{
    class RetrieverSchafFiskal : RetrieverBase<SchafFiskalData>
    {
        protected override DataModel.Dossier GetDossier(SchafFiskalData barCodeData)
        {
            DataModel.Dossier dossier = new DataModel.Dossier();
            return dossier;
        }

        public override string GetName()
        {
            return Properties.Resources.barcode_type_schaffiskal;
        }

        private Family GetFamily(SchafFiskalData barCodeData, SchafFiskalPerson baseData)
        {
            Family family = new Family();

            // PersonLeading is dereferenced straight away, so the Family constructor must have
            // created it.
            family.PersonLeading.FirstName = baseData.FirstName;
            family.PersonLeading.LastName = baseData.LastName;
            family.PersonLeading.DateOfBirth = baseData.DateOfBirth;
            family.PersonLeading.City = baseData.City;

            // The zip is copied only when present and is narrowed to short. Otherwise the leading
            // person's Zip keeps whatever value the new Family gave it.
            if (baseData.Zip.HasValue)
            {
                family.PersonLeading.Zip = (short)baseData.Zip.Value;
            }
            return family;
        }

        private Collection<Child> GetChildren(ICollection<SchafFiskalChild> children)
        {
            Collection<Child> retChildren = new Collection<DataModel.Child>();
            return retChildren;
        }

        private void SetIncomeVariant(SchafFiskalData barCodeData, IncomeVariant incomeVariant)
        {
        }

        private ChildrenHabitationType GetChildrenHabitationType(bool hasCommonHabitation)
        {
            // For example, true yields WithPersonLeadingForMarriedCouple and false yields
            // WithPersonLeading.
            return hasCommonHabitation ? ChildrenHabitationType.WithPersonLeadingForMarriedCouple : ChildrenHabitationType.WithPersonLeading;
        }
    }
}
