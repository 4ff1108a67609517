/*
 * Wraps one parsed form node (element code 0xaac, or the select element 0x1233) and derives what
 * is needed to render it: attribute values, the text to show, an embedded SVG template name, the
 * parsed SVG and a hit area. The constructor reads attributes, resolves text and picks a template,
 * in that order. Callers then run LoadImage, ResolveHitArea and BuildAttribute, as ControlBuilder
 * does. SvgTemplateFiller, ControlSizer and SelectOptionTree read this object's properties back
 * while it is being built.
 */
namespace Dalronia.Xml.Forms.Controls
{
    using Dalronia.IO;
    using Dalronia.Publisher;
    using Dalronia.Publisher.Input;
    using Dalronia.Xml.Alignment.Attributes2;
    using Dalronia.Xml.Attributes;
    using Dalronia.Xml.Css;
    using System;
    using System.IO;
    using System.Reflection;

    internal class FormControl
    {
        private int elementCode;
        private int type;
        /// <summary>
        /// Raw size attribute, -1 when absent; the Size property maps -1 to a default for some
        /// types.
        /// </summary>
        private int size;
        /// <summary>
        /// Width and height stay 0.0 unless given as number attributes, and 0.0 tells ControlSizer
        /// to compute a default.
        /// </summary>
        private double width;
        private double height;
        /// <summary>
        /// True whenever attribute 0x341 is present, whatever its value.
        /// </summary>
        private bool isChecked;
        private string value;
        /// <summary>
        /// Image source, read only for element 0xaac type 5; BuildAttribute loads it in place of an
        /// SVG template.
        /// </summary>
        private PrimitiveAttribute src;
        private BoundingRect hitArea;
        private string text;
        /// <summary>
        /// Name of an embedded manifest resource, chosen by SelectTemplate.
        /// </summary>
        private string templateName;
        private SelectOptionTree selectTree;
        /// <summary>
        /// Parsed template SVG. It is null until LoadImage runs and stays null for the types
        /// LoadImage skips; BuildAttribute uses it when set.
        /// </summary>
        private ParseContext parsedContent;

        public int Element
        {
            get { return this.elementCode; }
        }

        public int Type
        {
            get { return this.type; }
        }

        public int Size
        {
            get
            {
                // For 0xaac types 3, 6 and 10, a missing size reads as 20 characters. Every other
                // case returns the stored value, so a select element without a size returns -1.
                if ((this.elementCode == 0xaac) && (this.size == -1))
                {
                    switch (this.type)
                    {
                        case 3:
                        case 6:
                        case 10:
                            return 20;
                    }
                }
                return this.size;
            }
        }

        public ParseContext ParsedContent
        {
            get { return this.parsedContent; }
        }

        public string DisplayText
        {
            get
            {
                // Types 10 and 6 are clipped to Size characters; for example, a 30-character value
                // with the default Size 20 shows its first 20. Other controls show the full text,
                // and null becomes an empty string.
                if ((this.elementCode == 0xaac) && ((this.type == 10) || (this.type == 6)))
                {
                    if ((this.text != null) && (this.text.Length > this.Size))
                    {
                        return this.text.Substring(0, this.Size);
                    }
                }
                return ((this.text != null) ? this.text : string.Empty);
            }
        }

        public SelectOptionTree SelectTree
        {
            get
            {
                return this.selectTree;
            }
        }

        public double Width
        {
            get
            {
                return this.width;
            }
        }

        public double Height
        {
            get
            {
                return this.height;
            }
        }

        public FormControl(IXmlNode node)
        {
            // ResolveText reads the value and the select tree that ReadAttributes sets, and
            // SelectTemplate reads the checked flag and size, so this order is required.
            this.ReadAttributes(node);
            this.ResolveText(node);
            this.SelectTemplate();
        }

        private void ReadAttributes(IXmlNode node)
        {
            this.elementCode = node.Name.LocalName.Code;
            IAttributeValue typeAttribute = node.Attributes.Get(0x163f);
            // A missing type attribute defaults to 10, which then follows the same paths as an
            // explicit type 10 throughout this class.
            this.type = (typeAttribute != null) ? typeAttribute.Type : 10;
            IAttributeValue attribute2 = node.Attributes.Get(0x341);
            this.isChecked = attribute2 != null;
            IAttributeValue attribute3 = node.Attributes.Get(0x1321);
            // Size comes from the number directly, truncated to int, or else from parsing the
            // attribute's string form; int.Parse throws FormatException on text that is not an
            // integer.
            if ((attribute3 != null) && (attribute3 is NumberAttribute))
            {
                this.size = (int)(attribute3 as NumberAttribute).Number;
            }
            else
            {
                this.size = (attribute3 != null) ? int.Parse(attribute3.ToString()) : -1;
            }
            IAttributeValue attribute4 = node.Attributes.Get(0x176c);
            if ((attribute4 != null) && (attribute4 is NumberAttribute))
            {
                this.width = (attribute4 as NumberAttribute).ConvertedNumber;
            }
            IAttributeValue attribute5 = node.Attributes.Get(0x9b6);
            if ((attribute5 != null) && (attribute5 is NumberAttribute))
            {
                this.height = (attribute5 as NumberAttribute).ConvertedNumber;
            }
            IAttributeValue attribute6 = node.Attributes.Get(0x16ea);
            this.value = (attribute6 != null) ? attribute6.ToString() : null;
            if ((this.elementCode == 0xaac) && (this.type == 5))
            {
                // The as cast leaves src null when the attribute is missing or is not a
                // PrimitiveAttribute, and BuildAttribute then loads nothing for it.
                this.src = node.Attributes.Get(0x13cf) as PrimitiveAttribute;
            }
            if (this.elementCode == 0x1233)
            {
                // The tree keeps a reference to this control and reads Size only when its text is
                // requested, by which point size is already stored.
                this.selectTree = new SelectOptionTree(node, this);
                int optionCount = this.selectTree.OptionCount;
                string displayText = this.selectTree.DisplayText;
            }
        }

