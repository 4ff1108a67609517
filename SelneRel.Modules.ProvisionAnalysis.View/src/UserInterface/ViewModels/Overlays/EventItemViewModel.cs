/*
 * Presents one event's funding-gap result for display, with the selected variant's general
 * settings deciding which set of gap figures to show. Every result getter is computed on demand
 * from FundingGapResult and the parent chain, and nothing is cached. UpdateFundingGap stores a new
 * result and then raises change notification for the RESULT group, so bound views read the getters
 * again. IsSelected compares the parent's selected event to this instance by reference.
 */
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events;
using System.Linq;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.Overlays
{
    public class EventItemViewModel : EventItemBaseViewModel
    {
        private readonly GraphicDetailViewModel parent;
        private const string RESULT = "Result";
        public EventItemViewModel(GraphicDetailViewModel parent, EventType eventType, bool? isLeading, string description)
            : base(description)
        {
            this.parent = parent;
            EventType = eventType;
            IsLeading = isLeading;
        }

        public bool? IsLeading { get; set; }
        public EventType EventType { get; }

        [PropertyChangedGroup(RESULT)]
        public bool HasGap
        {
            get
            {
                // When UseCapitalAsPension is false, the filled-in gap capitals are used;
                // otherwise the as-pension ones are. A null result yields false.
                if (!parent.Parent.SelectedVariantViewModel.ProvisionVariant.GeneralSettings.UseCapitalAsPension)
                {
                    return FundingGapResult?.GapCapitalsFilledIn.HasGap ?? false;
                }
                return FundingGapResult?.GapCapitalsAsPension.HasGap ?? false;
            }
        }

        [PropertyChangedGroup(RESULT)]
        public decimal? Capital
        {
            get
            {
                // Uses the same branch as HasGap and returns null until a result has been set.
                if (!parent.Parent.SelectedVariantViewModel.ProvisionVariant.GeneralSettings.UseCapitalAsPension)
                {
                    return FundingGapResult?.GapCapitalsFilledIn.Capital;
                }
                return FundingGapResult?.GapCapitalsAsPension.Capital;
            }
        }

        [PropertyChangedGroup(RESULT)]
        public decimal? Pension
        {
            get
            {
                if (!parent.Parent.SelectedVariantViewModel.ProvisionVariant.GeneralSettings.UseCapitalAsPension)
                {
                    return FundingGapResult?.GapCapitalsFilledIn.Pension;
                }
                return FundingGapResult?.GapCapitalsAsPension.Pension;
            }
        }

        [PropertyChangedGroup(RESULT)]
        public string FundingGapDescription
        {
            get
            {
                string FundingGapDescriptionGenerator()
                {
                    // Picks the provision whose IsLeading matches this item's, and a null
                    // IsLeading counts as leading. SingleOrDefault throws if two provisions match
                    // and gives null settings if none does.
                    var personalSetting = parent.Parent.SelectedVariantViewModel.ProvisionViewModels.SingleOrDefault(i => i.IsLeading == IsLeading.GetValueOrDefault(true))?.Provision.PersonalSettings;
                    var generalSettings = parent.Parent.SelectedVariantViewModel.ProvisionVariant.GeneralSettings;
                    // The settings are looked up before this null check, so the parent chain must
                    // be reachable even when no result exists.
                    if (FundingGapResult == null)
                    {
                        return string.Empty;
                    }
                    return ProvisionAnalysis.Logic.DataModel.FundingGapDescriptionGenerator.GenerateDescription(FundingGapResult, EventType, personalSetting, generalSettings);
                }

                return FundingGapDescriptionGenerator();
            }
        }

        [PropertyChangedGroup(RESULT)]
        public bool IsSelected
        {
            get
            {
                return parent.SelectedEvent == this;
            }
        }

        public FundingGapResult FundingGapResult { get; private set; }

        public void UpdateFundingGap(FundingGapResult fundingGapResult)
        {
            // The property is set first so that the notified getters read the new result.
            FundingGapResult = fundingGapResult;
            RaisePropertyChangedForGroup(RESULT);
        }
    }
}
