/*
 * Holds one set of tax parameters read from a single XML element, for the range of years given by
 * its von and bis attributes. The constructor reads the attributes through AttributeReader in one
 * pass and stores each value in a field. The rest of the class only returns those fields through
 * properties. Rates marked for scaling are multiplied by a factor derived from satzInProz while
 * they are read. Three flags have public setters and can change after construction; the other
 * values are fixed once the constructor returns.
 */
using System;
using System.Xml.Linq;

/// <summary>
/// Each instance mirrors one parameter element. Nearly every field is readonly, so reading a
/// changed element means building a new instance, not updating this one.
/// </summary>
internal class TaxParameters
{
	/// <summary>
	/// Attributes read with GetRequired* have no fallback here. Attributes read with *OrDefault
	/// fall back to the value given in the call when they are absent. Decimal defaults written as
	/// 0.0m and 1.0m are numerically equal to 0 and 1 and differ only in scale.
	/// </summary>
	public TaxParameters (XElement n)
	{
		// von and bis are both required and stored as they come. Nothing here checks that the
		// start year is not after the end year, so a pair such as von=2020, bis=2019 is accepted
		// without complaint.
		this.validFromYear = AttributeReader.GetRequiredInt (n, "von");
		this.validToYear = AttributeReader.GetRequiredInt (n, "bis");
		// Must run before rateFactor is computed two lines down, because the factor is taken from
		// this property. It is assigned through the public setter, which writes the mutable
		// rateInPercent field.
		this.RateInPercent = AttributeReader.GetRequiredBool (n, "satzInProz");
		this.YearHas365Days = AttributeReader.GetRequiredBool (n, "jahrHat365Tage");
		// Worked example: with satzInProz true, a satzNP of 98 is stored as 98 * 0.01 = 0.98; with
		// it false, the same attribute is stored as 98. The factor is taken once here. Setting
		// RateInPercent later does not rescale any rate already stored.
		decimal rateFactor = this.RateInPercent ? 0.01m : 1.0m;

		this.provisionRateApplies = AttributeReader.GetRequiredBool (n, "satzProv");
		this.calculateProvision = AttributeReader.GetRequiredBool (n, "calcProv");
		// satzGueltigBis falls back to 0 when absent. An explicit 0 gives the same value, so once
		// stored the two cases cannot be told apart.
		this.rateValidUntil = AttributeReader.GetIntOrDefault (n, "satzGueltigBis", 0);
		// satzNP is the only rate multiplied by rateFactor that is also required. The other scaled
		// rates fall back to 0, and 0 times either factor is still 0, so an absent one reads as 0
		// whatever satzInProz says.
		this.naturalPersonRate = AttributeReader.GetRequiredDecimal (n, "satzNP") * rateFactor;
		this.municipalProfitTaxRate = AttributeReader.GetDecimalOrDefault (n, "satzGGSt", 0.0m) * rateFactor;
		this.legalPersonRate = AttributeReader.GetDecimalOrDefault (n, "satzJP", 0.0m) * rateFactor;
		this.legalPersonCapitalRate = AttributeReader.GetDecimalOrDefault (n, "satzJPKap", 0.0m) * rateFactor;

		this.legalPersonMunicipalRate = AttributeReader.GetDecimalOrDefault (n, "satzJPGde", 0.0m) * rateFactor;
		this.legalPersonChurchRate = AttributeReader.GetDecimalOrDefault (n, "satzJPKi", 0.0m) * rateFactor;
		// satzJPIndividuell is a required bool even though the legal-person rates read just above
		// it are all optional.
		this.legalPersonRateIndividual = AttributeReader.GetRequiredBool (n, "satzJPIndividuell");
		// fixsteuer and fixsteuerKirche are amounts and are not multiplied by rateFactor, so they
		// keep their attribute values whatever satzInProz says.
		this.fixedTax = AttributeReader.GetDecimalOrDefault (n, "fixsteuer", 0.0m);
		// One of the few attributes whose fallback is true: an element without fixsteuerProPerson
		// reports FixedTaxPerPerson as true.
		this.fixedTaxPerPerson = AttributeReader.GetBoolOrDefault (n, "fixsteuerProPerson", true);
		this.fixedChurchTax = AttributeReader.GetDecimalOrDefault (n, "fixsteuerKirche", 0.0m);
		this.withChurchCommunities = AttributeReader.GetRequiredBool (n, "mitKirchgemeinden");

		this.pensionRateEnabled = AttributeReader.GetRequiredBool (n, "vorsorgeRentensatz");
		// rentensatzTabelle falls back to 0 when absent. It is read independently of the required
		// vorsorgeRentensatz flag on the line above, so the stored table number does not depend on
		// whether that flag is set.
		this.pensionRateTable = AttributeReader.GetIntOrDefault (n, "rentensatzTabelle", 0);
		// kinderTyp is required and stored as a plain int; no range check is made here.
		this.childType = AttributeReader.GetRequiredInt (n, "kinderTyp");
		this.wealthSupplement = AttributeReader.GetRequiredBool (n, "vermZusatz");
		this.incomeSupplement = AttributeReader.GetRequiredBool (n, "einkZusatz");
		// All the zus* flags fall back to false, so an element that names none of them turns every
		// supplement off.
		this.supplementWealthIncome = AttributeReader.GetBoolOrDefault (n, "zusVermoegensertrag", false);
		this.supplementSocialDeductions = AttributeReader.GetBoolOrDefault (n, "zusSozialabzuege", false);

		this.supplementPureIncome = AttributeReader.GetBoolOrDefault (n, "zusReineinkommen", false);
		this.supplementNetIncome = AttributeReader.GetBoolOrDefault (n, "zusNettoEinkommen", false);
		this.supplementDiscountGe = AttributeReader.GetBoolOrDefault (n, "zusRabattGe", false);
		this.supplementSecondEarner = AttributeReader.GetBoolOrDefault (n, "zusZweitverdiener", false);
		// The three lsUnterhalt amounts are stored independently. Nothing here requires the Ab10
		// or Ab25 values to stand in any order relative to the base amount.
		this.maintenanceAllowance = AttributeReader.GetDecimalOrDefault (n, "lsUnterhalt", Decimal.Zero);
		this.maintenanceAllowanceFrom10 = AttributeReader.GetDecimalOrDefault (n, "lsUnterhaltAb10", Decimal.Zero);
		this.maintenanceAllowanceFrom25 = AttributeReader.GetDecimalOrDefault (n, "lsUnterhaltAb25", Decimal.Zero);

		// XML attribute names are matched exactly, including case and the non-ASCII letter in
		// zusVerhältniskapital. An element spelled differently silently falls back to false.
		this.supplementRatioCapital = AttributeReader.GetBoolOrDefault (n, "zusVerhältniskapital", false);
		this.supplementDividendNextYear = AttributeReader.GetBoolOrDefault (n, "zusDividendeFolgejahr", false);
		this.supplementPropertyValue = AttributeReader.GetBoolOrDefault (n, "zusImmobilienwert", false);
		this.supplementMovableAssetIncome = AttributeReader.GetBoolOrDefault (n, "zusErtragBeweglVerm", false);
		this.supplementPrivilegedDividend = AttributeReader.GetBoolOrDefault (n, "zusPrivilegierteDividende", false);
		// vorsorgeKumJahre and vorsorgeKumEhep are required, unlike most pension attributes around
		// them.
		this.pensionCumulativeYears = AttributeReader.GetRequiredInt (n, "vorsorgeKumJahre");
		this.pensionCumulativeCouple = AttributeReader.GetRequiredBool (n, "vorsorgeKumEhep");

		// When none of the four attributes is present, the minimums fall back to 0 and the
		// maximums to 1, which gives a range of 0 to 1 for both the general and the Ledig variant.
		// No check keeps a minimum at or below its maximum, and none of the four is multiplied by
		// rateFactor.
		this.minPensionRate = AttributeReader.GetDecimalOrDefault (n, "minSatzVorsorge", 0.0m);
		this.minPensionRateSingle = AttributeReader.GetDecimalOrDefault (n, "minSatzVorsorgeLedig", 0.0m);
		this.maxPensionRate = AttributeReader.GetDecimalOrDefault (n, "maxSatzVorsorge", 1.0m);
		this.maxPensionRateSingle = AttributeReader.GetDecimalOrDefault (n, "maxSatzVorsorgeLedig", 1.0m);
		// The Freigrenze limits are read as ints and fall back to 0.
		this.wealthExemptionLimit = AttributeReader.GetIntOrDefault (n, "freigrenzeVerm", 0);
		this.capitalExemptionLimit = AttributeReader.GetIntOrDefault (n, "freigrenzeKap", 0);
		// Unlike the other limits, obergrenzeVerm falls back to -1. An absent attribute therefore
		// yields a negative WealthUpperLimit, which differs from an explicit 0.
		this.wealthUpperLimit = AttributeReader.GetIntOrDefault (n, "obergrenzeVerm", -1);

		// decimal.One has the same value as the 1.0m fallbacks used for the other maximums.
		this.maxWealthRate = AttributeReader.GetDecimalOrDefault (n, "maxSatzVerm", decimal.One);
		// plafondMin and plafondMax fall back to 0 and 1. Neither is scaled, and nothing checks
		// their order.
		this.ceilingMin = AttributeReader.GetDecimalOrDefault (n, "plafondMin", 0.0m);
		this.ceilingMax = AttributeReader.GetDecimalOrDefault (n, "plafondMax", 1.0m);
		// These income rate bounds are stored exactly as written in the element; rateFactor is not
		// applied to them.
		this.minIncomeRate = AttributeReader.GetDecimalOrDefault (n, "minSatzEink", 0.0m);
		this.maxIncomeRate = AttributeReader.GetDecimalOrDefault (n, "maxSatzEink", 1.0m);
		this.maxIncomeRatioRate = AttributeReader.GetDecimalOrDefault (n, "maxSatzEinkVerh", 1.0m);
		// The steuerSatz* rates are not multiplied by rateFactor, unlike satzNP. A percent-style
		// value here is kept as the raw number.
		this.incomeTaxRate = AttributeReader.GetDecimalOrDefault (n, "steuerSatzEinkommen", 0.0m);

		this.wealthTaxRate = AttributeReader.GetDecimalOrDefault (n, "steuerSatzVermoegen", 0.0m);
		this.churchIncomeTaxRate = AttributeReader.GetDecimalOrDefault (n, "steuerSatzEinkommenKirche", 0.0m);
		this.churchWealthTaxRate = AttributeReader.GetDecimalOrDefault (n, "steuerSatzVermoegenKirche", 0.0m);
		this.minIncomeFromWealth = AttributeReader.GetDecimalOrDefault (n, "minEinkommenAusVermoegen", 0.0m);
		// kinderReduktion and minSteuer are read as ints with a fallback of 0.
		this.childReduction = AttributeReader.GetIntOrDefault (n, "kinderReduktion", 0);
		this.minTax = AttributeReader.GetIntOrDefault (n, "minSteuer", 0);
		// Index falls back to 1.0, not 0. It can only be 0 when the attribute itself says so.
		this.index = AttributeReader.GetDecimalOrDefault (n, "index", 1.0m);

		// Every rab* discount is an int with a fallback of 0. rab2Einkommensgrenze is read here as
		// a plain limit alongside the discounts.
		this.discountSingle = AttributeReader.GetIntOrDefault (n, "rabLedig", 0);
		this.discountOneParent = AttributeReader.GetIntOrDefault (n, "rab1Eltern", 0);
		this.discountMarried = AttributeReader.GetIntOrDefault (n, "rabEhepaar", 0);
		this.discountTwoParents = AttributeReader.GetIntOrDefault (n, "rab2Eltern", 0);
		this.discountTwoParentsUnder50K = AttributeReader.GetIntOrDefault (n, "rab2ElternU50K", 0);
		this.discountTwoParentsIncomeLimit = AttributeReader.GetIntOrDefault (n, "rab2Einkommensgrenze", 0);
		// chargeErste stays an int field, while chargeFolgende on the next line is widened to
		// decimal.
		this.firstCharge = AttributeReader.GetIntOrDefault (n, "chargeErste", 0);

		// The value is read through the int reader and cast to decimal. FollowingCharge is
		// therefore always a whole number, even though its type is decimal.
		this.followingCharge = (decimal)AttributeReader.GetIntOrDefault (n, "chargeFolgende", 0);
		this.chargeUnder12 = AttributeReader.GetIntOrDefault (n, "chargeUnter12", 0);
		// splittingDivisor and splittingFaktor fall back to 1.0. An explicit 0 in the element is
		// stored as is; nothing here rejects it.
		this.splittingDivisor = AttributeReader.GetDecimalOrDefault (n, "splittingDivisor", 1.0m);
		this.splittingFactor = AttributeReader.GetDecimalOrDefault (n, "splittingFaktor", 1.0m);
		this.splittingLimit = AttributeReader.GetIntOrDefault (n, "splittingLimite", 0);
		// These two attribute names begin with a capital letter, and their inner casing differs
		// (NormalTarif versus Normaltarif). The element must spell each one exactly as written
		// here, or it falls back to false.
		this.normalTariffSingleParent = AttributeReader.GetBoolOrDefault (n, "NormalTarifAlleinerz", false);
		this.normalTariffCohabitingChildren = AttributeReader.GetBoolOrDefault (n, "NormaltarifKonkubinatKinder", false);

		this.unitaryTariff = AttributeReader.GetBoolOrDefault (n, "Einheitstarif", false);
		// quotientVorsorge falls back to 1.0 and is not multiplied by rateFactor.
		this.pensionQuotient = AttributeReader.GetDecimalOrDefault (n, "quotientVorsorge", 1.0m);
		this.wealthTaxRateAlt = AttributeReader.GetDecimalOrDefault (n, "steuersatzVerm", 0.0m) * rateFactor;
		// steuersatzVors is multiplied by rateFactor, but the three source-tax values read after
		// it are stored unscaled.
		this.pensionTaxRate = AttributeReader.GetDecimalOrDefault (n, "steuersatzVors", 0.0m) * rateFactor;
		this.pensionSourceRate = AttributeReader.GetDecimalOrDefault (n, "satzQuelleVors", 0.0m);
		this.pensionSourceIndex = AttributeReader.GetDecimalOrDefault (n, "indexQuelleVors", 0.0m);
		this.maxPensionSourceRate = AttributeReader.GetDecimalOrDefault (n, "maxSatzVorsorgeQuelle", 0.0m);

		this.maxPensionSourceRateFrom = AttributeReader.GetDecimalOrDefault (n, "maxSatzVorsorgeQuelleAb", 0.0m);
		// rabattSatz is a decimal, while rabattMin, rabattMax and rabattKinder are ints. All four
		// fall back to 0.
		this.discountRate = AttributeReader.GetDecimalOrDefault (n, "rabattSatz", 0.0m);
		this.discountMin = AttributeReader.GetIntOrDefault (n, "rabattMin", 0);
		this.discountMax = AttributeReader.GetIntOrDefault (n, "rabattMax", 0);
		this.discountChildren = AttributeReader.GetIntOrDefault (n, "rabattKinder", 0);
		// bausteuerErb and faktorEinkommen fall back to 0.0 and are not scaled.
		this.inheritanceBaseTax = AttributeReader.GetDecimalOrDefault (n, "bausteuerErb", 0.0m);
		this.incomeFactor = AttributeReader.GetDecimalOrDefault (n, "faktorEinkommen", 0.0m);

		// grenzeZweitverdiener is an int limit with a fallback of 0.
		this.secondEarnerLimit = AttributeReader.GetIntOrDefault (n, "grenzeZweitverdiener", 0);
		// The two repartition values fall back to 0.0 independently of each other.
		this.repartitionValue = AttributeReader.GetDecimalOrDefault (n, "repartitionswert", 0.0m);
		this.repartitionValueLw = AttributeReader.GetDecimalOrDefault (n, "repartitionswertLW", 0.0m);
		this.takeOverForeignLosses = AttributeReader.GetBoolOrDefault (n, "uebernahmeAuslandverluste", false);
		// Five of the six liqgew attributes are required; liqgewspezial is the only one with a
		// fallback. None of the four required liqgew rates is multiplied by rateFactor.
		this.liquidityRateBest = AttributeReader.GetRequiredDecimal (n, "liqgewsatzbest");
		this.liquidityPension = AttributeReader.GetRequiredBool (n, "liqgewvorsorge");
		this.liquidityMinRate = AttributeReader.GetRequiredDecimal (n, "liqgewminsatz");

		this.liquidityMaxRate = AttributeReader.GetRequiredDecimal (n, "liqgewmaxsatz");
		this.liquidityRateShare = AttributeReader.GetRequiredDecimal (n, "liqgewsatzanteil");
		this.liquiditySpecial = AttributeReader.GetBoolOrDefault (n, "liqgewspezial", false);
		// GGSdualistisch falls back to true. Its two GGS neighbours fall back to false.
		this.municipalDualistic = AttributeReader.GetBoolOrDefault (n, "GGSdualistisch", true);
		this.municipalWithInvestmentCosts = AttributeReader.GetBoolOrDefault (n, "GGSmitAnlagekosten", false);
		this.municipalSurchargeExemption = AttributeReader.GetBoolOrDefault (n, "GGSZuschlagsbefreiung", false);
		// The HA rates and the owner-occupied allowance are stored unscaled and fall back to zero.
		this.realEstateTaxRateFull = AttributeReader.GetDecimalOrDefault (n, "HASatzVoll", Decimal.Zero);

		this.realEstateTaxRateReduced = AttributeReader.GetDecimalOrDefault (n, "HASatzReduziert", Decimal.Zero);
		this.realEstateExemptOwnerOccupied = AttributeReader.GetBoolOrDefault (n, "HAbefreitSelbstbewohnt", false);
		this.realEstateOwnerOccupiedAllowance = AttributeReader.GetDecimalOrDefault (n, "HAFreibetragSelbstbewohnt", Decimal.Zero);
		this.realEstateTaxMin = AttributeReader.GetDecimalOrDefault (n, "HAMin", Decimal.Zero);
		// HAMax falls back to zero, like HAMin, and not to 1 like the rate maximums above. An
		// element without HAMax therefore reports a RealEstateTaxMax of 0.
		this.realEstateTaxMax = AttributeReader.GetDecimalOrDefault (n, "HAMax", Decimal.Zero);
		this.municipalityRelevantForRealEstate = AttributeReader.GetBoolOrDefault (n, "gdeRelevantFuerHA", false);
		// The satzGewinnsteuer* rates are separate from satzGGSt and satzJP. Unlike those two,
		// they are not multiplied by rateFactor.
		this.profitTaxRate = AttributeReader.GetDecimalOrDefault (n, "satzGewinnsteuer", 0.0m);

		this.profitTaxRateHigh = AttributeReader.GetDecimalOrDefault (n, "satzGewinnsteuerHoch", 0.0m);
		// satzGewinnsteuerGrenze is read as an int, while the profit-tax rates on both sides of it
		// are decimals.
		this.profitTaxLimit = AttributeReader.GetIntOrDefault (n, "satzGewinnsteuerGrenze", 0);
		this.profitTaxRateHolding = AttributeReader.GetDecimalOrDefault (n, "satzGewinnsteuerHolding", 0.0m);
		this.profitTaxRateAssociation = AttributeReader.GetDecimalOrDefault (n, "satzGewinnsteuerVerein", 0.0m);
		this.profitTaxRateKkdg = AttributeReader.GetDecimalOrDefault (n, "satzGewinnsteuerKKDG", 0.0m);
		// maxSatzGewinnsteuer falls back to 0.0, unlike maxSatzEink and the other maximums above,
		// whose fallback is 1.0.
		this.maxProfitTaxRate = AttributeReader.GetDecimalOrDefault (n, "maxSatzGewinnsteuer", 0.0m);
		this.minProfitAssociation = AttributeReader.GetIntOrDefault (n, "minGewinnVerein", 0);

		this.profitTaxSpecialRate = AttributeReader.GetDecimalOrDefault (n, "gewinnsteuerSondersatz", 0.0m);
		// The satzKapitalsteuer* rates are stored unscaled and fall back to 0.0.
		// satzKapitalsteuerGrenze on the line after next is an int.
		this.capitalTaxRate = AttributeReader.GetDecimalOrDefault (n, "satzKapitalsteuer", 0.0m);
		this.capitalTaxRateHigh = AttributeReader.GetDecimalOrDefault (n, "satzKapitalsteuerHoch", 0.0m);
		this.capitalTaxLimit = AttributeReader.GetIntOrDefault (n, "satzKapitalsteuerGrenze", 0);
		this.capitalRateWithoutProfit = AttributeReader.GetDecimalOrDefault (n, "satzKapOhneGewinn", 0.0m);
		this.capitalTaxRateHolding = AttributeReader.GetDecimalOrDefault (n, "satzKapitalsteuerHolding", 0.0m);
		this.capitalTaxRateDomicile = AttributeReader.GetDecimalOrDefault (n, "satzKapitalsteuerDomizil", 0.0m);

		this.capitalTaxRateMixed = AttributeReader.GetDecimalOrDefault (n, "satzKapitalsteuerGemischt", 0.0m);
		this.capitalTaxRateAssociation = AttributeReader.GetDecimalOrDefault (n, "satzKapitalsteuerVerein", 0.0m);
		this.capitalTaxRateKkdg = AttributeReader.GetDecimalOrDefault (n, "satzKapitalsteuerKKDG", 0.0m);
		// beteiligungsAbzugKapital falls back to 0.0 and is not scaled.
		this.capitalParticipationDeduction = AttributeReader.GetDecimalOrDefault (n, "beteiligungsAbzugKapital", 0.0m);
		this.minCapital = AttributeReader.GetIntOrDefault (n, "minKapital", 0);
		this.minCapitalAssociation = AttributeReader.GetIntOrDefault (n, "minKapitalVerein", 0);
		// AnrechnungGewinnAnKapitalsteuer begins with a capital letter. The element has to match
		// that spelling exactly.
		this.creditProfitAgainstCapitalTax = AttributeReader.GetBoolOrDefault (n, "AnrechnungGewinnAnKapitalsteuer", false);

		// minStammkapitalEinbezahlt falls back to true, so it reads as set unless the element says
		// false.
		this.minShareCapitalPaidIn = AttributeReader.GetBoolOrDefault (n, "minStammkapitalEinbezahlt", true);
		// The four minimum taxes are ints with a fallback of 0, read separately for company,
		// holding, cooperative and association.
		this.minTaxCompany = AttributeReader.GetIntOrDefault (n, "minSteuerUnternehmen", 0);
		this.minTaxHolding = AttributeReader.GetIntOrDefault (n, "minSteuerHolding", 0);
		this.minTaxCooperative = AttributeReader.GetIntOrDefault (n, "minSteuerGenossenschaft", 0);
		this.minTaxAssociation = AttributeReader.GetIntOrDefault (n, "minSteuerVerein", 0);
		// satzImmo and satzImmoVerein are stored unscaled and fall back to Decimal.Zero.
		this.realEstateRate = AttributeReader.GetDecimalOrDefault (n, "satzImmo", Decimal.Zero);
		this.realEstateRateAssociation = AttributeReader.GetDecimalOrDefault (n, "satzImmoVerein", Decimal.Zero);

		this.realEstateTaxWithoutCredit = AttributeReader.GetBoolOrDefault (n, "immoSteuerOhneAnrechnung", false);
		// The Bruttoeinnahmen rates and satzKapitalInvestiert are kept as given in the element.
		this.grossRevenueWholesale = AttributeReader.GetDecimalOrDefault (n, "satzBruttoeinnahmenEngros", Decimal.Zero);
		this.grossRevenueFactory = AttributeReader.GetDecimalOrDefault (n, "satzBruttoeinnahmenFabrik", Decimal.Zero);
		this.grossRevenueOther = AttributeReader.GetDecimalOrDefault (n, "satzBruttoeinnahmenUebrig", Decimal.Zero);
		this.capitalInvested = AttributeReader.GetDecimalOrDefault (n, "satzKapitalInvestiert", Decimal.Zero);
		// The three GGS values fall back to 0.0 and are stored without any scaling.
		this.municipalAllowance = AttributeReader.GetDecimalOrDefault (n, "GGSFreibetrag", 0.0m);
		this.municipalRounding = AttributeReader.GetDecimalOrDefault (n, "GGSRundung", 0.0m);

		this.municipalDeduction = AttributeReader.GetDecimalOrDefault (n, "GGSAbzug", 0.0m);
		this.churchRatePerMunicipality = AttributeReader.GetBoolOrDefault (n, "satzJPKiPerGemeinde", false);
		this.inheritanceAllowance = AttributeReader.GetDecimalOrDefault (n, "erbSchFreibetrag", 0.0m);
		// SatzGemeindeInProzent is stored through the property setter. Unlike satzInProz, no
		// factor is derived from it in this constructor, so no rate here is divided by 100 because
		// of it.
		this.MunicipalRateInPercent = AttributeReader.GetBoolOrDefault (n, "SatzGemeindeInProzent", false);
		// SatzKirchgemeindeInProzent is likewise only stored. It goes into a readonly field,
		// unlike its municipal counterpart on the line above.
		this.churchRateInPercent = AttributeReader.GetBoolOrDefault (n, "SatzKirchgemeindeInProzent", false);
		// The satzLgs* rates are stored unscaled and fall back to 0.0.
		this.lgsRateNatural = AttributeReader.GetDecimalOrDefault (n, "satzLgsNP", 0.0m);
		this.lgsRateLegal = AttributeReader.GetDecimalOrDefault (n, "satzLgsJP", 0.0m);

		this.lgsRateAssociation = AttributeReader.GetDecimalOrDefault (n, "satzLgsVerein", 0.0m);
		this.lgsRateCombined = AttributeReader.GetDecimalOrDefault (n, "satzLgsZus", 0.0m);
		this.lgsMunicipalRateNatural = AttributeReader.GetDecimalOrDefault (n, "satzLgsGdeNP", 0.0m);
		this.lgsMunicipalRateLegal = AttributeReader.GetDecimalOrDefault (n, "satzLgsGdeJP", 0.0m);
		// The two lgs flags both fall back to false.
		this.lgsOnlyCapitalInvestment = AttributeReader.GetBoolOrDefault (n, "lgsNurKapitalAnlage", false);
		this.lgsReferenceDateStartOfYear = AttributeReader.GetBoolOrDefault (n, "lgsStichtagAnfangJahr", false);
		// The three ideell values fall back to 0.0 and are stored unscaled.
		this.idealProfitLimit = AttributeReader.GetDecimalOrDefault (n, "ideellFreigrenzeGewinn", 0.0m);

		this.idealCapitalLimit = AttributeReader.GetDecimalOrDefault (n, "ideellFreigrenzeKapital", 0.0m);
		this.idealCapitalAllowance = AttributeReader.GetDecimalOrDefault (n, "ideellFreibetragKapital", 0.0m);
		// TauxEffectifMaximumEstDependent is a get-only auto-property, so this constructor is the
		// only place it can be assigned.
		this.TauxEffectifMaximumEstDependent = AttributeReader.GetBoolOrDefault (n, "tauxEffectifMaxDependant", false);
		// Read last, with a fallback of 0. That fallback stays 0 after scaling, whatever
		// satzInProz says.
		this.MunicipalityTaxAddOtherMunicipality = AttributeReader.GetDecimalOrDefault (n, "satzAndereGemeinden", 0.0m) * rateFactor;
	}

