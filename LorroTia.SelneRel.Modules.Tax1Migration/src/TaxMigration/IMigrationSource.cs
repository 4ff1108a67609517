namespace LorroTia.SelneRel.Modules.TaxMigration
{
    using LorroTia.SelneRel.BusinessObjects;

    /// <summary>
    /// A source of data from an older program that the tax migration copies into the dossier:
    /// which files it reads, what the loaded file holds, and the business objects it fills.
    /// </summary>
    public interface IMigrationSource
    {
        string FileFilter { get; }

        string FilterName { get; }

        int ChildrenCount { get; }

        bool HasFamily { get; }

        bool HasEnterprise { get; }

        bool HasIncomeAssets { get; }

        int IncomeAssetsCount { get; }

        bool HasProvidenceCapital { get; }

        int ProvidenceCapitalCounts { get; }

        bool HasInheritenceGift { get; }

        int InheritenceGiftCount { get; }

        bool HasRealestateGain { get; }

        int RealestateGainCount { get; }

        /// <summary>
        /// The index picks one entry of the loaded file. Each entry answers these queries on its
        /// own.
        /// </summary>
        bool HasRGInvestmentsData(int index);

        bool HasIADetails(int index);

        bool HasIAAssetData(int index);

        bool HasIADebtData(int index);

        bool HasIARealEstateData(int index);

        int IABusinessDataCount(int index);

        int ParticipationsCount(int index);

        int CorrectionsCount(int index);

        bool HasLegalBodies { get; }

        int LegalBodiesCount { get; }

        bool HasLifeAnnuityWithdrawalPlan { get; }

        bool HasLobLight { get; }

        bool HasLobPro { get; }

        bool HasOasiBenefit { get; }

        bool HasOasiNonGainful { get; }

        /// <summary>
        /// The Has and count members describe the file loaded here, so read them after a load and
        /// before ClearData.
        /// </summary>
        bool LoadFile(string fileName);

        void ClearData();

        /// <summary>
        /// The Get methods fill an object the caller passes in, so the caller creates it and owns
        /// it. The Read methods return an object instead.
        /// </summary>
        void GetFamilyData(Family family);

        void GetChildData(int index, Child child);

        void GetEnterpriseData(Enterprise company);

        void GetIncomeVariantData(int index, IncomeVariant variant);

        void GetProvidenceCapitalVariantData(int index, ProvidenceCapitalVariant variant);

        void GetInheritenceGiftVariantData(int index, InheritanceGiftVariant variant);

        void GetRealestateGainVariantData(int index, RealestateSaleVariant variant);

        void GetLegalBody(int index, ProfitCapitalVariant variant);

        LobCalculator ReadLobCalculatorData(bool isLight);

        LifeAnnuityWithdrawalPlanCalculator ReadLifeAnnuityWithdrawalPlanCalculatorData();

        OasiNonGainful ReadOasiNonGainfulCalculatorData();

        OasiBenefitCalculator ReadOasiBenefitCalculatorData();
    }
}
