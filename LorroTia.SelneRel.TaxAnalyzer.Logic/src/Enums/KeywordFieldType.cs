namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Enums
{
    /// <summary>Kind of value a keyword (a named cell of a template) holds; it chooses the cell's control and list.</summary>
    public enum KeywordFieldType
    {
        AllReplacement,
        Canton,
        ChildrenCount,
        DegreeOfRelationship,
        DenominationLeading,
        DenominationSecond,
        Ext3TriList,
        Ext3TriListSecond,
        GenderLeading,
        GenderSecond,
        LegalForm,
        List,
        ListList,
        Municipality,
        ParishLeading,
        ParishSecond,
        PartnershipType,
        WithSecondPillar,
        Year,
        YesNoList
    }
}
