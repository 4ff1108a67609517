/*
 * Enum of religious denominations with explicit values 0 to 4 and full-word ExportableCode tags;
 * ChristianCatholic carries the code OldCatholic rather than its member name.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
	[Serializable]
	public enum DenominationType
	{
		[ExportableCode("Other")]
		Other = 0,
		[ExportableCode("Evangelical")]
		Evangelical = 1,
		[ExportableCode("RomanCatholic")]
		RomanCatholic = 2,
		[ExportableCode("OldCatholic")]
		ChristianCatholic = 3,
		[ExportableCode("Jewish")]
		Jewish = 4
	}
}
