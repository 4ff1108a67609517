/*
 * Sets up Excel worksheet function descriptors, pairing each German function with a French one
 * that shares its help topic id.
 */
namespace LorroTia.SelneRel.TaxAnalyzer.Addin {
    using ObroVik.MSO;
    using SelneRel.TaxAnalyzer.Logic;
    using System.Windows;
    using LorroTia.SelneRel.TaxAnalyzer.Addin.UserInterface;
    
    /// <summary>
    ///  OBDELIX Excel XLL module - register Excel worksheet functions, Excel macros and Smart Tags in this module
    /// </summary>
    public partial class XLLModule : ObroVik.MSO.ADXXLLModule {
        
        /// <summary>
        /// Only the two version functions are marked volatile here, and only AHVNichterwerbstaetig
        /// is hidden.
        /// </summary>
        private void InitializeComponentPart4() {
            // 
            // FreibetragSchenkung
            // 
            this.FreibetragSchenkung.Description = "Berechnet den Freibetrag für die Schenkungssteuer";
            this.FreibetragSchenkung.FunctionName = "FreibetragSchenkung";
            this.FreibetragSchenkung.HelpTopicId = "7";
            this.FreibetragSchenkung.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor80);
            this.FreibetragSchenkung.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor81);
            this.FreibetragSchenkung.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor82);
            this.FreibetragSchenkung.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor83);
            this.FreibetragSchenkung.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor84);
            this.FreibetragSchenkung.UnicodeName = "FreibetragSchenkung";
            // 
            // obdelixExcelParameterDescriptor80
            // 
            this.obdelixExcelParameterDescriptor80.Description = "Vierstelliges Steuerjahr";
            this.obdelixExcelParameterDescriptor80.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor80.UnicodeName = "Steuerjahr";
            // 
            // obdelixExcelParameterDescriptor81
            // 
            this.obdelixExcelParameterDescriptor81.Description = "2 Kanton, 4 Gemeinde, 6 beide";
            this.obdelixExcelParameterDescriptor81.ParameterName = "SteuerNehmer";
            this.obdelixExcelParameterDescriptor81.UnicodeName = "SteuerNehmer";
            // 
            // obdelixExcelParameterDescriptor82
            // 
            this.obdelixExcelParameterDescriptor82.Description = "Kanton (z.B. \'BE\')";
            this.obdelixExcelParameterDescriptor82.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor82.UnicodeName = "Kanton";
            // 
            // obdelixExcelParameterDescriptor83
            // 
            this.obdelixExcelParameterDescriptor83.Description = "Erbe ist: 1 Ehepartner, 2 Schwiegervater/-Mutter, 9 Lebenspartner, 11 Kind, 21 Va" +
                "ter/Mutter, 22 Geschwister, 99 Nicht verwandt. Siehe Hilfe für weitere Fälle.";
            this.obdelixExcelParameterDescriptor83.ParameterName = "Empfaenger";
            this.obdelixExcelParameterDescriptor83.UnicodeName = "Empfaenger";
            // 
            // obdelixExcelParameterDescriptor84
            // 
            this.obdelixExcelParameterDescriptor84.Description = "Prov. Gesetzänderungen berücksichtigen? (0 nein / 1 ja) [Optional]";
            this.obdelixExcelParameterDescriptor84.ParameterName = "WithTentatives";
            this.obdelixExcelParameterDescriptor84.UnicodeName = "Prov";
            // 
            // obdelixExcelFunctionDescriptor11
            // 
            this.obdelixExcelFunctionDescriptor11.Description = "Calcule la franchise de l\'impôt sur les donations";
            this.obdelixExcelFunctionDescriptor11.FunctionName = "FreibetragSchenkungFR";
            this.obdelixExcelFunctionDescriptor11.HelpTopicId = "7";
            this.obdelixExcelFunctionDescriptor11.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor406);
            this.obdelixExcelFunctionDescriptor11.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor407);
            this.obdelixExcelFunctionDescriptor11.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor408);
            this.obdelixExcelFunctionDescriptor11.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor409);
            this.obdelixExcelFunctionDescriptor11.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor410);
            this.obdelixExcelFunctionDescriptor11.UnicodeName = "FranchiseDonation";
            // 
            // obdelixExcelParameterDescriptor406
            // 
            this.obdelixExcelParameterDescriptor406.Description = "Année fiscale à 4 chiffres";
            this.obdelixExcelParameterDescriptor406.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor406.UnicodeName = "AnneFisc";
            // 
            // obdelixExcelParameterDescriptor407
            // 
            this.obdelixExcelParameterDescriptor407.Description = "1 Conféd., 2 canton, 4 commune, 8 paroisse, 15 touts";
            this.obdelixExcelParameterDescriptor407.ParameterName = "steuerNehmer";
            this.obdelixExcelParameterDescriptor407.UnicodeName = "Percepteur";
            // 
            // obdelixExcelParameterDescriptor408
            // 
            this.obdelixExcelParameterDescriptor408.Description = "Canton (p.e. \'VD\')";
            this.obdelixExcelParameterDescriptor408.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor408.UnicodeName = "Canton";
            // 
            // obdelixExcelParameterDescriptor409
            // 
            this.obdelixExcelParameterDescriptor409.Description = "Bénéficiaire: 1 epoux/se, 9 concubin, 11 enfant, 21 père/mère 22 frère/soeur, 99" +
                " non-parent. Voir l\'aide pour autres exemples.";
            this.obdelixExcelParameterDescriptor409.ParameterName = "empfaenger";
            this.obdelixExcelParameterDescriptor409.UnicodeName = "Beneficiaire";
            // 
            // obdelixExcelParameterDescriptor410
            // 
            this.obdelixExcelParameterDescriptor410.Description = "Tenir compte des changements LI provisoire? (0 non / 1 oui) [Optional]";
            this.obdelixExcelParameterDescriptor410.ParameterName = "withTentatives";
            this.obdelixExcelParameterDescriptor410.UnicodeName = "Prov";
            // 
            // SteuerbetragErbschaft
            // 
            this.SteuerbetragErbschaft.Description = "Berechnet den Steuerbetrag einer Erbschaft";
            this.SteuerbetragErbschaft.FunctionName = "SteuerbetragErbschaft";
            this.SteuerbetragErbschaft.HelpTopicId = "8";
            this.SteuerbetragErbschaft.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor85);
            this.SteuerbetragErbschaft.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor86);
            this.SteuerbetragErbschaft.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor87);
            this.SteuerbetragErbschaft.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor88);
            this.SteuerbetragErbschaft.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor89);
            this.SteuerbetragErbschaft.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor90);
            this.SteuerbetragErbschaft.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor91);
            this.SteuerbetragErbschaft.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor92);
            this.SteuerbetragErbschaft.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor93);
            this.SteuerbetragErbschaft.UnicodeName = "SteuerbetragErbschaft";
            // 
            // obdelixExcelParameterDescriptor85
            // 
            this.obdelixExcelParameterDescriptor85.Description = "Vierstelliges Steuerjahr";
            this.obdelixExcelParameterDescriptor85.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor85.UnicodeName = "Steuerjahr";
            // 
            // obdelixExcelParameterDescriptor86
            // 
            this.obdelixExcelParameterDescriptor86.Description = "2 Kanton, 4 Gemeinde, 6 beide";
            this.obdelixExcelParameterDescriptor86.ParameterName = "SteuerNehmer";
            this.obdelixExcelParameterDescriptor86.UnicodeName = "Steuernehmer";
            // 
            // obdelixExcelParameterDescriptor87
            // 
            this.obdelixExcelParameterDescriptor87.Description = "Kanton (z.B. \'BE\')";
            this.obdelixExcelParameterDescriptor87.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor87.UnicodeName = "Kanton";
            // 
            // obdelixExcelParameterDescriptor88
            // 
            this.obdelixExcelParameterDescriptor88.Description = "Gemeinde (z.B. \'Bern\')";
            this.obdelixExcelParameterDescriptor88.ParameterName = "Gemeinde";
            this.obdelixExcelParameterDescriptor88.UnicodeName = "Gemeinde";
            // 
            // obdelixExcelParameterDescriptor89
            // 
            this.obdelixExcelParameterDescriptor89.Description = "Erbe ist: 1 Ehepartner, 2 Schwiegervater/-Mutter, 9 Lebenspartner, 11 Kind, 21 V" +
                "ater/Mutter, 22 Geschwister, 99 Nicht verwandt. Siehe Hilfe für weitere Fälle.";
            this.obdelixExcelParameterDescriptor89.ParameterName = "Empfaenger";
            this.obdelixExcelParameterDescriptor89.UnicodeName = "Empfaenger";
            // 
            // obdelixExcelParameterDescriptor90
            // 
            this.obdelixExcelParameterDescriptor90.Description = "geerbte Summe [Optional]";
            this.obdelixExcelParameterDescriptor90.ParameterName = "BetragBrutto";
            this.obdelixExcelParameterDescriptor90.UnicodeName = "BetragBrutto";
            // 
            // obdelixExcelParameterDescriptor91
            // 
            this.obdelixExcelParameterDescriptor91.Description = "geerbte Summe, Freibetrag abgezogen [Optional]";
            this.obdelixExcelParameterDescriptor91.ParameterName = "BetragNetto";
            this.obdelixExcelParameterDescriptor91.UnicodeName = "BetragNetto";
            // 
            // obdelixExcelParameterDescriptor92
            // 
            this.obdelixExcelParameterDescriptor92.Description = "Gesamter Erbnachlass. Nur für SO und GR relevant.";
            this.obdelixExcelParameterDescriptor92.ParameterName = "NachlassTotal";
            this.obdelixExcelParameterDescriptor92.UnicodeName = "NachlassTotal";
            // 
            // obdelixExcelParameterDescriptor93
            // 
            this.obdelixExcelParameterDescriptor93.Description = "Prov. Gesetzänderungen berücksichtigen? (0 nein / 1 ja) [Optional]";
            this.obdelixExcelParameterDescriptor93.ParameterName = "WithTentatives";
            this.obdelixExcelParameterDescriptor93.UnicodeName = "Prov";
            // 
            // obdelixExcelFunctionDescriptor12
            // 
            this.obdelixExcelFunctionDescriptor12.Description = "Calcule l\'impôt sur les successions";
            this.obdelixExcelFunctionDescriptor12.FunctionName = "SteuerbetragErbschaftFR";
            this.obdelixExcelFunctionDescriptor12.HelpTopicId = "8";
            this.obdelixExcelFunctionDescriptor12.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor411);
            this.obdelixExcelFunctionDescriptor12.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor412);
            this.obdelixExcelFunctionDescriptor12.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor413);
            this.obdelixExcelFunctionDescriptor12.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor414);
            this.obdelixExcelFunctionDescriptor12.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor415);
            this.obdelixExcelFunctionDescriptor12.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor416);
            this.obdelixExcelFunctionDescriptor12.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor417);
            this.obdelixExcelFunctionDescriptor12.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor418);
            this.obdelixExcelFunctionDescriptor12.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor419);
            this.obdelixExcelFunctionDescriptor12.UnicodeName = "ImpotSuccession";
            // 
            // obdelixExcelParameterDescriptor411
            // 
            this.obdelixExcelParameterDescriptor411.Description = "Année fiscale à 4 chiffres";
            this.obdelixExcelParameterDescriptor411.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor411.UnicodeName = "AnneeFisc";
            // 
            // obdelixExcelParameterDescriptor412
            // 
            this.obdelixExcelParameterDescriptor412.Description = "1 Conféd., 2 canton, 4 commune, 8 paroisse, 15 touts";
            this.obdelixExcelParameterDescriptor412.ParameterName = "steuerNehmer";
            this.obdelixExcelParameterDescriptor412.UnicodeName = "Percepteur";
            // 
            // obdelixExcelParameterDescriptor413
            // 
            this.obdelixExcelParameterDescriptor413.Description = "Canton (p.e. \'VD\')";
            this.obdelixExcelParameterDescriptor413.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor413.UnicodeName = "Canton";
            // 
            // obdelixExcelParameterDescriptor414
            // 
            this.obdelixExcelParameterDescriptor414.Description = "Commune (p.e. \'Lausanne\')";
            this.obdelixExcelParameterDescriptor414.ParameterName = "gemeinde";
            this.obdelixExcelParameterDescriptor414.UnicodeName = "Commune";
            // 
            // obdelixExcelParameterDescriptor415
            // 
            this.obdelixExcelParameterDescriptor415.Description = "Héritier: 1 epoux/se, 9 concubin, 11 enfant, 21 père/mère 22 frère/soeur, 99 non" +
                "-parent. Voir l\'aide pour autres exemples.";
            this.obdelixExcelParameterDescriptor415.ParameterName = "empfaenger";
            this.obdelixExcelParameterDescriptor415.UnicodeName = "Beneficiaire";
            // 
            // obdelixExcelParameterDescriptor416
            // 
            this.obdelixExcelParameterDescriptor416.Description = "somme héritée [optional]";
            this.obdelixExcelParameterDescriptor416.ParameterName = "betragBrutto";
            this.obdelixExcelParameterDescriptor416.UnicodeName = "MontantBrut";
            // 
            // obdelixExcelParameterDescriptor417
            // 
            this.obdelixExcelParameterDescriptor417.Description = "somme héritée, sans franchise [optional]";
            this.obdelixExcelParameterDescriptor417.ParameterName = "betragNetto";
            this.obdelixExcelParameterDescriptor417.UnicodeName = "MontantNet";
            // 
            // obdelixExcelParameterDescriptor418
            // 
            this.obdelixExcelParameterDescriptor418.Description = "Héritage total (seulement pour GR, SO)";
            this.obdelixExcelParameterDescriptor418.ParameterName = "nachlassTotal";
            this.obdelixExcelParameterDescriptor418.UnicodeName = "SuccessoralesTotal";
            // 
            // obdelixExcelParameterDescriptor419
            // 
            this.obdelixExcelParameterDescriptor419.Description = "Tenir compte des changements LI provisoire? (0 non / 1 oui) [Optional]";
            this.obdelixExcelParameterDescriptor419.ParameterName = "withTentatives";
            this.obdelixExcelParameterDescriptor419.UnicodeName = "Prov";
            // 
            // SteuerbetragSchenkung
            // 
            this.SteuerbetragSchenkung.Description = "Berechnet den Steuerbetrag einer Schenkung";
            this.SteuerbetragSchenkung.FunctionName = "SteuerbetragSchenkung";
            this.SteuerbetragSchenkung.HelpTopicId = "9";
            this.SteuerbetragSchenkung.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor94);
            this.SteuerbetragSchenkung.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor95);
            this.SteuerbetragSchenkung.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor96);
            this.SteuerbetragSchenkung.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor97);
            this.SteuerbetragSchenkung.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor98);
            this.SteuerbetragSchenkung.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor99);
            this.SteuerbetragSchenkung.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor100);
            this.SteuerbetragSchenkung.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor101);
            this.SteuerbetragSchenkung.UnicodeName = "SteuerbetragSchenkung";
            // 
            // obdelixExcelParameterDescriptor94
            // 
            this.obdelixExcelParameterDescriptor94.Description = "Vierstelliges Steuerjahr";
            this.obdelixExcelParameterDescriptor94.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor94.UnicodeName = "Steuerjahr";
            // 
            // obdelixExcelParameterDescriptor95
            // 
            this.obdelixExcelParameterDescriptor95.Description = "2 Kanton, 4 Gemeinde, 6 beide";
            this.obdelixExcelParameterDescriptor95.ParameterName = "SteuerNehmer";
            this.obdelixExcelParameterDescriptor95.UnicodeName = "Steuernehmer";
            // 
            // obdelixExcelParameterDescriptor96
            // 
            this.obdelixExcelParameterDescriptor96.Description = "Kanton (z.B. \'BE\')";
            this.obdelixExcelParameterDescriptor96.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor96.UnicodeName = "Kanton";
            // 
            // obdelixExcelParameterDescriptor97
            // 
            this.obdelixExcelParameterDescriptor97.Description = "Gemeinde (z.B. \'Bern\')";
            this.obdelixExcelParameterDescriptor97.ParameterName = "Gemeinde";
            this.obdelixExcelParameterDescriptor97.UnicodeName = "Gemeinde";
            // 
            // obdelixExcelParameterDescriptor98
            // 
            this.obdelixExcelParameterDescriptor98.Description = "Empfänger ist: 1 Ehepartner, 2 Schwiegervater/-Mutter, 9 Lebenspartner, 11 Kind," +
                " 21 Vater/Mutter, 22 Geschwister, 99 Nicht verwandt. Siehe Hilfe für weitere Fä" +
                "lle.";
            this.obdelixExcelParameterDescriptor98.ParameterName = "Empfaenger";
            this.obdelixExcelParameterDescriptor98.UnicodeName = "Empfaenger";
            // 
            // obdelixExcelParameterDescriptor99
            // 
            this.obdelixExcelParameterDescriptor99.Description = "erhaltene Summe [Optional]";
            this.obdelixExcelParameterDescriptor99.ParameterName = "BetragBrutto";
            this.obdelixExcelParameterDescriptor99.UnicodeName = "BetragBrutto";
            // 
            // obdelixExcelParameterDescriptor100
            // 
            this.obdelixExcelParameterDescriptor100.Description = "erhaltene Summe, Freibetrag abgezogen [Optional]";
            this.obdelixExcelParameterDescriptor100.ParameterName = "BetragNetto";
            this.obdelixExcelParameterDescriptor100.UnicodeName = "BetragNetto";
            // 
            // obdelixExcelParameterDescriptor101
            // 
            this.obdelixExcelParameterDescriptor101.Description = "Prov. Gesetzänderungen berücksichtigen? (0 nein / 1 ja) [Optional]";
            this.obdelixExcelParameterDescriptor101.ParameterName = "WithTentatives";
            this.obdelixExcelParameterDescriptor101.UnicodeName = "Prov";
            // 
            // obdelixExcelFunctionDescriptor13
            // 
            this.obdelixExcelFunctionDescriptor13.Description = "Calcule l\'impôt sur les donations";
            this.obdelixExcelFunctionDescriptor13.FunctionName = "SteuerbetragSchenkungFR";
            this.obdelixExcelFunctionDescriptor13.HelpTopicId = "9";
            this.obdelixExcelFunctionDescriptor13.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor420);
            this.obdelixExcelFunctionDescriptor13.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor421);
            this.obdelixExcelFunctionDescriptor13.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor422);
            this.obdelixExcelFunctionDescriptor13.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor423);
            this.obdelixExcelFunctionDescriptor13.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor424);
            this.obdelixExcelFunctionDescriptor13.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor425);
            this.obdelixExcelFunctionDescriptor13.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor426);
            this.obdelixExcelFunctionDescriptor13.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor427);
            this.obdelixExcelFunctionDescriptor13.UnicodeName = "ImpotDonation";
            // 
            // obdelixExcelParameterDescriptor420
            // 
            this.obdelixExcelParameterDescriptor420.Description = "Année fiscale à 4 chiffres";
            this.obdelixExcelParameterDescriptor420.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor420.UnicodeName = "AnneeFisc";
            // 
            // obdelixExcelParameterDescriptor421
            // 
            this.obdelixExcelParameterDescriptor421.Description = "1 Conféd., 2 canton, 4 commune, 8 paroisse, 15 touts";
            this.obdelixExcelParameterDescriptor421.ParameterName = "steuerNehmer";
            this.obdelixExcelParameterDescriptor421.UnicodeName = "Percepteur";
            // 
            // obdelixExcelParameterDescriptor422
            // 
            this.obdelixExcelParameterDescriptor422.Description = "Canton (p.e. \'VD\')";
            this.obdelixExcelParameterDescriptor422.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor422.UnicodeName = "Canton";
            // 
            // obdelixExcelParameterDescriptor423
            // 
            this.obdelixExcelParameterDescriptor423.Description = "Commune (p.e. \'Lausanne\')";
            this.obdelixExcelParameterDescriptor423.ParameterName = "gemeinde";
            this.obdelixExcelParameterDescriptor423.UnicodeName = "Commune";
            // 
            // obdelixExcelParameterDescriptor424
            // 
            this.obdelixExcelParameterDescriptor424.Description = "Bénéficiaire: 1 epoux/se, 9 concubin, 11 enfant, 21 père/mère 22 frère/soeur, 99" +
                " non-parent. Voir l\'aide pour autres exemples.";
            this.obdelixExcelParameterDescriptor424.ParameterName = "empfaenger";
            this.obdelixExcelParameterDescriptor424.UnicodeName = "Beneficiaire";
            // 
            // obdelixExcelParameterDescriptor425
            // 
            this.obdelixExcelParameterDescriptor425.Description = "montant reçu [optional]";
            this.obdelixExcelParameterDescriptor425.ParameterName = "betragBrutto";
            this.obdelixExcelParameterDescriptor425.UnicodeName = "MontantBrut";
            // 
            // obdelixExcelParameterDescriptor426
            // 
            this.obdelixExcelParameterDescriptor426.Description = "montant reçu, sans franchise [optional]";
            this.obdelixExcelParameterDescriptor426.ParameterName = "betragNetto";
            this.obdelixExcelParameterDescriptor426.UnicodeName = "MontantNet";
            // 
            // obdelixExcelParameterDescriptor427
            // 
            this.obdelixExcelParameterDescriptor427.Description = "Tenir compte des changements LI provisoire? (0 non / 1 oui) [Optional]";
            this.obdelixExcelParameterDescriptor427.ParameterName = "withTentatives";
            this.obdelixExcelParameterDescriptor427.UnicodeName = "Prov";
            // 
            // SteuerrabattGE
            // 
            this.SteuerrabattGE.Description = "Berechnet den Steuerrabatt für die Einkommenssteuer GE (bis 2009)";
            this.SteuerrabattGE.FunctionName = "SteuerrabattGE";
            this.SteuerrabattGE.HelpTopicId = "15";
            this.SteuerrabattGE.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor102);
            this.SteuerrabattGE.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor103);
            this.SteuerrabattGE.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor104);
            this.SteuerrabattGE.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor105);
            this.SteuerrabattGE.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor106);
            this.SteuerrabattGE.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor107);
            this.SteuerrabattGE.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor108);
            this.SteuerrabattGE.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor109);
            this.SteuerrabattGE.UnicodeName = "SteuerrabattGE";
            // 
            // obdelixExcelParameterDescriptor102
            // 
            this.obdelixExcelParameterDescriptor102.Description = "Vierstelliges Steuerjahr";
            this.obdelixExcelParameterDescriptor102.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor102.UnicodeName = "Steuerjahr";
            // 
            // obdelixExcelParameterDescriptor103
            // 
            this.obdelixExcelParameterDescriptor103.Description = "1 verheiratet, 2 ledig, 3 eingetragene Partnerschaft";
            this.obdelixExcelParameterDescriptor103.ParameterName = "zivilstand";
            this.obdelixExcelParameterDescriptor103.UnicodeName = "Zivilstand";
            // 
            // obdelixExcelParameterDescriptor104
            // 
            this.obdelixExcelParameterDescriptor104.Description = "0 nein -- 1 ja, Einkommen > 52\'000 -- 2 ja, Einkommen < 52\'000";
            this.obdelixExcelParameterDescriptor104.ParameterName = "zweitverdiener";
            this.obdelixExcelParameterDescriptor104.UnicodeName = "Zweitverdiener";
            // 
            // obdelixExcelParameterDescriptor105
            // 
            this.obdelixExcelParameterDescriptor105.Description = "Anzahl Charge de famille (Kinder)";
            this.obdelixExcelParameterDescriptor105.ParameterName = "charge";
            this.obdelixExcelParameterDescriptor105.UnicodeName = "Charge";
            // 
            // obdelixExcelParameterDescriptor106
            // 
            this.obdelixExcelParameterDescriptor106.Description = "Anzahl halbe Charge de famille";
            this.obdelixExcelParameterDescriptor106.ParameterName = "demicharge";
            this.obdelixExcelParameterDescriptor106.UnicodeName = "DemiCharge";
            // 
            // obdelixExcelParameterDescriptor107
            // 
            this.obdelixExcelParameterDescriptor107.Description = "mind. ein Kind unter 12";
            this.obdelixExcelParameterDescriptor107.ParameterName = "FraisDeGarde";
            this.obdelixExcelParameterDescriptor107.UnicodeName = "FraisDeGarde";
            // 
            // obdelixExcelParameterDescriptor108
            // 
            this.obdelixExcelParameterDescriptor108.Description = "Faktor AHV Rente";
            this.obdelixExcelParameterDescriptor108.ParameterName = "AHVRenteFaktor";
            this.obdelixExcelParameterDescriptor108.UnicodeName = "AHVRente";
            // 
            // obdelixExcelParameterDescriptor109
            // 
            this.obdelixExcelParameterDescriptor109.Description = "Übriges Einkommen";
            this.obdelixExcelParameterDescriptor109.ParameterName = "UebrigeEinkommen";
            this.obdelixExcelParameterDescriptor109.UnicodeName = "UebrEink";
            // 
            // obdelixExcelFunctionDescriptor14
            // 
            this.obdelixExcelFunctionDescriptor14.Description = "Calcule le rabais fiscal GE (jusqu\'à 2009)";
            this.obdelixExcelFunctionDescriptor14.FunctionName = "SteuerrabattGEFR";
            this.obdelixExcelFunctionDescriptor14.HelpTopicId = "15";
            this.obdelixExcelFunctionDescriptor14.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor428);
            this.obdelixExcelFunctionDescriptor14.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor429);
            this.obdelixExcelFunctionDescriptor14.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor430);
            this.obdelixExcelFunctionDescriptor14.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor431);
            this.obdelixExcelFunctionDescriptor14.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor432);
            this.obdelixExcelFunctionDescriptor14.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor433);
            this.obdelixExcelFunctionDescriptor14.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor434);
            this.obdelixExcelFunctionDescriptor14.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor435);
            this.obdelixExcelFunctionDescriptor14.UnicodeName = "RabaisImpotGE";
            // 
            // obdelixExcelParameterDescriptor428
            // 
            this.obdelixExcelParameterDescriptor428.Description = "Année fiscale à 4 chiffres";
            this.obdelixExcelParameterDescriptor428.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor428.UnicodeName = "AnneeFisc";
            // 
            // obdelixExcelParameterDescriptor429
            // 
            this.obdelixExcelParameterDescriptor429.Description = "1 marié, 2 célibataire, 3 partenariat enregistré";
            this.obdelixExcelParameterDescriptor429.ParameterName = "zivilstand";
            this.obdelixExcelParameterDescriptor429.UnicodeName = "EtatCivil";
            // 
            // obdelixExcelParameterDescriptor430
            // 
            this.obdelixExcelParameterDescriptor430.Description = "0 non -- 1 oui, revenu > 52\'000 -- 2 oui, revenu < 52\'000";
            this.obdelixExcelParameterDescriptor430.ParameterName = "zweitverdiener";
            this.obdelixExcelParameterDescriptor430.UnicodeName = "DeuxiemeRevenu";
            // 
            // obdelixExcelParameterDescriptor431
            // 
            this.obdelixExcelParameterDescriptor431.Description = "Nombre charge de famille (enfants)";
            this.obdelixExcelParameterDescriptor431.ParameterName = "charge";
            this.obdelixExcelParameterDescriptor431.UnicodeName = "Charges";
            // 
            // obdelixExcelParameterDescriptor432
            // 
            this.obdelixExcelParameterDescriptor432.Description = "Nombre demi-charge de famille";
            this.obdelixExcelParameterDescriptor432.ParameterName = "demicharge";
            this.obdelixExcelParameterDescriptor432.UnicodeName = "Demicharges";
            // 
            // obdelixExcelParameterDescriptor433
            // 
            this.obdelixExcelParameterDescriptor433.Description = "Au moins un enfant ayant moins de 12 ans";
            this.obdelixExcelParameterDescriptor433.ParameterName = "fraisDeGarde";
            this.obdelixExcelParameterDescriptor433.UnicodeName = "FraisDeGarde";
            // 
            // obdelixExcelParameterDescriptor434
            // 
            this.obdelixExcelParameterDescriptor434.Description = "Facteur rente AVS";
            this.obdelixExcelParameterDescriptor434.ParameterName = "ahvRenteFaktor";
            this.obdelixExcelParameterDescriptor434.UnicodeName = "RenteAVS";
            // 
            // obdelixExcelParameterDescriptor435
            // 
            this.obdelixExcelParameterDescriptor435.Description = "Autres revenus";
            this.obdelixExcelParameterDescriptor435.ParameterName = "uebrigeEinkommen";
            this.obdelixExcelParameterDescriptor435.UnicodeName = "AutrRev";
            // 
            // VersionInfoDLL
            // 
            this.VersionInfoDLL.Description = "Zeigt die Versionsnummer der verwendeten SelneRel.dll";
            this.VersionInfoDLL.FunctionName = "VersionInfoDll";
            this.VersionInfoDLL.HelpTopicId = "10";
            this.VersionInfoDLL.UnicodeName = "VersionInfoDLL";
            // 
            // obdelixExcelFunctionDescriptor15
            // 
            this.obdelixExcelFunctionDescriptor15.Description = "Indique la version de SelneRel.dll utilisée";
            this.obdelixExcelFunctionDescriptor15.FunctionName = "VersionInfoDllFR";
            this.obdelixExcelFunctionDescriptor15.HelpTopicId = "10";
            this.obdelixExcelFunctionDescriptor15.UnicodeName = "InfoVersionDll";
            // 
            // VersionInfo
            // 
            this.VersionInfo.Description = "Zeigt die Versionsnummer des TaxAnalyzer AddIn an";
            this.VersionInfo.FunctionName = "VersionInfo";
            this.VersionInfo.HelpTopicId = "11";
            this.VersionInfo.IsVolatile = true;
            this.VersionInfo.UnicodeName = "VersionInfoTaxAnalyzer";
            // 
            // obdelixExcelFunctionDescriptor17
            // 
            this.obdelixExcelFunctionDescriptor17.Description = "Indique la version de TaxAnalyzer AddIn utilisée";
            this.obdelixExcelFunctionDescriptor17.FunctionName = "VersionInfoFR";
            this.obdelixExcelFunctionDescriptor17.HelpTopicId = "11";
            this.obdelixExcelFunctionDescriptor17.IsVolatile = true;
            this.obdelixExcelFunctionDescriptor17.UnicodeName = "InfoVersionTaxAnalyzer";
            // 
            // SteuersatzKanton
            // 
            this.SteuersatzKanton.Description = "Zeigt den Kantonssteuerfuss an";
            this.SteuersatzKanton.FunctionName = "SteuersatzKanton";
            this.SteuersatzKanton.HelpTopicId = "12";
            this.SteuersatzKanton.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor110);
            this.SteuersatzKanton.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor111);
            this.SteuersatzKanton.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor112);
            this.SteuersatzKanton.UnicodeName = "SteuersatzKanton";
            // 
            // obdelixExcelParameterDescriptor110
            // 
            this.obdelixExcelParameterDescriptor110.Description = "Kantonsabkürzung (z.B. \'BE\')";
            this.obdelixExcelParameterDescriptor110.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor110.UnicodeName = "Kanton";
            // 
            // obdelixExcelParameterDescriptor111
            // 
            this.obdelixExcelParameterDescriptor111.Description = "Vierstelliges Steuerjahr";
            this.obdelixExcelParameterDescriptor111.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor111.UnicodeName = "Steuerjahr";
            // 
            // obdelixExcelParameterDescriptor112
            // 
            this.obdelixExcelParameterDescriptor112.Description = "Steuersatz für juristische Personen ausgeben? (0 nein / 1 ja) [Optional]";
            this.obdelixExcelParameterDescriptor112.ParameterName = "JP";
            this.obdelixExcelParameterDescriptor112.UnicodeName = "JP";
            // 
            // obdelixExcelFunctionDescriptor18
            // 
            this.obdelixExcelFunctionDescriptor18.Description = "Indique le coefficient d\'imposition cantonal";
            this.obdelixExcelFunctionDescriptor18.FunctionName = "SteuersatzKantonFR";
            this.obdelixExcelFunctionDescriptor18.HelpTopicId = "12";
            this.obdelixExcelFunctionDescriptor18.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor436);
            this.obdelixExcelFunctionDescriptor18.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor437);
            this.obdelixExcelFunctionDescriptor18.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor438);
            this.obdelixExcelFunctionDescriptor18.UnicodeName = "CoefficientCanton";
            // 
            // obdelixExcelParameterDescriptor436
            // 
            this.obdelixExcelParameterDescriptor436.Description = "Canton (p.e. \'VD\')";
            this.obdelixExcelParameterDescriptor436.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor436.UnicodeName = "Canton";
            // 
            // obdelixExcelParameterDescriptor437
            // 
            this.obdelixExcelParameterDescriptor437.Description = "Année fiscale à 4 chiffres";
            this.obdelixExcelParameterDescriptor437.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor437.UnicodeName = "AnneeFisc";
            // 
            // obdelixExcelParameterDescriptor438
            // 
            this.obdelixExcelParameterDescriptor438.Description = "Visualiser le coéfficient  pour personnes morales? (0 non, 1 oui) [optional]";
            this.obdelixExcelParameterDescriptor438.ParameterName = "jp";
            this.obdelixExcelParameterDescriptor438.UnicodeName = "PM";
            // 
            // SteuersatzKirche
            // 
            this.SteuersatzKirche.Description = "Zeigt den Kirchensteuerfuss an";
            this.SteuersatzKirche.FunctionName = "SteuersatzKirche";
            this.SteuersatzKirche.HelpTopicId = "13";
            this.SteuersatzKirche.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor113);
            this.SteuersatzKirche.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor114);
            this.SteuersatzKirche.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor115);
            this.SteuersatzKirche.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor116);
            this.SteuersatzKirche.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor117);
            this.SteuersatzKirche.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor602);
            this.SteuersatzKirche.UnicodeName = "SteuersatzKirche";
            // 
            // obdelixExcelParameterDescriptor113
            // 
            this.obdelixExcelParameterDescriptor113.Description = "Kantonsabkürzung (z.B. \'BE\')";
            this.obdelixExcelParameterDescriptor113.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor113.UnicodeName = "Kanton";
            // 
            // obdelixExcelParameterDescriptor114
            // 
            this.obdelixExcelParameterDescriptor114.Description = "Gemeindename (z.B. \'Bern\')";
            this.obdelixExcelParameterDescriptor114.ParameterName = "gemeinde";
            this.obdelixExcelParameterDescriptor114.UnicodeName = "Gemeinde";
            // 
            // obdelixExcelParameterDescriptor115
            // 
            this.obdelixExcelParameterDescriptor115.Description = "0 andere / keine, 1 ev. ref., 2 röm. kath., 3 christkath., 4 jüdisch";
            this.obdelixExcelParameterDescriptor115.ParameterName = "konfession1";
            this.obdelixExcelParameterDescriptor115.UnicodeName = "Konfession";
            // 
            // obdelixExcelParameterDescriptor116
            // 
            this.obdelixExcelParameterDescriptor116.Description = "Nur für Gemeinden mit mehreren Kirchgemeinden [optional]";
            this.obdelixExcelParameterDescriptor116.ParameterName = "kirchgde1";
            this.obdelixExcelParameterDescriptor116.UnicodeName = "Kirchgde";
            // 
            // obdelixExcelParameterDescriptor117
            // 
            this.obdelixExcelParameterDescriptor117.Description = "Vierstelliges Steuerjahr";
            this.obdelixExcelParameterDescriptor117.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor117.UnicodeName = "Steuerjahr";
            // 
            // obdelixExcelParameterDescriptor602
            // 
            this.obdelixExcelParameterDescriptor602.Description = "Steuersatz für Juristische Personen ausgeben? (0 nein / 1 ja) [Optional]";
            this.obdelixExcelParameterDescriptor602.ParameterName = "jp";
            this.obdelixExcelParameterDescriptor602.UnicodeName = "JP";
            // 
            // obdelixExcelFunctionDescriptor19
            // 
            this.obdelixExcelFunctionDescriptor19.Description = "Indique le coéfficient d\'imposition paroissial";
            this.obdelixExcelFunctionDescriptor19.FunctionName = "SteuersatzKircheFR";
            this.obdelixExcelFunctionDescriptor19.HelpTopicId = "13";
            this.obdelixExcelFunctionDescriptor19.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor439);
            this.obdelixExcelFunctionDescriptor19.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor440);
            this.obdelixExcelFunctionDescriptor19.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor441);
            this.obdelixExcelFunctionDescriptor19.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor442);
            this.obdelixExcelFunctionDescriptor19.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor443);
            this.obdelixExcelFunctionDescriptor19.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor603);
            this.obdelixExcelFunctionDescriptor19.UnicodeName = "CoefficientParoisse";
            // 
            // obdelixExcelParameterDescriptor439
            // 
            this.obdelixExcelParameterDescriptor439.Description = "Canton (p.e. \'VD\')";
            this.obdelixExcelParameterDescriptor439.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor439.UnicodeName = "Canton";
            // 
            // obdelixExcelParameterDescriptor440
            // 
            this.obdelixExcelParameterDescriptor440.Description = "Commune (p.e. \'Lausanne\')";
            this.obdelixExcelParameterDescriptor440.ParameterName = "gemeinde";
            this.obdelixExcelParameterDescriptor440.UnicodeName = "Commune";
            // 
            // obdelixExcelParameterDescriptor441
            // 
            this.obdelixExcelParameterDescriptor441.Description = "0 divers / aucune, 1 ref., 2 cath. rom., 3 cath. crét., 4 juif [optional]";
            this.obdelixExcelParameterDescriptor441.ParameterName = "konfession1";
            this.obdelixExcelParameterDescriptor441.UnicodeName = "Confession";
            // 
            // obdelixExcelParameterDescriptor442
            // 
            this.obdelixExcelParameterDescriptor442.Description = "Nur für Gemeinden mit mehreren Kirchgemeinden [optional]";
            this.obdelixExcelParameterDescriptor442.ParameterName = "kirchgde1";
            this.obdelixExcelParameterDescriptor442.UnicodeName = "Paroisse";
            // 
            // obdelixExcelParameterDescriptor443
            // 
            this.obdelixExcelParameterDescriptor443.Description = "Année fiscale à 4 chiffres";
            this.obdelixExcelParameterDescriptor443.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor443.UnicodeName = "AnneeFisc";
            // 
            // obdelixExcelParameterDescriptor603
            // 
            this.obdelixExcelParameterDescriptor603.Description = "Visualiser le coéfficient pour personnes morales? (0 non, 1 oui) [optional]";
            this.obdelixExcelParameterDescriptor603.ParameterName = "jp";
            this.obdelixExcelParameterDescriptor603.UnicodeName = "PM";
            // 
            // SteuersatzGemeinde
            // 
            this.SteuersatzGemeinde.Description = "Zeigt den Gemeindesteuerfuss an";
            this.SteuersatzGemeinde.FunctionName = "SteuersatzGemeinde";
            this.SteuersatzGemeinde.HelpTopicId = "14";
            this.SteuersatzGemeinde.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor118);
            this.SteuersatzGemeinde.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor119);
            this.SteuersatzGemeinde.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor120);
            this.SteuersatzGemeinde.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor121);
            this.SteuersatzGemeinde.UnicodeName = "SteuersatzGemeinde";
            // 
            // obdelixExcelParameterDescriptor118
            // 
            this.obdelixExcelParameterDescriptor118.Description = "Kantonsabkürzung (z.B. \'BE\')";
            this.obdelixExcelParameterDescriptor118.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor118.UnicodeName = "Kanton";
            // 
            // obdelixExcelParameterDescriptor119
            // 
            this.obdelixExcelParameterDescriptor119.Description = "Gemeindename (z.B. \'Bern\')";
            this.obdelixExcelParameterDescriptor119.ParameterName = "gemeinde";
            this.obdelixExcelParameterDescriptor119.UnicodeName = "Gemeinde";
            // 
            // obdelixExcelParameterDescriptor120
            // 
            this.obdelixExcelParameterDescriptor120.Description = "Vierstelliges Steuerjahr";
            this.obdelixExcelParameterDescriptor120.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor120.UnicodeName = "Steuerjahr";
            // 
            // obdelixExcelParameterDescriptor121
            // 
            this.obdelixExcelParameterDescriptor121.Description = "Steuersatz für Juristische Personen ausgeben? (0 nein / 1 ja) [Optional]";
            this.obdelixExcelParameterDescriptor121.ParameterName = "JP";
            this.obdelixExcelParameterDescriptor121.UnicodeName = "JP";
            // 
            // obdelixExcelFunctionDescriptor20
            // 
            this.obdelixExcelFunctionDescriptor20.Description = "Indique le coéfficient d\'imposition communal";
            this.obdelixExcelFunctionDescriptor20.FunctionName = "SteuersatzGemeindeFR";
            this.obdelixExcelFunctionDescriptor20.HelpTopicId = "14";
            this.obdelixExcelFunctionDescriptor20.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor444);
            this.obdelixExcelFunctionDescriptor20.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor445);
            this.obdelixExcelFunctionDescriptor20.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor446);
            this.obdelixExcelFunctionDescriptor20.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor447);
            this.obdelixExcelFunctionDescriptor20.UnicodeName = "CoefficientCommune";
            // 
            // obdelixExcelParameterDescriptor444
            // 
            this.obdelixExcelParameterDescriptor444.Description = "Canton (p.e. \'VD\')";
            this.obdelixExcelParameterDescriptor444.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor444.UnicodeName = "Canton";
            // 
            // obdelixExcelParameterDescriptor445
            // 
            this.obdelixExcelParameterDescriptor445.Description = "Commune (p.e. \'Lausanne\')";
            this.obdelixExcelParameterDescriptor445.ParameterName = "gemeinde";
            this.obdelixExcelParameterDescriptor445.UnicodeName = "Commune";
            // 
            // obdelixExcelParameterDescriptor446
            // 
            this.obdelixExcelParameterDescriptor446.Description = "Année fiscale à 4 chiffres";
            this.obdelixExcelParameterDescriptor446.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor446.UnicodeName = "AnneeFisc";
            // 
            // obdelixExcelParameterDescriptor447
            // 
            this.obdelixExcelParameterDescriptor447.Description = "Visualiser le coéfficient pour personnes morales? (0 non, 1 oui) [optional]";
            this.obdelixExcelParameterDescriptor447.ParameterName = "jp";
            this.obdelixExcelParameterDescriptor447.UnicodeName = "PM";
            // 
            // GemeindeAusBfs
            // 
            this.GemeindeAusBfs.Description = "Gibt die Gemeinde zu einer BFS Nr zurück";
            this.GemeindeAusBfs.FunctionName = "GemeindeAusBfs";
            this.GemeindeAusBfs.HelpTopicId = "25";
            this.GemeindeAusBfs.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor241);
            this.GemeindeAusBfs.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor242);
            this.GemeindeAusBfs.UnicodeName = "GemeindeAusBfs";
            // 
            // obdelixExcelParameterDescriptor241
            // 
            this.obdelixExcelParameterDescriptor241.Description = "Vierstelliges Steuerjahr";
            this.obdelixExcelParameterDescriptor241.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor241.UnicodeName = "Steuerjahr";
            // 
            // obdelixExcelParameterDescriptor242
            // 
            this.obdelixExcelParameterDescriptor242.Description = "eindeutige Gemeindenummer Bundesamt für Statistik";
            this.obdelixExcelParameterDescriptor242.ParameterName = "bfsNr";
            this.obdelixExcelParameterDescriptor242.UnicodeName = "BfsNr";
            // 
            // obdelixExcelFunctionDescriptor21
            // 
            this.obdelixExcelFunctionDescriptor21.Description = "Fournit la commune qui correspond à un numéro OFS donné";
            this.obdelixExcelFunctionDescriptor21.FunctionName = "GemeindeAusBfsFR";
            this.obdelixExcelFunctionDescriptor21.HelpTopicId = "25";
            this.obdelixExcelFunctionDescriptor21.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor448);
            this.obdelixExcelFunctionDescriptor21.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor449);
            this.obdelixExcelFunctionDescriptor21.UnicodeName = "CommuneDeOFS";
            // 
            // obdelixExcelParameterDescriptor448
            // 
            this.obdelixExcelParameterDescriptor448.Description = "Année fiscale à 4 chiffres";
            this.obdelixExcelParameterDescriptor448.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor448.UnicodeName = "AnneeFisc";
            // 
            // obdelixExcelParameterDescriptor449
            // 
            this.obdelixExcelParameterDescriptor449.Description = "Numéro de la commune selon l\'office fédéral de statistique";
            this.obdelixExcelParameterDescriptor449.ParameterName = "bfsNr";
            this.obdelixExcelParameterDescriptor449.UnicodeName = "OFSNo";
            // 
            // KantonAusBfs
            // 
            this.KantonAusBfs.Description = "Gibt den Kanton zu einer BFS Nr zurück";
            this.KantonAusBfs.FunctionName = "KantonAusBfs";
            this.KantonAusBfs.HelpTopicId = "24";
            this.KantonAusBfs.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor243);
            this.KantonAusBfs.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor244);
            this.KantonAusBfs.UnicodeName = "KantonAusBfs";
            // 
            // obdelixExcelParameterDescriptor243
            // 
            this.obdelixExcelParameterDescriptor243.Description = "Vierstelliges Steuerjahr";
            this.obdelixExcelParameterDescriptor243.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor243.UnicodeName = "Steuerjahr";
            // 
            // obdelixExcelParameterDescriptor244
            // 
            this.obdelixExcelParameterDescriptor244.Description = "eindeutige Gemeindenummer Bundesamt für Statistik";
            this.obdelixExcelParameterDescriptor244.ParameterName = "bfsNr";
            this.obdelixExcelParameterDescriptor244.UnicodeName = "BfsNr";
            // 
            // obdelixExcelFunctionDescriptor22
            // 
            this.obdelixExcelFunctionDescriptor22.Description = "Fournit le canton qui correspond à un numéro OFS donné";
            this.obdelixExcelFunctionDescriptor22.FunctionName = "KantonAusBfsFR";
            this.obdelixExcelFunctionDescriptor22.HelpTopicId = "24";
            this.obdelixExcelFunctionDescriptor22.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor450);
            this.obdelixExcelFunctionDescriptor22.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor451);
            this.obdelixExcelFunctionDescriptor22.UnicodeName = "KantonAusBfs";
            // 
            // obdelixExcelParameterDescriptor450
            // 
            this.obdelixExcelParameterDescriptor450.Description = "Année fiscale à 4 chiffres";
            this.obdelixExcelParameterDescriptor450.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor450.UnicodeName = "AnneeFisc";
            // 
            // obdelixExcelParameterDescriptor451
            // 
            this.obdelixExcelParameterDescriptor451.Description = "Numéro de la commune selon l\'office fédéral de statistique";
            this.obdelixExcelParameterDescriptor451.ParameterName = "bfsNr";
            this.obdelixExcelParameterDescriptor451.UnicodeName = "OFSNo";
            // 
            // BedingungTeilbestBeteiligung
            // 
            this.BedingungTeilbestBeteiligung.Description = "Zeigt die Bedingung für die Teilbesteuerung von Beteiligungen an";
            this.BedingungTeilbestBeteiligung.FunctionName = "BedingungTeilbestBeteiligung";
            this.BedingungTeilbestBeteiligung.HelpTopicId = "16";
            this.BedingungTeilbestBeteiligung.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor122);
            this.BedingungTeilbestBeteiligung.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor123);
            this.BedingungTeilbestBeteiligung.UnicodeName = "BedingungTeilbestBeteiligung";
            // 
            // obdelixExcelParameterDescriptor122
            // 
            this.obdelixExcelParameterDescriptor122.Description = "Kanton (z.B. \'BE\') oder \'CH\'";
            this.obdelixExcelParameterDescriptor122.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor122.UnicodeName = "Kanton";
            // 
            // obdelixExcelParameterDescriptor123
            // 
            this.obdelixExcelParameterDescriptor123.Description = "Vierstelliges Steuerjahr";
            this.obdelixExcelParameterDescriptor123.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor123.UnicodeName = "Steuerjahr";
            // 
            // obdelixExcelFunctionDescriptor23
            // 
            this.obdelixExcelFunctionDescriptor23.Description = "Indique les conditions d\'une éventuelle imposition partielle des participations";
            this.obdelixExcelFunctionDescriptor23.FunctionName = "BedingungTeilbestBeteiligungFR";
            this.obdelixExcelFunctionDescriptor23.HelpTopicId = "16";
            this.obdelixExcelFunctionDescriptor23.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor452);
            this.obdelixExcelFunctionDescriptor23.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor453);
            this.obdelixExcelFunctionDescriptor23.UnicodeName = "LimiteParticipationQual";
            // 
            // obdelixExcelParameterDescriptor452
            // 
            this.obdelixExcelParameterDescriptor452.Description = "Canton (p.e. \'VD\') ou \'CH\'";
            this.obdelixExcelParameterDescriptor452.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor452.UnicodeName = "Canton";
            // 
            // obdelixExcelParameterDescriptor453
            // 
            this.obdelixExcelParameterDescriptor453.Description = "Année fiscale à 4 chiffres";
            this.obdelixExcelParameterDescriptor453.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor453.UnicodeName = "AnneeFisc";
            // 
            // BeteiligungSatzreduktion
            // 
            this.BeteiligungSatzreduktion.Description = "ergibt WAHR, wenn Besteuerung zu reduziertem Satz";
            this.BeteiligungSatzreduktion.FunctionName = "BeteiligungSatzreduktion";
            this.BeteiligungSatzreduktion.HelpTopicId = "34";
            this.BeteiligungSatzreduktion.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor221);
            this.BeteiligungSatzreduktion.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor222);
            this.BeteiligungSatzreduktion.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor223);
            this.BeteiligungSatzreduktion.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor224);
            this.BeteiligungSatzreduktion.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor225);
            this.BeteiligungSatzreduktion.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor226);
            this.BeteiligungSatzreduktion.UnicodeName = "BeteiligungSatzreduktion";
            // 
            // obdelixExcelParameterDescriptor221
            // 
            this.obdelixExcelParameterDescriptor221.Description = "Vierstelliges Steuerjahr";
            this.obdelixExcelParameterDescriptor221.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor221.UnicodeName = "Steuerjahr";
            // 
            // obdelixExcelParameterDescriptor222
            // 
            this.obdelixExcelParameterDescriptor222.Description = "Kanton (z.B. \'BE\') oder \'CH\'";
            this.obdelixExcelParameterDescriptor222.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor222.UnicodeName = "Kanton";
            // 
            // obdelixExcelParameterDescriptor223
            // 
            this.obdelixExcelParameterDescriptor223.Description = "Berechnung für: 0 Einkommen, 1 Vermögen";
            this.obdelixExcelParameterDescriptor223.ParameterName = "vermoegenssteuer";
            this.obdelixExcelParameterDescriptor223.UnicodeName = "Vermoegen";
            // 
            // obdelixExcelParameterDescriptor224
            // 
            this.obdelixExcelParameterDescriptor224.Description = "Höhe der Beteiligung als Anteil [optional]";
            this.obdelixExcelParameterDescriptor224.ParameterName = "betAnteil";
            this.obdelixExcelParameterDescriptor224.UnicodeName = "BetAnteil";
            // 
            // obdelixExcelParameterDescriptor225
            // 
            this.obdelixExcelParameterDescriptor225.Description = "Höhe der Beteiligung als Betrag [optional]";
            this.obdelixExcelParameterDescriptor225.ParameterName = "betBetrag";
            this.obdelixExcelParameterDescriptor225.UnicodeName = "BetBetrag";
            // 
            // obdelixExcelParameterDescriptor226
            // 
            this.obdelixExcelParameterDescriptor226.Description = "Beteiligung im Geschäftsvermögen: 0=nein, 1=ja [optional]";
            this.obdelixExcelParameterDescriptor226.ParameterName = "geschaeft";
            this.obdelixExcelParameterDescriptor226.UnicodeName = "Geschaeft";
            // 
            // obdelixExcelFunctionDescriptor24
            // 
            this.obdelixExcelFunctionDescriptor24.Description = "Retourne VRAI, si imposition à taux réduit";
            this.obdelixExcelFunctionDescriptor24.FunctionName = "BeteiligungSatzreduktionFR";
            this.obdelixExcelFunctionDescriptor24.HelpTopicId = "34";
            this.obdelixExcelFunctionDescriptor24.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor454);
            this.obdelixExcelFunctionDescriptor24.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor455);
            this.obdelixExcelFunctionDescriptor24.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor456);
            this.obdelixExcelFunctionDescriptor24.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor457);
            this.obdelixExcelFunctionDescriptor24.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor458);
            this.obdelixExcelFunctionDescriptor24.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor459);
            this.obdelixExcelFunctionDescriptor24.UnicodeName = "ParticipationTauxReduit";
            // 
            // obdelixExcelParameterDescriptor454
            // 
            this.obdelixExcelParameterDescriptor454.Description = "Année fiscale à 4 chiffres";
            this.obdelixExcelParameterDescriptor454.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor454.UnicodeName = "AnneeFisc";
            // 
            // obdelixExcelParameterDescriptor455
            // 
            this.obdelixExcelParameterDescriptor455.Description = "Canton (p.e. \'VD\') ou \'CH\'";
            this.obdelixExcelParameterDescriptor455.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor455.UnicodeName = "Canton";
            // 
            // obdelixExcelParameterDescriptor456
            // 
            this.obdelixExcelParameterDescriptor456.Description = "Calcul pour: 0 revenu, 1 fortune";
            this.obdelixExcelParameterDescriptor456.ParameterName = "vermoegenssteuer";
            this.obdelixExcelParameterDescriptor456.UnicodeName = "Impotfortune";
            // 
            // obdelixExcelParameterDescriptor457
            // 
            this.obdelixExcelParameterDescriptor457.Description = "Quotité de la participation [optional]";
            this.obdelixExcelParameterDescriptor457.ParameterName = "betAnteil";
            this.obdelixExcelParameterDescriptor457.UnicodeName = "PartParticip";
            // 
            // obdelixExcelParameterDescriptor458
            // 
            this.obdelixExcelParameterDescriptor458.Description = "Hauteur de la participation [optional]";
            this.obdelixExcelParameterDescriptor458.ParameterName = "betBetrag";
            this.obdelixExcelParameterDescriptor458.UnicodeName = "ParticipMontant";
            // 
            // obdelixExcelParameterDescriptor459
            // 
            this.obdelixExcelParameterDescriptor459.Description = "Participation dans fortune commerciale: 0=non, 1=oui [optional]";
            this.obdelixExcelParameterDescriptor459.ParameterName = "geschaeft";
            this.obdelixExcelParameterDescriptor459.UnicodeName = "Commercial";
            // 
            // BeteiligungSteuerbar
            // 
            this.BeteiligungSteuerbar.Description = "Gibt den steuerbaren Anteil der Beteiligung an (1 bei Teilsatzverfahren!)";
            this.BeteiligungSteuerbar.FunctionName = "BeteiligungSteuerbar";
            this.BeteiligungSteuerbar.HelpTopicId = "33";
            this.BeteiligungSteuerbar.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor227);
            this.BeteiligungSteuerbar.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor228);
            this.BeteiligungSteuerbar.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor229);
            this.BeteiligungSteuerbar.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor230);
            this.BeteiligungSteuerbar.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor231);
            this.BeteiligungSteuerbar.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor232);
            this.BeteiligungSteuerbar.UnicodeName = "BeteiligungSteuerbar";
            // 
            // obdelixExcelParameterDescriptor227
            // 
            this.obdelixExcelParameterDescriptor227.Description = "Vierstelliges Steuerjahr";
            this.obdelixExcelParameterDescriptor227.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor227.UnicodeName = "Steuerjahr";
            // 
            // obdelixExcelParameterDescriptor228
            // 
            this.obdelixExcelParameterDescriptor228.Description = "Kanton (z.B. \'BE\') oder \'CH\'";
            this.obdelixExcelParameterDescriptor228.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor228.UnicodeName = "Kanton";
            // 
            // obdelixExcelParameterDescriptor229
            // 
            this.obdelixExcelParameterDescriptor229.Description = "Besteuerung der Beteiligung aus: 0 Einkommen, 1 Vermögen";
            this.obdelixExcelParameterDescriptor229.ParameterName = "vermoegenssteuer";
            this.obdelixExcelParameterDescriptor229.UnicodeName = "Vermoegen";
            // 
            // obdelixExcelParameterDescriptor230
            // 
            this.obdelixExcelParameterDescriptor230.Description = "Höhe der Beteiligung als Anteil in % [optional]";
            this.obdelixExcelParameterDescriptor230.ParameterName = "betAnteil";
            this.obdelixExcelParameterDescriptor230.UnicodeName = "BetAnteil";
            // 
            // obdelixExcelParameterDescriptor231
            // 
            this.obdelixExcelParameterDescriptor231.Description = "Höhe der Beteiligung als Betrag [optional]";
            this.obdelixExcelParameterDescriptor231.ParameterName = "betBetrag";
            this.obdelixExcelParameterDescriptor231.UnicodeName = "BetBetrag";
            // 
            // obdelixExcelParameterDescriptor232
            // 
            this.obdelixExcelParameterDescriptor232.Description = "Beteiligung im Geschäftsvermögen: 0=nein, 1=ja [optional]";
            this.obdelixExcelParameterDescriptor232.ParameterName = "geschaeft";
            this.obdelixExcelParameterDescriptor232.UnicodeName = "Geschaeft";
            // 
            // obdelixExcelFunctionDescriptor25
            // 
            this.obdelixExcelFunctionDescriptor25.Description = "Retourne la quotité imposable de la participation (1 pour les cantons pratiquant" +
                " l\'imposition à taux réduit)";
            this.obdelixExcelFunctionDescriptor25.FunctionName = "BeteiligungSteuerbarFR";
            this.obdelixExcelFunctionDescriptor25.HelpTopicId = "33";
            this.obdelixExcelFunctionDescriptor25.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor460);
            this.obdelixExcelFunctionDescriptor25.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor461);
            this.obdelixExcelFunctionDescriptor25.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor462);
            this.obdelixExcelFunctionDescriptor25.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor463);
            this.obdelixExcelFunctionDescriptor25.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor464);
            this.obdelixExcelFunctionDescriptor25.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor465);
            this.obdelixExcelFunctionDescriptor25.UnicodeName = "ParticipationImposable";
            // 
            // obdelixExcelParameterDescriptor460
            // 
            this.obdelixExcelParameterDescriptor460.Description = "Année fiscale à 4 chiffres";
            this.obdelixExcelParameterDescriptor460.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor460.UnicodeName = "AnneeFisc";
            // 
            // obdelixExcelParameterDescriptor461
            // 
            this.obdelixExcelParameterDescriptor461.Description = "Canton (p.e. \'VD\') ou \'CH\'";
            this.obdelixExcelParameterDescriptor461.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor461.UnicodeName = "Canton";
            // 
            // obdelixExcelParameterDescriptor462
            // 
            this.obdelixExcelParameterDescriptor462.Description = "Imposable de la participation: 0 Revenu, 1 Fortune";
            this.obdelixExcelParameterDescriptor462.ParameterName = "vermoegenssteuer";
            this.obdelixExcelParameterDescriptor462.UnicodeName = "ImpotFortune";
            // 
            // obdelixExcelParameterDescriptor463
            // 
            this.obdelixExcelParameterDescriptor463.Description = "Quotité de la participation en % [optional]";
            this.obdelixExcelParameterDescriptor463.ParameterName = "betAnteil";
            this.obdelixExcelParameterDescriptor463.UnicodeName = "PartParticip";
            // 
            // obdelixExcelParameterDescriptor464
            // 
            this.obdelixExcelParameterDescriptor464.Description = "Hauteur de la participation en chiffres [optional]";
            this.obdelixExcelParameterDescriptor464.ParameterName = "betBetrag";
            this.obdelixExcelParameterDescriptor464.UnicodeName = "PartMontant";
            // 
            // obdelixExcelParameterDescriptor465
            // 
            this.obdelixExcelParameterDescriptor465.Description = "Participation dans fortune commerciale: 0=non, 1=oui [optional]";
            this.obdelixExcelParameterDescriptor465.ParameterName = "geschaeft";
            this.obdelixExcelParameterDescriptor465.UnicodeName = "Commercial";
            // 
            // SteuerParameter
            // 
            this.SteuerParameter.Description = "Gibt einen beliebigen Parameter aus der Steuerdatenbasis zurück";
            this.SteuerParameter.FunctionName = "SteuerParameter";
            this.SteuerParameter.HelpTopicId = "20";
            this.SteuerParameter.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor183);
            this.SteuerParameter.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor184);
            this.SteuerParameter.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor185);
            this.SteuerParameter.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor186);
            this.SteuerParameter.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor187);
            this.SteuerParameter.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor188);
            this.SteuerParameter.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor189);
            this.SteuerParameter.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor190);
            this.SteuerParameter.UnicodeName = "SteuerParameter";
            // 
            // obdelixExcelParameterDescriptor183
            // 
            this.obdelixExcelParameterDescriptor183.Description = "vierstelliges Steuerjahr";
            this.obdelixExcelParameterDescriptor183.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor183.UnicodeName = "Steuerjahr";
            // 
            // obdelixExcelParameterDescriptor184
            // 
            this.obdelixExcelParameterDescriptor184.Description = "Kanton (z.B. \'BE\')";
            this.obdelixExcelParameterDescriptor184.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor184.UnicodeName = "Kanton";
            // 
            // obdelixExcelParameterDescriptor185
            // 
            this.obdelixExcelParameterDescriptor185.Description = "1 Allgemein, 2 SteuerParams, 4 Abzüge, 5 Beteiligungen, 7 Gemeinde, etc.";
            this.obdelixExcelParameterDescriptor185.ParameterName = "Bereich";
            this.obdelixExcelParameterDescriptor185.UnicodeName = "Bereich";
            // 
            // obdelixExcelParameterDescriptor186
            // 
            this.obdelixExcelParameterDescriptor186.Description = "Gruppe, z.B. Abzugsart, siehe Hilfe";
            this.obdelixExcelParameterDescriptor186.ParameterName = "Gruppe";
            this.obdelixExcelParameterDescriptor186.UnicodeName = "Gruppe";
            // 
            // obdelixExcelParameterDescriptor187
            // 
            this.obdelixExcelParameterDescriptor187.Description = "Bezeichnung des Parameters";
            this.obdelixExcelParameterDescriptor187.ParameterName = "Bezeichnung";
            this.obdelixExcelParameterDescriptor187.UnicodeName = "Bezeichnung";
            // 
            // obdelixExcelParameterDescriptor188
            // 
            this.obdelixExcelParameterDescriptor188.Description = "Gemeinde (z.B. \'Bern\') [optional]";
            this.obdelixExcelParameterDescriptor188.ParameterName = "Gemeinde";
            this.obdelixExcelParameterDescriptor188.UnicodeName = "Gemeinde";
            // 
            // obdelixExcelParameterDescriptor189
            // 
            this.obdelixExcelParameterDescriptor189.Description = "0 andere / keine, 1 ev. ref., 2 röm. kath., 3 christkath., 4 jüdisch [optional]";
            this.obdelixExcelParameterDescriptor189.ParameterName = "konfession1";
            this.obdelixExcelParameterDescriptor189.UnicodeName = "Konfession";
            // 
            // obdelixExcelParameterDescriptor190
            // 
            this.obdelixExcelParameterDescriptor190.Description = "Kirchgemeinde [optional]";
            this.obdelixExcelParameterDescriptor190.ParameterName = "kirchgde1";
            this.obdelixExcelParameterDescriptor190.UnicodeName = "Kirchgemeinde";
            // 
            // obdelixExcelFunctionDescriptor30
            // 
            this.obdelixExcelFunctionDescriptor30.Description = "Fournit le paramètre fiscal sélectionné par l\'utilisateur";
            this.obdelixExcelFunctionDescriptor30.FunctionName = "SteuerParameterFR";
            this.obdelixExcelFunctionDescriptor30.HelpTopicId = "20";
            this.obdelixExcelFunctionDescriptor30.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor506);
            this.obdelixExcelFunctionDescriptor30.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor507);
            this.obdelixExcelFunctionDescriptor30.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor508);
            this.obdelixExcelFunctionDescriptor30.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor509);
            this.obdelixExcelFunctionDescriptor30.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor510);
            this.obdelixExcelFunctionDescriptor30.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor511);
            this.obdelixExcelFunctionDescriptor30.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor512);
            this.obdelixExcelFunctionDescriptor30.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor513);
            this.obdelixExcelFunctionDescriptor30.UnicodeName = "ParametreFiscal";
            // 
            // obdelixExcelParameterDescriptor506
            // 
            this.obdelixExcelParameterDescriptor506.Description = "Année fiscale à 4 chiffres";
            this.obdelixExcelParameterDescriptor506.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor506.UnicodeName = "AnneeFisc";
            // 
            // obdelixExcelParameterDescriptor507
            // 
            this.obdelixExcelParameterDescriptor507.Description = "Canton (p.e. \'VD\')";
            this.obdelixExcelParameterDescriptor507.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor507.UnicodeName = "Canton";
            // 
            // obdelixExcelParameterDescriptor508
            // 
            this.obdelixExcelParameterDescriptor508.Description = "1 générale, 2 param. impôt, 4 déductions, 5 particip., 7 communes, etc.";
            this.obdelixExcelParameterDescriptor508.ParameterName = "bereich";
            this.obdelixExcelParameterDescriptor508.UnicodeName = "Zone";
            // 
            // obdelixExcelParameterDescriptor509
            // 
            this.obdelixExcelParameterDescriptor509.Description = "Groupe, p.e. type de déduction, voir l\'aide";
            this.obdelixExcelParameterDescriptor509.ParameterName = "gruppe";
            this.obdelixExcelParameterDescriptor509.UnicodeName = "Groupe";
            // 
            // obdelixExcelParameterDescriptor510
            // 
            this.obdelixExcelParameterDescriptor510.Description = "Intitulé des Paramètres";
            this.obdelixExcelParameterDescriptor510.ParameterName = "bezeichnung";
            this.obdelixExcelParameterDescriptor510.UnicodeName = "Intitule";
            // 
            // obdelixExcelParameterDescriptor511
            // 
            this.obdelixExcelParameterDescriptor511.Description = "Commune (p.e. \'Lausanne\') (optional)";
            this.obdelixExcelParameterDescriptor511.ParameterName = "gemeinde";
            this.obdelixExcelParameterDescriptor511.UnicodeName = "Commune";
            // 
            // obdelixExcelParameterDescriptor512
            // 
            this.obdelixExcelParameterDescriptor512.Description = "0 divers / aucune, 1 ref., 2 cath. rom., 3 cath. crét., 4 juif [optional]";
            this.obdelixExcelParameterDescriptor512.ParameterName = "konfession1";
            this.obdelixExcelParameterDescriptor512.UnicodeName = "Confession";
            // 
            // obdelixExcelParameterDescriptor513
            // 
            this.obdelixExcelParameterDescriptor513.Description = "Seulement pour commune avec différent paroisse [optional]";
            this.obdelixExcelParameterDescriptor513.ParameterName = "kirchgde1";
            this.obdelixExcelParameterDescriptor513.UnicodeName = "Paroisse";
            // 
            // GemeindeExistiert
            // 
            this.GemeindeExistiert.Description = "Prüft, ob eine Gemeinde in einem Kanton und Jahr existiert";
            this.GemeindeExistiert.FunctionName = "GemeindeExistiert";
            this.GemeindeExistiert.HelpTopicId = "21";
            this.GemeindeExistiert.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor191);
            this.GemeindeExistiert.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor192);
            this.GemeindeExistiert.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor193);
            this.GemeindeExistiert.UnicodeName = "GemeindeExistiert";
            // 
            // obdelixExcelParameterDescriptor191
            // 
            this.obdelixExcelParameterDescriptor191.Description = "Vierstelliges Steuerjahr";
            this.obdelixExcelParameterDescriptor191.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor191.UnicodeName = "Steuerjahr";
            // 
            // obdelixExcelParameterDescriptor192
            // 
            this.obdelixExcelParameterDescriptor192.Description = "Kanton (z.B. \'BE\')";
            this.obdelixExcelParameterDescriptor192.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor192.UnicodeName = "Kanton";
            // 
            // obdelixExcelParameterDescriptor193
            // 
            this.obdelixExcelParameterDescriptor193.Description = "Gemeinde (z.B. \'Bern\')";
            this.obdelixExcelParameterDescriptor193.ParameterName = "gemeinde";
            this.obdelixExcelParameterDescriptor193.UnicodeName = "Gemeinde";
            // 
            // obdelixExcelFunctionDescriptor31
            // 
            this.obdelixExcelFunctionDescriptor31.Description = "Vérifie si une commune dans le canton et l\'année existe";
            this.obdelixExcelFunctionDescriptor31.FunctionName = "GemeindeExistiertFR";
            this.obdelixExcelFunctionDescriptor31.HelpTopicId = "21";
            this.obdelixExcelFunctionDescriptor31.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor514);
            this.obdelixExcelFunctionDescriptor31.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor515);
            this.obdelixExcelFunctionDescriptor31.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor516);
            this.obdelixExcelFunctionDescriptor31.UnicodeName = "CommuneExiste";
            // 
            // obdelixExcelParameterDescriptor514
            // 
            this.obdelixExcelParameterDescriptor514.Description = "Année fiscale à 4 chiffres";
            this.obdelixExcelParameterDescriptor514.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor514.UnicodeName = "AnneeFisc";
            // 
            // obdelixExcelParameterDescriptor515
            // 
            this.obdelixExcelParameterDescriptor515.Description = "Canton (p.e. \'VD\')";
            this.obdelixExcelParameterDescriptor515.ParameterName = "kanton";
            this.obdelixExcelParameterDescriptor515.UnicodeName = "Canton";
            // 
            // obdelixExcelParameterDescriptor516
            // 
            this.obdelixExcelParameterDescriptor516.Description = "Commune (p.e. \'Lausanne\')";
            this.obdelixExcelParameterDescriptor516.ParameterName = "gemeinde";
            this.obdelixExcelParameterDescriptor516.UnicodeName = "Commune";
            // 
            // AHVNichterwerbstaetig
            // 
            this.AHVNichterwerbstaetig.Description = "Berechnet den AHV Nichterwerbstätigen Beitrag";
            this.AHVNichterwerbstaetig.FunctionName = "AHVNichterwerbstaetig";
            this.AHVNichterwerbstaetig.HelpTopicId = "19";
            this.AHVNichterwerbstaetig.IsHidden = true;
            this.AHVNichterwerbstaetig.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor194);
            this.AHVNichterwerbstaetig.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor195);
            this.AHVNichterwerbstaetig.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor196);
            this.AHVNichterwerbstaetig.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor197);
            this.AHVNichterwerbstaetig.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor198);
            this.AHVNichterwerbstaetig.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor199);
            this.AHVNichterwerbstaetig.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor200);
            this.AHVNichterwerbstaetig.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor201);
            this.AHVNichterwerbstaetig.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor202);
            this.AHVNichterwerbstaetig.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor203);
            this.AHVNichterwerbstaetig.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor204);
            this.AHVNichterwerbstaetig.ParameterDescriptors.Add(this.obdelixExcelParameterDescriptor205);
            this.AHVNichterwerbstaetig.UnicodeName = "AHVNichterwerbstaetig";
            // 
            // obdelixExcelParameterDescriptor194
            // 
            this.obdelixExcelParameterDescriptor194.Description = "Berechnungsart: 0 Massgebender Betrag, 1 Bruttobeitrag, 2 Anrechenbar, 3 Nettobe" +
                "itrag";
            this.obdelixExcelParameterDescriptor194.ParameterName = "berechnung";
            this.obdelixExcelParameterDescriptor194.UnicodeName = "Berechnung";
            // 
            // obdelixExcelParameterDescriptor195
            // 
            this.obdelixExcelParameterDescriptor195.Description = "Vermögen";
            this.obdelixExcelParameterDescriptor195.ParameterName = "Vermoegen";
            this.obdelixExcelParameterDescriptor195.UnicodeName = "Vermoegen";
            // 
            // obdelixExcelParameterDescriptor196
            // 
            this.obdelixExcelParameterDescriptor196.Description = "Renten";
            this.obdelixExcelParameterDescriptor196.ParameterName = "Renten";
            this.obdelixExcelParameterDescriptor196.UnicodeName = "Renten";
            // 
            // obdelixExcelParameterDescriptor197
            // 
            this.obdelixExcelParameterDescriptor197.Description = "1 männlich, 2 weiblich";
            this.obdelixExcelParameterDescriptor197.ParameterName = "geschlecht1";
            this.obdelixExcelParameterDescriptor197.UnicodeName = "Geschlecht";
            // 
            // obdelixExcelParameterDescriptor198
            // 
            this.obdelixExcelParameterDescriptor198.Description = "Geburtsdatum";
            this.obdelixExcelParameterDescriptor198.ParameterName = "Geburtsdatum";
            this.obdelixExcelParameterDescriptor198.UnicodeName = "Geburtsdatum";
            // 
            // obdelixExcelParameterDescriptor199
            // 
            this.obdelixExcelParameterDescriptor199.Description = "Geburtsdatum des Partners";
            this.obdelixExcelParameterDescriptor199.ParameterName = "GeburtsdatumPartner";
            this.obdelixExcelParameterDescriptor199.UnicodeName = "Geburtsdatum2";
            // 
            // obdelixExcelParameterDescriptor200
            // 
            this.obdelixExcelParameterDescriptor200.Description = "1 verheiratet, 2 ledig, 3 eingetragene Partnerschaft";
            this.obdelixExcelParameterDescriptor200.ParameterName = "zivilstand";
            this.obdelixExcelParameterDescriptor200.UnicodeName = "Zivilstand";
            // 
            // obdelixExcelParameterDescriptor201
            // 
            this.obdelixExcelParameterDescriptor201.Description = "Beitrag aus Erwerbstätigkeit";
            this.obdelixExcelParameterDescriptor201.ParameterName = "BeitragAusErwerb";
            this.obdelixExcelParameterDescriptor201.UnicodeName = "BeitragAusErw";
            // 
            // obdelixExcelParameterDescriptor202
            // 
            this.obdelixExcelParameterDescriptor202.Description = "Beitrag aus Erwerbstätigkeit des Partners";
            this.obdelixExcelParameterDescriptor202.ParameterName = "BeitragAusErwerbPartner";
            this.obdelixExcelParameterDescriptor202.UnicodeName = "BeitragAusErw2";
            // 
            // obdelixExcelParameterDescriptor203
            // 
            this.obdelixExcelParameterDescriptor203.Description = "Voll erwerbstätig? (0 nein / 1 ja) [optional]";
            this.obdelixExcelParameterDescriptor203.ParameterName = "VollErwerbstaetig";
            this.obdelixExcelParameterDescriptor203.UnicodeName = "VollErwerbstaetig";
            // 
            // obdelixExcelParameterDescriptor204
            // 
            this.obdelixExcelParameterDescriptor204.Description = "Vierstelliges Jahr [optional]";
            this.obdelixExcelParameterDescriptor204.ParameterName = "steuerjahr";
            this.obdelixExcelParameterDescriptor204.UnicodeName = "Jahr";
            // 
            // obdelixExcelParameterDescriptor205
            // 
            this.obdelixExcelParameterDescriptor205.Description = "Beitragsdauer in Monaten [optional]";
        }
    }
}