	/// <summary>
	/// Start of the year range, taken from the required von attribute.
	/// </summary>
	private readonly int validFromYear;

	/// <summary>
	/// End of the year range, taken from the required bis attribute. It is not checked against
	/// validFromYear.
	/// </summary>
	private readonly int validToYear;

	private readonly bool provisionRateApplies;

	private readonly bool calculateProvision;

	/// <summary>
	/// Holds 0 both when satzGueltigBis is absent and when it is explicitly 0.
	/// </summary>
	private readonly int rateValidUntil;

	/// <summary>
	/// Already multiplied by rateFactor. It is a fraction when satzInProz was true and the raw
	/// figure otherwise.
	/// </summary>
	private readonly decimal naturalPersonRate;

	/// <summary>
	/// Scaled by rateFactor like naturalPersonRate. It is 0 when satzGGSt is absent.
	/// </summary>
	private readonly decimal municipalProfitTaxRate;

	private readonly decimal legalPersonRate;

	private readonly decimal legalPersonCapitalRate;

	private readonly decimal legalPersonMunicipalRate;

	private readonly decimal legalPersonChurchRate;

	private readonly bool legalPersonRateIndividual;

	private readonly decimal extraRate;

	/// <summary>
	/// Not readonly, because RateInPercent has a setter. Changing it after construction leaves the
	/// scaled rates as they are.
	/// </summary>
	private bool rateInPercent;

