/*
 * Single view model behind the progression and ranking ribbon buttons. The buttons bind to its two
 * commands and its two tooltip dependency properties. The commands only call whatever actions
 * ActivateButtons last stored. A command can execute only while its action is set and its optional
 * predicate, if one was given, returns true. DeactivateButtons clears all four delegates, which
 * disables both buttons, so callers pair each ActivateButtons call with a later DeactivateButtons.
 */
using System;
using System.Windows;
using System.Windows.Input;

using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.TaxCalculators.Properties;

using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.SelneRel.Modules.TaxCalculators.ViewModel {
    public class ProgressionRankingMenuViewModel : ViewModelBase {
        private static ProgressionRankingMenuViewModel instance;

        private Action openProgressionViewAction;
        private Action openRankingListViewAction;
        private Func<bool> canOpenRankingListViewFunc;
        private Func<bool> canOpenProgressionListViewFunc;

        private ICommand openRankingListCommand;
        private ICommand openProgressionViewCommand;

        /// <summary>
        /// Registered under the RankingTooltip property name, so the ribbon's binding path and the
        /// CLR wrapper refer to the same value.
        /// </summary>
        public static readonly DependencyProperty RankingTooltipProperty =
            DependencyProperty.Register(PropertyHelper<ProgressionRankingMenuViewModel>.GetPropertyName(p => p.RankingTooltip), typeof(string), typeof(ProgressionRankingMenuViewModel));

        public static readonly DependencyProperty ProgressionTooltipProperty =
            DependencyProperty.Register(PropertyHelper<ProgressionRankingMenuViewModel>.GetPropertyName(p => p.ProgressionTooltip), typeof(string), typeof(ProgressionRankingMenuViewModel));

        private ProgressionRankingMenuViewModel() {
        }

        public static ProgressionRankingMenuViewModel Instance {
            // Created on the first read; the ribbon buttons bind to this object, so callers must
            // go through Instance to affect them.
            get { return instance ?? (instance = new ProgressionRankingMenuViewModel()); }
        }

        public void DeactivateButtons() {
            openProgressionViewAction = null;
            openRankingListViewAction = null;
            canOpenProgressionListViewFunc = null;
            canOpenRankingListViewFunc = null;
        }

        /// <summary>
        /// Progression comes before ranking in this parameter list. A null predicate means the
        /// command is enabled whenever its action is set. For example, ActivateButtons(a, b)
        /// enables both buttons, while also passing canOpenRankingListView as () =&gt; false keeps
        /// only the ranking button disabled.
        /// </summary>
        public void ActivateButtons(Action openProgressionView, Action openRankingList, Func<bool> canOpenProgressionListView = null, Func<bool> canOpenRankingListView = null) {
            openProgressionViewAction = openProgressionView;
            openRankingListViewAction = openRankingList;
            canOpenProgressionListViewFunc = canOpenProgressionListView;
            canOpenRankingListViewFunc = canOpenRankingListView;
        }

        internal ICommand OpenRankingListCommand {
            // Created once and cached, so the binding keeps the same command while the delegates
            // behind it change.
            get { return openRankingListCommand ?? (openRankingListCommand = new RelayCommand(OpenRankingList, CanOpenRankingList)); }
        }

        private bool CanOpenRankingList(object o) {
            if (openRankingListViewAction == null) {
                return false;
            }
            return canOpenRankingListViewFunc == null || canOpenRankingListViewFunc();
        }

        private void OpenRankingList(object o) {
            // If DeactivateButtons ran after CanExecute was last checked, the call is skipped
            // instead of throwing.
            openRankingListViewAction?.Invoke();
        }

        internal ICommand OpenProgressionViewCommand {
            get { return openProgressionViewCommand ?? (openProgressionViewCommand = new RelayCommand(OpenProgressionView, CanOpenProgressionView)); }
        }

        private bool CanOpenProgressionView(object o) {
            if (openProgressionViewAction == null) {
                return false;
            }
            return canOpenProgressionListViewFunc == null || canOpenProgressionListViewFunc();
        }

        private void OpenProgressionView(object o) {
            openProgressionViewAction?.Invoke();
        }

        public object ProgressionTooltip {
            get { return (string)GetValue(ProgressionTooltipProperty); }
            set { SetValue(ProgressionTooltipProperty, value); }
        }

        public string RankingTooltip {
            get { return (string)GetValue(RankingTooltipProperty); }
            set { SetValue(RankingTooltipProperty, value); }
        }
    }
}
