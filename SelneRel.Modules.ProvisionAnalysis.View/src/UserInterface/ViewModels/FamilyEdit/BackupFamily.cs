/*
 * Pairs a family clone taken before editing with the variant view model it belongs to, so a family
 * edit can later be reverted.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.FamilyEdit
{
    using LorroTia.SelneRel.BusinessObjects;

    public class BackupFamily
    {
        public BackupFamily(Family clonedFamily, VariantViewModel variantViewModel)
        {
            this.ClonedFamily = clonedFamily;
            this.VariantViewModel = variantViewModel;
        }

        public Family ClonedFamily { get; private set; }

        public VariantViewModel VariantViewModel { get; private set; }
    }
}