	/// <summary>
	/// Mutable through YearHas365Days. Nothing in this class derives another value from it.
	/// </summary>
	private bool yearHas365Days;

	/// <summary>
	/// Mutable through MunicipalRateInPercent. It is set from SatzGemeindeInProzent but does not
	/// scale any stored rate.
	/// </summary>
	private bool municipalRateInPercent;

	/// <summary>
	/// Readonly, unlike municipalRateInPercent, so it can only change by building a new instance.
	/// </summary>
	private readonly bool churchRateInPercent;

	private readonly decimal fixedTax;

	private readonly bool fixedTaxPerPerson;

	private readonly decimal fixedChurchTax;

	private readonly bool withChurchCommunities;

	private readonly decimal maintenanceAllowance;

	private readonly decimal maintenanceAllowanceFrom10;

	private readonly decimal maintenanceAllowanceFrom25;

	private readonly bool pensionRateEnabled;

	/// <summary>
	/// Holds 0 when rentensatzTabelle is absent.
	/// </summary>
	private readonly int pensionRateTable;

	private readonly int childType;

	private readonly bool wealthSupplement;

	private readonly bool incomeSupplement;

	private readonly bool supplementWealthIncome;

	private readonly bool supplementSecondEarner;

	private readonly bool supplementSocialDeductions;

