/*
 * Enum of four levels of responsibility for children, each tagged with a one-letter
 * ExportableCode.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
	public enum ChildrenResponsibilityType
	{
        [ExportableCode("f")]
        Full,
        [ExportableCode("h")]
        Half,
        [ExportableCode("m")]
        Mixed,
		[ExportableCode("n")]
		None
	}
}
