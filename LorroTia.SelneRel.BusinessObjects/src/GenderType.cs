/*
 * Enum of two genders, tagged with the one-letter ExportableCode values m and f.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
	[Serializable]
	public enum GenderType
	{
        [ExportableCode("m")]
        Male,
        [ExportableCode("f")]
        Female
	}
}
