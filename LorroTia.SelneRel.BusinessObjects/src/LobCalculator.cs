/*
 * Groups one Lob calculation of a dossier: an optional family, data objects for the leading and
 * the second person, and an IsLight flag. There is no constructor, so both data objects start
 * null.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class LobCalculator : IBusinessObject
    {
        public int Id { get; set; }
        public int DossierId { get; set; }
        public Nullable<int> FamilyId { get; set; }
        public Family Family { get; set; }
        public LobCalculatorData LobCalculatorDataLeading { get; set; }
        public LobCalculatorData LobCalculatorDataSecond { get; set; }
        public bool IsLight { get; set; }
    }
}
