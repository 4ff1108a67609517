/*
 * Enum of three domicile kinds for a legal body. It uses the same codes as IncomeDomicileType, but
 * here RealEstate has value 2 and BusinessLocation value 1.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
	[Serializable]
	public enum LegalBodyDomicileType
	{
        [ExportableCode("m")]
        Main,
        [ExportableCode("b")]
        BusinessLocation,
        [ExportableCode("r")]
        RealEstate
	}
}
