#pragma warning disable SA1300 // UI Data classes  should be Pascal-cased

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result
{
    using System;
    using System.Collections.ObjectModel;

    using BusinessObjects;
    using BusinessObjects.Export;

    using TaxCalculation.BusinessObjects;

    using AccidentInsurance;

    using Assets;

    using Capital;

    using EarnedIncome;

    using Events;

    using FirstPillar;

    using Lob;

    using Settings;

    using ThirdPillar;

    /// <summary>
    /// Stores results of provision analysis for a specific date and year.
    /// </summary>
    [Serializable]
    public class ProvisionResult : IBusinessResultObject
    {
        /// <summary>
        /// Gets the personal settings results.
        /// </summary>
        [ExportableChildObject("personalSettings")]
        public ProvisionPersonalSettingsResult ProvisionPersonalSettingsResult { get; set; }

        /// <summary>
        /// Gets the earned income details results.
        /// </summary>
        [ExportableChildObject("earnedIncomeDetails")]
        public EarnedIncomeDetailResult EarnedIncomeDetailResult { get; set; }

        /// <summary>
        /// Gets the earned income total results.
        /// </summary>
        [ExportableChildObject("earnedIncomeTotal")]
        public EarnedIncomeTotalResult EarnedIncomeTotalResult { get; set; }

        /// <summary>
        /// Gets the first pillar details results.
        /// </summary>
        [ExportableChildObject("firstPillarDetails")]
        public FirstPillarDetailResult FirstPillarDetailResult { get; set; }

        /// <summary>
        /// Gets the first pillar total results.
        /// </summary>
        [ExportableChildObject("firstPillarTotal")]
        public FirstPillarTotalResult FirstPillarTotalResult { get; set; }

        /// <summary>
        /// Gets the accident insurance details results.
        /// </summary>
        [ExportableChildObject("accidentInsuranceDetails")]
        public AccidentInsuranceDetailResult AccidentInsuranceDetailResult { get; set; }

        /// <summary>
        /// Gets the accident insurance total results.
        /// </summary>
        [ExportableChildObject("accidentInsuranceTotal")]
        public AccidentInsuranceTotalResult AccidentInsuranceTotalResult { get; set; }

        /// <summary>
        /// Gets the lob details results.
        /// </summary>
        [ExportableChildObject("lobDetails")]
        public LobDetailResult LobDetailResult { get; set; }

        /// <summary>
        /// Gets the lob total results.
        /// </summary>
        [ExportableChildObject("lobTotal")]
        public LobTotalResult LobTotalResult { get; set; }

        /// <summary>
        /// Gets the third pillar details results.
        /// </summary>
        [ExportableChildObject("thirdPillarDetails")]
        public ThirdPillarDetailResult ThirdPillarDetailResult { get; set; }

        /// <summary>
        /// Gets the third pillar total results.
        /// </summary>
        [ExportableChildObject("thirdPillarTotal")]
        public ThirdPillarTotalResult ThirdPillarTotalResult { get; set; }

        /// <summary>
        /// Gets the asset details results.
        /// </summary>
        [ExportableChildObject("assetsDetail")]
        public AssetsDetailResult AssetsDetailResult { get; set; }

        /// <summary>
        /// Gets the assets total results.
        /// </summary>
        [ExportableChildObject("assetTotal")]
        public AssetTotalResult AssetTotalResult { get; set; }

        /// <summary>
        /// Gets the events results.
        /// </summary>
        [ExportableChildList("events", "event")]
        public Collection<EventResult> EventResults { get; set; }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
    }
}