	private readonly bool supplementPureIncome;

	private readonly bool supplementNetIncome;

	private readonly bool supplementDiscountGe;

	private readonly bool supplementRatioCapital;

	private readonly bool supplementPropertyValue;

	private readonly bool supplementDividendNextYear;

	private readonly bool supplementMovableAssetIncome;

	private readonly bool supplementPrivilegedDividend;

	/// <summary>
	/// Required int from vorsorgeKumJahre; there is no fallback.
	/// </summary>
	private readonly int pensionCumulativeYears;

	private readonly bool pensionCumulativeCouple;

	private readonly decimal minPensionRate;

	private readonly decimal minPensionRateSingle;

	private readonly decimal maxPensionRate;

	private readonly decimal maxPensionRateSingle;

	private readonly int wealthExemptionLimit;

	private readonly int capitalExemptionLimit;

	/// <summary>
	/// Holds -1 when obergrenzeVerm is absent. The other int limits default to 0, so this one is
	/// the exception.
	/// </summary>
	private readonly int wealthUpperLimit;

	private readonly decimal maxWealthRate;

	private readonly decimal ceilingMin;

	private readonly decimal ceilingMax;

	private readonly decimal minIncomeRate;

	private readonly decimal maxIncomeRate;

	private readonly decimal maxIncomeRatioRate;

