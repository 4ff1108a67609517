/*
 * Edits a variant's family through the inherited family manager while keeping a clone taken at
 * construction. Reset replaces the family with a new one from the repository, Cancel reinstates
 * the clone, and Accept pushes the variant's current family into the view model. Each runs inside
 * the variant view model's delayed-recalculation scope.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.FamilyEdit
{
    using System;
    using System.Collections.Generic;

    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.DataManager;
    using LorroTia.SelneRel.Modules.LegalFormManager.View.ViewModel;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;

    public class FamilyEditViewModel : FamilyManagerViewModel
    {
        private readonly BackupFamily backupFamily;

        public FamilyEditViewModel(VariantViewModel variantViewModel, Family family, IList<PartnershipType> partnershipTypes)
            : base(family, partnershipTypes)
        {
            // Cloned before any edit, so Cancel can return to the family as it was when editing
            // began.
            this.backupFamily = new BackupFamily(family.Clone(), variantViewModel);
        }

        /// <summary>
        /// Always returns true. The new family is stored in the variant and then handed to the view
        /// model, so both refer to the same instance.
        /// </summary>
        public bool Reset()
        {
            using (this.RecalcDelayed())
            {
                var family = Repository.Instance.FamilyHelper.CreateFamily();
                this.backupFamily.VariantViewModel.ProvisionVariant.Family = family;
                this.backupFamily.VariantViewModel.SetFamily(family);
            }

            return true;
        }

        public void Cancel()
        {
            using (this.RecalcDelayed())
            {
                this.backupFamily.VariantViewModel.ProvisionVariant.Family = this.backupFamily.ClonedFamily;
                // Children are rebuilt from the clone, because view models built for the edited
                // family would no longer match.
                this.backupFamily.VariantViewModel.ReInitializeChildren(this.backupFamily.ClonedFamily);
            }
        }

        public void Accept()
        {
            using (this.RecalcDelayed())
            {
                // Reads the family back from the variant, so whatever the variant holds after
                // editing becomes the view model's family.
                this.backupFamily.VariantViewModel.SetFamily(this.backupFamily.VariantViewModel.ProvisionVariant.Family);
            }
        }

        /// <summary>
        /// Forwards to the variant view model, so this class's scopes and the variant's own share
        /// one recalculation delay.
        /// </summary>
        public IDisposable RecalcDelayed()
        {
            return this.backupFamily.VariantViewModel.RecalcDelayed();
        }

        public string Title => Resources.FamilyEditTitle;
    }
}
