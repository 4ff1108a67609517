namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal partial class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CantonCellName {
            get {
                return ResourceManager.GetString("CantonCellName", resourceCulture);
            }
        }

        internal static string CantonLabelText {
            get {
                return ResourceManager.GetString("CantonLabelText", resourceCulture);
            }
        }

        internal static string CantonLegalBodyMigrationCellName {
            get {
                return ResourceManager.GetString("CantonLegalBodyMigrationCellName", resourceCulture);
            }
        }

        internal static string CantonMigrationCellName {
            get {
                return ResourceManager.GetString("CantonMigrationCellName", resourceCulture);
            }
        }

        internal static string ChildrenCountCellName {
            get {
                return ResourceManager.GetString("ChildrenCountCellName", resourceCulture);
            }
        }

        internal static string ChildrenCountLabelText {
            get {
                return ResourceManager.GetString("ChildrenCountLabelText", resourceCulture);
            }
        }

        internal static string ChildrenCountMigrationCellName {
            get {
                return ResourceManager.GetString("ChildrenCountMigrationCellName", resourceCulture);
            }
        }

        internal static string DegreeOfRelationshipCellName {
            get {
                return ResourceManager.GetString("DegreeOfRelationshipCellName", resourceCulture);
            }
        }

        internal static string DegreeOfRelationshipLabelText {
            get {
                return ResourceManager.GetString("DegreeOfRelationshipLabelText", resourceCulture);
            }
        }

        internal static string DegreeOfRelationshipMigrationCellName {
            get {
                return ResourceManager.GetString("DegreeOfRelationshipMigrationCellName", resourceCulture);
            }
        }

        internal static string DenominationLabelText {
            get {
                return ResourceManager.GetString("DenominationLabelText", resourceCulture);
            }
        }

        internal static string DenominationLeadingCellName {
            get {
                return ResourceManager.GetString("DenominationLeadingCellName", resourceCulture);
            }
        }

        internal static string DenominationLeadingLabelText {
            get {
                return ResourceManager.GetString("DenominationLeadingLabelText", resourceCulture);
            }
        }

        internal static string DenominationLeadingMigrationCellName {
            get {
                return ResourceManager.GetString("DenominationLeadingMigrationCellName", resourceCulture);
            }
        }

        internal static string DenominationSecondCellName {
            get {
                return ResourceManager.GetString("DenominationSecondCellName", resourceCulture);
            }
        }

        internal static string DenominationSecondLabelText {
            get {
                return ResourceManager.GetString("DenominationSecondLabelText", resourceCulture);
            }
        }

        internal static string DenominationSecondMigrationCellName {
            get {
                return ResourceManager.GetString("DenominationSecondMigrationCellName", resourceCulture);
            }
        }

        internal static string ErrorMessageTaxAnalyzerNotLicensed {
            get {
                return ResourceManager.GetString("ErrorMessageTaxAnalyzerNotLicensed", resourceCulture);
            }
        }
        
        internal static string ErrorMessageTemplateNotLicensed {
            get {
                return ResourceManager.GetString("ErrorMessageTemplateNotLicensed", resourceCulture);
            }
        }
        
        internal static string GenderLeadingCellName {
            get {
                return ResourceManager.GetString("GenderLeadingCellName", resourceCulture);
            }
        }
        
        internal static string GenderLeadingLabelText {
            get {
                return ResourceManager.GetString("GenderLeadingLabelText", resourceCulture);
            }
        }
        
        internal static string GenderLeadingMigrationCellName {
            get {
                return ResourceManager.GetString("GenderLeadingMigrationCellName", resourceCulture);
            }
        }
        
        internal static string GenderSecondCellName {
            get {
                return ResourceManager.GetString("GenderSecondCellName", resourceCulture);
            }
        }
        
        internal static string GenderSecondLabelText {
            get {
                return ResourceManager.GetString("GenderSecondLabelText", resourceCulture);
            }
        }
        
        internal static string GenderSecondMigrationCellName {
            get {
                return ResourceManager.GetString("GenderSecondMigrationCellName", resourceCulture);
            }
        }
        
        internal static string LanguageEnumEnglish {
            get {
                return ResourceManager.GetString("LanguageEnumEnglish", resourceCulture);
            }
        }
        
        internal static string LanguageEnumFrench {
            get {
                return ResourceManager.GetString("LanguageEnumFrench", resourceCulture);
            }
        }
        
        internal static string LanguageEnumGerman {
            get {
                return ResourceManager.GetString("LanguageEnumGerman", resourceCulture);
            }
        }
        
        internal static string LanguageEnumItalian {
            get {
                return ResourceManager.GetString("LanguageEnumItalian", resourceCulture);
            }
        }

        internal static string LegalFormCellName {
            get {
                return ResourceManager.GetString("LegalFormCellName", resourceCulture);
            }
        }

        internal static string LegalFormLabelText {
            get {
                return ResourceManager.GetString("LegalFormLabelText", resourceCulture);
            }
        }

        internal static string LegalFormMigrationCellName {
            get {
                return ResourceManager.GetString("LegalFormMigrationCellName", resourceCulture);
            }
        }

        internal static string MunicipalityCellName {
            get {
                return ResourceManager.GetString("MunicipalityCellName", resourceCulture);
            }
        }

        internal static string MunicipalityLabelText {
            get {
                return ResourceManager.GetString("MunicipalityLabelText", resourceCulture);
            }
        }

        internal static string MunicipalityLegalBodyMigrationCellName {
            get {
                return ResourceManager.GetString("MunicipalityLegalBodyMigrationCellName", resourceCulture);
            }
        }

        internal static string MunicipalityMigrationCellName {
            get {
                return ResourceManager.GetString("MunicipalityMigrationCellName", resourceCulture);
            }
        }

        internal static string ParishLabelText {
            get {
                return ResourceManager.GetString("ParishLabelText", resourceCulture);
            }
        }
        
        internal static string ParishLeadingCellName {
            get {
                return ResourceManager.GetString("ParishLeadingCellName", resourceCulture);
            }
        }
        
        internal static string ParishLeadingLabelText {
            get {
                return ResourceManager.GetString("ParishLeadingLabelText", resourceCulture);
            }
        }
        
        internal static string ParishLeadingMigrationCellName {
            get {
                return ResourceManager.GetString("ParishLeadingMigrationCellName", resourceCulture);
            }
        }
        
        internal static string ParishSecondCellName {
            get {
                return ResourceManager.GetString("ParishSecondCellName", resourceCulture);
            }
        }
        
        internal static string ParishSecondLabelText {
            get {
                return ResourceManager.GetString("ParishSecondLabelText", resourceCulture);
            }
        }
        
        internal static string ParishSecondMigrationCellName {
            get {
                return ResourceManager.GetString("ParishSecondMigrationCellName", resourceCulture);
            }
        }

        internal static string PartnershipTypeCellName {
            get {
                return ResourceManager.GetString("PartnershipTypeCellName", resourceCulture);
            }
        }

        internal static string PartnershipTypeLabelText {
            get {
                return ResourceManager.GetString("PartnershipTypeLabelText", resourceCulture);
            }
        }

        internal static string PartnershipTypeMigrationCellName {
            get {
                return ResourceManager.GetString("PartnershipTypeMigrationCellName", resourceCulture);
            }
        }
        
        internal static string PublicKey {
            get {
                return ResourceManager.GetString("PublicKey", resourceCulture);
            }
        }
        
        internal static string TaxParamNotFound {
            get {
                return ResourceManager.GetString("TaxParamNotFound", resourceCulture);
            }
        }
        
        internal static string VariantKeyIA {
            get {
                return ResourceManager.GetString("VariantKeyIA", resourceCulture);
            }
        }
        
        internal static string VariantKeyIG {
            get {
                return ResourceManager.GetString("VariantKeyIG", resourceCulture);
            }
        }
        
        internal static string VariantKeyPfC {
            get {
                return ResourceManager.GetString("VariantKeyPfC", resourceCulture);
            }
        }
        
        internal static string VariantKeyPvC {
            get {
                return ResourceManager.GetString("VariantKeyPvC", resourceCulture);
            }
        }
        
        internal static string VariantKeyRG {
            get {
                return ResourceManager.GetString("VariantKeyRG", resourceCulture);
            }
        }
        
        internal static string VariantTypeIncomeAsset {
            get {
                return ResourceManager.GetString("VariantTypeIncomeAsset", resourceCulture);
            }
        }
        
        internal static string VariantTypeInheritanceGift {
            get {
                return ResourceManager.GetString("VariantTypeInheritanceGift", resourceCulture);
            }
        }
        
        internal static string VariantTypeMigration {
            get {
                return ResourceManager.GetString("VariantTypeMigration", resourceCulture);
            }
        }
        
        internal static string VariantTypeProfitCapital {
            get {
                return ResourceManager.GetString("VariantTypeProfitCapital", resourceCulture);
            }
        }
        
        internal static string VariantTypeProvidenceCapital {
            get {
                return ResourceManager.GetString("VariantTypeProvidenceCapital", resourceCulture);
            }
        }
        
        internal static string VariantTypeRealestateGain {
            get {
                return ResourceManager.GetString("VariantTypeRealestateGain", resourceCulture);
            }
        }
        
        internal static string WithSecondPillarCellName {
            get {
                return ResourceManager.GetString("WithSecondPillarCellName", resourceCulture);
            }
        }
        
        internal static string WithSecondPillarLabelText {
            get {
                return ResourceManager.GetString("WithSecondPillarLabelText", resourceCulture);
            }
        }
        
        internal static string WithSecondPillarMigrationCellName {
            get {
                return ResourceManager.GetString("WithSecondPillarMigrationCellName", resourceCulture);
            }
        }

        internal static string YearCellName {
            get {
                return ResourceManager.GetString("YearCellName", resourceCulture);
            }
        }

        internal static string YearLabelText {
            get {
                return ResourceManager.GetString("YearLabelText", resourceCulture);
            }
        }

        internal static string YearMigrationCellName {
            get {
                return ResourceManager.GetString("YearMigrationCellName", resourceCulture);
            }
        }
    }
}
