using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Helper;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Messages;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using SelneRel.Modules.Utilities.Calculation;
using SelneRel.Modules.Utilities.Ranking;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel
{
    /// <summary>
    /// Which cantons the ranking compares (picked one by one or by region) and which municipalities
    /// the list shows. Region and show type are kept for the session in
    /// <see cref="TemporarySavedRankingData"/>; a changed canton choice recalculates the ranking.
    /// </summary>
    public class RankingSettingsViewModel<TRankingResult, TRankingRowResult> : ViewModelBase
        where TRankingResult : RankingResult<TRankingRowResult>
        where TRankingRowResult : RankingRowResult
    {
        private readonly RankingParameter parameter;
        private readonly CalculationLogic<TRankingResult> logic;
        private readonly Messenger messenger;
        private bool isUpdatingCantons;
        private CantonType currentCanton;

        public RankingSettingsViewModel(RankingParameter parameter, CalculationLogic<TRankingResult> logic, Messenger messenger)
        {
            this.parameter = parameter;
            this.logic = logic;
            this.messenger = messenger;

            // With no cantons in the parameter, the zero value of CantonType stands in as the own
            // canton until a DomicileChangedMessage arrives.
            currentCanton = parameter.Cantons?.FirstOrDefault() ?? default(CantonType);
            // The session's show type overrides whatever the parameter came with, so the list
            // keeps the last choice while the application runs.
            parameter.RankingShowType = TemporarySavedRankingData.Instance.RankingShowType;

            RankingShowTypes = new RankingShowLocalizer().GetLocalizedEnumList();
            // None is not offered, though SelectedRankingRegionType still returns None while the
            // session store holds it.
            RankingRegionTypes = Enum.GetValues(typeof(RankingRegionType)).Cast<RankingRegionType>().Where(r => r != RankingRegionType.None).ToList();
            Cantons = new ObservableCollection<RankingCantonViewModel>(
                Enum.GetValues(typeof(CantonType)).Cast<CantonType>().Select(c => new RankingCantonViewModel(c.ToString(), c, true)));
            foreach (var canton in Cantons)
            {
                // Ticks are set before the handler is attached, so building the list starts no
                // calculation.
                canton.IsChecked = parameter.Cantons != null && parameter.Cantons.Contains(canton.Canton);
                canton.PropertyChanged += OnCantonPropertyChanged;
            }

            // Runs after the handlers are attached, so parameter.Cantons is rewritten from the
            // ticks and exactly one calculation follows.
            ApplyRegion();
            messenger.Register<DomicileChangedMessage>(this, OnDomicileChanged);
        }

        public ObservableCollection<RankingCantonViewModel> Cantons { get; }

        public IList<EnumLocalized<RankingShowType>> RankingShowTypes { get; }

        public IList<RankingRegionType> RankingRegionTypes { get; }

        public RankingRegionType SelectedRankingRegionType
        {
            get => TemporarySavedRankingData.Instance.RankingRegionType;
            set
            {
                if (TemporarySavedRankingData.Instance.RankingRegionType == value)
                    return;

                // Stored before ApplyRegion, which reads the region back through this property.
                TemporarySavedRankingData.Instance.RankingRegionType = value;
                ApplyRegion();
                RaisePropertyChanged(() => SelectedRankingRegionType);
            }
        }

        public RankingShowType SelectedRankingShowType
        {
            get => parameter.RankingShowType;
            set
            {
                if (parameter.RankingShowType == value)
                    return;

                parameter.RankingShowType = value;
                TemporarySavedRankingData.Instance.RankingShowType = value;
                // No recalculation here: a new show type only reaches listeners of
                // FilterChangedMessage.
                messenger.Send(new FilterChangedMessage(value));
                RaisePropertyChanged(() => SelectedRankingShowType);
            }
        }

        /// <summary>
        /// Ticks the cantons of the chosen region (always with the domicile's canton) and ranks them
        /// in one calculation.
        /// </summary>
        private void ApplyRegion()
        {
            // Every tick change inside this scope, and the parameter update, end in one
            // calculation when the scope is disposed.
            using (logic.RecalculateDelayed())
            {
                // The flag keeps OnCantonPropertyChanged from opening a scope per tick; finally
                // clears it even if the region logic throws.
                isUpdatingCantons = true;
                try
                {
                    TaxRegionLogic.Instance.SetFilteredCantonsInCollection(Cantons, SelectedRankingRegionType, currentCanton);
                }
                finally
                {
                    isUpdatingCantons = false;
                }

                // Inside the scope, so the calculation on dispose sees the new cantons.
                UpdateParameterCantons();
            }
        }

        private void UpdateParameterCantons()
        {
            var checkedCantons = Cantons.Where(c => c.IsChecked).Select(c => c.Canton).ToList();
            // The domicile's canton is ranked even when nothing is ticked.
            if (checkedCantons.Count == 0)
                checkedCantons.Add(currentCanton);

            // A new collection each time, so holders of the previous one do not see it change.
            parameter.Cantons = new Collection<CantonType>(checkedCantons);
        }

        private void OnCantonPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only tick changes count, and none while ApplyRegion is setting the ticks.
            if (isUpdatingCantons || e.PropertyName != nameof(RankingCantonViewModel.IsChecked))
                return;

            // Opening a scope sets pending, so disposing it recalculates; inside an outer scope it
            // waits for that one to end.
            using (logic.RecalculateDelayed())
            {
                UpdateParameterCantons();
            }
        }

        private void OnDomicileChanged(DomicileChangedMessage message)
        {
            // Set first, because ApplyRegion passes it to the region logic and to the
            // empty-selection fallback.
            currentCanton = message.NewSelectedCanton;
            ApplyRegion();
        }
    }
}
