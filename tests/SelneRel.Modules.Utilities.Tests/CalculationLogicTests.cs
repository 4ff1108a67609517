using System.Collections.Generic;
using SelneRel.Modules.Utilities.Calculation;
using Xunit;

namespace SelneRel.Modules.Utilities.Tests
{
    public class CalculationLogicTests
    {
        private class CountingLogic : CalculationLogic<int>
        {
            public int Input { get; set; }

            public int Runs { get; private set; }

            protected override int Calculate()
            {
                // Runs shows how many times Calculate ran, apart from how many results were
                // raised.
                Runs++;
                return Input * 2;
            }
        }

        [Fact]
        public void NestedDelayedScopesCalculateOnceWithTheLastInput()
        {
            var logic = new CountingLogic();
            var results = new List<int>();
            logic.ResultChanged += (sender, e) => results.Add(e.Results);

            using (logic.RecalculateDelayed())
            {
                logic.Input = 1;
                using (logic.RecalculateDelayed())
                {
                    logic.Input = 2;
                    // Inside a delayed scope Recalculate only marks the logic. The inner scope's
                    // end does not calculate either, as the assert below shows.
                    logic.Recalculate();
                }

                Assert.Empty(results);
                logic.Input = 3;
            }

            // Only the outermost scope calculates, once, with the last input: 3 × 2 = 6.
            Assert.Equal(new[] { 6 }, results);
            Assert.Equal(1, logic.Runs);

            logic.Input = 4;
            // Outside any scope Recalculate calculates at once: 4 × 2 = 8.
            logic.Recalculate();
            Assert.Equal(new[] { 6, 8 }, results);
        }
    }
}
