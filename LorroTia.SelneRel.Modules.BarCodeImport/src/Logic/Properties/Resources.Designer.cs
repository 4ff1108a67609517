namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        internal static string AssetCashMoney
        {
            get
            {
                return ResourceManager.GetString("AssetCashMoney", resourceCulture);
            }
        }
        
        internal static string AssetCommunityOfHeirs
        {
            get
            {
                return ResourceManager.GetString("AssetCommunityOfHeirs", resourceCulture);
            }
        }
        
        internal static string AssetCosts
        {
            get
            {
                return ResourceManager.GetString("AssetCosts", resourceCulture);
            }
        }
        
        internal static string AssetHeritageLU
        {
            get
            {
                return ResourceManager.GetString("AssetHeritageLU", resourceCulture);
            }
        }
        
        internal static string AssetLotteryStakes
        {
            get
            {
                return ResourceManager.GetString("AssetLotteryStakes", resourceCulture);
            }
        }
        
        internal static string BarcodeImportCorrectionDescriptionAlimoniesPaid
        {
            get
            {
                return ResourceManager.GetString("BarcodeImportCorrectionDescriptionAlimoniesPaid", resourceCulture);
            }
        }
        
        internal static string BarcodeImportCorrectionDescriptionAssistancePaid
        {
            get
            {
                return ResourceManager.GetString("BarcodeImportCorrectionDescriptionAssistancePaid", resourceCulture);
            }
        }
        
        internal static string BarcodeImportCorrectionDescriptionDonationsCharity
        {
            get
            {
                return ResourceManager.GetString("BarcodeImportCorrectionDescriptionDonationsCharity", resourceCulture);
            }
        }
        
        internal static string BarcodeImportCorrectionDescriptionFreeRental
        {
            get
            {
                return ResourceManager.GetString("BarcodeImportCorrectionDescriptionFreeRental", resourceCulture);
            }
        }
        
        internal static string BarcodeImportCorrectionDescriptionHandicap
        {
            get
            {
                return ResourceManager.GetString("BarcodeImportCorrectionDescriptionHandicap", resourceCulture);
            }
        }
        
        internal static string BarcodeImportCorrectionDescriptionHealthExpenses
        {
            get
            {
                return ResourceManager.GetString("BarcodeImportCorrectionDescriptionHealthExpenses", resourceCulture);
            }
        }
        
        internal static string BarcodeImportCorrectionDescriptionOasiDeduction
        {
            get
            {
                return ResourceManager.GetString("BarcodeImportCorrectionDescriptionOasiDeduction", resourceCulture);
            }
        }
        
        internal static string BarcodeImportCorrectionDescriptionPayment3A
        {
            get
            {
                return ResourceManager.GetString("BarcodeImportCorrectionDescriptionPayment3A", resourceCulture);
            }
        }
        
        internal static string BarcodeImportCorrectionDescriptionPoliticalParties
        {
            get
            {
                return ResourceManager.GetString("BarcodeImportCorrectionDescriptionPoliticalParties", resourceCulture);
            }
        }
        
        internal static string BarcodeImportCorrectionFederalDeductionFinancialManagement
        {
            get
            {
                return ResourceManager.GetString("BarcodeImportCorrectionFederalDeductionFinancialManagement", resourceCulture);
            }
        }
        
        internal static string BarcodeImportDeductionFinancialManagement
        {
            get
            {
                return ResourceManager.GetString("BarcodeImportDeductionFinancialManagement", resourceCulture);
            }
        }
        
        internal static string BarcodeImportDefaultAssetDescription
        {
            get
            {
                return ResourceManager.GetString("BarcodeImportDefaultAssetDescription", resourceCulture);
            }
        }
        
        internal static string BarcodeImportMovablePropertyCashValueDescription
        {
            get
            {
                return ResourceManager.GetString("BarcodeImportMovablePropertyCashValueDescription", resourceCulture);
            }
        }
        
        internal static string BarcodeImportSelfEmployedPrimaryIncomeDescriptionBusinessDescription
        {
            get
            {
                return ResourceManager.GetString("BarcodeImportSelfEmployedPrimaryIncomeDescriptionBusinessDescription", resourceCulture);
            }
        }
        
        internal static string BarcodeImportSelfEmployedSecondaryIncomeDescriptionBusinessDescription
        {
            get
            {
                return ResourceManager.GetString("BarcodeImportSelfEmployedSecondaryIncomeDescriptionBusinessDescription", resourceCulture);
            }
        }
        
        internal static string CantonVaudAssetFraisAdministration
        {
            get
            {
                return ResourceManager.GetString("CantonVaudAssetFraisAdministration", resourceCulture);
            }
        }
        
        internal static string CantonVaudAutresActifs
        {
            get
            {
                return ResourceManager.GetString("CantonVaudAutresActifs", resourceCulture);
            }
        }
        
        internal static string CantonVaudBusinessAccesoire
        {
            get
            {
                return ResourceManager.GetString("CantonVaudBusinessAccesoire", resourceCulture);
            }
        }
        
        internal static string CantonVaudBusinessFortunePlacees
        {
            get
            {
                return ResourceManager.GetString("CantonVaudBusinessFortunePlacees", resourceCulture);
            }
        }
        
        internal static string CantonVaudBusinessPrincipale
        {
            get
            {
                return ResourceManager.GetString("CantonVaudBusinessPrincipale", resourceCulture);
            }
        }
        
        internal static string CantonVaudCashMetals
        {
            get
            {
                return ResourceManager.GetString("CantonVaudCashMetals", resourceCulture);
            }
        }
        
        internal static string CantonVaudCorrectionsAllocation
        {
            get
            {
                return ResourceManager.GetString("CantonVaudCorrectionsAllocation", resourceCulture);
            }
        }
        
        internal static string CantonVaudCorrectionsAutresRevenus
        {
            get
            {
                return ResourceManager.GetString("CantonVaudCorrectionsAutresRevenus", resourceCulture);
            }
        }
        
        internal static string CantonVaudCorrectionsMises
        {
            get
            {
                return ResourceManager.GetString("CantonVaudCorrectionsMises", resourceCulture);
            }
        }
        
        internal static string CantonVaudExploitants
        {
            get
            {
                return ResourceManager.GetString("CantonVaudExploitants", resourceCulture);
            }
        }
        
        internal static string CantonVaudFortuneRevenues
        {
            get
            {
                return ResourceManager.GetString("CantonVaudFortuneRevenues", resourceCulture);
            }
        }
        
        internal static string CantonVaudObjetsMobiliers
        {
            get
            {
                return ResourceManager.GetString("CantonVaudObjetsMobiliers", resourceCulture);
            }
        }
        
        internal static string CollectiveCompanyLeadingLU
        {
            get
            {
                return ResourceManager.GetString("CollectiveCompanyLeadingLU", resourceCulture);
            }
        }
        
        internal static string CollectiveCompanySecondLU
        {
            get
            {
                return ResourceManager.GetString("CollectiveCompanySecondLU", resourceCulture);
            }
        }
        
        internal static string CorrectionBusinessLossLU
        {
            get
            {
                return ResourceManager.GetString("CorrectionBusinessLossLU", resourceCulture);
            }
        }
        
        internal static string CorrectionsOtherIncomeLU
        {
            get
            {
                return ResourceManager.GetString("CorrectionsOtherIncomeLU", resourceCulture);
            }
        }
        
        internal static string CorrectionsPermanentBurdenLU
        {
            get
            {
                return ResourceManager.GetString("CorrectionsPermanentBurdenLU", resourceCulture);
            }
        }
        
        internal static string CorrectionsRightOfAbodeDeductionLU
        {
            get
            {
                return ResourceManager.GetString("CorrectionsRightOfAbodeDeductionLU", resourceCulture);
            }
        }
        
        internal static string CorrectionsRightOfAbodeLU
        {
            get
            {
                return ResourceManager.GetString("CorrectionsRightOfAbodeLU", resourceCulture);
            }
        }
        
        internal static string ExceptionTextEnumInvalid
        {
            get
            {
                return ResourceManager.GetString("ExceptionTextEnumInvalid", resourceCulture);
            }
        }
        
        internal static string ExceptionTextNoMapperForCanton
        {
            get
            {
                return ResourceManager.GetString("ExceptionTextNoMapperForCanton", resourceCulture);
            }
        }
        
        internal static string HomeOwnership
        {
            get
            {
                return ResourceManager.GetString("HomeOwnership", resourceCulture);
            }
        }
        
        internal static string IncomeStatement
        {
            get
            {
                return ResourceManager.GetString("IncomeStatement", resourceCulture);
            }
        }
        
        internal static string IncomeStatementFederlCorrection
        {
            get
            {
                return ResourceManager.GetString("IncomeStatementFederlCorrection", resourceCulture);
            }
        }
        
        internal static string IncomeVariantDescriptionLU
        {
            get
            {
                return ResourceManager.GetString("IncomeVariantDescriptionLU", resourceCulture);
            }
        }
        
        internal static string InfoBe
        {
            get
            {
                return ResourceManager.GetString("InfoBe", resourceCulture);
            }
        }
        
        internal static string InfoLu
        {
            get
            {
                return ResourceManager.GetString("InfoLu", resourceCulture);
            }
        }
        
        internal static string InfoSo
        {
            get
            {
                return ResourceManager.GetString("InfoSo", resourceCulture);
            }
        }
        
        internal static string InfoVD
        {
            get
            {
                return ResourceManager.GetString("InfoVD", resourceCulture);
            }
        }
        
        internal static string InfoZh
        {
            get
            {
                return ResourceManager.GetString("InfoZh", resourceCulture);
            }
        }
        
        internal static string LifeInsurance
        {
            get
            {
                return ResourceManager.GetString("LifeInsurance", resourceCulture);
            }
        }
        
        internal static string Mortgage
        {
            get
            {
                return ResourceManager.GetString("Mortgage", resourceCulture);
            }
        }
        
        internal static string MsgCannotReadVersion
        {
            get
            {
                return ResourceManager.GetString("MsgCannotReadVersion", resourceCulture);
            }
        }
        
        internal static string MsgNoBarcodesToRead
        {
            get
            {
                return ResourceManager.GetString("MsgNoBarcodesToRead", resourceCulture);
            }
        }
        
        internal static string OccupationCost
        {
            get
            {
                return ResourceManager.GetString("OccupationCost", resourceCulture);
            }
        }
        
        internal static string OtherAssets
        {
            get
            {
                return ResourceManager.GetString("OtherAssets", resourceCulture);
            }
        }
        
        internal static string PayablesToSuppliers
        {
            get
            {
                return ResourceManager.GetString("PayablesToSuppliers", resourceCulture);
            }
        }
        
        internal static string RealestateRegister
        {
            get
            {
                return ResourceManager.GetString("RealestateRegister", resourceCulture);
            }
        }
        
        internal static string ScanFilterName
        {
            get
            {
                return ResourceManager.GetString("ScanFilterName", resourceCulture);
            }
        }
        
        internal static string SecuritiesAssets
        {
            get
            {
                return ResourceManager.GetString("SecuritiesAssets", resourceCulture);
            }
        }
        
        internal static string TaxableIncomePersonLeading
        {
            get
            {
                return ResourceManager.GetString("TaxableIncomePersonLeading", resourceCulture);
            }
        }
        
        internal static string TaxableIncomePersonSecond
        {
            get
            {
                return ResourceManager.GetString("TaxableIncomePersonSecond", resourceCulture);
            }
        }
        
        internal static string TaxReturnForCantonBern
        {
            get
            {
                return ResourceManager.GetString("TaxReturnForCantonBern", resourceCulture);
            }
        }
        
        internal static string Hint3aAbzug
        {
            get
            {
                return ResourceManager.GetString("Hint3aAbzug", resourceCulture);
            }
        }
        
        internal static string HintAddrCorrisDeductionNotAllowedVermsinfo
        {
            get
            {
                return ResourceManager.GetString("HintAddrCorrisDeductionNotAllowedVermsinfo", resourceCulture);
            }
        }
        
        internal static string HintAssetNofAssets
        {
            get
            {
                return ResourceManager.GetString("HintAssetNofAssets", resourceCulture);
            }
        }
        
        internal static string HintBusinessSideline
        {
            get
            {
                return ResourceManager.GetString("HintBusinessSideline", resourceCulture);
            }
        }
        
        internal static string HintBusinessValue
        {
            get
            {
                return ResourceManager.GetString("HintBusinessValue", resourceCulture);
            }
        }
        
        internal static string HintFederalIncome
        {
            get
            {
                return ResourceManager.GetString("HintFederalIncome", resourceCulture);
            }
        }
        
        internal static string HintInventoryManagementAmountCount
        {
            get
            {
                return ResourceManager.GetString("HintInventoryManagementAmountCount", resourceCulture);
            }
        }
        
        internal static string HintLotteryWinElevenSomething
        {
            get
            {
                return ResourceManager.GetString("HintLotteryWinElevenSomething", resourceCulture);
            }
        }
        
        internal static string HintNotDeductibleAlimonies
        {
            get
            {
                return ResourceManager.GetString("HintNotDeductibleAlimonies", resourceCulture);
            }
        }
        
        internal static string HintNotDeductibleHandicap
        {
            get
            {
                return ResourceManager.GetString("HintNotDeductibleHandicap", resourceCulture);
            }
        }
        
        internal static string HintOtherRealEstates
        {
            get
            {
                return ResourceManager.GetString("HintOtherRealEstates", resourceCulture);
            }
        }
        
        internal static string HintSocialDeductionsAssistance
        {
            get
            {
                return ResourceManager.GetString("HintSocialDeductionsAssistance", resourceCulture);
            }
        }
        
        internal static string HintSocialDeductionsHealthCosts
        {
            get
            {
                return ResourceManager.GetString("HintSocialDeductionsHealthCosts", resourceCulture);
            }
        }
        
        internal static string HintSocialDeductionsTaxReductionCharities
        {
            get
            {
                return ResourceManager.GetString("HintSocialDeductionsTaxReductionCharities", resourceCulture);
            }
        }
        
        internal static string OECD_Format
        {
            get
            {
                return ResourceManager.GetString("OECD_Format", resourceCulture);
            }
        }
        
        internal static string CorrectionAdditionalLotteryCosts
        {
            get
            {
                return ResourceManager.GetString("CorrectionAdditionalLotteryCosts", resourceCulture);
            }
        }
        
        internal static string CorrectionAlimonies
        {
            get
            {
                return ResourceManager.GetString("CorrectionAlimonies", resourceCulture);
            }
        }
        
        internal static string CorrectionAssistancePayed
        {
            get
            {
                return ResourceManager.GetString("CorrectionAssistancePayed", resourceCulture);
            }
        }
        
        internal static string CorrectionDonationCharity
        {
            get
            {
                return ResourceManager.GetString("CorrectionDonationCharity", resourceCulture);
            }
        }
        
        internal static string CorrectionHandicapExpenses
        {
            get
            {
                return ResourceManager.GetString("CorrectionHandicapExpenses", resourceCulture);
            }
        }
        
        internal static string CorrectionHealthExpenses
        {
            get
            {
                return ResourceManager.GetString("CorrectionHealthExpenses", resourceCulture);
            }
        }
        
        internal static string Description3A
        {
            get
            {
                return ResourceManager.GetString("Description3A", resourceCulture);
            }
        }
        
        internal static string DescriptionBank
        {
            get
            {
                return ResourceManager.GetString("DescriptionBank", resourceCulture);
            }
        }
        
        internal static string DescriptionCashValue
        {
            get
            {
                return ResourceManager.GetString("DescriptionCashValue", resourceCulture);
            }
        }
        
        internal static string DescriptionSecurityExpenses
        {
            get
            {
                return ResourceManager.GetString("DescriptionSecurityExpenses", resourceCulture);
            }
        }
        
        internal static string FormatBusinessMainRevenue
        {
            get
            {
                return ResourceManager.GetString("FormatBusinessMainRevenue", resourceCulture);
            }
        }
        
        internal static string FormatBusinessSidelineRevenue
        {
            get
            {
                return ResourceManager.GetString("FormatBusinessSidelineRevenue", resourceCulture);
            }
        }
        
        internal static string KeyUnknownCantonOnProperty
        {
            get
            {
                return ResourceManager.GetString("KeyUnknownCantonOnProperty", resourceCulture);
            }
        }
        
        internal static string StampTypeBol
        {
            get
            {
                return ResourceManager.GetString("StampTypeBol", resourceCulture);
            }
        }
        internal static string bbc
        {
            get
            {
                return ResourceManager.GetString("bbc", resourceCulture);
            }
        }
        
        internal static string bbe
        {
            get
            {
                return ResourceManager.GetString("bbe", resourceCulture);
            }
        }
        
        internal static string bbf
        {
            get
            {
                return ResourceManager.GetString("bbf", resourceCulture);
            }
        }
        
        internal static string bbg
        {
            get
            {
                return ResourceManager.GetString("bbg", resourceCulture);
            }
        }
        
        internal static string bbh
        {
            get
            {
                return ResourceManager.GetString("bbh", resourceCulture);
            }
        }
        
        internal static string bbi
        {
            get
            {
                return ResourceManager.GetString("bbi", resourceCulture);
            }
        }
        
        internal static string bbj
        {
            get
            {
                return ResourceManager.GetString("bbj", resourceCulture);
            }
        }
        
        internal static string bbl
        {
            get
            {
                return ResourceManager.GetString("bbl", resourceCulture);
            }
        }
        
        internal static string bbm
        {
            get
            {
                return ResourceManager.GetString("bbm", resourceCulture);
            }
        }
        
        internal static string bbo
        {
            get
            {
                return ResourceManager.GetString("bbo", resourceCulture);
            }
        }
        
        internal static string bbp
        {
            get
            {
                return ResourceManager.GetString("bbp", resourceCulture);
            }
        }
        
        internal static string bbq
        {
            get
            {
                return ResourceManager.GetString("bbq", resourceCulture);
            }
        }
        
        internal static string bbr
        {
            get
            {
                return ResourceManager.GetString("bbr", resourceCulture);
            }
        }
        
        internal static string bbt
        {
            get
            {
                return ResourceManager.GetString("bbt", resourceCulture);
            }
        }
        
        internal static string bbu
        {
            get
            {
                return ResourceManager.GetString("bbu", resourceCulture);
            }
        }
        
        internal static string bbv
        {
            get
            {
                return ResourceManager.GetString("bbv", resourceCulture);
            }
        }
        
        internal static string bbw
        {
            get
            {
                return ResourceManager.GetString("bbw", resourceCulture);
            }
        }
        
        internal static string bbx
        {
            get
            {
                return ResourceManager.GetString("bbx", resourceCulture);
            }
        }
        
        internal static string bcb
        {
            get
            {
                return ResourceManager.GetString("bcb", resourceCulture);
            }
        }
        
        internal static string bcf
        {
            get
            {
                return ResourceManager.GetString("bcf", resourceCulture);
            }
        }
        
        internal static string bcg
        {
            get
            {
                return ResourceManager.GetString("bcg", resourceCulture);
            }
        }
        
        internal static string bch
        {
            get
            {
                return ResourceManager.GetString("bch", resourceCulture);
            }
        }
        
        internal static string bci
        {
            get
            {
                return ResourceManager.GetString("bci", resourceCulture);
            }
        }
        
        internal static string bcj
        {
            get
            {
                return ResourceManager.GetString("bcj", resourceCulture);
            }
        }
        
        internal static string bck
        {
            get
            {
                return ResourceManager.GetString("bck", resourceCulture);
            }
        }
        
        internal static string bcl
        {
            get
            {
                return ResourceManager.GetString("bcl", resourceCulture);
            }
        }
        
        internal static string bcm
        {
            get
            {
                return ResourceManager.GetString("bcm", resourceCulture);
            }
        }
        
        internal static string bcn
        {
            get
            {
                return ResourceManager.GetString("bcn", resourceCulture);
            }
        }
        
        internal static string bco
        {
            get
            {
                return ResourceManager.GetString("bco", resourceCulture);
            }
        }
        
        internal static string bcr
        {
            get
            {
                return ResourceManager.GetString("bcr", resourceCulture);
            }
        }
        
        internal static string bcs
        {
            get
            {
                return ResourceManager.GetString("bcs", resourceCulture);
            }
        }
        
        internal static string bct
        {
            get
            {
                return ResourceManager.GetString("bct", resourceCulture);
            }
        }
        
        internal static string bcu
        {
            get
            {
                return ResourceManager.GetString("bcu", resourceCulture);
            }
        }
        
        internal static string bcv
        {
            get
            {
                return ResourceManager.GetString("bcv", resourceCulture);
            }
        }
        
        internal static string bcw
        {
            get
            {
                return ResourceManager.GetString("bcw", resourceCulture);
            }
        }
        
        internal static string bcy
        {
            get
            {
                return ResourceManager.GetString("bcy", resourceCulture);
            }
        }
        
        internal static string bcz
        {
            get
            {
                return ResourceManager.GetString("bcz", resourceCulture);
            }
        }
        
        internal static string bda
        {
            get
            {
                return ResourceManager.GetString("bda", resourceCulture);
            }
        }
        
        internal static string bdf
        {
            get
            {
                return ResourceManager.GetString("bdf", resourceCulture);
            }
        }
        
        internal static string bdh
        {
            get
            {
                return ResourceManager.GetString("bdh", resourceCulture);
            }
        }
        
        internal static string bdi
        {
            get
            {
                return ResourceManager.GetString("bdi", resourceCulture);
            }
        }
        
        internal static string bdj
        {
            get
            {
                return ResourceManager.GetString("bdj", resourceCulture);
            }
        }
        
        internal static string bdk
        {
            get
            {
                return ResourceManager.GetString("bdk", resourceCulture);
            }
        }
        
        internal static string bdl
        {
            get
            {
                return ResourceManager.GetString("bdl", resourceCulture);
            }
        }
        
        internal static string BarCodeSampleV15
        {
            get
            {
                return ResourceManager.GetString("BarCodeSampleV15", resourceCulture);
            }
        }
        
        internal static string ConverterDisplayName
        {
            get
            {
                return ResourceManager.GetString("ConverterDisplayName", resourceCulture);
            }
        }
        
        internal static string DescriptionBusinessMain
        {
            get
            {
                return ResourceManager.GetString("DescriptionBusinessMain", resourceCulture);
            }
        }
        
        internal static string DescriptionBusinessSideline
        {
            get
            {
                return ResourceManager.GetString("DescriptionBusinessSideline", resourceCulture);
            }
        }
        
        internal static string DescriptionCash
        {
            get
            {
                return ResourceManager.GetString("DescriptionCash", resourceCulture);
            }
        }
        
        internal static string DescriptionCharity
        {
            get
            {
                return ResourceManager.GetString("DescriptionCharity", resourceCulture);
            }
        }
        
        internal static string DescriptionContributionsMaintenanceRelatives
        {
            get
            {
                return ResourceManager.GetString("DescriptionContributionsMaintenanceRelatives", resourceCulture);
            }
        }
        
        internal static string DescriptionDiseaseAndAccident
        {
            get
            {
                return ResourceManager.GetString("DescriptionDiseaseAndAccident", resourceCulture);
            }
        }
        
        internal static string DescriptionExpensesForFinancialManagement
        {
            get
            {
                return ResourceManager.GetString("DescriptionExpensesForFinancialManagement", resourceCulture);
            }
        }
        
        internal static string DescriptionFinancialManagementCosts
        {
            get
            {
                return ResourceManager.GetString("DescriptionFinancialManagementCosts", resourceCulture);
            }
        }
        
        internal static string DescriptionHandicap
        {
            get
            {
                return ResourceManager.GetString("DescriptionHandicap", resourceCulture);
            }
        }
        
        internal static string DescriptionNoExpensesNotTaxable
        {
            get
            {
                return ResourceManager.GetString("DescriptionNoExpensesNotTaxable", resourceCulture);
            }
        }
        
        internal static string DescriptionPoliticalParties
        {
            get
            {
                return ResourceManager.GetString("DescriptionPoliticalParties", resourceCulture);
            }
        }
        
        internal static string DescriptionProvision
        {
            get
            {
                return ResourceManager.GetString("DescriptionProvision", resourceCulture);
            }
        }
        
        internal static string DescriptionRealEstateOwn
        {
            get
            {
                return ResourceManager.GetString("DescriptionRealEstateOwn", resourceCulture);
            }
        }
        
        internal static string DescriptionSupportedPersons
        {
            get
            {
                return ResourceManager.GetString("DescriptionSupportedPersons", resourceCulture);
            }
        }
        
        internal static string tx_asset__asset_management
        {
            get
            {
                return ResourceManager.GetString("tx_asset__asset_management", resourceCulture);
            }
        }
        
        internal static string tx_asset__building
        {
            get
            {
                return ResourceManager.GetString("tx_asset__building", resourceCulture);
            }
        }
        
        internal static string tx_asset__cash
        {
            get
            {
                return ResourceManager.GetString("tx_asset__cash", resourceCulture);
            }
        }
        
        internal static string tx_asset__disabled
        {
            get
            {
                return ResourceManager.GetString("tx_asset__disabled", resourceCulture);
            }
        }
        
        internal static string tx_asset__donations
        {
            get
            {
                return ResourceManager.GetString("tx_asset__donations", resourceCulture);
            }
        }
        
        internal static string tx_asset__maintenance_payments
        {
            get
            {
                return ResourceManager.GetString("tx_asset__maintenance_payments", resourceCulture);
            }
        }
        
        internal static string tx_asset__medical_expenses
        {
            get
            {
                return ResourceManager.GetString("tx_asset__medical_expenses", resourceCulture);
            }
        }
        
        internal static string tx_asset__political_parties
        {
            get
            {
                return ResourceManager.GetString("tx_asset__political_parties", resourceCulture);
            }
        }
        
        internal static string tx_asset__support
        {
            get
            {
                return ResourceManager.GetString("tx_asset__support", resourceCulture);
            }
        }
        
        internal static string tx_building_exempted_home
        {
            get
            {
                return ResourceManager.GetString("tx_building_exempted_home", resourceCulture);
            }
        }
        
        internal static string tx_correction_3a
        {
            get
            {
                return ResourceManager.GetString("tx_correction_3a", resourceCulture);
            }
        }
        
        internal static string tx_correction_asset_management
        {
            get
            {
                return ResourceManager.GetString("tx_correction_asset_management", resourceCulture);
            }
        }
        
        internal static string tx_signer_03_work_for_oneself
        {
            get
            {
                return ResourceManager.GetString("tx_signer_03_work_for_oneself", resourceCulture);
            }
        }
        
        internal static string tx_signer_03_work_for_oneself_sideline
        {
            get
            {
                return ResourceManager.GetString("tx_signer_03_work_for_oneself_sideline", resourceCulture);
            }
        }
        
        internal static string MortagageYear
        {
            get
            {
                return ResourceManager.GetString("MortagageYear", resourceCulture);
            }
        }
        
        internal static string Anmerkungen
        {
            get
            {
                return ResourceManager.GetString("Anmerkungen", resourceCulture);
            }
        }
        
        internal static string Aktiven
        {
            get
            {
                return ResourceManager.GetString("Aktiven", resourceCulture);
            }
        }
        
        internal static string FremdkapitalUnbesteuert
        {
            get
            {
                return ResourceManager.GetString("FremdkapitalUnbesteuert", resourceCulture);
            }
        }
        
        internal static string FieldValueRepayment
        {
            get
            {
                return ResourceManager.GetString("FieldValueRepayment", resourceCulture);
            }
        }
        
        internal static string FieldValueParticipation
        {
            get
            {
                return ResourceManager.GetString("FieldValueParticipation", resourceCulture);
            }
        }
        
        internal static string FieldValueParticipationExpenses
        {
            get
            {
                return ResourceManager.GetString("FieldValueParticipationExpenses", resourceCulture);
            }
        }
        
        internal static string FieldValueOrdinaryPension
        {
            get
            {
                return ResourceManager.GetString("FieldValueOrdinaryPension", resourceCulture);
            }
        }
        
        internal static string InvalidVersionBlock
        {
            get
            {
                return ResourceManager.GetString("InvalidVersionBlock", resourceCulture);
            }
        }
        
        internal static string barcode_type_schaffiskal
        {
            get
            {
                return ResourceManager.GetString("barcode_type_schaffiskal", resourceCulture);
            }
        }
        
        internal static string barcode_conversion_error
        {
            get
            {
                return ResourceManager.GetString("barcode_conversion_error", resourceCulture);
            }
        }
        
    }
}
