/*
 * Adds a SQLite schema migration with two steps that Up runs in a fixed order. First
 * CreateProvisionDataStructure drops and recreates the whole set of Provision tables and their
 * indexes in one SQL batch. Then Up rebuilds three existing OasiNonGainfulCalculator tables so
 * that it can drop columns and add AdministrationCostRate. Each step runs as its own command from
 * the supplied ICommandFactory, and the first must finish without throwing before the second is
 * sent. Down throws, so the migration only moves forward, and data in the dropped columns is lost.
 */
using System.Data.Common;
using Devart.Data.SQLite;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Tags this class with migration number 136. The class keeps no fields, so each call works
    /// only through the command factory it is given.
    /// </summary>
    [MigrationVersion(136)]
    internal class Migration136 : IDbMigration
    {
        /// <summary>
        /// Applies the migration by running two SQL batches in sequence: the Provision tables
        /// first, then the rebuild of the calculator tables. If the first batch throws, the
        /// exception leaves Up before the second command is created, so the calculator tables stay
        /// as they were. This method opens no transaction of its own.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // Runs before the calculator rebuild. Its script starts every table with DROP TABLE IF
            // EXISTS, so any rows already in those Provision tables are discarded each time it
            // runs.
            CreateProvisionDataStructure(commandFactory);
            // A fresh command is created for this batch and disposed by the using block once
            // ExecuteNonQuery returns or throws.
            using (var command = commandFactory.CreateCommand())
            {
                // Each of the three tables is rebuilt the same way: rename it to a name ending in
                // Old, create the new definition under the original name, copy the kept columns
                // across, then drop the Old table. Columns left out of the new CREATE TABLE and
                // the SELECT are lost for good. The parent OasiNonGainfulCalculators table is
                // rebuilt first, then Assets and Pensions, whose new definitions reference the
                // parent by its original name. Id is copied explicitly, so child
                // OasiNonGainfulCalculatorId values still point at the same parent rows after the
                // copy.
                command.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- -> Add  column OasiNonGainfulCalculators -> AdministrationCostRate
                    -- -> Drop column OasiNonGainfulCalculators -> AllowanceRetiredLeading
                    -- -> Drop column OasiNonGainfulCalculators -> AllowanceRetiredSecond
                    -- -> Drop column OasiNonGainfulCalculators -> OasiContributionEmploymentLeading
                    -- -> Drop column OasiNonGainfulCalculators -> OasiContributionEmploymentSecond
                    -- -> Drop column OasiNonGainfulCalculators -> RetiredDateLeading
                    -- -> Drop column OasiNonGainfulCalculators -> RetiredDateSecond

                    -- -> Drop column OasiNonGainfulCalculatorAssets -> ReportingDate
                    -- -> Drop column OasiNonGainfulCalculatorAssets -> TotalValue

                    -- -> Drop column OasiNonGainfulCalculatorPensions -> PeriodStart
                    -- -> Drop column OasiNonGainfulCalculatorPensions -> PeriodEnd
                    -- -> Drop column OasiNonGainfulCalculatorPensions -> TotalValue
                    --------------------------------------------------------------------------------------------------------

                    ALTER TABLE OasiNonGainfulCalculators  RENAME TO OasiNonGainfulCalculatorsOld;

                    CREATE TABLE OasiNonGainfulCalculators ( 
                        Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        Year INTEGER NOT NULL,
                        IsFullyEmployedLeading boolean NOT NULL,
                        IsFullyEmployedSecond boolean NOT NULL,
                        HasDomicileOutsideChLeading boolean NOT NULL,
                        HasDomicileOutsideChSecond boolean NOT NULL,
                        GrossIncomeLeading decimal(18,2) NOT NULL,
                        GrossIncomeSecond decimal(18,2) NOT NULL,
                        ArrivalChLeading datetime NULL,
                        ArrivalChSecond datetime NULL,
                        DepartureChLeading datetime NULL,
                        DepartureChSecond datetime NULL,
                        DeceaseDateLeading datetime NULL,
                        DeceaseDateSecond datetime NULL,
                        AdministrationCostRate decimal(18,2) NULL,
                        DossierId INTEGER NOT NULL,
                        FamilyId INTEGER NULL,
                        FOREIGN KEY (DossierId) REFERENCES Dossiers (Id) ON DELETE CASCADE,
                        FOREIGN KEY (FamilyId) REFERENCES Families (Id) ON DELETE NO ACTION
                    );

                    INSERT INTO OasiNonGainfulCalculators 
                    (
                        Id,
                        Year,
                        IsFullyEmployedLeading,
                        IsFullyEmployedSecond,
                        HasDomicileOutsideChLeading,
                        HasDomicileOutsideChSecond,
                        GrossIncomeLeading,
                        GrossIncomeSecond,
                        ArrivalChLeading,
                        ArrivalChSecond,
                        DepartureChLeading,
                        DepartureChSecond,
                        DeceaseDateLeading,
                        DeceaseDateSecond,
                        AdministrationCostRate,
                        DossierId,
                        FamilyId
                    )
                    SELECT
                        Id,
                        Year,
                        IsFullyEmployedLeading,
                        IsFullyEmployedSecond,
                        HasDomicileOutsideChLeading,
                        HasDomicileOutsideChSecond,
                        GrossIncomeLeading,
                        GrossIncomeSecond,
                        ArrivalChLeading,
                        ArrivalChSecond,
                        DepartureChLeading,
                        DepartureChSecond,
                        DeceaseDateLeading,
                        DeceaseDateSecond,
                        NULL,
                        DossierId,
                        FamilyId
                    FROM OasiNonGainfulCalculatorsOld;

                    DROP TABLE IF EXISTS OasiNonGainfulCalculatorsOld;              



                    ALTER TABLE OasiNonGainfulCalculatorAssets RENAME TO OasiNonGainfulCalculatorAssetsOld;

                    CREATE TABLE OasiNonGainfulCalculatorAssets ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      SavingsAccounts decimal(18,2) NOT NULL,
                      Securities decimal(18,2) NOT NULL,
                      AssetsWithUsufruct decimal(18,2) NULL,
                      RealEstateNetAssets decimal(18,2) NOT NULL,
                      TotalValueOverridden decimal(18,2) NULL,
                      OasiNonGainfulCalculatorId INTEGER NOT NULL,
                      FOREIGN KEY (OasiNonGainfulCalculatorId) REFERENCES OasiNonGainfulCalculators (Id) ON DELETE CASCADE
                    );

                    INSERT INTO OasiNonGainfulCalculatorAssets 
                    (
                        Id,
                        SavingsAccounts,
                        Securities,
                        AssetsWithUsufruct,
                        RealEstateNetAssets,
                        TotalValueOverridden,
                        OasiNonGainfulCalculatorId
                    )
                    SELECT
                        Id,
                        SavingsAccounts,
                        Securities,
                        AssetsWithUsufruct,
                        RealEstateNetAssets,
                        TotalValueOverridden,
                        OasiNonGainfulCalculatorId
                    FROM OasiNonGainfulCalculatorAssetsOld;

                    DROP TABLE IF EXISTS OasiNonGainfulCalculatorAssetsOld;              



                    ALTER TABLE OasiNonGainfulCalculatorPensions RENAME TO OasiNonGainfulCalculatorPensionsOld;

                    CREATE TABLE OasiNonGainfulCalculatorPensions ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      Pensions decimal(18,2) NOT NULL,
                      Alimonies decimal(18,2) NOT NULL,
                      PensionsDependentChildren decimal(18,2) NOT NULL,
                      DailyAllowancesSichnessAccident decimal(18,2) NOT NULL,
                      Scholarships decimal(18,2) NOT NULL,
                      RentValueApptFreeOfCharge decimal(18,2) NOT NULL,
                      RegularAllocation decimal(18,2) NOT NULL,
                      StopGapAnnuity decimal(18,2) NOT NULL,
                      UnemploymentBenefits decimal(18,2) NOT NULL,
                      BusinessIncomeOutsideCh decimal(18,2) NOT NULL,
                      TotalValueOverridden decimal(18,2)  NULL,
                      OasiNonGainfulCalculatorId INTEGER NOT NULL,
                      FOREIGN KEY (OasiNonGainfulCalculatorId) REFERENCES OasiNonGainfulCalculators (Id) ON DELETE CASCADE
                    );

                    INSERT INTO OasiNonGainfulCalculatorPensions 
                    (
                        Id,
                        Pensions,
                        Alimonies,
                        PensionsDependentChildren,
                        DailyAllowancesSichnessAccident,
                        Scholarships,
                        RentValueApptFreeOfCharge,
                        RegularAllocation,
                        StopGapAnnuity,
                        UnemploymentBenefits,
                        BusinessIncomeOutsideCh,
                        TotalValueOverridden,
                        OasiNonGainfulCalculatorId
                    )
                    SELECT
                        Id,
                        Pensions,
                        Alimonies,
                        PensionsDependentChildren,
                        DailyAllowancesSichnessAccident,
                        Scholarships,
                        RentValueApptFreeOfCharge,
                        RegularAllocation,
                        StopGapAnnuity,
                        UnemploymentBenefits,
                        BusinessIncomeOutsideCh,
                        TotalValueOverridden,
                        OasiNonGainfulCalculatorId
                    FROM OasiNonGainfulCalculatorPensionsOld;

                    DROP TABLE IF EXISTS OasiNonGainfulCalculatorPensionsOld;      
                ";

                // Sends the whole multi-statement script as one command text. Statements run in
                // written order, so a failure partway can leave some tables already renamed or
                // rebuilt. With AUTOINCREMENT, inserting explicit Ids moves the table's
                // sqlite_sequence entry up to the largest copied Id. For example, if the copied
                // Ids are 1, 2 and 5, the next new row gets Id 6 and no earlier key is reused.
                // AdministrationCostRate is filled with NULL for every copied row, and its column
                // allows NULL for that reason.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Builds the Provision schema in one SQL batch. ProvisionVariants hangs off Dossiers and
        /// Families. ProvisionGeneralSettings and Provision hang off a variant. Provision in turn
        /// owns the detail tables: personal settings, earned income, employment, accident and
        /// daily-allowance insurance, assets, first pillar, Lob and third pillar. Those detail
        /// tables own further child tables.
        /// </summary>
        private void CreateProvisionDataStructure(ICommandFactory commandFactory)
        {
            // Uses its own command, disposed when the batch finishes or throws.
            using (var command = commandFactory.CreateCommand())
            {
                // Every table and index is preceded by DROP ... IF EXISTS, so the script also runs
                // when none of them exist yet. Running it again leaves the same empty tables. Some
                // tables name parents that are created later in the script, for example
                // AccidentInsurance references AccidentInsuranceDetails and Employment, and
                // ThirdPillarAccount references ThirdPillarDetails. SQLite accepts this because
                // foreign keys are only checked when rows change. When SQLite foreign key
                // enforcement is on, deleting a Dossier cascades down through ProvisionVariants,
                // Provision and every CASCADE child below it. Deleting a Family still referenced
                // by FamilyId is rejected under NO ACTION.
                command.CommandText = @"

                DROP TABLE IF EXISTS ProvisionVariants;
                CREATE TABLE ProvisionVariants(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    Description text NULL,
                    DateOfAnalysis datetime NOT NULL,
                    DossierId INTEGER NOT NULL,
                    FamilyId INTEGER NULL,
                    OasiCalculationMethodType INTEGER NOT NULL,
                    IncomeAssetVariantId INTEGER NULL,
                    FOREIGN KEY(DossierId) REFERENCES Dossiers(Id) ON DELETE CASCADE,
                    FOREIGN KEY(FamilyId) REFERENCES Families(Id) ON DELETE NO ACTION
                    );

                DROP TABLE IF EXISTS ProvisionGeneralSettings;
                CREATE TABLE ProvisionGeneralSettings(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    InterestOnCapitalRate decimal(18, 2) NOT NULL,
                    InflationRate decimal(18, 2) NOT NULL,
                    WithAssets boolean NOT NULL,
                    WithOffers boolean NOT NULL,
                    WithSpouseBenefits boolean NOT NULL,
                    WithShortTermDisability boolean NOT NULL,
                    ProvisionVariantId INTEGER NOT NULL,
                    FOREIGN KEY(ProvisionVariantId) REFERENCES ProvisionVariants(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS Provision;
                CREATE TABLE Provision(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    IsLeading boolean NOT NULL,
                    GrossIncomeTotal decimal(18, 2) NULL,
                    EmploymentTypeValue INTEGER NULL,
                    OasiCalculationMethodType INTEGER NULL,
                    OasiIncomeBeforeMarriage decimal(18, 2) NULL,
                    OasiIncomeDuringMarriage decimal(18, 2) NULL,
                    OasiIncomeUntilRetirement decimal(18, 2) NULL,
                    LobExistingCapitalTotal decimal(18, 2) NULL,
                    LobRetirementCapitalTotal decimal(18, 2) NULL,
                    LobSurvivorsPensionIllnessTotal decimal(18, 2) NULL,
                    LobDisabilityPensionIllnessTotal decimal(18, 2) NULL,
                    ThirdPillarAnnualPremiumTotal decimal(18, 2) NULL,
                    ThirdPillarExistingCapitalTotal decimal(18, 2) NULL,
                    ThirdPillarRetirementCapitalTotal decimal(18, 2) NULL,
                    ThirdPillarDisabilityPensionTotal decimal(18, 2) NULL,
                    ThirdPillarDeathCapitalTotal decimal(18, 2) NULL,
                    AssetsTotal decimal(18, 2) NULL,
                    AssetsIncomeTotal decimal(18, 2) NULL,
                    ProvisionVariantId INTEGER NOT NULL,
                    FOREIGN KEY(ProvisionVariantId) REFERENCES ProvisionVariants(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS ProvisionPersonalSettings;
                CREATE TABLE ProvisionPersonalSettings(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    RetirementAge INTEGER NULL,
                    IncomeBeforeRetirement decimal(18, 2) NULL,
                    RetirementNeedsRate decimal(18, 2) NOT NULL,
                    IncomeToday decimal(18, 2) NULL,
                    DisabilityNeedsRate decimal(18, 2) NOT NULL,
                    DeathNeedsRate decimal(18, 2) NOT NULL,
                    GapCalculationTypeRetirement INTEGER NOT NULL,
                    GapCalculationRetirementUntilAge INTEGER NULL,
                    GapCalculationTypeDisability INTEGER NOT NULL,
                    GapCalculationDisabilityUntilAge INTEGER NULL,
                    GapCalculationTypeDeath INTEGER NOT NULL,
                    GapCalculationDeathUntilAgeSpouse INTEGER NULL,
                    ProvisionId INTEGER NOT NULL,
                    FOREIGN KEY(ProvisionId) REFERENCES Provision(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS AccidentInsurance;
                CREATE TABLE AccidentInsurance(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    HasAccidentInsurance boolean NOT NULL,
                    AccidentInsuranceInsuredSalary decimal(18, 2) NULL,
                    AccidentInsuranceInsurerDescription text NULL,
                    HasAccidentInsuranceSupplementary boolean NOT NULL,
                    AccidentInsuranceSupplementaryInsuredSalary decimal(18, 2) NULL,
                    AccidentInsuranceSupplementaryInsurerDescription text NULL,
                    DeathCapitalAccidentInsuranceSupplementaryFactorBelowMax decimal(18, 2) NULL,
                    DeathCapitalAccidentInsuranceSupplementaryFactorOverMax decimal(18, 2) NULL,
                    SurvivorsPensionAccidentInsuranceSupplementaryFactorBelowMax decimal(18, 2) NULL,
                    SurvivorsPensionAccidentInsuranceSupplementaryFactorOverMax decimal(18, 2) NULL,
                    DisabilityCapitalAccidentInsuranceSupplementaryFactorBelowMax decimal(18, 2) NULL,
                    DisabilityCapitalAccidentInsuranceSupplementaryFactorOverMax decimal(18, 2) NULL,
                    DisabilityPensionAccidentInsuranceSupplementaryFactorBelowMax decimal(18, 2) NULL,
                    DisabilityPensionAccidentInsuranceSupplementaryFactorOverMax decimal(18, 2) NULL,
                    EmploymentId INTEGER NOT NULL,
                    AccidentInsuranceDetailsId INTEGER NOT NULL,
                    FOREIGN KEY(AccidentInsuranceDetailsId) REFERENCES AccidentInsuranceDetails(Id) ON DELETE CASCADE,
                    FOREIGN KEY(EmploymentId) REFERENCES Employment(Id) ON DELETE CASCADE
                    );


                DROP TABLE IF EXISTS AccidentInsuranceDetails;
                CREATE TABLE AccidentInsuranceDetails(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    ProvisionId INTEGER NOT NULL,
                    FOREIGN KEY(ProvisionId) REFERENCES Provision(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS EarnedincomeDetails;
                CREATE TABLE EarnedincomeDetails(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    ProvisionId INTEGER NOT NULL,
                    FOREIGN KEY(ProvisionId) REFERENCES Provision(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS Employment;
                CREATE TABLE Employment(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    EmploymentType INTEGER NOT NULL,
                    Description text NULL,
                    CantonWorkplace INTEGER NULL,
                    EmploymentSince datetime NULL,
                    GrossIncome decimal(18, 2) NOT NULL,
                    ScaleWageContinuationType INTEGER NULL,
                    WageContinuationDays INTEGER NULL,
                    EarnedIncomeDetailsId INTEGER NOT NULL,
                    FOREIGN KEY(EarnedIncomeDetailsId) REFERENCES EarnedincomeDetails(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS AssetsDetail;
                CREATE TABLE AssetsDetail(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    ProvisionId INTEGER NOT NULL,
                    FOREIGN KEY(ProvisionId) REFERENCES Provision(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS AssetMiscellaneous;
                CREATE TABLE AssetMiscellaneous(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    Description text NULL,
                    DisablilityCapitalAccident decimal(18, 2) NULL,
                    DisablilityPensionAccident decimal(18, 2) NULL,
                    DisablilityPensionUntilYearAccident INTEGER NULL,
                    DisablilityCapitaIllness decimal(18, 2) NULL,
                    DisablilityPensionIllness decimal(18, 2) NULL,
                    DisablilityPensionUntilYearIllness INTEGER NULL,
                    DeathCapitalAccident decimal(18, 2) NULL,
                    DeathPensionAccident decimal(18, 2) NULL,
                    DeathPensionUntilYearAccident INTEGER NULL,
                    DeathCapitalIllness decimal(18, 2) NULL,
                    DeathPensionIllness decimal(18, 2) NULL,
                    DeathPensionUntilYearIllness INTEGER NULL,
                    RetirementCapital decimal(18, 2) NULL,
                    RetirementPension decimal(18, 2) NULL,
                    RetirementPensionUntilYear INTEGER NULL,
                    AssetsDetailId INTEGER NOT NULL,
                    AsstetsDetail_Id INTEGER NULL,
                    FOREIGN KEY(AsstetsDetail_Id) REFERENCES AssetsDetail(Id) ON DELETE NO ACTION
                    );

                DROP TABLE IF EXISTS AssetRealEstate;
                CREATE TABLE AssetRealEstate(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    Description text NULL,
                    CommercialPropertyValue decimal(18, 2) NOT NULL,
                    Liquidation INTEGER NOT NULL,
                    AnnualRentalIncome decimal(18, 2) NOT NULL,
                    AnnualExpenses decimal(18, 2) NOT NULL,
                    SellYear INTEGER NULL,
                    AssetsDetailId INTEGER NOT NULL,
                    AsstetsDetail_Id INTEGER NULL,
                    FOREIGN KEY(AsstetsDetail_Id) REFERENCES AssetsDetail(Id) ON DELETE NO ACTION
                    );

                DROP TABLE IF EXISTS AssetSecurity;
                CREATE TABLE AssetSecurity(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    Description text NULL,
                    ReportingDate datetime NULL,
                    ExistingCapital decimal(18, 2) NOT NULL,
                    Liquidation INTEGER NOT NULL,
                    AnnualContributionWithoutRisk decimal(18, 2) NOT NULL,
                    InterestRate decimal(18, 2) NOT NULL,
                    LiquidationYear INTEGER NULL,
                    AssetsDetailId INTEGER NOT NULL,
                    AsstetsDetail_Id INTEGER NULL,
                    FOREIGN KEY(AsstetsDetail_Id) REFERENCES AssetsDetail(Id) ON DELETE NO ACTION
                    );

                DROP TABLE IF EXISTS DailyAllowanceInsurance;
                CREATE TABLE DailyAllowanceInsurance(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    DailyAllowanceInsuranceRateIllness decimal(18, 2) NULL,
                    DailyAllowanceInsuranceRateAccident decimal(18, 2) NULL,
                    DailyAllowanceWaitingPeriodDays INTEGER NULL,
                    DailyAllowancePaymentDurationDays INTEGER NULL,
                    EmploymentId INTEGER NOT NULL,
                    FOREIGN KEY(EmploymentId) REFERENCES Employment(Id) ON DELETE CASCADE
                    );


                DROP TABLE IF EXISTS FirstPillarDetails;
                CREATE TABLE FirstPillarDetails(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    ProvisionId INTEGER NOT NULL,
                    RetirementAge INTEGER NULL,
                    FOREIGN KEY(ProvisionId) REFERENCES Provision(Id) ON DELETE CASCADE
                    );


                DROP TABLE IF EXISTS LobDetails;
                CREATE TABLE LobDetails(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    VestedBenefits decimal(18, 2) NULL,
                    ExistingCapitalThirdPillar decimal(18, 2) NULL,
                    ProvisionId INTEGER NOT NULL,
                    PurchaseCorrection decimal(18, 2) NULL,
                    FOREIGN KEY(ProvisionId) REFERENCES Provision(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS LobPlan;
                CREATE TABLE LobPlan(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    Description text NULL,
                    LobPlanType INTEGER NOT NULL,
                    LobRegistrationType INTEGER NOT NULL,
                    Insurer text NULL,
                    GrossSalary decimal(18, 2) NOT NULL,
                    InsuredSalary decimal(18, 2) NULL,
                    ReportingDate datetime NOT NULL,
                    ExistingCapitalMandatory decimal(18, 2) NOT NULL,
                    ExistingCapitalSupplementary decimal(18, 2) NOT NULL,
                    WithdrawalMaximum decimal(18, 2) NULL,
                    PurchaseMaximum decimal(18, 2) NULL,
                    RetirementAge INTEGER NULL,
                    RetirementCapitalMandatoryWithoutInterests decimal(18, 2) NULL,
                    RetirementCapitalMandatoryWithInterests decimal(18, 2) NULL,
                    RetirementCapitalTotalWithoutInterests decimal(18, 2) NULL,
                    RetirementCapitalTotalWithInterests decimal(18, 2) NULL,
                    RetirementPensionMandatoryWithoutInterests decimal(18, 2) NULL,
                    RetirementPensionMandatoryWithInterests decimal(18, 2) NULL,
                    RetirementPensionTotalWithoutInterests decimal(18, 2) NULL,
                    RetirementPensionTotalWithInterests decimal(18, 2) NULL,
                    RetirementChildrenPensionMandatoryWithoutInterests decimal(18, 2) NULL,
                    RetirementChildrenPensionMandatoryWithInterests decimal(18, 2) NULL,
                    RetirementChildrenPensionTotalWithoutInterests decimal(18, 2) NULL,
                    RetirementChildrenPensionTotalWithInterests decimal(18, 2) NULL,
                    DisabilityPensionAccidentWaitingPeriodInDays INTEGER NULL,
                    DisabilityPensionAccidentTotal decimal(18, 2) NULL,
                    DisabilityPensionAccidentMandatory decimal(18, 2) NULL,
                    DisabilityChildrenPensionAccidentWaitingPeriodInDays INTEGER NULL,
                    DisabilityChildrenPensionAccidentTotal decimal(18, 2) NULL,
                    DisabilityChildrenPensionAccidentMandatory decimal(18, 2) NULL,
                    SurvivorsPensionAccidentTotal decimal(18, 2) NULL,
                    SurvivorsPensionAccidentMandatory decimal(18, 2) NULL,
                    OrphansPensionAccidentTotal decimal(18, 2) NULL,
                    OrphansPensionAccidentMandatory decimal(18, 2) NULL,
                    DeathCapitalAccident decimal(18, 2) NULL,
                    DisabilityPensionIllnessWaitingPeriodInDays INTEGER NOT NULL,
                    DisabilityPensionIllnessTotal decimal(18, 2) NULL,
                    DisabilityPensionIllnessMandatory decimal(18, 2) NULL,
                    DisabilityChildrenPensionIllnessWaitingPeriodInDays INTEGER NULL,
                    DisabilityChildrenPensionIllnessTotal decimal(18, 2) NULL,
                    DisabilityChildrenPensionIllnessMandatory decimal(18, 2) NULL,
                    SurvivorsPensionIllnessTotal decimal(18, 2) NULL,
                    SurvivorsPensionIllnessMandatory decimal(18, 2) NULL,
                    OrphansPensionIllnessTotal decimal(18, 2) NULL,
                    OrphansPensionIllnessMandatory decimal(18, 2) NULL,
                    DeathCapitalIllness decimal(18, 2) NULL,
                    IsCoordinationDeductionLaw boolean NOT NULL,
                    CoordinationDeduction decimal(18, 2) NULL,
                    LobDetailsId INTEGER NOT NULL,
                    EmploymentId INTEGER NOT NULL,
                    PurchaseInvestementOfDivorce decimal(18, 2) NULL,
                    FOREIGN KEY(EmploymentId) REFERENCES Employment(Id) ON DELETE CASCADE,
                    FOREIGN KEY(LobDetailsId) REFERENCES LobDetails(Id) ON DELETE CASCADE
                    );


                DROP TABLE IF EXISTS LobPlanDefinition;
                CREATE TABLE LobPlanDefinition(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    Description text NULL,
                    IsCoordinationDeductionLaw boolean NOT NULL,
                    CoordinationDeduction decimal(18, 2) NULL,
                    SalaryDefinitionTypeAge INTEGER NOT NULL,
                    SalaryDefinitionAge decimal(18, 2) NULL,
                    SalaryDefinitionTypeRisk INTEGER NOT NULL,
                    SalaryDefinitionRisk decimal(18, 2) NULL,
                    InterestRateMandatory decimal(18, 2) NULL,
                    InterestRateSupplementary decimal(18, 2) NULL,
                    ConversionRateMandatory decimal(18, 2) NULL,
                    ConversionRateSupplementary decimal(18, 2) NULL,
                    DisabilityPensionBenefitBase INTEGER NOT NULL,
                    DisabilityPensionRateIllness decimal(18, 2) NULL,
                    DisabilityPensionRateAccident decimal(18, 2) NOT NULL,
                    DisablityPensionWaitingPeriodInDays INTEGER NOT NULL,
                    DisabilityChildrenPensionBenefitBase INTEGER NOT NULL,
                    DisabilityChildrenPensionRateIllness decimal(18, 2) NULL,
                    DisabilityChildrenPensionRateAccident decimal(18, 2) NOT NULL,
                    SurvivorsPensionBenefitBase INTEGER NOT NULL,
                    SurvivorsPensionRateIllness decimal(18, 2) NULL,
                    SurvivorsPensionRateAccident decimal(18, 2) NOT NULL,
                    OrphansPensionBenefitBase INTEGER NOT NULL,
                    OrphansPensionRateIllness decimal(18, 2) NULL,
                    OrphansPensionRateAccident decimal(18, 2) NOT NULL,
                    DeathCapitalBase INTEGER NOT NULL,
                    DeathCapitalRateIllness decimal(18, 2) NULL,
                    DeathCapitalRateAccident decimal(18, 2) NOT NULL,
                    HasPremiumWaiver boolean NOT NULL,
                    PremiumWaiverWaitingPeriod INTEGER NOT NULL,
                    HasRiskLaw boolean NOT NULL,
                    IsConversionRateLaw boolean NOT NULL,
                    IsInterestRateLaw boolean NOT NULL,
                    LobPlanId INTEGER NOT NULL,
                    FOREIGN KEY(LobPlanId) REFERENCES LobPlan(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS LobPurchaseEntry;
                CREATE TABLE LobPurchaseEntry(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    Purchase decimal(18, 2) NOT NULL,
                    FromYear INTEGER NULL,
                    ToYear INTEGER NULL,
                    LobPlanId INTEGER NOT NULL,
                    FOREIGN KEY(LobPlanId) REFERENCES LobPlan(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS LobWithdrawalEntry;
                CREATE TABLE LobWithdrawalEntry(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    Withdrawal decimal(18, 2) NOT NULL,
                    WithdrawalDate datetime NULL,
                    LobPlanId INTEGER NOT NULL,
                    FOREIGN KEY(LobPlanId) REFERENCES LobPlan(Id) ON DELETE CASCADE
                    );


                DROP TABLE IF EXISTS OasiIndividualAccount;
                CREATE TABLE OasiIndividualAccount(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    FirstPillarId INTEGER NOT NULL,
                    IncomeUntilTodayTotal decimal(18, 2) NULL,
                    EducationalCreditsUntilTodayTotal decimal(18, 2) NULL,
                    EducationalCreditsCorrectionUntilTodayTotal decimal(18, 2) NULL,
                    FOREIGN KEY(FirstPillarId) REFERENCES FirstPillarDetails(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS OasiIndividualAccountEntry;
                CREATE TABLE OasiIndividualAccountEntry(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    Year INTEGER NOT NULL,
                    Amount decimal(18, 2) NULL,
                    CorrectionEducationalCredits decimal(18, 2) NULL,
                    Remarks text NULL,
                    OasiIndividualAccountId INTEGER NOT NULL,
                    FOREIGN KEY(OasiIndividualAccountId) REFERENCES OasiIndividualAccount(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS OasiPreCalculated;
                CREATE TABLE OasiPreCalculated(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    BasePensionRisk decimal(18, 2) NULL,
                    BasePensionRetirement decimal(18, 2) NULL,
                    FirstPillarId INTEGER NOT NULL,
                    FOREIGN KEY(FirstPillarId) REFERENCES FirstPillarDetails(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS OasiSimplified;
                CREATE TABLE OasiSimplified(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    OasiCalculationMethodType INTEGER NOT NULL,
                    OasiIncomeBeforeMarriage decimal(18, 2) NULL,
                    OasiIncomeDuringMarriage decimal(18, 2) NULL,
                    OasiIncomeUntilRetirement decimal(18, 2) NULL,
                    CorrectionEducationalCredits decimal(18, 2) NULL,
                    AdmissionYearEffective INTEGER NULL,
                    MissingYearsBefore1979 INTEGER NOT NULL,
                    MissingYearsAfter1979 INTEGER NOT NULL,
                    FirstPillarId INTEGER NOT NULL,
                    FOREIGN KEY(FirstPillarId) REFERENCES FirstPillarDetails(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS SavingContribution;
                CREATE TABLE SavingContribution(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    'From' INTEGER NOT NULL,
                    IsSpecialRateAfterRegularRetirement boolean NOT NULL,
                    MandatoryPart decimal(18, 2) NOT NULL,
                    SupplementaryPart decimal(18, 2) NOT NULL,
                    LobPlanDefinitionId INTEGER NOT NULL,
                    FOREIGN KEY(LobPlanDefinitionId) REFERENCES LobPlanDefinition(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS ThirdPillarAccount;
                CREATE TABLE ThirdPillarAccount(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    Description text NULL,
                    IsExisting boolean NOT NULL,
                    ProductTemplateId guid NULL,
                    ExistingCapital decimal(18, 2) NOT NULL,
                    AnnualContribution decimal(18, 2) NOT NULL,
                    ReportingDate datetime NULL,
                    InterestRate decimal(18, 2) NOT NULL,
                    LiquidationYear INTEGER NULL,
                    IsPillar3a boolean NOT NULL,
                    ProductDescription text NULL,
                    ThirdPillarDetailsId INTEGER NOT NULL,
                    FOREIGN KEY(ThirdPillarDetailsId) REFERENCES ThirdPillarDetails(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS ThirdPillarDetails;
                CREATE TABLE ThirdPillarDetails(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    ProvisionId INTEGER NOT NULL,
                    FOREIGN KEY(ProvisionId) REFERENCES Provision(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS ThirdPillarPolicy;
                CREATE TABLE ThirdPillarPolicy(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    Description text NULL,
                    IsExisting boolean NOT NULL,
                    IsPillar3a boolean NOT NULL,
                    AnnualPremium decimal(18, 2) NULL,
                    SinglePremium decimal(18, 2) NULL,
                    ExpirationYear INTEGER NULL,
                    RetirementCapitalGuaranteed decimal(18, 2) NULL,
                    RetirementCapitalSurplus decimal(18, 2) NULL,
                    RetirementPensionGuaranteed decimal(18, 2) NULL,
                    RetirementPensionSurplus decimal(18, 2) NULL,
                    DailyAllowanceWaitingPeriodInDays INTEGER NULL,
                    DailyAllowanceYearlyAmountAccident decimal(18, 2) NULL,
                    DailyAllowanceYearlyAmountIllness decimal(18, 2) NULL,
                    DailyAllowanceExpirationYear INTEGER NULL,
                    DailyAllowanceDurationInDays INTEGER NULL,
                    DisabilityCapitalWaitingPeriodInDays INTEGER NULL,
                    DisabilityCapitalYearlyAmountAccident decimal(18, 2) NULL,
                    DisabilityCapitalYearlyAmountIllness decimal(18, 2) NULL,
                    DisabilityCapitalExpirationYear INTEGER NULL,
                    DisabilityPensionWaitingPeriodInDays INTEGER NULL,
                    DisabilityPensionYearlyAmountAccident decimal(18, 2) NULL,
                    DisabilityPensionYearlyAmountIllness decimal(18, 2) NULL,
                    DisabilityPensionExpirationYear INTEGER NULL,
                    DisabilityPensionIndex decimal(18, 2) NULL,
                    DeathCapitalAccident decimal(18, 2) NULL,
                    DeathCapitalIllness decimal(18, 2) NULL,
                    DeathCapitalExpirationYear INTEGER NULL,
                    SurvivorPensionAccident decimal(18, 2) NULL,
                    SurvivorPensionIllness decimal(18, 2) NULL,
                    SurvivorPensionExpirationYear INTEGER NULL,
                    ProductDescription text NULL,
                    SurrenderValue decimal(18, 2) NULL,
                    ThirdPillarDetailsId INTEGER NOT NULL,
                    FOREIGN KEY(ThirdPillarDetailsId) REFERENCES ThirdPillarDetails(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS VestedBenefitsAccount;
                CREATE TABLE VestedBenefitsAccount(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    Description text NULL,
                    AccountNumber text NULL,
                    ReportingDate datetime NULL,
                    Balance decimal(18, 2) NULL,
                    ClosureYear INTEGER NULL,
                    InterestRate decimal(18, 2) NULL,
                    LobDetailsId INTEGER NOT NULL,
                    FOREIGN KEY(LobDetailsId) REFERENCES LobDetails(Id) ON DELETE CASCADE
                    );

                DROP TABLE IF EXISTS VestedBenefitsPolicy;
                CREATE TABLE VestedBenefitsPolicy(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    Description text NULL,
                    ContractNumber text NULL,
                    RetirementCapital decimal(18, 2) NULL,
                    ExpirationYear INTEGER NULL,
                    DisabilityPensionWaitingPeriodInDays INTEGER NULL,
                    DisabilityPensionAccident decimal(18, 2) NULL,
                    DisabilityPensionIllness decimal(18, 2) NULL,
                    DeathCapitalAccident decimal(18, 2) NULL,
                    DeathCapitalIllness decimal(18, 2) NULL,
                    LobDetailsId INTEGER NOT NULL,
                    FOREIGN KEY(LobDetailsId) REFERENCES LobDetails(Id) ON DELETE CASCADE
                    );

                DROP INDEX IF EXISTS IX_FK_ProvisionVariantEntity_Dossier;
                CREATE INDEX IX_FK_ProvisionVariantEntity_Dossier ON ProvisionVariants(DossierId);

                DROP INDEX IF EXISTS IX_FK_ProvisionEntity_ProvisionVariant;
                CREATE INDEX IX_FK_ProvisionEntity_ProvisionVariant ON Provision(ProvisionVariantId);

                DROP INDEX IF EXISTS IX_FK_AccidentInsuranceEntity_AccidentInsuranceDetails;
                CREATE INDEX IX_FK_AccidentInsuranceEntity_AccidentInsuranceDetails ON AccidentInsurance(AccidentInsuranceDetailsId);

                DROP INDEX IF EXISTS IX_FK_AccidentInsuranceEntity_Employment;
                CREATE INDEX IX_FK_AccidentInsuranceEntity_Employment ON AccidentInsurance(EmploymentId);

                DROP INDEX IF EXISTS IX_FK_AccidentInsuranceDetailsEntity_Provision;
                CREATE INDEX IX_FK_AccidentInsuranceDetailsEntity_Provision ON AccidentInsuranceDetails(ProvisionId);

                DROP INDEX IF EXISTS IX_FK_EmploymentEntity_EarnedincomeDetails;
                CREATE INDEX IX_FK_EmploymentEntity_EarnedincomeDetails ON Employment(EarnedIncomeDetailsId);

                DROP INDEX IF EXISTS IX_FK_EarnedIncomeDetailsEntity_Provision;
                CREATE INDEX IX_FK_EarnedIncomeDetailsEntity_Provision ON EarnedincomeDetails(ProvisionId);
   
                DROP INDEX IF EXISTS IX_FK_AssetsDetailEntity_Provision;
                CREATE INDEX IX_FK_AssetsDetailEntity_Provision ON AssetsDetail(ProvisionId);

                DROP INDEX IF EXISTS IX_FK_AssetRealEstateEntity_AsstetsDetail;
                CREATE INDEX IX_FK_AssetRealEstateEntity_AsstetsDetail ON AssetRealEstate(AsstetsDetail_Id);

                DROP INDEX IF EXISTS IX_FK_AssetSecurityEntity_AsstetsDetail;
                CREATE INDEX IX_FK_AssetSecurityEntity_AsstetsDetail ON AssetSecurity(AsstetsDetail_Id);

                DROP INDEX IF EXISTS IX_FK_AssetMiscellaneousEntity_AsstetsDetail;
                CREATE INDEX IX_FK_AssetMiscellaneousEntity_AsstetsDetail ON AssetMiscellaneous(AsstetsDetail_Id);

                DROP INDEX IF EXISTS IX_FK_DailyAllowanceInsuranceEntity_Employment;
                CREATE INDEX IX_FK_DailyAllowanceInsuranceEntity_Employment ON DailyAllowanceInsurance(EmploymentId);

                DROP INDEX IF EXISTS IX_FK_FirstPillarDetailsEntity_Provision;
                CREATE INDEX IX_FK_FirstPillarDetailsEntity_Provision ON FirstPillarDetails(ProvisionId);

                DROP INDEX IF EXISTS IX_FK_LobDetailsEntity_Provision;
                CREATE INDEX IX_FK_LobDetailsEntity_Provision ON LobDetails(ProvisionId);

                DROP INDEX IF EXISTS IX_FK_LobPlanEntity_Employment;
                CREATE INDEX IX_FK_LobPlanEntity_Employment ON LobPlan(EmploymentId);

                DROP INDEX IF EXISTS IX_FK_LobPlanEntity_LobDetails;
                CREATE INDEX IX_FK_LobPlanEntity_LobDetails ON LobPlan(LobDetailsId);

                DROP INDEX IF EXISTS IX_FK_LobPlanDefinitionEntity_LobPlan;
                CREATE INDEX IX_FK_LobPlanDefinitionEntity_LobPlan ON LobPlanDefinition(LobPlanId);

                DROP INDEX IF EXISTS IX_FK_LobPurchaseEntryEntity_LobPlan;
                CREATE INDEX IX_FK_LobPurchaseEntryEntity_LobPlan ON LobPurchaseEntry(LobPlanId);

                DROP INDEX IF EXISTS IX_FK_LobWithdrawalEntryEntity_LobPlan;
                CREATE INDEX IX_FK_LobWithdrawalEntryEntity_LobPlan ON LobWithdrawalEntry(LobPlanId);

                DROP INDEX IF EXISTS IX_FK_OasiIndividualAccountEntity_FirstPillar;
                CREATE INDEX IX_FK_OasiIndividualAccountEntity_FirstPillar ON OasiIndividualAccount(FirstPillarId);

                DROP INDEX IF EXISTS IX_FK_OasiIndividualAccountEntryEntity_OasiIndividualAccount;
                CREATE INDEX IX_FK_OasiIndividualAccountEntryEntity_OasiIndividualAccount ON OasiIndividualAccountEntry(OasiIndividualAccountId);

                DROP INDEX IF EXISTS IX_FK_OasiPreCalculatedEntity_FirstPillar;
                CREATE INDEX IX_FK_OasiPreCalculatedEntity_FirstPillar ON OasiPreCalculated(FirstPillarId);

                DROP INDEX IF EXISTS IX_FK_OasiSimplifiedEntity_FirstPillar;
                CREATE INDEX IX_FK_OasiSimplifiedEntity_FirstPillar ON OasiSimplified(FirstPillarId);

                DROP INDEX IF EXISTS IX_FK_ProvisionGeneralSettingsEntity_ProvisionVariant;
                CREATE INDEX IX_FK_ProvisionGeneralSettingsEntity_ProvisionVariant ON ProvisionGeneralSettings(ProvisionVariantId);

                DROP INDEX IF EXISTS IX_FK_ProvisionPersonalSettingsEntity_Provision;
                CREATE INDEX IX_FK_ProvisionPersonalSettingsEntity_Provision ON ProvisionPersonalSettings(ProvisionId);

                DROP INDEX IF EXISTS IX_FK_SavingContributionEntity_LobPlanDefinition;
                CREATE INDEX IX_FK_SavingContributionEntity_LobPlanDefinition ON SavingContribution(LobPlanDefinitionId);

                DROP INDEX IF EXISTS IX_FK_ThirdPillarAccountEntity_ThirdPillarDetails;
                CREATE INDEX IX_FK_ThirdPillarAccountEntity_ThirdPillarDetails ON ThirdPillarAccount(ThirdPillarDetailsId);

                DROP INDEX IF EXISTS IX_FK_ThirdPillarDetailsEntity_Provision;
                CREATE INDEX IX_FK_ThirdPillarDetailsEntity_Provision ON ThirdPillarDetails(ProvisionId);

                DROP INDEX IF EXISTS IX_FK_ThirdPillarPolicyEntity_ThirdPillarDetails;
                CREATE INDEX IX_FK_ThirdPillarPolicyEntity_ThirdPillarDetails ON ThirdPillarPolicy(ThirdPillarDetailsId);

                DROP INDEX IF EXISTS IX_FK_VestedBenefitsAccountEntity_LobDetails;
                CREATE INDEX IX_FK_VestedBenefitsAccountEntity_LobDetails ON VestedBenefitsAccount(LobDetailsId);

                DROP INDEX IF EXISTS IX_FK_VestedBenefitsPolicyEntity_LobDetails;
                CREATE INDEX IX_FK_VestedBenefitsPolicyEntity_LobDetails ON VestedBenefitsPolicy(LobDetailsId);

                ";

                // Executes every DROP, CREATE TABLE and CREATE INDEX statement in written order.
                // The indexes are created last, after all tables exist, so each ON clause names an
                // existing table and column. A failure midway leaves the tables and indexes before
                // the failing statement in place.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reverting is not offered. The columns removed by Up and the rows cleared by the
        /// Provision drops cannot be restored from the schema that Up leaves behind.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // Any caller that tries to roll back past migration 136 gets this exception, and no
            // SQL is run.
            throw new System.NotSupportedException();
        }
    }
}