        private void SelectTemplate()
        {
            if (this.elementCode == 0xaac)
            {
                // Types 1, 8 and 9 share the button template, and the checked flag picks the radio
                // (7) or checkbox (2) variant. Every other 0xaac type, including 10, 6, 4 and 5,
                // gets the text-box template, though LoadImage never loads it for 4 and 5.
                switch (this.type)
                {
                    case 1:
                    case 8:
                    case 9:
                        this.templateName = "Button.svg";
                        break;

                    case 7:
                        this.templateName = this.isChecked ? "RadioChecked.svg" : "RadioUnchecked.svg";
                        break;

                    case 2:
                        this.templateName = this.isChecked ? "CheckBoxChecked.svg" : "CheckBoxUnchecked.svg";
                        break;

                    case 3:
                        this.templateName = "File.svg";
                        break;

                    default:
                        this.templateName = "TextBox.svg";
                        break;
                }
            }
            if (this.elementCode == 0x1233)
            {
                // Select elements with a size above 1 render as a list; all others, including a
                // missing size of -1, render as a combo.
                this.templateName = (this.size > 1) ? "SelectList.svg" : "SelectCombo.svg";
            }
        }

        private void ResolveText(IXmlNode node)
        {
            if ((this.elementCode == 0x1233) && (this.selectTree != null))
            {
                // For a select, this is the tree's display text: the visible option lines in list
                // mode, or one option label otherwise.
                this.text = this.selectTree.DisplayText;
            }
            if (this.elementCode == 0xaac)
            {
                switch (this.type)
                {
                    case 1:
                    case 3:
                    case 8:
                    case 9:
                    case 10:
                        // Buttons, file inputs and text boxes show their value attribute. Reset
                        // (8) and submit (9) buttons with no value get the captions Reset and
                        // Submit.
                        this.text = this.value;
                        if (this.text == null)
                        {
                            if (this.type == 8)
                            {
                                this.text = "Reset";
                            }
                            if (this.type == 9)
                            {
                                this.text = "Submit";
                            }
                        }
                        break;

                    case 6:
                        if (this.value != null)
                        {
                            // Type 6 shows one asterisk per value character, so the value itself
                            // never reaches the rendered text.
                            this.text = new string('*', this.value.Length);
                        }
                        break;
                }
            }
        }

        public void LoadImage(InputFormatRegistry registry, Log log)
        {
            // Every control except 0xaac types 4 and 5 renders from an SVG template.
            if (this.elementCode != 0xaac || (this.type != 4 && this.type != 5))
            {
                // The template is read from the executing assembly's manifest resources and has
                // its placeholders filled. It is then wrapped as an image/svg+xml InputSource
                // named with the template name plus the current tick count, and parsed with the
                // registry's XML parser.
                var svgStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(this.templateName);
                svgStream = SvgTemplateFiller.ApplyPlaceholders(svgStream, this);
                InputSource formSource = InputSource.Create(svgStream, this.templateName + "_" + DateTime.Now.Ticks, "image/svg+xml", (InputSource)null, string.Empty, false, registry.Streams);
                XmlTreeParser parser = registry.GetXmlParser();
                this.parsedContent = parser.Parse(formSource, log);
            }
        }

        public void ResolveHitArea(InputFormatRegistry registry)
        {
            // This must run after the constructor, because ControlSizer reads Size, DisplayText
            // and SelectTree; the result may be null.
            this.hitArea = ControlSizer.GetHitArea(this);
        }

        public StringSourceAttribute BuildAttribute(InputSession session, Log log, InputSource source, InputFormatRegistry registry)
        {
            InputDocument document = null;
            // The parsed SVG wins and is laid out inside the hit area. Failing that, type 5 with a
            // src attribute loads the referenced document instead.
            if (this.parsedContent != null)
            {
                document = session.LoadXmlElement(this.parsedContent.RootNode, (StyleSheet)null, log, this.hitArea, (InputDocument)null);
            }
            else if (((this.elementCode == 0xaac) && (this.type == 5)) && (this.src != null))
            {
                // The src value is resolved against the attribute's own source URI. CreateOrLog
                // receives the log and may return null, in which case no document is loaded.
                string referencePath = InputSource.ResolveUri(this.src.Value, this.src.Source).OriginalString;
                InputSource source2 = InputSource.CreateOrLog(referencePath, string.Empty, source, this.src.Position, registry.Streams, log);
                document = (source2 != null) ? session.LoadDocument(source2, log, (BoundingRect)null) : null;
            }
            if (document == null)
            {
                return null;
            }
            // Only the first page of the loaded document becomes the attribute, labeled GUI Form.
            return new StringSourceAttribute(document.Pages[0], "GUI Form", true);
        }
    }
}