	private readonly decimal incomeTaxRate;

	private readonly decimal wealthTaxRate;

	private readonly decimal churchIncomeTaxRate;

	private readonly decimal churchWealthTaxRate;

	private readonly decimal minIncomeFromWealth;

	private readonly int childReduction;

	private readonly int minTax;

	/// <summary>
	/// Holds 1.0 unless the index attribute gives another value.
	/// </summary>
	private readonly decimal index;

	private readonly int discountSingle;

	private readonly int discountOneParent;

	private readonly int discountMarried;

	private readonly int discountTwoParents;

	private readonly int discountTwoParentsUnder50K;

	private readonly int discountTwoParentsIncomeLimit;

	private readonly int firstCharge;

	/// <summary>
	/// Decimal in type, but always filled from the int reader, so it never carries a fractional
	/// part.
	/// </summary>
	private readonly decimal followingCharge;

	private readonly int chargeUnder12;

	/// <summary>
	/// Holds 1.0 when splittingDivisor is absent. An explicit 0 is kept.
	/// </summary>
	private readonly decimal splittingDivisor;

	private readonly decimal splittingFactor;

	private readonly int splittingLimit;

	private readonly bool normalTariffSingleParent;

	private readonly bool normalTariffCohabitingChildren;

	private readonly bool unitaryTariff;

	private readonly decimal pensionQuotient;

	/// <summary>
	/// Scaled by rateFactor, unlike wealthTaxRate, which is stored raw.
	/// </summary>
	private readonly decimal wealthTaxRateAlt;

	/// <summary>
	/// Scaled by rateFactor, unlike the pension source rates that follow it.
	/// </summary>
	private readonly decimal pensionTaxRate;

	private readonly decimal pensionSourceRate;

	private readonly decimal pensionSourceIndex;

	private readonly decimal maxPensionSourceRate;

	private readonly decimal maxPensionSourceRateFrom;

	private readonly decimal discountRate;

	private readonly int discountMin;

	private readonly int discountMax;

	private readonly int discountChildren;

	private readonly decimal inheritanceBaseTax;

	private readonly decimal incomeFactor;

	private readonly int secondEarnerLimit;

	private readonly decimal repartitionValue;

	private readonly decimal repartitionValueLw;

	private readonly bool takeOverForeignLosses;

	/// <summary>
	/// Required decimal from liqgewsatzbest; it is stored unscaled.
	/// </summary>
	private readonly decimal liquidityRateBest;

	private readonly bool liquidityPension;

	private readonly decimal liquidityMinRate;

	private readonly decimal liquidityMaxRate;

	private readonly decimal liquidityRateShare;

	private readonly bool liquiditySpecial;

	private readonly bool municipalDualistic;

	private readonly bool municipalWithInvestmentCosts;

	private readonly bool municipalSurchargeExemption;

	private readonly decimal realEstateTaxRateFull;

	private readonly decimal realEstateTaxRateReduced;

	private readonly bool realEstateExemptOwnerOccupied;

	private readonly decimal realEstateOwnerOccupiedAllowance;

	private readonly decimal realEstateTaxMin;

	/// <summary>
	/// Holds 0 when HAMax is absent.
	/// </summary>
	private readonly decimal realEstateTaxMax;

	private readonly bool municipalityRelevantForRealEstate;

	private readonly decimal profitTaxRate;

	private readonly decimal profitTaxRateHigh;

	private readonly int profitTaxLimit;

	private readonly decimal profitTaxRateHolding;

	private readonly decimal profitTaxRateAssociation;

	private readonly decimal profitTaxRateKkdg;

	/// <summary>
	/// Holds 0 when maxSatzGewinnsteuer is absent, not 1.
	/// </summary>
	private readonly decimal maxProfitTaxRate;

	private readonly int minProfitAssociation;

	private readonly decimal profitTaxSpecialRate;

	private readonly decimal capitalTaxRate;

	private readonly decimal capitalTaxRateHigh;

	private readonly int capitalTaxLimit;

	private readonly decimal capitalRateWithoutProfit;

	private readonly decimal capitalTaxRateHolding;

	private readonly decimal capitalTaxRateDomicile;

	private readonly decimal capitalTaxRateMixed;

