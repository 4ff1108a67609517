/*
 * Partnership type, plus gender and date of birth for the leading and the second person; the
 * per-person values may be unset.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result
{
    public class OasiNonGainfulPersonResult
    {
        public PartnershipType Partnership { get; set; }

        public GenderType? GenderLeading { get; set; }
        public GenderType? GenderSecond { get; set; }

        public DateTime? DateOfBirthLeading { get; set; }
        public DateTime? DateOfBirthSecond { get; set; }
    }
}
