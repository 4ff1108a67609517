/*
 * Produces the labels of a numbering sequence and keeps the content registered for it by id.
 * ReadSettings reads style, kind, start number and a count flag from a settings element, and Parse
 * turns each child element into normalized content stored under its id; both end by calling
 * ApplyFormatter, which builds the number generator for the current style and start. NextNumber
 * asks that generator for the label at a running counter that ResetCounter sets back to zero. Only
 * ApplyFormatter creates the generator, so one of these calls must come before NextNumber.
 */
using System;
using System.Collections.Generic;
using Dalronia.Documents.Theme;
using Dalronia.Formatting.Contents;
using static Dalronia.Publisher.Number;
using Dalronia.Publishing;
using Dalronia.Xml.Attributes;

namespace Dalronia.Layout.Formatting
{
    internal class NumberingSequence
    {
        private ContentFormatter converter;
        /// <summary>
        /// 0 until ReadSettings reads a start number.
        /// </summary>
        private int startNumber;
        /// <summary>
        /// Counts NextNumber calls since construction or the last ResetCounter.
        /// </summary>
        private int numberSincePosition;
        private Dalronia.Publisher.Number.NumberStyle numberGenerator;
        private bool suppressCount;
        /// <summary>
        /// Style and Kind keep these defaults until ReadSettings overrides them.
        /// </summary>
        public StringTable Style = StringTable.LowerRoman;
        public FontSize Kind = FontSize.Document2;
        /// <summary>
        /// Keyed by each parsed child's id attribute; children without that attribute are not
        /// stored.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, ContentElement> numbersLookupTable = new System.Collections.Generic.Dictionary<int, ContentElement>();
        public NumberingSequence(ContentFormatter converter)
        {
            this.converter = converter;
        }

        /// <summary>
        /// Each child is converted through BuildNodes into a new list and tableCells[0] is used, so
        /// every child must yield at least one element. Dictionary.Add throws ArgumentException
        /// when a second child repeats an id.
        /// </summary>
        public void Parse(DocumentElement2 parentNode)
        {
            foreach (DocumentElement2 child in parentNode.Children3)
            {
                System.Collections.Generic.List<ContentElement> tableCells = new System.Collections.Generic.List<ContentElement>(1);
                converter.BuildNodes(child, null, tableCells, false);
                foreach (ContentElement p in tableCells[0].Children4)
                {
                    converter.NormalizeNode(p, true);
                }
                if (child.Attributes[486541879] != null)
                {
                    int id = (int)((NumberAttribute)child.Attributes[486541879]).Number;
                    numbersLookupTable.Add(id, tableCells[0]);
                }
            }
            ApplyFormatter();
        }

        /// <summary>
        /// Every generator gets 1 - StartNumber as its first argument and empty second and third
        /// strings, so a start of 5 passes -4 and the default 0 passes 1. Decimal and Plain share
        /// one generator type; None, Unspecified and any other style leave no generator.
        /// </summary>
        public void ApplyFormatter()
        {
            switch (Style)
            {
                case StringTable.Decimal:
                case StringTable.Plain:
                    numberGenerator = new Dalronia.Publisher.Number.DecimalStyle(-StartNumber + 1, "", "");
                    break;
                case StringTable.UpperRoman:
                    numberGenerator = new Dalronia.Publisher.Number.RomanStyle(-StartNumber + 1, "", "", true);
                    break;
                case StringTable.LowerRoman:
                    numberGenerator = new Dalronia.Publisher.Number.RomanStyle(-StartNumber + 1, "", "", false);
                    break;
                case StringTable.LowerLetter:
                    numberGenerator = new Dalronia.Publisher.Number.LetterStyle(-StartNumber + 1, "", "", "abcdefghijklmnopqrstuvwxyz");
                    break;
                case StringTable.UpperLetter:
                    numberGenerator = new Dalronia.Publisher.Number.LetterStyle(-StartNumber + 1, "", "", "ABCDEFGHIJKLMNOPQRSTUVWXYZ");
                    break;
                case StringTable.Unspecified:
                case StringTable.None:
                default:
                    numberGenerator = null;
                    break;

            }
        }

        /// <summary>
        /// A null element leaves all settings as they were. Each child is matched by its local-name
        /// hash and read from the same attribute key; for the count flag, a Type of 1 means true
        /// and anything else false. ApplyFormatter then runs, so a new style or start reaches the
        /// generator even if Parse never follows.
        /// </summary>
        public void ReadSettings(DocumentElement2 numberingAttribute)
        {
            if (numberingAttribute == null)
            {
                return;
            }
            foreach (DocumentElement2 xmlNode in numberingAttribute.Children3)
            {
                switch (xmlNode.Name.LocalNameHash)
                {
                    case 3680:
                        Style = (StringTable)xmlNode.Attributes[486545120].Type;
                        break;
                    case 3694:
                        Kind = (FontSize)xmlNode.Attributes[486545120].Type;
                        break;
                    case 3696:
                        startNumber = (int)((NumberAttribute)xmlNode.Attributes[486545120]).Number;
                        break;
                    case 4085:
                        suppressCount = xmlNode.Attributes[486545120].Type == 1;
                        break;
                }
            }
            ApplyFormatter();
        }

        /// <summary>
        /// Passes the counter and then increments it, so the first call after ResetCounter asks for
        /// position 0 and the next for 1.
        /// </summary>
        public string NextNumber()
        {
            return this.numberGenerator.GetString(this.numberSincePosition++);
        }

        public bool SuppressCount
        {
            get { return suppressCount; }
        }
        public System.Collections.Generic.Dictionary<int, ContentElement> Entries
        {
            get { return numbersLookupTable; }
        }
        public int StartNumber
        {
            get { return startNumber; }
        }
        public void ResetCounter()
        {
            this.numberSincePosition = 0;
        }
    }
}
