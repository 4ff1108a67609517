using System;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.View.ViewModel.FamilyEdit
{
    /// <summary>
    /// Snapshot taken when family editing starts: the family copy and the variant it came from, and the
    /// variant's own (overridden) person values, so a cancel can put them back.
    /// </summary>
    public class BackupFamily
    {
        public BackupFamily(Family clonedFamily, VariantViewModel variantViewModel)
        {
            ClonedFamily = clonedFamily;
            VariantViewModel = variantViewModel;
            var variant = variantViewModel.OasiNonGainful;
            OverriddenPartnership = variant.Partnership;
            OverriddenNameLeading = variant.NameLeading;
            OverriddenGenderLeading = variant.GenderLeading;
            OverriddenDateOfBirthLeading = variant.DateOfBirthLeading;
            OverriddenNameSecond = variant.NameSecond;
            OverriddenGenderSecond = variant.GenderSecond;
            OverriddenDateOfBirthSecond = variant.DateOfBirthSecond;
        }

        public Family ClonedFamily { get; }

        public VariantViewModel VariantViewModel { get; }

        public PartnershipType? OverriddenPartnership { get; }

        public string OverriddenNameLeading { get; }

        public GenderType? OverriddenGenderLeading { get; }

        public DateTime? OverriddenDateOfBirthLeading { get; }

        public string OverriddenNameSecond { get; }

        public GenderType? OverriddenGenderSecond { get; }

        public DateTime? OverriddenDateOfBirthSecond { get; }
    }
}
