/*
 * Enum of three income domicile kinds. It shares the codes m, r and b with LegalBodyDomicileType,
 * but here Business, not RealEstate, has value 2.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
	[Serializable]
	public enum IncomeDomicileType
	{
        [ExportableCode("m")]
        Main,
        [ExportableCode("r")]
        RealEstate,
        [ExportableCode("b")]
        Business
    }
}
