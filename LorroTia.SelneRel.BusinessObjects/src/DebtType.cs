/*
 * Enum of debt kinds with ExportableCode tags. Implicit values follow declaration order from Loan
 * = 0 to Mortgage = 4, but the Sequence numbers swap the last two, giving Misc 4 and Mortgage 3.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.EvriVia.UtilitiesStandard.Localization;

namespace LorroTia.SelneRel.BusinessObjects
{
	[Serializable]
	public enum DebtType
	{
        [ExportableCode("l")]
        [Sequence(0)]
        Loan,
        [ExportableCode("p")]
        [Sequence(1)]
        PrivateCredit,
        [ExportableCode("m")]
        [Sequence(2)]
        LombardCredit,
        [ExportableCode("o")]
        [Sequence(4)]
        Misc,
        [ExportableCode("mo")]
        [Sequence(3)]
        Mortgage
    }
}
