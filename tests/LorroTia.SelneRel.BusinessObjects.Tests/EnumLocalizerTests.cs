using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using Xunit;

namespace LorroTia.SelneRel.BusinessObjects.Tests
{
    public class EnumLocalizerTests
    {
        /// <summary>
        /// Only classes whose direct base is EnumLocalizer&lt;T&gt; are found. A localizer deriving
        /// through another class is not checked.
        /// </summary>
        private static IEnumerable<(Type Localizer, Type Enum)> Localizers()
        {
            return typeof(DebtTypeLocalizer).Assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract)
                .Select(t => (t, Base: t.BaseType))
                .Where(x => x.Base != null && x.Base.IsGenericType && x.Base.GetGenericTypeDefinition() == typeof(EnumLocalizer<>))
                .Select(x => (x.t, x.Base.GetGenericArguments()[0]));
        }

        [Fact]
        public void EveryLocalizerGivesATextForEveryMemberOfItsEnum()
        {
            var missing = new List<string>();
            var localizers = Localizers().ToList();
            // Every gap is collected, so one run lists all missing texts at once.
            foreach (var (localizerType, enumType) in localizers)
            {
                object localizer = Activator.CreateInstance(localizerType);
                MethodInfo getText = localizerType.GetMethod("GetLocalizedString");
                foreach (object value in Enum.GetValues(enumType))
                {
                    string text;
                    try
                    {
                        // Invoke wraps any exception thrown by the localizer in a
                        // TargetInvocationException.
                        text = (string)getText.Invoke(localizer, new[] { value });
                    }
                    catch (TargetInvocationException e)
                    {
                        missing.Add($"{enumType.Name}.{value} throws {e.InnerException.GetType().Name}");
                        continue;
                    }

                    if (string.IsNullOrWhiteSpace(text))
                    {
                        missing.Add($"{enumType.Name}.{value}");
                    }
                }
            }

            // Guards against a reflection scan that finds nothing, which would leave missing empty
            // and let the test pass.
            Assert.True(localizers.Count >= 30, $"only {localizers.Count} localizers found");
            Assert.Empty(missing);
        }

        /// <summary>
        /// DebtType numbers Misc before Mortgage, its Sequence the other way round.
        /// </summary>
        [Fact]
        public void LocalizedListFollowsSequenceOrder()
        {
            var debts = new DebtTypeLocalizer().GetLocalizedEnumListOrderBySequence().Select(d => d.Value).ToArray();
            Assert.Equal(new[] { DebtType.Loan, DebtType.PrivateCredit, DebtType.LombardCredit, DebtType.Mortgage, DebtType.Misc }, debts);
        }
    }
}
