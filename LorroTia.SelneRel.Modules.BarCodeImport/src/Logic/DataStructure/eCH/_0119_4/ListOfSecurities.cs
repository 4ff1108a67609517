namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4 {
    using mutationJournalEntryTypeMutationDescription = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.mutationJournalEntryTypeMutationDescription;
    using mutationJournalEntryTypeMutationType = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.mutationJournalEntryTypeMutationType;
    using securityEntryTypeCode = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.securityEntryTypeCode;

	using System.Xml.Serialization;

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
	public partial class segmentAccountingType {
		
		private assetPassiveListType[] assetListField;
		
		private assetPassiveListType[] passiveListField;
		
		private segmentListType operationalRevenueField;
		
		private segmentListType investmentRevenueDividendField;
		
		private segmentListType investmentRevenueAmortizationField;
		
		private segmentListType investmentRevenueTransferField;
		
		private segmentListType investmentRevenueBookentryField;
		
		private segmentListType investmentRevenueAcrualField;
		
		private segmentListType remainingRevenueField;
		
		private segmentListType operationalCostsField;
		
		private segmentListType financingCostsField;
		
		private segmentListType investmentCostsWriteoffField;
		
		private segmentListType investmentCostsAcrualField;
		
		private segmentListType investmentCostsTransferField;
		
		private segmentListType remainingCostsField;
		
		private segmentListType profitOrLossField;
		
		private segmentListType totalField;
		
		private cantonExtensionType cantonExtensionField;
		
		private string operationalAssetsField;
		
		private string totalAssetsField;
		
		private string outsideCapitalField;
		
		private string equityCapitalField;
		
		private string totalPassiveField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("assetList")]
		public assetPassiveListType[] assetList {
			get {
				return this.assetListField;
			}
			set {
				this.assetListField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("passiveList")]
		public assetPassiveListType[] passiveList {
			get {
				return this.passiveListField;
			}
			set {
				this.passiveListField = value;
			}
		}
		
		/// <remarks/>
		public segmentListType operationalRevenue {
			get {
				return this.operationalRevenueField;
			}
			set {
				this.operationalRevenueField = value;
			}
		}
		
		/// <remarks/>
		public segmentListType investmentRevenueDividend {
			get {
				return this.investmentRevenueDividendField;
			}
			set {
				this.investmentRevenueDividendField = value;
			}
		}
		
		/// <remarks/>
		public segmentListType investmentRevenueAmortization {
			get {
				return this.investmentRevenueAmortizationField;
			}
			set {
				this.investmentRevenueAmortizationField = value;
			}
		}
		
		/// <remarks/>
		public segmentListType investmentRevenueTransfer {
			get {
				return this.investmentRevenueTransferField;
			}
			set {
				this.investmentRevenueTransferField = value;
			}
		}
		
		/// <remarks/>
		public segmentListType investmentRevenueBookentry {
			get {
				return this.investmentRevenueBookentryField;
			}
			set {
				this.investmentRevenueBookentryField = value;
			}
		}
		
		/// <remarks/>
		public segmentListType investmentRevenueAcrual {
			get {
				return this.investmentRevenueAcrualField;
			}
			set {
				this.investmentRevenueAcrualField = value;
			}
		}
		
		/// <remarks/>
		public segmentListType remainingRevenue {
			get {
				return this.remainingRevenueField;
			}
			set {
				this.remainingRevenueField = value;
			}
		}
		
		/// <remarks/>
		public segmentListType operationalCosts {
			get {
				return this.operationalCostsField;
			}
			set {
				this.operationalCostsField = value;
			}
		}
		
		/// <remarks/>
		public segmentListType financingCosts {
			get {
				return this.financingCostsField;
			}
			set {
				this.financingCostsField = value;
			}
		}
		
		/// <remarks/>
		public segmentListType investmentCostsWriteoff {
			get {
				return this.investmentCostsWriteoffField;
			}
			set {
				this.investmentCostsWriteoffField = value;
			}
		}
		
		/// <remarks/>
		public segmentListType investmentCostsAcrual {
			get {
				return this.investmentCostsAcrualField;
			}
			set {
				this.investmentCostsAcrualField = value;
			}
		}
		
		/// <remarks/>
		public segmentListType investmentCostsTransfer {
			get {
				return this.investmentCostsTransferField;
			}
			set {
				this.investmentCostsTransferField = value;
			}
		}
		
		/// <remarks/>
		public segmentListType remainingCosts {
			get {
				return this.remainingCostsField;
			}
			set {
				this.remainingCostsField = value;
			}
		}
		
		/// <remarks/>
		public segmentListType profitOrLoss {
			get {
				return this.profitOrLossField;
			}
			set {
				this.profitOrLossField = value;
			}
		}
		
		/// <remarks/>
		public segmentListType total {
			get {
				return this.totalField;
			}
			set {
				this.totalField = value;
			}
		}
		
		/// <remarks/>
		public cantonExtensionType cantonExtension {
			get {
				return this.cantonExtensionField;
			}
			set {
				this.cantonExtensionField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string operationalAssets {
			get {
				return this.operationalAssetsField;
			}
			set {
				this.operationalAssetsField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string totalAssets {
			get {
				return this.totalAssetsField;
			}
			set {
				this.totalAssetsField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string outsideCapital {
			get {
				return this.outsideCapitalField;
			}
			set {
				this.outsideCapitalField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string equityCapital {
			get {
				return this.equityCapitalField;
			}
			set {
				this.equityCapitalField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string totalPassive {
			get {
				return this.totalPassiveField;
			}
			set {
				this.totalPassiveField = value;
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
	public partial class qualifiedInvestmentsBusinessType {
		
		private qualifiedInvestmentsType[] investmentBusinessField;
		
		private segmentAccountingType segmentAccountingField;
		
		private cantonExtensionType cantonExtensionField;
		
		private string segmentEarningsField;
		
		private string financingCostsField;
		
		private string administrationCostsField;
		
		private string clearAmountField;
		
		private taxAmountType deductionPartialTaxationField;
		
		private string segmentDeficitsField;
		
		private taxAmountType chargingPartialTaxationField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("investmentBusiness")]
		public qualifiedInvestmentsType[] investmentBusiness {
			get {
				return this.investmentBusinessField;
			}
			set {
				this.investmentBusinessField = value;
			}
		}
		
		/// <remarks/>
		public segmentAccountingType segmentAccounting {
			get {
				return this.segmentAccountingField;
			}
			set {
				this.segmentAccountingField = value;
			}
		}
		
		/// <remarks/>
		public cantonExtensionType cantonExtension {
			get {
				return this.cantonExtensionField;
			}
			set {
				this.cantonExtensionField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string segmentEarnings {
			get {
				return this.segmentEarningsField;
			}
			set {
				this.segmentEarningsField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string financingCosts {
			get {
				return this.financingCostsField;
			}
			set {
				this.financingCostsField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string administrationCosts {
			get {
				return this.administrationCostsField;
			}
			set {
				this.administrationCostsField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string clearAmount {
			get {
				return this.clearAmountField;
			}
			set {
				this.clearAmountField = value;
			}
		}
		
		/// <remarks/>
		public taxAmountType deductionPartialTaxation {
			get {
				return this.deductionPartialTaxationField;
			}
			set {
				this.deductionPartialTaxationField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string segmentDeficits {
			get {
				return this.segmentDeficitsField;
			}
			set {
				this.segmentDeficitsField = value;
			}
		}
		
		/// <remarks/>
		public taxAmountType chargingPartialTaxation {
			get {
				return this.chargingPartialTaxationField;
			}
			set {
				this.chargingPartialTaxationField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
	public partial class qualifiedInvestmentsType {
		
		private cantonExtensionType cantonExtensionField;
		
		private string originalCurrencyField;
		
		private string investmentRateField;
		
		private string detailedDescriptionInvestmentrightsField;
		
		private string grossRevenueField;

		/// <remarks/>
		public cantonExtensionType cantonExtension {
			get {
				return this.cantonExtensionField;
			}
			set {
				this.cantonExtensionField = value;
			}
		}
		
		/// <remarks/>
		public string originalCurrency {
			get {
				return this.originalCurrencyField;
			}
			set {
				this.originalCurrencyField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
		public string investmentRate {
			get {
				return this.investmentRateField;
			}
			set {
				this.investmentRateField = value;
			}
		}
		
		/// <remarks/>
		public string detailedDescriptionInvestmentrights {
			get {
				return this.detailedDescriptionInvestmentrightsField;
			}
			set {
				this.detailedDescriptionInvestmentrightsField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string grossRevenue {
			get {
				return this.grossRevenueField;
			}
			set {
				this.grossRevenueField = value;
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
	public partial class qualifiedInvestmentsPrivateType {
		
		private qualifiedInvestmentsType[] investmentsPrivateField;
		
		private cantonExtensionType cantonExtensionField;
		
		private string totalGrossRevenuePrivateField;
		
		private taxAmountType deductionPartialTaxationField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("investmentsPrivate")]
		public qualifiedInvestmentsType[] investmentsPrivate {
			get {
				return this.investmentsPrivateField;
			}
			set {
				this.investmentsPrivateField = value;
			}
		}
		
		/// <remarks/>
		public cantonExtensionType cantonExtension {
			get {
				return this.cantonExtensionField;
			}
			set {
				this.cantonExtensionField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string totalGrossRevenuePrivate {
			get {
				return this.totalGrossRevenuePrivateField;
			}
			set {
				this.totalGrossRevenuePrivateField = value;
			}
		}
		
		/// <remarks/>
		public taxAmountType deductionPartialTaxation {
			get {
				return this.deductionPartialTaxationField;
			}
			set {
				this.deductionPartialTaxationField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
	public partial class liabilitiesListingType {
		
		private cantonExtensionType cantonExtensionField;
		
		private string identificationField;
		
		private string liabilityField;
		
		private string liabilityInterestField;

		/// <remarks/>
		public cantonExtensionType cantonExtension {
			get {
				return this.cantonExtensionField;
			}
			set {
				this.cantonExtensionField = value;
			}
		}
		
		/// <remarks/>
		public string identification {
			get {
				return this.identificationField;
			}
			set {
				this.identificationField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string liability {
			get {
				return this.liabilityField;
			}
			set {
				this.liabilityField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string liabilityInterest {
			get {
				return this.liabilityInterestField;
			}
			set {
				this.liabilityInterestField = value;
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
	public partial class listOfLiabilitiesType {
		
		private liabilitiesListingType[] privateLiabilitiesField;
		
		private liabilitiesListingType[] businessLiabilitiesField;
		
		private cantonExtensionType cantonExtensionField;
		
		private string totalPrivateLiabilitiesField;
		
		private string totalPrivateLiabilitiesInterestField;
		
		private string totalBusinessLiabilitiesField;
		
		private string totalBusinessLiabilitiesInterestField;
		
		private string totalAmountLiabilitiesField;
		
		private string totalAmountLiabilitiesInterestField;

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("privateLiabilities")]
		public liabilitiesListingType[] privateLiabilities {
			get {
				return this.privateLiabilitiesField;
			}
			set {
				this.privateLiabilitiesField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("businessLiabilities")]
		public liabilitiesListingType[] businessLiabilities {
			get {
				return this.businessLiabilitiesField;
			}
			set {
				this.businessLiabilitiesField = value;
			}
		}
		
		/// <remarks/>
		public cantonExtensionType cantonExtension {
			get {
				return this.cantonExtensionField;
			}
			set {
				this.cantonExtensionField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string totalPrivateLiabilities {
			get {
				return this.totalPrivateLiabilitiesField;
			}
			set {
				this.totalPrivateLiabilitiesField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string totalPrivateLiabilitiesInterest {
			get {
				return this.totalPrivateLiabilitiesInterestField;
			}
			set {
				this.totalPrivateLiabilitiesInterestField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string totalBusinessLiabilities {
			get {
				return this.totalBusinessLiabilitiesField;
			}
			set {
				this.totalBusinessLiabilitiesField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string totalBusinessLiabilitiesInterest {
			get {
				return this.totalBusinessLiabilitiesInterestField;
			}
			set {
				this.totalBusinessLiabilitiesInterestField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string totalAmountLiabilities {
			get {
				return this.totalAmountLiabilitiesField;
			}
			set {
				this.totalAmountLiabilitiesField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string totalAmountLiabilitiesInterest {
			get {
				return this.totalAmountLiabilitiesInterestField;
			}
			set {
				this.totalAmountLiabilitiesInterestField = value;
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
	public partial class mutationJournalEntryType {
		
		private cantonExtensionType cantonExtensionField;
		
		private string xpathField;
		
		private string oldField;
		
		private string newField;
		
		private mutationJournalEntryTypeMutationType mutationTypeField;
		
		private mutationJournalEntryTypeMutationDescription mutationDescriptionField;
		
		private string mutationTextField;

		/// <remarks/>
		public cantonExtensionType cantonExtension {
			get {
				return this.cantonExtensionField;
			}
			set {
				this.cantonExtensionField = value;
			}
		}
		
		/// <remarks/>
		public string xpath {
			get {
				return this.xpathField;
			}
			set {
				this.xpathField = value;
			}
		}
		
		/// <remarks/>
		public string old {
			get {
				return this.oldField;
			}
			set {
				this.oldField = value;
			}
		}
		
		/// <remarks/>
		public string @new {
			get {
				return this.newField;
			}
			set {
				this.newField = value;
			}
		}
		
		/// <remarks/>
		public mutationJournalEntryTypeMutationType mutationType {
			get {
				return this.mutationTypeField;
			}
			set {
				this.mutationTypeField = value;
			}
		}
		
		/// <remarks/>
		public mutationJournalEntryTypeMutationDescription mutationDescription {
			get {
				return this.mutationDescriptionField;
			}
			set {
				this.mutationDescriptionField = value;
			}
		}
		
		/// <remarks/>
		public string mutationText {
			get {
				return this.mutationTextField;
			}
			set {
				this.mutationTextField = value;
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
	public partial class eTaxStatementType {
		
		private cantonExtensionType cantonExtensionField;
		
		private mutationJournalEntryType[] mutationJournalField;
		
		private string idField;
		
		private taxAmountType taxValueEndOfYearField;
		
		private taxAmountType grossRevenueAField;
		
		private taxAmountType grossRevenueBField;

		/// <remarks/>
		public cantonExtensionType cantonExtension {
			get {
				return this.cantonExtensionField;
			}
			set {
				this.cantonExtensionField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("mutationJournal")]
		public mutationJournalEntryType[] mutationJournal {
			get {
				return this.mutationJournalField;
			}
			set {
				this.mutationJournalField = value;
			}
		}
		
		/// <remarks/>
		public string id {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}
		
		/// <remarks/>
		public taxAmountType taxValueEndOfYear {
			get {
				return this.taxValueEndOfYearField;
			}
			set {
				this.taxValueEndOfYearField = value;
			}
		}
		
		/// <remarks/>
		public taxAmountType grossRevenueA {
			get {
				return this.grossRevenueAField;
			}
			set {
				this.grossRevenueAField = value;
			}
		}
		
		/// <remarks/>
		public taxAmountType grossRevenueB {
			get {
				return this.grossRevenueBField;
			}
			set {
				this.grossRevenueBField = value;
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
	public partial class securityEntryType {
		
		private cantonExtensionType cantonExtensionField;
		
		private securityEntryTypeCode codeField;
		
		private bool codeFieldSpecified;
		
		private string originalCurrencyField;
		
		private decimal faceValueQuantityField;
		
		private bool faceValueQuantityFieldSpecified;
		
		private string securitiesNumberField;
		
		private string detailedDescriptionField;
		
		private string countryOfDepositaryBankField;
		
		private string additionField;
		
		private string divestitureField;
		
		private taxAmountType taxValueEndOfYearField;
		
		private taxAmountType grossRevenueAField;
		
		private taxAmountType grossRevenueBField;

		/// <remarks/>
		public cantonExtensionType cantonExtension {
			get {
				return this.cantonExtensionField;
			}
			set {
				this.cantonExtensionField = value;
			}
		}
		
		/// <remarks/>
		public securityEntryTypeCode code {
			get {
				return this.codeField;
			}
			set {
				this.codeField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool codeSpecified {
			get {
				return this.codeFieldSpecified;
			}
			set {
				this.codeFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		public string originalCurrency {
			get {
				return this.originalCurrencyField;
			}
			set {
				this.originalCurrencyField = value;
			}
		}
		
		/// <remarks/>
		public decimal faceValueQuantity {
			get {
				return this.faceValueQuantityField;
			}
			set {
				this.faceValueQuantityField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool faceValueQuantitySpecified {
			get {
				return this.faceValueQuantityFieldSpecified;
			}
			set {
				this.faceValueQuantityFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		public string securitiesNumber {
			get {
				return this.securitiesNumberField;
			}
			set {
				this.securitiesNumberField = value;
			}
		}
		
		/// <remarks/>
		public string detailedDescription {
			get {
				return this.detailedDescriptionField;
			}
			set {
				this.detailedDescriptionField = value;
			}
		}
		
		/// <remarks/>
		public string countryOfDepositaryBank {
			get {
				return this.countryOfDepositaryBankField;
			}
			set {
				this.countryOfDepositaryBankField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="gMonthDay")]
		public string addition {
			get {
				return this.additionField;
			}
			set {
				this.additionField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="gMonthDay")]
		public string divestiture {
			get {
				return this.divestitureField;
			}
			set {
				this.divestitureField = value;
			}
		}
		
		/// <remarks/>
		public taxAmountType taxValueEndOfYear {
			get {
				return this.taxValueEndOfYearField;
			}
			set {
				this.taxValueEndOfYearField = value;
			}
		}
		
		/// <remarks/>
		public taxAmountType grossRevenueA {
			get {
				return this.grossRevenueAField;
			}
			set {
				this.grossRevenueAField = value;
			}
		}
		
		/// <remarks/>
		public taxAmountType grossRevenueB {
			get {
				return this.grossRevenueBField;
			}
			set {
				this.grossRevenueBField = value;
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
	public partial class bankAccountType {
		
		private cantonExtensionType cantonExtensionField;
		
		private string ibanNumberField;
		
		private string postAccountNumberField;
		
		private string bankAccountNumberField;
		
		private string bankNameField;
		
		private string bankClearingNumberField;
		
		private string accountOwnerField;

		/// <remarks/>
		public cantonExtensionType cantonExtension {
			get {
				return this.cantonExtensionField;
			}
			set {
				this.cantonExtensionField = value;
			}
		}
		
		/// <remarks/>
		public string ibanNumber {
			get {
				return this.ibanNumberField;
			}
			set {
				this.ibanNumberField = value;
			}
		}
		
		/// <remarks/>
		public string postAccountNumber {
			get {
				return this.postAccountNumberField;
			}
			set {
				this.postAccountNumberField = value;
			}
		}
		
		/// <remarks/>
		public string bankAccountNumber {
			get {
				return this.bankAccountNumberField;
			}
			set {
				this.bankAccountNumberField = value;
			}
		}
		
		/// <remarks/>
		public string bankName {
			get {
				return this.bankNameField;
			}
			set {
				this.bankNameField = value;
			}
		}
		
		/// <remarks/>
		public string bankClearingNumber {
			get {
				return this.bankClearingNumberField;
			}
			set {
				this.bankClearingNumberField = value;
			}
		}
		
		/// <remarks/>
		public string accountOwner {
			get {
				return this.accountOwnerField;
			}
			set {
				this.accountOwnerField = value;
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
	public partial class listOfSecuritiesType {
		
		private bankAccountType bankAccountField;
		
		private securityEntryType[] securityEntryField;
		
		private eTaxStatementType[] eTaxStatementField;
		
		private cantonExtensionType cantonExtensionField;
		
		private string locationAndDateField;
		
		private string attachedPCListOfSecuritiesField;
		
		private string attachedFormsField;
		
		private string attachedFormDA1Field;
		
		private string attachedClearingField;
		
		private string noteField;
		
		private string carryOverSupplementary1TaxValueField;
		
		private string carryOverSupplementary1RevenueAField;
		
		private string carryOverSupplementary1RevenueBField;
		
		private string carryOverSupplementary2TaxValueField;
		
		private string carryOverSupplementary2RevenueAField;
		
		private string carryOverSupplementary2RevenueBField;
		
		private string carryOverFormDA1TaxValueField;
		
		private string carryOverFormDA1RevenueBField;
		
		private string totalQualifiedInvestmentsField;
		
		private taxAmountType totalTaxValueField;
		
		private taxAmountType subtotalGrossRevenueA1Field;
		
		private taxAmountType subtotalGrossRevenueBField;
		
		private taxAmountType subtotalGrossRevenueA2Field;
		
		private taxAmountType totalGrossRevenueField;
		
		private decimal withholdingTaxField;
		
		private bool withholdingTaxFieldSpecified;

		/// <remarks/>
		public bankAccountType bankAccount {
			get {
				return this.bankAccountField;
			}
			set {
				this.bankAccountField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("securityEntry")]
		public securityEntryType[] securityEntry {
			get {
				return this.securityEntryField;
			}
			set {
				this.securityEntryField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("eTaxStatement")]
		public eTaxStatementType[] eTaxStatement {
			get {
				return this.eTaxStatementField;
			}
			set {
				this.eTaxStatementField = value;
			}
		}
		
		/// <remarks/>
		public cantonExtensionType cantonExtension {
			get {
				return this.cantonExtensionField;
			}
			set {
				this.cantonExtensionField = value;
			}
		}
		
		/// <remarks/>
		public string locationAndDate {
			get {
				return this.locationAndDateField;
			}
			set {
				this.locationAndDateField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string attachedPCListOfSecurities {
			get {
				return this.attachedPCListOfSecuritiesField;
			}
			set {
				this.attachedPCListOfSecuritiesField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string attachedForms {
			get {
				return this.attachedFormsField;
			}
			set {
				this.attachedFormsField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string attachedFormDA1 {
			get {
				return this.attachedFormDA1Field;
			}
			set {
				this.attachedFormDA1Field = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string attachedClearing {
			get {
				return this.attachedClearingField;
			}
			set {
				this.attachedClearingField = value;
			}
		}
		
		/// <remarks/>
		public string note {
			get {
				return this.noteField;
			}
			set {
				this.noteField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string carryOverSupplementary1TaxValue {
			get {
				return this.carryOverSupplementary1TaxValueField;
			}
			set {
				this.carryOverSupplementary1TaxValueField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string carryOverSupplementary1RevenueA {
			get {
				return this.carryOverSupplementary1RevenueAField;
			}
			set {
				this.carryOverSupplementary1RevenueAField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string carryOverSupplementary1RevenueB {
			get {
				return this.carryOverSupplementary1RevenueBField;
			}
			set {
				this.carryOverSupplementary1RevenueBField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string carryOverSupplementary2TaxValue {
			get {
				return this.carryOverSupplementary2TaxValueField;
			}
			set {
				this.carryOverSupplementary2TaxValueField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string carryOverSupplementary2RevenueA {
			get {
				return this.carryOverSupplementary2RevenueAField;
			}
			set {
				this.carryOverSupplementary2RevenueAField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string carryOverSupplementary2RevenueB {
			get {
				return this.carryOverSupplementary2RevenueBField;
			}
			set {
				this.carryOverSupplementary2RevenueBField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string carryOverFormDA1TaxValue {
			get {
				return this.carryOverFormDA1TaxValueField;
			}
			set {
				this.carryOverFormDA1TaxValueField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string carryOverFormDA1RevenueB {
			get {
				return this.carryOverFormDA1RevenueBField;
			}
			set {
				this.carryOverFormDA1RevenueBField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string totalQualifiedInvestments {
			get {
				return this.totalQualifiedInvestmentsField;
			}
			set {
				this.totalQualifiedInvestmentsField = value;
			}
		}
		
		/// <remarks/>
		public taxAmountType totalTaxValue {
			get {
				return this.totalTaxValueField;
			}
			set {
				this.totalTaxValueField = value;
			}
		}
		
		/// <remarks/>
		public taxAmountType subtotalGrossRevenueA1 {
			get {
				return this.subtotalGrossRevenueA1Field;
			}
			set {
				this.subtotalGrossRevenueA1Field = value;
			}
		}
		
		/// <remarks/>
		public taxAmountType subtotalGrossRevenueB {
			get {
				return this.subtotalGrossRevenueBField;
			}
			set {
				this.subtotalGrossRevenueBField = value;
			}
		}
		
		/// <remarks/>
		public taxAmountType subtotalGrossRevenueA2 {
			get {
				return this.subtotalGrossRevenueA2Field;
			}
			set {
				this.subtotalGrossRevenueA2Field = value;
			}
		}
		
		/// <remarks/>
		public taxAmountType totalGrossRevenue {
			get {
				return this.totalGrossRevenueField;
			}
			set {
				this.totalGrossRevenueField = value;
			}
		}
		
		/// <remarks/>
		public decimal withholdingTax {
			get {
				return this.withholdingTaxField;
			}
			set {
				this.withholdingTaxField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool withholdingTaxSpecified {
			get {
				return this.withholdingTaxFieldSpecified;
			}
			set {
				this.withholdingTaxFieldSpecified = value;
			}
		}
	}
}
