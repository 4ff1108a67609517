/*
 * Provides one lazily created shared instance whose observable collection offers the death capital
 * rating choices 1 to 5, held as nullable decimals for binding.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Localization
{
    public class RaitingLocalizer
    {
        /// <summary>
        /// ExecutionAndPublication makes the factory run only once, even if several threads read
        /// Instance for the first time at the same moment.
        /// </summary>
        private static readonly Lazy<RaitingLocalizer> RaitingLocalizerInstance = new Lazy<RaitingLocalizer>(() => new RaitingLocalizer(), LazyThreadSafetyMode.ExecutionAndPublication);

        public static RaitingLocalizer Instance
        {
            get
            {
                return RaitingLocalizerInstance.Value;
            }
        }

        public ObservableCollection<decimal?> DeathCapitalRatingValues
        {
            get;
        } = new ObservableCollection<decimal?>();

        /// <summary>
        /// The constructor is public, so other instances can still be made, each with its own list
        /// of five values.
        /// </summary>
        public RaitingLocalizer()
        {
            int one = 1;
            int two = 2;
            int three = 3;
            int four = 4;
            int five = 5;

            // Each int converts implicitly to decimal?, so the list holds 1, 2, 3, 4 and 5 in that
            // order.
            this.DeathCapitalRatingValues.Add(one);
            this.DeathCapitalRatingValues.Add(two);
            this.DeathCapitalRatingValues.Add(three);
            this.DeathCapitalRatingValues.Add(four);
            this.DeathCapitalRatingValues.Add(five);
        }
    }
}
