/*
 * Enum of five civil states with one-letter ExportableCode tags; Single, Married and Widowed use
 * u, v and w, which are not their initials.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    [Serializable]
	public enum CivilStateType
	{
        [ExportableCode("u")]
        Single,
        [ExportableCode("v")]
        Married,
        [ExportableCode("p")]
        Regpartnership,
        [ExportableCode("d")]
        Divorced,
        [ExportableCode("w")]
        Widowed
    }
}
