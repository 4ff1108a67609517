using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.ScanTaxXml;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Exceptions;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Import.ScanTaxXml;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    /// <summary>
    /// The barcode file of BE, LU and SO: the subject of page 1 and the values of the forms, each
    /// under its place (content part, area index, sub index, field number, sub field number).
    /// </summary>
    public class BarcodeFile
    {
        /// <summary>
        /// Keys are the Page1 members. A name given on two lines keeps the value of the last line.
        /// </summary>
        internal IDictionary<Definition.Field.Page1, string> Subject { get; } = new Dictionary<Definition.Field.Page1, string>();

        /// <summary>
        /// The tuple order is the order of the five numbers in a line, so "10.1.0.13.1" is part 10,
        /// area 1, sub 0, field 13, sub field 1. A repeated place keeps its last value.
        /// </summary>
        internal IDictionary<(int Part, int Area, int Sub, int Field, int SubField), string> Values { get; } =
            new Dictionary<(int Part, int Area, int Sub, int Field, int SubField), string>();
    }

    /// <summary>
    /// Reads the text of the barcodes as a barcode file: one value a line, "Year=2023" (or Name,
    /// Municipality, Zip) for the subject, "10.1.0.13.1=Muster" for a value of a form; text that is
    /// no barcode file is refused.
    /// </summary>
    public class BarcodeFileReader
    {
        /// <summary>
        /// Null text is read as empty text, so it is refused like any text with no values.
        /// </summary>
        public BarcodeFile Read(string data)
        {
            var file = new BarcodeFile();
            using (var reader = new StringReader(data ?? string.Empty))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Blank or whitespace-only lines are skipped wherever they appear.
                    if (line.Trim().Length == 0)
                    {
                        continue;
                    }

                    // Only the first '=' splits the line, so the value may itself contain '='. A
                    // line without '=', or one that starts with it, gets no key and is refused.
                    int separator = line.IndexOf('=');
                    string key = separator > 0 ? line.Substring(0, separator).Trim() : null;
                    // The key is trimmed, but the value is kept as written, spaces included.
                    string value = separator > 0 ? line.Substring(separator + 1) : null;
                    string[] place = key?.Split('.');
                    // Enum.TryParse also accepts numeric text such as "1", so a key that starts
                    // with a digit is kept out of the subject and left to the place check. Names
                    // match case-sensitively.
                    if (key != null && Enum.TryParse(key, false, out Definition.Field.Page1 field) && !char.IsDigit(key[0]))
                    {
                        file.Subject[field] = value;
                    }
                    else if (place != null && place.Length == 5 && place.All(IsNumber))
                    {
                        int[] n = place.Select(p => int.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                        file.Values[(n[0], n[1], n[2], n[3], n[4])] = value;
                    }
                    else
                    {
                        throw new TaxBarcodeImportException(Resources.MsgCannotReadVersion);
                    }
                }
            }

            // Text with only blank lines holds no value and is refused in the same way as a
            // foreign format.
            if (file.Subject.Count == 0 && file.Values.Count == 0)
            {
                throw new TaxBarcodeImportException(Resources.MsgCannotReadVersion);
            }

            return file;
        }

        /// <summary>
        /// An empty part, as in "10..0.13.1", is not a number, so such a key is refused.
        /// </summary>
        private static bool IsNumber(string text)
        {
            return text.Length > 0 && text.All(char.IsDigit);
        }
    }

    /// <summary>
    /// The values of a barcode file for the dossier factory.
    /// </summary>
    internal class BarcodeFileData : IScanTaxReader
    {
        private readonly BarcodeFile file;

        public BarcodeFileData(BarcodeFile file)
        {
            this.file = file ?? throw new ArgumentNullException(nameof(file));
        }

        public T ReadValue<T>(Definition.ValueReference reference)
        {
            // A place missing from the file passes null to the converter.
            this.file.Values.TryGetValue((reference.ContentPartNumber, reference.AreaIndex, reference.SubIndex, reference.FieldNumber, reference.SubFieldNumber), out string value);
            return ValueConverter.ConvertTo<T>(value);
        }

        public T ReadValue<T>(Definition.Field.Page1 field)
        {
            this.file.Subject.TryGetValue(field, out string value);
            return ValueConverter.ConvertTo<T>(value);
        }

        public (int StartIndex, int EndIndex) ReadRange(int contentPartNumber)
        {
            return Range(this.file.Values.Keys.Where(k => k.Part == contentPartNumber).Select(k => k.Area));
        }

        public (int StartIndex, int EndIndex) ReadSubRange(int contentPartNumber, int areaIndex)
        {
            return Range(this.file.Values.Keys.Where(k => k.Part == contentPartNumber && k.Area == areaIndex).Select(k => k.Sub));
        }

        /// <summary>
        /// No indexes give (1, 0), a start above the end, so a loop from start to end runs zero
        /// times. Areas 2, 5 and 3 give (2, 5), and the gaps in between are not reported.
        /// </summary>
        internal static (int StartIndex, int EndIndex) Range(IEnumerable<int> indexes)
        {
            List<int> list = indexes.ToList();
            return list.Count == 0 ? (1, 0) : (list.Min(), list.Max());
        }
    }

    /// <summary>
    /// The values of a ScanTax document for the dossier factory, read through its content loader.
    /// </summary>
    internal class ScanTaxFileData : IScanTaxReader
    {
        private readonly ScanTax content;
        private readonly IETaxContentLoader loader;

        public ScanTaxFileData(ScanTax content)
        {
            this.content = content ?? throw new ArgumentNullException(nameof(content));
            this.loader = new ETaxContentLoader(content);
        }

        public T ReadValue<T>(Definition.ValueReference reference)
        {
            // ETaxFormField takes the sub index last, after the sub field, unlike the order of a
            // barcode place.
            return this.loader.ReadField<T>(new ETaxFormField(reference.ContentPartNumber, reference.AreaIndex, reference.FieldNumber, reference.SubFieldNumber, reference.SubIndex));
        }

        public T ReadValue<T>(Definition.Field.Page1 field)
        {
            switch (field)
            {
                case Definition.Field.Page1.Year:
                    return this.loader.ReadField<T>(ETaxFormSubjectField.Year);
                case Definition.Field.Page1.Name:
                    return this.loader.ReadField<T>(ETaxFormSubjectField.Name);
                case Definition.Field.Page1.Municipality:
                    return this.loader.ReadField<T>(ETaxFormSubjectField.City);
                // Every member other than the first three reads the zip code.
                default:
                    return this.loader.ReadField<T>(ETaxFormSubjectField.ZipCode);
            }
        }

        public (int StartIndex, int EndIndex) ReadRange(int contentPartNumber)
        {
            return this.loader.CheckFieldListIndex(contentPartNumber);
        }

        public (int StartIndex, int EndIndex) ReadSubRange(int contentPartNumber, int areaIndex)
        {
            // SingleOrDefault throws when two form infos share the same identification and group.
            // A missing form info or item list gives the empty range (1, 0).
            ScanTaxFormInfo area = this.content.FormInfo?.SingleOrDefault(info => info.identification == contentPartNumber && info.group == areaIndex);
            return BarcodeFileData.Range(area?.Items?.Select(item => item.seq) ?? Enumerable.Empty<int>());
        }
    }
}
