/*
 * Lists 26 cantons as an enum in alphabetical order, so the underlying values run from AG = 0 to
 * ZH = 25. Each member carries an ExportableCode string that is its own name in lower case.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
	[Serializable]
	public enum CantonType
	{
        /// <summary>
        /// Values are implicit, so inserting a member anywhere but at the end shifts every later
        /// value; inserting one before ZH, for example, would make ZH 26.
        /// </summary>
        [ExportableCode("ag")] 
        AG,
        [ExportableCode("ai")] 
        AI,
        [ExportableCode("ar")]
        AR,
        [ExportableCode("be")]
        BE,
        [ExportableCode("bl")]
        BL,
        [ExportableCode("bs")]
        BS,
        [ExportableCode("fr")]
        FR,
        [ExportableCode("ge")]
        GE,
        [ExportableCode("gl")]
        GL,
        [ExportableCode("gr")]
        GR,
        [ExportableCode("ju")]
        JU,
        [ExportableCode("lu")]
        LU,
        [ExportableCode("ne")]
        NE,
        [ExportableCode("nw")]
        NW,
        [ExportableCode("ow")]
        OW,
        [ExportableCode("sg")]
        SG,
        [ExportableCode("sh")]
        SH,
        [ExportableCode("so")]
        SO,
        [ExportableCode("sz")]
        SZ,
        [ExportableCode("tg")]
        TG,
        [ExportableCode("ti")]
        TI,
        [ExportableCode("ur")]
        UR,
        [ExportableCode("vd")]
        VD,
        [ExportableCode("vs")]
        VS,
        [ExportableCode("zg")]
        ZG,
        [ExportableCode("zh")]
        ZH		
    }
}
