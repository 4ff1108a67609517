/*
 * Parses the scanner's tagged text into a TaxCodedFileContent. GetContent first reads the version
 * block via ReadVersionBlock, which throws TaxBarcodeImportException if that block is too short.
 * It then fills the header from the first <HB>…<HE> block and adds one TaxCodeBasedFilledField per
 * <FB>…<FE> block, together with the <WB>…<WE> entries nested in it. Every block holds
 * semicolon-separated values that are read by fixed position.
 */
using System;
using System.Text.RegularExpressions;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Exceptions;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2022 {
    internal class contentExtensionListOfScanner : IContentExtension<TaxCodedFileContent> {

        private static readonly ILogger logger = LogManager.GetLogger(typeof(contentExtensionListOfScanner));

        public TaxCodedFileContent GetContent(string codedContent)
        {
            logger.Debug("Get the taxreturn file path");

            var taxFile = new TaxCodedFileContent();
            // Runs first, so a bad version block stops the import before anything else is read.
            ReadVersionBlock(codedContent, taxFile);
            var gv=new Regex(@"<HB>(.*?)<HE>", RegexOptions.Singleline);
            // Only the first header block is read. It needs nine or more values, which are taken
            // in order from positions 0 to 8.
            var curFile = gv.Match(codedContent).Groups[1].Value.Trim().Split(';');
            taxFile.TaxFile.paymentslipnumber = curFile[0];
            taxFile.TaxFile.client = curFile[1];
            taxFile.TaxFile.registrationyear = curFile[2];
            taxFile.TaxFile.abilityorimmediatelypayment = curFile[3];
            taxFile.TaxFile.datetimecreated = BarcodeDateParser.Default.Parse(curFile[4]);
            taxFile.TaxFile.referencekey = curFile[5];
            // A non-numeric version stays null rather than 0.
            taxFile.TaxFile.barcodeversion = int.TryParse(curFile[6], out var num) ? (int?)num : null;
            taxFile.TaxFile.redundancy = curFile[7];
            taxFile.TaxFile.valuetype = BarcodeValueTypeParser.Default.Parse(curFile[8]);
            var regexFILE_HEADER = new Regex(@"<FB>(.*?)<FE>", RegexOptions.Singleline); 
            foreach (Match tbm in regexFILE_HEADER.Matches(codedContent))
            {
                var fieldList = new TaxCodeBasedFilledField();
                
                // Only the text up to the first <FD> feeds the field. For example,
                // <FB>12;34;1;foo;t<FD><WB>7;1;2;t;bar<WE><FE> gives TaxCode 12, FieldCode 34,
                // depth 1 and value foo. Codes that are not numeric become 0.
                var info=new Regex(@"<FB>(.*?)<FD>", RegexOptions.Singleline); 
                var column=info.Match(tbm.Value).Groups[1].Value.Trim().Split(';');
                fieldList.TaxCode = int.TryParse(column[0], out num) ? num : default;
                fieldList.FieldCode = int.TryParse(column[1], out num) ? num : default;
                fieldList.FieldCodeDepth = int.TryParse(column[2], out num) ? num : default;
                fieldList.FieldValue = column[3];
                fieldList.FieldValueType = BarcodeValueTypeParser.Default.Parse(column[4]);
                var regexStam=new Regex(@"<WB>(.*?)<WE>", RegexOptions.Singleline); 
                // Entries are searched for in the whole block. The example above yields one entry
                // with code 7, subindexes 1 and 2, and value bar.
                var ls = tbm.Groups[1].Value.Trim();
                foreach (Match stam in regexStam.Matches(ls))
                {

                    // Skips empty pairs, because splitting one gives a single value and the
                    // positional reads below would fail.
                    if (string.IsNullOrWhiteSpace(stam.Groups[1].Value))
                    {
                        continue;
                    }
                    // Here the type is at position 3 and the value at position 4, which is the
                    // reverse of the field's order.
                    var other=stam.Groups[1].Value.Split(';');
                    
                    TaxCodeBasedAdditionalField dr = new TaxCodeBasedAdditionalField();
                    dr.code = int.TryParse(other[0], out var num1) ? num1 : default;
                    dr.subindex1 = int.TryParse(other[1], out num1) ? num1 : default;
                    dr.subindex2 = int.TryParse(other[2], out num1) ? num1 : default;
                    dr.type = BarcodeValueTypeParser.Default.Parse(other[3]);
                    dr.Value = other[4];
                    fieldList.AdditionalFields.Add(dr);
                }
                taxFile.TaxFields.Add(fieldList);
            }


            return taxFile;
        }

        private void ReadVersionBlock(string codedContent, TaxCodedFileContent taxFile)
        {
            var regexVersion = new Regex(@"<VB>(.*?)<VE>", RegexOptions.Singleline);
            var version = regexVersion.Match(codedContent).Groups[1].Value.Trim().Split(';');
            // A missing <VB> block splits to one empty value, so it also fails this check.
            if (version.Length < 9)
            {
                throw new TaxBarcodeImportException(Resources.InvalidVersionBlock);
            }
            taxFile.TaxFileVersion.softwareproducername = version[0];
            taxFile.TaxFileVersion.softwareproductname = version[1];
            taxFile.TaxFileVersion.datetimecreated = BarcodeDateParser.Default.Parse(version[2]);
            taxFile.TaxFileVersion.psw = version[3];
            // Exactly eleven values shift every position from 4 on by one. With nine or ten
            // values, documenttypecode is at 4 and redundancy at 8; with eleven, they are at 5 and
            // 9.
            var offset = version.Length == 11 ? 1 : 0;
            taxFile.TaxFileVersion.documenttypecode = version[4 + offset];
            // Year and client keep 0 when they are not numeric.
            if (int.TryParse(version[5 + offset], out var num))
            {
                taxFile.TaxFileVersion.registrationyear = num;
            }
            if (int.TryParse(version[6 + offset], out num))
            {
                taxFile.TaxFileVersion.client = num;
            }
            taxFile.TaxFileVersion.documenttypeversion = version[7 + offset];
            taxFile.TaxFileVersion.redundancy = version[8 + offset];
            // The value type needs eleven or more values; with exactly eleven it comes from
            // position 10.
            if (version.Length > 10)
            {
                taxFile.TaxFileVersion.valuetype = BarcodeValueTypeParser.Default.Parse(version[9 + offset]);
            }
        }

    }
}
