// The Zurich deduction extension of 2023 (zh-taxdeclaration-it/ech3-0/8), with the members its mapper
// reads; the serializer needs this namespace, so the 2022 class (ech3-0/7) can't serve.
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2023 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [XmlType(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/8")]
    [XmlRoot(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/8", IsNullable=false)]
    public partial class deductionExtension {
        [XmlElement("furtherDeductionProvisionDetail")]
        public deductionExtensionFurtherDeductionProvisionDetail[] furtherDeductionProvisionDetail { get; set; }

        [XmlElement("furtherDeductionFreeTextTotalLotteryWinningsCosts")]
        public amount[] furtherDeductionFreeTextTotalLotteryWinningsCosts { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [XmlType(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/8")]
    public partial class deductionExtensionFurtherDeductionProvisionDetail {
        public string kind { get; set; }

        public string person { get; set; }

        [XmlElement("amount")]
        public amount[] amount { get; set; }
    }
}