	private readonly decimal capitalTaxRateAssociation;

	private readonly decimal capitalTaxRateKkdg;

	private readonly decimal capitalParticipationDeduction;

	private readonly int minCapital;

	private readonly int minCapitalAssociation;

	private readonly bool creditProfitAgainstCapitalTax;

	/// <summary>
	/// Holds true unless minStammkapitalEinbezahlt says otherwise.
	/// </summary>
	private readonly bool minShareCapitalPaidIn;

	private readonly int minTaxCompany;

	private readonly int minTaxHolding;

	private readonly int minTaxCooperative;

	private readonly int minTaxAssociation;

	private readonly decimal municipalAllowance;

	private readonly decimal municipalRounding;

	private readonly decimal municipalDeduction;

	private readonly bool churchRatePerMunicipality;

	private readonly decimal inheritanceAllowance;

	private readonly decimal realEstateRate;

	private readonly decimal realEstateRateAssociation;

	private readonly bool realEstateTaxWithoutCredit;

	private readonly decimal grossRevenueWholesale;

	private readonly decimal grossRevenueFactory;

	private readonly decimal grossRevenueOther;

	private readonly decimal capitalInvested;

	private readonly decimal lgsRateNatural;

	private readonly decimal lgsRateLegal;

	private readonly decimal lgsRateAssociation;

	private readonly decimal lgsRateCombined;

	private readonly decimal lgsMunicipalRateNatural;

	private readonly decimal lgsMunicipalRateLegal;

	private readonly bool lgsOnlyCapitalInvestment;

	private readonly bool lgsReferenceDateStartOfYear;

	private readonly decimal idealProfitLimit;

	private readonly decimal idealCapitalLimit;

	/// <summary>
	/// Set from ideellFreibetragKapital. Its property is declared after the two auto-properties, at
	/// the end of the class.
	/// </summary>
	private readonly decimal idealCapitalAllowance;

