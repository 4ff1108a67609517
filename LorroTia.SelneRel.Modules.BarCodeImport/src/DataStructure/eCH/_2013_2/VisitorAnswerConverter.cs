namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2
{
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    #region Enums

    /// <remarks/>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0044/1", IncludeInSchema = false)]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum ItemChoiceType
    {
        /// <remarks/>
        year,

        /// <remarks/>
        yearMonth,

        /// <remarks/>
        yearMonthDay
    }

    /// <remarks/>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0010/3", IncludeInSchema = false)]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum ItemsChoiceType
    {
        /// <remarks/>
        foreignZipCode,

        /// <remarks/>
        swissZipCode,

        /// <remarks/>
        swissZipCodeAddOn,

        /// <remarks/>
        swissZipCodeId
    }

    /// <remarks/>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011/3", IncludeInSchema = false)]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum ItemsChoiceType1
    {
        /// <remarks/>
        EGID,

        /// <remarks/>
        EWID,

        /// <remarks/>
        householdID,

        /// <remarks/>
        withoutEGID
    }

    /// <remarks/>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0010/3")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum mrMrsType
    {
        /// <remarks/>
        [XmlEnum("1")]
        Item1,

        /// <remarks/>
        [XmlEnum("2")]
        Item2,

        /// <remarks/>
        [XmlEnum("3")]
        Item3
    }

    /// <remarks/>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum headerTypeSource
    {
        /// <remarks/>
        [XmlEnum("0")]
        Item0,

        /// <remarks/>
        [XmlEnum("1")]
        Item1,

        /// <remarks/>
        [XmlEnum("2")]
        Item2
    }

    /// <remarks/>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011/3")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum nationalityStatusType
    {
        /// <remarks/>
        [XmlEnum("0")]
        Item0,

        /// <remarks/>
        [XmlEnum("1")]
        Item1,

        /// <remarks/>
        [XmlEnum("2")]
        Item2
    }

    /// <remarks/>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0011/3")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum birthplaceTypeSwissTownCountry
    {
        /// <remarks/>
        CH
    }

    /// <remarks/>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011/3")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum maritalStatusType
    {
        /// <remarks/>
        [XmlEnum("1")]
        Item1,

        /// <remarks/>
        [XmlEnum("2")]
        Item2,

        /// <remarks/>
        [XmlEnum("3")]
        Item3,

        /// <remarks/>
        [XmlEnum("4")]
        Item4,

        /// <remarks/>
        [XmlEnum("5")]
        Item5,

        /// <remarks/>
        [XmlEnum("6")]
        Item6,

        /// <remarks/>
        [XmlEnum("7")]
        Item7
    }

    /// <remarks/>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0011/3")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum maritalDataTypeCancelationReason
    {
        /// <remarks/>
        [XmlEnum("1")]
        Item1,

        /// <remarks/>
        [XmlEnum("2")]
        Item2,

        /// <remarks/>
        [XmlEnum("3")]
        Item3,

        /// <remarks/>
        [XmlEnum("4")]
        Item4,

        /// <remarks/>
        [XmlEnum("9")]
        Item9
    }

    /// <remarks/>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0006/2")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum residencePermitBorderType
    {
        /// <remarks/>
        [XmlEnum("01")]
        Item01,

        /// <remarks/>
        [XmlEnum("02")]
        Item02
    }

    /// <remarks/>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0006/2")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum residencePermitCategoryType
    {
        /// <remarks/>
        [XmlEnum("01")]
        Item01,

        /// <remarks/>
        [XmlEnum("02")]
        Item02,

        /// <remarks/>
        [XmlEnum("03")]
        Item03,

        /// <remarks/>
        [XmlEnum("04")]
        Item04,

        /// <remarks/>
        [XmlEnum("05")]
        Item05,

        /// <remarks/>
        [XmlEnum("06")]
        Item06,

        /// <remarks/>
        [XmlEnum("07")]
        Item07,

        /// <remarks/>
        [XmlEnum("08")]
        Item08,

        /// <remarks/>
        [XmlEnum("09")]
        Item09,

        /// <remarks/>
        [XmlEnum("10")]
        Item10,

        /// <remarks/>
        [XmlEnum("11")]
        Item11,

        /// <remarks/>
        [XmlEnum("12")]
        Item12,

        /// <remarks/>
        [XmlEnum("13")]
        Item13
    }

    /// <remarks/>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0006/2")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum residencePermitDetailedType
    {
        /// <remarks/>
        [XmlEnum("0102")]
        Item0102,

        /// <remarks/>
        [XmlEnum("0201")]
        Item0201,

        /// <remarks/>
        [XmlEnum("0202")]
        Item0202,

        /// <remarks/>
        [XmlEnum("0301")]
        Item0301,

        /// <remarks/>
        [XmlEnum("0302")]
        Item0302,

        /// <remarks/>
        [XmlEnum("0401")]
        Item0401,

        /// <remarks/>
        [XmlEnum("0402")]
        Item0402,

        /// <remarks/>
        [XmlEnum("0503")]
        Item0503,

        /// <remarks/>
        [XmlEnum("0601")]
        Item0601,

        /// <remarks/>
        [XmlEnum("0602")]
        Item0602,

        /// <remarks/>
        [XmlEnum("060101")]
        Item060101,

        /// <remarks/>
        [XmlEnum("060201")]
        Item060201,

        /// <remarks/>
        [XmlEnum("060102")]
        Item060102,

        /// <remarks/>
        [XmlEnum("060202")]
        Item060202,

        /// <remarks/>
        [XmlEnum("0701")]
        Item0701,

        /// <remarks/>
        [XmlEnum("0702")]
        Item0702,

        /// <remarks/>
        [XmlEnum("070101")]
        Item070101,

        /// <remarks/>
        [XmlEnum("070201")]
        Item070201,

        /// <remarks/>
        [XmlEnum("070102")]
        Item070102,

        /// <remarks/>
        [XmlEnum("070202")]
        Item070202,

        /// <remarks/>
        [XmlEnum("070103")]
        Item070103,

        /// <remarks/>
        [XmlEnum("070104")]
        Item070104,

        /// <remarks/>
        [XmlEnum("070204")]
        Item070204,

        /// <remarks/>
        [XmlEnum("070105")]
        Item070105,

        /// <remarks/>
        [XmlEnum("070205")]
        Item070205,

        /// <remarks/>
        [XmlEnum("070206")]
        Item070206,

        /// <remarks/>
        [XmlEnum("070907")]
        Item070907,

        /// <remarks/>
        [XmlEnum("0804")]
        Item0804,

        /// <remarks/>
        [XmlEnum("0905")]
        Item0905,

        /// <remarks/>
        [XmlEnum("1006")]
        Item1006,

        /// <remarks/>
        [XmlEnum("100601")]
        Item100601,

        /// <remarks/>
        [XmlEnum("100602")]
        Item100602,

        /// <remarks/>
        [XmlEnum("100603")]
        Item100603,

        /// <remarks/>
        [XmlEnum("1107")]
        Item1107,

        /// <remarks/>
        [XmlEnum("1208")]
        Item1208,

        /// <remarks/>
        [XmlEnum("1300")]
        Item1300
    }

    /// <remarks/>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0006/2")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum inhabitantControlType
    {
        /// <remarks/>
        [XmlEnum("0102")]
        Item0102,

        /// <remarks/>
        [XmlEnum("0201")]
        Item0201,

        /// <remarks/>
        [XmlEnum("0202")]
        Item0202,

        /// <remarks/>
        [XmlEnum("0301")]
        Item0301,

        /// <remarks/>
        [XmlEnum("0302")]
        Item0302,

        /// <remarks/>
        [XmlEnum("0401")]
        Item0401,

        /// <remarks/>
        [XmlEnum("0402")]
        Item0402,

        /// <remarks/>
        [XmlEnum("0503")]
        Item0503,

        /// <remarks/>
        [XmlEnum("0601")]
        Item0601,

        /// <remarks/>
        [XmlEnum("0602")]
        Item0602,

        /// <remarks/>
        [XmlEnum("0701")]
        Item0701,

        /// <remarks/>
        [XmlEnum("0702")]
        Item0702,

        /// <remarks/>
        [XmlEnum("0804")]
        Item0804,

        /// <remarks/>
        [XmlEnum("0905")]
        Item0905,

        /// <remarks/>
        [XmlEnum("1006")]
        Item1006,

        /// <remarks/>
        [XmlEnum("1108")]
        Item1108,

        /// <remarks/>
        [XmlEnum("1208")]
        Item1208,

        /// <remarks/>
        [XmlEnum("1300")]
        Item1300
    }

    /// <remarks/>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0007/3")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum cantonAbbreviationType
    {
        /// <remarks/>
        ZH,

        /// <remarks/>
        BE,

        /// <remarks/>
        LU,

        /// <remarks/>
        UR,

        /// <remarks/>
        SZ,

        /// <remarks/>
        OW,

        /// <remarks/>
        NW,

        /// <remarks/>
        GL,

        /// <remarks/>
        ZG,

        /// <remarks/>
        FR,

        /// <remarks/>
        SO,

        /// <remarks/>
        BS,

        /// <remarks/>
        BL,

        /// <remarks/>
        SH,

        /// <remarks/>
        AR,

        /// <remarks/>
        AI,

        /// <remarks/>
        SG,

        /// <remarks/>
        GR,

        /// <remarks/>
        AG,

        /// <remarks/>
        TG,

        /// <remarks/>
        TI,

        /// <remarks/>
        VD,

        /// <remarks/>
        VS,

        /// <remarks/>
        NE,

        /// <remarks/>
        GE,

        /// <remarks/>
        JU
    }

    /// <remarks/>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0007/3")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum cantonFlAbbreviationType
    {
        /// <remarks/>
        ZH,

        /// <remarks/>
        BE,

        /// <remarks/>
        LU,

        /// <remarks/>
        UR,

        /// <remarks/>
        SZ,

        /// <remarks/>
        OW,

        /// <remarks/>
        NW,

        /// <remarks/>
        GL,

        /// <remarks/>
        ZG,

        /// <remarks/>
        FR,

        /// <remarks/>
        SO,

        /// <remarks/>
        BS,

        /// <remarks/>
        BL,

        /// <remarks/>
        SH,

        /// <remarks/>
        AR,

        /// <remarks/>
        AI,

        /// <remarks/>
        SG,

        /// <remarks/>
        GR,

        /// <remarks/>
        AG,

        /// <remarks/>
        TG,

        /// <remarks/>
        TI,

        /// <remarks/>
        VD,

        /// <remarks/>
        VS,

        /// <remarks/>
        NE,

        /// <remarks/>
        GE,

        /// <remarks/>
        JU,

        /// <remarks/>
        FL
    }

    /// <remarks/>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum childDataTypeHomeOrExternal
    {
        /// <remarks/>
        [XmlEnum("0")]
        Item0,

        /// <remarks/>
        [XmlEnum("1")]
        Item1
    }

    /// <remarks/>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum disabledPersonSupportTypeHomeOrExternal
    {
        /// <remarks/>
        [XmlEnum("0")]
        Item0,

        /// <remarks/>
        [XmlEnum("1")]
        Item1
    }

    /// <remarks/>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum jobExpensesTypeReasonPrivateMotorvehiclePartner1
    {
        /// <remarks/>
        [XmlEnum("00")]
        Item00,

        /// <remarks/>
        [XmlEnum("01")]
        Item01,

        /// <remarks/>
        [XmlEnum("02")]
        Item02,

        /// <remarks/>
        [XmlEnum("03")]
        Item03
    }

    /// <remarks/>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum jobExpensesTypeReasonPrivateMotorvehiclePartner2
    {
        /// <remarks/>
        [XmlEnum("00")]
        Item00,

        /// <remarks/>
        [XmlEnum("01")]
        Item01,

        /// <remarks/>
        [XmlEnum("02")]
        Item02,

        /// <remarks/>
        [XmlEnum("03")]
        Item03
    }

    /// <remarks/>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0097/1")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum legalFormType
    {
        /// <remarks/>
        [XmlEnum("01")]
        Item01,

        /// <remarks/>
        [XmlEnum("0101")]
        Item0101,

        /// <remarks/>
        [XmlEnum("0102")]
        Item0102,

        /// <remarks/>
        [XmlEnum("0103")]
        Item0103,

        /// <remarks/>
        [XmlEnum("0104")]
        Item0104,

        /// <remarks/>
        [XmlEnum("0105")]
        Item0105,

        /// <remarks/>
        [XmlEnum("0106")]
        Item0106,

        /// <remarks/>
        [XmlEnum("0107")]
        Item0107,

        /// <remarks/>
        [XmlEnum("0108")]
        Item0108,

        /// <remarks/>
        [XmlEnum("0109")]
        Item0109,

        /// <remarks/>
        [XmlEnum("0110")]
        Item0110,

        /// <remarks/>
        [XmlEnum("0114")]
        Item0114,

        /// <remarks/>
        [XmlEnum("0115")]
        Item0115,

        /// <remarks/>
        [XmlEnum("0116")]
        Item0116,

        /// <remarks/>
        [XmlEnum("0117")]
        Item0117,

        /// <remarks/>
        [XmlEnum("0118")]
        Item0118,

        /// <remarks/>
        [XmlEnum("0119")]
        Item0119,

        /// <remarks/>
        [XmlEnum("02")]
        Item02,

        /// <remarks/>
        [XmlEnum("0220")]
        Item0220,

        /// <remarks/>
        [XmlEnum("0221")]
        Item0221,

        /// <remarks/>
        [XmlEnum("0222")]
        Item0222,

        /// <remarks/>
        [XmlEnum("0223")]
        Item0223,

        /// <remarks/>
        [XmlEnum("0224")]
        Item0224,

        /// <remarks/>
        [XmlEnum("0225")]
        Item0225,

        /// <remarks/>
        [XmlEnum("0230")]
        Item0230,

        /// <remarks/>
        [XmlEnum("0231")]
        Item0231,

        /// <remarks/>
        [XmlEnum("0232")]
        Item0232,

        /// <remarks/>
        [XmlEnum("0233")]
        Item0233,

        /// <remarks/>
        [XmlEnum("0234")]
        Item0234,

        /// <remarks/>
        [XmlEnum("03")]
        Item03,

        /// <remarks/>
        [XmlEnum("0311")]
        Item0311,

        /// <remarks/>
        [XmlEnum("0312")]
        Item0312,

        /// <remarks/>
        [XmlEnum("0313")]
        Item0313,

        /// <remarks/>
        [XmlEnum("0327")]
        Item0327,

        /// <remarks/>
        [XmlEnum("0328")]
        Item0328,

        /// <remarks/>
        [XmlEnum("0329")]
        Item0329
    }

    /// <remarks/>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum paymentTypePaymentReason
    {
        /// <remarks/>
        [XmlEnum("1")]
        Item1,

        /// <remarks/>
        [XmlEnum("2")]
        Item2,

        /// <remarks/>
        [XmlEnum("3")]
        Item3,

        /// <remarks/>
        [XmlEnum("4")]
        Item4,

        /// <remarks/>
        [XmlEnum("5")]
        Item5,

        /// <remarks/>
        [XmlEnum("6")]
        Item6
    }

    /// <remarks/>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum insurance100TypePartner1Insurance
    {
        /// <remarks/>
        [XmlEnum("0")]
        Item0,

        /// <remarks/>
        [XmlEnum("1")]
        Item1
    }

    /// <remarks/>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum insurance100TypePartner2Insurance
    {
        /// <remarks/>
        [XmlEnum("0")]
        Item0,

        /// <remarks/>
        [XmlEnum("1")]
        Item1
    }

    #endregion Enums
}
