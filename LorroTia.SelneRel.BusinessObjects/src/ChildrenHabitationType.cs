/*
 * Enum of two places where a child lives, each with a one-letter ExportableCode.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
	[Serializable]
	public enum ChildrenHabitationType
	{
        [ExportableCode("h")]
        Home,
        [ExportableCode("e")]
        External
	}
}