	/// <summary>
	/// First year of the range, as read from von.
	/// </summary>
	public int ValidFromYear {
		get {
			return this.validFromYear;
		}
	}
	/// <summary>
	/// Last year of the range, as read from bis. Nothing checks it against ValidFromYear.
	/// </summary>
	public int ValidToYear {
		get {
			return this.validToYear;
		}
	}
	public bool ProvisionRateApplies {
		get {
			return this.provisionRateApplies;
		}
	}
	public bool CalculateProvision {
		get {
			return this.calculateProvision;
		}
	}
	public int RateValidUntil {
		get {
			return this.rateValidUntil;
		}
	}
	/// <summary>
	/// Returns the already-scaled value. Callers should not apply the percent factor again, or a 98
	/// read with satzInProz true would shrink from 0.98 to 0.0098.
	/// </summary>
	public decimal NaturalPersonRate {
		get {
			return this.naturalPersonRate;
		}
	}
	public decimal MunicipalProfitTaxRate {
		get {
			return this.municipalProfitTaxRate;
		}
	}
	public decimal LegalPersonRate {
		get {
			return this.legalPersonRate;
		}
	}
	public decimal LegalPersonCapitalRate {
		get {
			return this.legalPersonCapitalRate;
		}
	}
	public decimal LegalPersonMunicipalRate {
		get {
			return this.legalPersonMunicipalRate;
		}
	}
	public decimal LegalPersonChurchRate {
		get {
			return this.legalPersonChurchRate;
		}
	}
	public bool LegalPersonRateIndividual {
		get {
			return this.legalPersonRateIndividual;
		}
	}
	public decimal ExtraRate {
		get {
			return this.extraRate;
		}
	}
	/// <summary>
	/// The setter only stores the flag. NaturalPersonRate and the other scaled rates keep the
	/// factor that was in effect during construction.
	/// </summary>
	public bool RateInPercent {
		get {
			return this.rateInPercent;
		}
		set {
			this.rateInPercent = value;
		}
	}
	/// <summary>
	/// Writable after construction. The setter stores the flag and nothing else in this class
	/// changes with it.
	/// </summary>
	public bool YearHas365Days {
		get {
			return this.yearHas365Days;
		}
		set {
			this.yearHas365Days = value;
		}
	}
	/// <summary>
	/// The setter stores the flag only. No rate in this class is rescaled when it changes.
	/// </summary>
	public bool MunicipalRateInPercent {
		get {
			return this.municipalRateInPercent;
		}
		set {
			this.municipalRateInPercent = value;
		}
	}
	/// <summary>
	/// Read-only, unlike MunicipalRateInPercent, even though both come from similar percent
	/// attributes.
	/// </summary>
	public bool ChurchRateInPercent {
		get {
			return this.churchRateInPercent;
		}
	}
	public decimal FixedTax {
		get {
			return this.fixedTax;
		}
	}
	/// <summary>
	/// True when fixsteuerProPerson is absent.
	/// </summary>
	public bool FixedTaxPerPerson {
		get {
			return this.fixedTaxPerPerson;
		}
	}
	public decimal FixedChurchTax {
		get {
			return this.fixedChurchTax;
		}
	}
	public bool WithChurchCommunities {
		get {
			return this.withChurchCommunities;
		}
	}
	public decimal MaintenanceAllowance {
		get {
			return this.maintenanceAllowance;
		}
	}
	public decimal MaintenanceAllowanceFrom10 {
		get {
			return this.maintenanceAllowanceFrom10;
		}
	}
	public decimal MaintenanceAllowanceFrom25 {
		get {
			return this.maintenanceAllowanceFrom25;
		}
	}
	public bool PensionRateEnabled {
		get {
			return this.pensionRateEnabled;
		}
	}
	public int PensionRateTable {
		get {
			return this.pensionRateTable;
		}
	}
	/// <summary>
	/// Returns kinderTyp exactly as read, with no range check.
	/// </summary>
	public int ChildType {
		get {
			return this.childType;
		}
	}
	public bool WealthSupplement {
		get {
			return this.wealthSupplement;
		}
	}
	public bool IncomeSupplement {
		get {
			return this.incomeSupplement;
		}
	}
	public bool SupplementWealthIncome {
		get {
			return this.supplementWealthIncome;
		}
	}
	public bool SupplementSecondEarner {
		get {
			return this.supplementSecondEarner;
		}
	}
	public bool SupplementSocialDeductions {
		get {
			return this.supplementSocialDeductions;
		}
	}
	public bool SupplementPureIncome {
		get {
			return this.supplementPureIncome;
		}
	}
	public bool SupplementNetIncome {
		get {
			return this.supplementNetIncome;
		}
	}
	public bool SupplementDiscountGe {
		get {
			return this.supplementDiscountGe;
		}
	}
	public bool SupplementRatioCapital {
		get {
			return this.supplementRatioCapital;
		}
	}
	public bool SupplementPropertyValue {
		get {
			return this.supplementPropertyValue;
		}
	}
	public bool SupplementDividendNextYear {
		get {
			return this.supplementDividendNextYear;
		}
	}
	public bool SupplementMovableAssetIncome {
		get {
			return this.supplementMovableAssetIncome;
		}
	}
	public bool SupplementPrivilegedDividend {
		get {
			return this.supplementPrivilegedDividend;
		}
	}
	public int PensionCumulativeYears {
		get {
			return this.pensionCumulativeYears;
		}
	}
	public bool PensionCumulativeCouple {
		get {
			return this.pensionCumulativeCouple;
		}
	}
	public decimal MinPensionRate {
		get {
			return this.minPensionRate;
		}
	}
	public decimal MinPensionRateSingle {
		get {
			return this.minPensionRateSingle;
		}
	}
	/// <summary>
	/// Returns 1.0 when maxSatzVorsorge is absent.
	/// </summary>
	public decimal MaxPensionRate {
		get {
			return this.maxPensionRate;
		}
	}
	public decimal MaxPensionRateSingle {
		get {
			return this.maxPensionRateSingle;
		}
	}
	public int WealthExemptionLimit {
		get {
			return this.wealthExemptionLimit;
		}
	}
	public int CapitalExemptionLimit {
		get {
			return this.capitalExemptionLimit;
		}
	}
	/// <summary>
	/// Returns -1 when obergrenzeVerm is absent. It may be 0 only if the attribute says so.
	/// </summary>
	public int WealthUpperLimit {
		get {
			return this.wealthUpperLimit;
		}
	}
	public decimal MaxWealthRate {
		get {
			return this.maxWealthRate;
		}
	}
	public decimal CeilingMin {
		get {
			return this.ceilingMin;
		}
	}
	public decimal CeilingMax {
		get {
			return this.ceilingMax;
		}
	}
	public decimal MinIncomeRate {
		get {
			return this.minIncomeRate;
		}
	}
	public decimal MaxIncomeRate {
		get {
			return this.maxIncomeRate;
		}
	}
	public decimal MaxIncomeRatioRate {
		get {
			return this.maxIncomeRatioRate;
		}
	}
	public decimal IncomeTaxRate {
		get {
			return this.incomeTaxRate;
		}
	}
	public decimal WealthTaxRate {
		get {
			return this.wealthTaxRate;
		}
	}
	public decimal ChurchIncomeTaxRate {
		get {
			return this.churchIncomeTaxRate;
		}
	}
	public decimal ChurchWealthTaxRate {
		get {
			return this.churchWealthTaxRate;
		}
	}
	public decimal MinIncomeFromWealth {
		get {
			return this.minIncomeFromWealth;
		}
	}
	public int ChildReduction {
		get {
			return this.childReduction;
		}
	}
	public int MinTax {
		get {
			return this.minTax;
		}
	}
	/// <summary>
	/// Returns 1.0 when the index attribute is absent.
	/// </summary>
	public decimal Index {
		get {
			return this.index;
		}
	}
	public int DiscountSingle {
		get {
			return this.discountSingle;
		}
	}
	public int DiscountOneParent {
		get {
			return this.discountOneParent;
		}
	}
	public int DiscountMarried {
		get {
			return this.discountMarried;
		}
	}
	public int DiscountTwoParents {
		get {
			return this.discountTwoParents;
		}
	}
	public int DiscountTwoParentsUnder50K {
		get {
			return this.discountTwoParentsUnder50K;
		}
	}
	public int DiscountTwoParentsIncomeLimit {
		get {
			return this.discountTwoParentsIncomeLimit;
		}
	}
	public int FirstCharge {
		get {
			return this.firstCharge;
		}
	}
	/// <summary>
	/// Always a whole number, because it is read through the int reader and widened.
	/// </summary>
	public decimal FollowingCharge {
		get {
			return this.followingCharge;
		}
	}
	public int ChargeUnder12 {
		get {
			return this.chargeUnder12;
		}
	}
	/// <summary>
	/// Returns 1.0 by fallback. An explicit 0 from the element is returned unchanged.
	/// </summary>
	public decimal SplittingDivisor {
		get {
			return this.splittingDivisor;
		}
	}
	public decimal SplittingFactor {
		get {
			return this.splittingFactor;
		}
	}
	public int SplittingLimit {
		get {
			return this.splittingLimit;
		}
	}
	public bool NormalTariffSingleParent {
		get {
			return this.normalTariffSingleParent;
		}
	}
	public bool NormalTariffCohabitingChildren {
		get {
			return this.normalTariffCohabitingChildren;
		}
	}
	public bool UnitaryTariff {
		get {
			return this.unitaryTariff;
		}
	}
	public decimal PensionQuotient {
		get {
			return this.pensionQuotient;
		}
	}
	/// <summary>
	/// Scaled by rateFactor. WealthTaxRate, by contrast, is the unscaled steuerSatzVermoegen.
	/// </summary>
	public decimal WealthTaxRateAlt {
		get {
			return this.wealthTaxRateAlt;
		}
	}
	/// <summary>
	/// Scaled by rateFactor, like WealthTaxRateAlt.
	/// </summary>
	public decimal PensionTaxRate {
		get {
			return this.pensionTaxRate;
		}
	}
	public decimal PensionSourceRate {
		get {
			return this.pensionSourceRate;
		}
	}
	public decimal PensionSourceIndex {
		get {
			return this.pensionSourceIndex;
		}
	}
	public decimal MaxPensionSourceRate {
		get {
			return this.maxPensionSourceRate;
		}
	}
	public decimal MaxPensionSourceRateFrom {
		get {
			return this.maxPensionSourceRateFrom;
		}
	}
	public decimal DiscountRate {
		get {
			return this.discountRate;
		}
	}
	public int DiscountMin {
		get {
			return this.discountMin;
		}
	}
	public int DiscountMax {
		get {
			return this.discountMax;
		}
	}
	public int DiscountChildren {
		get {
			return this.discountChildren;
		}
	}
	public decimal InheritanceBaseTax {
		get {
			return this.inheritanceBaseTax;
		}
	}
	public decimal IncomeFactor {
		get {
			return this.incomeFactor;
		}
	}
	public int SecondEarnerLimit {
		get {
			return this.secondEarnerLimit;
		}
	}
	public decimal RepartitionValue {
		get {
			return this.repartitionValue;
		}
	}
	public decimal RepartitionValueLw {
		get {
			return this.repartitionValueLw;
		}
	}
	public bool TakeOverForeignLosses {
		get {
			return this.takeOverForeignLosses;
		}
	}
	/// <summary>
	/// Required and unscaled. An element without liqgewsatzbest cannot use the fallback path at
	/// all.
	/// </summary>
	public decimal LiquidityRateBest {
		get {
			return this.liquidityRateBest;
		}
	}
	public bool LiquidityPension {
		get {
			return this.liquidityPension;
		}
	}
	public decimal LiquidityMinRate {
		get {
			return this.liquidityMinRate;
		}
	}
	public decimal LiquidityMaxRate {
		get {
			return this.liquidityMaxRate;
		}
	}
	public decimal LiquidityRateShare {
		get {
			return this.liquidityRateShare;
		}
	}
	public bool LiquiditySpecial {
		get {
			return this.liquiditySpecial;
		}
	}
	/// <summary>
	/// True when GGSdualistisch is absent.
	/// </summary>
	public bool MunicipalDualistic {
		get {
			return this.municipalDualistic;
		}
	}
	public bool MunicipalWithInvestmentCosts {
		get {
			return this.municipalWithInvestmentCosts;
		}
	}
	public bool MunicipalSurchargeExemption {
		get {
			return this.municipalSurchargeExemption;
		}
	}
	public decimal RealEstateTaxRateFull {
		get {
			return this.realEstateTaxRateFull;
		}
	}
	public decimal RealEstateTaxRateReduced {
		get {
			return this.realEstateTaxRateReduced;
		}
	}
	public bool RealEstateExemptOwnerOccupied {
		get {
			return this.realEstateExemptOwnerOccupied;
		}
	}
	public decimal RealEstateOwnerOccupiedAllowance {
		get {
			return this.realEstateOwnerOccupiedAllowance;
		}
	}
	public decimal RealEstateTaxMin {
		get {
			return this.realEstateTaxMin;
		}
	}
	/// <summary>
	/// Returns 0 when HAMax is absent, not a large upper bound.
	/// </summary>
	public decimal RealEstateTaxMax {
		get {
			return this.realEstateTaxMax;
		}
	}
	public bool MunicipalityRelevantForRealEstate {
		get {
			return this.municipalityRelevantForRealEstate;
		}
	}
	public decimal ProfitTaxRate {
		get {
			return this.profitTaxRate;
		}
	}
	public decimal ProfitTaxRateHigh {
		get {
			return this.profitTaxRateHigh;
		}
	}
	public int ProfitTaxLimit {
		get {
			return this.profitTaxLimit;
		}
	}
	public decimal ProfitTaxRateHolding {
		get {
			return this.profitTaxRateHolding;
		}
	}
	public decimal ProfitTaxRateAssociation {
		get {
			return this.profitTaxRateAssociation;
		}
	}
	public decimal ProfitTaxRateKkdg {
		get {
			return this.profitTaxRateKkdg;
		}
	}
	/// <summary>
	/// Returns 0 when maxSatzGewinnsteuer is absent, unlike MaxIncomeRate, which returns 1.
	/// </summary>
	public decimal MaxProfitTaxRate {
		get {
			return this.maxProfitTaxRate;
		}
	}
	public int MinProfitAssociation {
		get {
			return this.minProfitAssociation;
		}
	}
	public decimal ProfitTaxSpecialRate {
		get {
			return this.profitTaxSpecialRate;
		}
	}
	public decimal CapitalTaxRate {
		get {
			return this.capitalTaxRate;
		}
	}
	public decimal CapitalTaxRateHigh {
		get {
			return this.capitalTaxRateHigh;
		}
	}
	public int CapitalTaxLimit {
		get {
			return this.capitalTaxLimit;
		}
	}
	public decimal CapitalRateWithoutProfit {
		get {
			return this.capitalRateWithoutProfit;
		}
	}
	public decimal CapitalTaxRateHolding {
		get {
			return this.capitalTaxRateHolding;
		}
	}
	public decimal CapitalTaxRateDomicile {
		get {
			return this.capitalTaxRateDomicile;
		}
	}
	public decimal CapitalTaxRateMixed {
		get {
			return this.capitalTaxRateMixed;
		}
	}
	public decimal CapitalTaxRateAssociation {
		get {
			return this.capitalTaxRateAssociation;
		}
	}
	public decimal CapitalTaxRateKkdg {
		get {
			return this.capitalTaxRateKkdg;
		}
	}
	public decimal CapitalParticipationDeduction {
		get {
			return this.capitalParticipationDeduction;
		}
	}
	public int MinCapital {
		get {
			return this.minCapital;
		}
	}
	public int MinCapitalAssociation {
		get {
			return this.minCapitalAssociation;
		}
	}
	public bool CreditProfitAgainstCapitalTax {
		get {
			return this.creditProfitAgainstCapitalTax;
		}
	}
	/// <summary>
	/// True when minStammkapitalEinbezahlt is absent.
	/// </summary>
	public bool MinShareCapitalPaidIn {
		get {
			return this.minShareCapitalPaidIn;
		}
	}
	public int MinTaxCompany {
		get {
			return this.minTaxCompany;
		}
	}
	public int MinTaxHolding {
		get {
			return this.minTaxHolding;
		}
	}
	public int MinTaxCooperative {
		get {
			return this.minTaxCooperative;
		}
	}
	public int MinTaxAssociation {
		get {
			return this.minTaxAssociation;
		}
	}
	public decimal MunicipalAllowance {
		get {
			return this.municipalAllowance;
		}
	}
	public decimal MunicipalRounding {
		get {
			return this.municipalRounding;
		}
	}
	public decimal MunicipalDeduction {
		get {
			return this.municipalDeduction;
		}
	}
	public bool ChurchRatePerMunicipality {
		get {
			return this.churchRatePerMunicipality;
		}
	}
	public decimal InheritanceAllowance {
		get {
			return this.inheritanceAllowance;
		}
	}
	public decimal RealEstateRate {
		get {
			return this.realEstateRate;
		}
	}
	public decimal RealEstateRateAssociation {
		get {
			return this.realEstateRateAssociation;
		}
	}
	public bool RealEstateTaxWithoutCredit {
		get {
			return this.realEstateTaxWithoutCredit;
		}
	}
	public decimal GrossRevenueWholesale {
		get {
			return this.grossRevenueWholesale;
		}
	}
	public decimal GrossRevenueFactory {
		get {
			return this.grossRevenueFactory;
		}
	}
	public decimal GrossRevenueOther {
		get {
			return this.grossRevenueOther;
		}
	}
	public decimal CapitalInvested {
		get {
			return this.capitalInvested;
		}
	}
	public decimal LgsRateNatural {
		get {
			return this.lgsRateNatural;
		}
	}
	public decimal LgsRateLegal {
		get {
			return this.lgsRateLegal;
		}
	}
	public decimal LgsRateAssociation {
		get {
			return this.lgsRateAssociation;
		}
	}
	public decimal LgsRateCombined {
		get {
			return this.lgsRateCombined;
		}
	}
	public decimal LgsMunicipalRateNatural {
		get {
			return this.lgsMunicipalRateNatural;
		}
	}
	public decimal LgsMunicipalRateLegal {
		get {
			return this.lgsMunicipalRateLegal;
		}
	}
	public bool LgsOnlyCapitalInvestment {
		get {
			return this.lgsOnlyCapitalInvestment;
		}
	}
	public bool LgsReferenceDateStartOfYear {
		get {
			return this.lgsReferenceDateStartOfYear;
		}
	}
	public decimal IdealProfitLimit {
		get {
			return this.idealProfitLimit;
		}
	}
	public decimal IdealCapitalLimit {
		get {
			return this.idealCapitalLimit;
		}
	}
	/// <summary>
	/// Whether the canton's maximum effective rate of legal bodies depends on the minimum tax, so
	/// the minimum tax is added in full.
	/// </summary>
	public bool TauxEffectifMaximumEstDependent { get; }
	/// <summary>
	/// Share of the canton tax levied in municipalities other than the main town (scaled like
	/// satzNP).
	/// </summary>
	public decimal MunicipalityTaxAddOtherMunicipality { get; }
	/// <summary>
	/// Backed by a readonly field set from ideellFreibetragKapital with a fallback of 0.0, like the
	/// other ideell values.
	/// </summary>
	public decimal IdealCapitalAllowance {
		get {
			return this.idealCapitalAllowance;
		}
	}
}
