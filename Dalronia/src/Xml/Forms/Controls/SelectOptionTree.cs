/*
 * Models a select element's options as a tree of options and option groups. It renders the tree
 * either as plain text, for sizing and display, or as SVG fragments for the list template. The
 * owning FormControl's Size picks the mode: above 1, up to Size entries are listed in document
 * order; otherwise a single option is chosen. Each node keeps a preorder index assigned during
 * construction, which becomes its row and so its vertical position in the SVG.
 */
namespace Dalronia.Xml.Forms.Controls
{
    using Dalronia.Xml.Attributes;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Text;

    internal class SelectOptionTree
    {
        /// <summary>
        /// Root group built from the select node itself; it is never printed or counted as a row.
        /// </summary>
        private SelectOptionGroup root;
        private FormControl control;

        public SelectOptionTree(IXmlNode node, FormControl control)
        {
            this.control = control;
            int index = 0;
            // Index starts at 0 for the root, so the first child option gets row 1.
            this.root = SelectOptionFactory.Create(node, ref index) as SelectOptionGroup;
        }

        public string DisplayText
        {
            get
            {
                return this.BuildText(false);
            }
        }

        public string SvgMarkup
        {
            get
            {
                return this.BuildText(true);
            }
        }

        private string BuildText(bool asSvg)
        {
            // List mode walks the tree from the root and stops once Size entries have been added.
            if (this.control.Size > 1)
            {
                StringBuilder builder = new StringBuilder();
                int count = 0;
                this.AppendOptions(builder, this.root, ref count, asSvg);
                return builder.ToString();
            }
            // Single mode first searches with selectedOnly true, then falls back to the first leaf
            // in depth-first order. A tree with no leaves yields an empty string.
            SelectOption option = this.FindOption(this.root, true);
            if (option == null)
            {
                option = this.FindOption(this.root, false);
            }
            // asSvg picks the option's filled SVG fragment; otherwise its plain label is used.
            return ((option == null) ? string.Empty : (asSvg ? option.Svg : option.Label));
        }

        /// <summary>
        /// Depth-first search: a group returns the first match among its children, or null, and a
        /// leaf is returned unless the selectedOnly test rejects it.
        /// </summary>
        private SelectOption FindOption(SelectOption option, bool selectedOnly)
        {
            SelectOption grandChild;
            if (option is SelectOptionGroup)
            {
                SelectOptionGroup group = option as SelectOptionGroup;
                foreach (SelectOption child in group.Children)
                {
                    if ((grandChild = this.FindOption(child, selectedOnly)) != null)
                    {
                        return grandChild;
                    }
                }
                return null;
            }
            if (selectedOnly && !option.IsDisabled)
            {
                return null;
            }
            return option;
        }

        private void AppendOptions(StringBuilder builder, SelectOption option, ref int count, bool asSvg)
        {
            // The limit is checked on entry, so once count reaches Size no further entries, or
            // their children, are written.
            if (count < this.control.Size)
            {
                bool isGroup = option is SelectOptionGroup;
                // Text mode puts each entry on its own line and gives leaves a leading tab, so
                // they sit indented under group labels. SVG fragments are concatenated directly.
                if ((builder.Length > 0) && !asSvg)
                {
                    builder.Append(Environment.NewLine);
                }
                if (!isGroup && !asSvg)
                {
                    builder.Append("\t");
                }
                // The root is neither written nor counted, and a group label counts as one row.
                // For example, with Size 2 and one group of three options, the output is the group
                // label followed by one tabbed option.
                if (option != this.root)
                {
                    builder.Append(asSvg ? option.Svg : option.Label);
                    count++;
                }
                if (isGroup)
                {
                    foreach (SelectOption child in ((SelectOptionGroup)option).Children)
                    {
                        this.AppendOptions(builder, child, ref count, asSvg);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the length in characters of the longest label anywhere in the tree, or 0 when no
        /// node has a label.
        /// </summary>
        public int OptionCount
        {
            get
            {
                int val = 0;
                this.MeasureLabels(this.root, ref val);
                return val;
            }
        }

        private void MeasureLabels(SelectOption option, ref int maxLength)
        {
            // Null labels count as 0. The root select has no label, because its element code
            // matches neither label branch in SelectOption.
            maxLength = Math.Max(maxLength, (option.Label != null) ? option.Label.Length : 0);
            if (option is SelectOptionGroup)
            {
                foreach (SelectOption child in ((SelectOptionGroup)option).Children)
                {
                    this.MeasureLabels(child, ref maxLength);
                }
            }
        }

        /// <summary>
        /// Leaf option: stores its label, preorder index and disabled flag, and renders itself with
        /// a template shared by all leaves.
        /// </summary>
        private class SelectOption
        {
            protected string labelText;
            protected int index;
            protected bool isDisabled;
            private static string template;

            static SelectOption()
            {
                // The template is read once per class from an embedded resource, when the class is
                // first used.
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SelectListTextOption.svg"))
                {
                    template = new StreamReader(stream).ReadToEnd();
                }
            }

            public SelectOption(IXmlNode node, ref int index)
            {
                this.index = index;
                if (node.Name.LocalName.Code == 0xef1)
                {
                    // The label is the string form of the node's only child, so an option with no
                    // children or several child nodes has a null label.
                    if (node.Children3.Count == 1)
                    {
                        this.labelText = node.Children3[0].ToString();
                    }
                    IAttributeValue attribute = node.Attributes.Get(0x1234);
                    // An option is disabled whenever attribute 0x1234 is present.
                    this.isDisabled = attribute != null;
                }
                if (node.Name.LocalName.Code == 0xeee)
                {
                    // Nodes with code 0xeee take their label from attribute 0xb51 and are never
                    // disabled.
                    IAttributeValue labelAttribute = node.Attributes.Get(0xb51);
                    if (labelAttribute != null)
                    {
                        this.labelText = (labelAttribute as StringAttribute).Value;
                    }
                    this.isDisabled = false;
                }
            }

            public string Label
            {
                get
                {
                    return this.labelText;
                }
            }

            public bool IsDisabled
            {
                get
                {
                    return this.isDisabled;
                }
            }

            public virtual string Svg
            {
                get
                {
                    return FillTemplate(template, this.index, this.labelText);
                }
            }

            protected static string FillTemplate(string svgTemplate, int row, string text)
            {
                // The row times 12, the same value as SvgTemplateFiller.RowHeight, fills the ypos
                // placeholder, so row 3 gives 36. The text placeholder then gets the label, and a
                // null label simply removes it.
                string str = svgTemplate.Replace("<!--ypos-->", (12 * row).ToString());
                return str.Replace("<!--text-->", text);
            }
        }

        /// <summary>
        /// Group node: holds child options and renders with the group template; the select element
        /// itself is also built as a group.
        /// </summary>
        private class SelectOptionGroup : SelectOption
        {
            private List<SelectOption> children;
            private static string template;

            static SelectOptionGroup()
            {
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SelectListTextOptionGroup.svg"))
                {
                    template = new StreamReader(stream).ReadToEnd();
                }
            }

            public SelectOptionGroup(IXmlNode node, ref int index)
                : base(node, ref index)
            {
                this.children = new List<SelectOption>();
                foreach (IXmlNode child in node.Children3)
                {
                    // Each child first claims the next index, and unrecognized children give it
                    // back, so only recognized nodes are numbered. Because index is passed by
                    // reference, a nested group's children advance it too, producing a preorder
                    // numbering. For example, a group at 1 holding two options gives them 2 and 3,
                    // and the group's next sibling gets 4.
                    index++;
                    SelectOption option = SelectOptionFactory.Create(child, ref index);
                    if (option != null)
                    {
                        this.children.Add(option);
                    }
                    else
                    {
                        index--;
                    }
                }
            }

            public List<SelectOption> Children
            {
                get
                {
                    return this.children;
                }
            }

            public override string Svg
            {
                get
                {
                    return FillTemplate(template, this.index, this.labelText);
                }
            }
        }

        /// <summary>
        /// Maps element code 0xef1 to a leaf, and 0xeee or the select code 0x1233 to a group.
        /// </summary>
        private static class SelectOptionFactory
        {
            /// <summary>
            /// Unknown children return null and are not added to the group's list.
            /// </summary>
            public static SelectOptionTree.SelectOption Create(IXmlNode node, ref int index)
            {
                if (node.Name.LocalName.Code == 0xef1)
                {
                    return new SelectOptionTree.SelectOption(node, ref index);
                }
                if ((node.Name.LocalName.Code == 0xeee) || (node.Name.LocalName.Code == 0x1233))
                {
                    return new SelectOptionTree.SelectOptionGroup(node, ref index);
                }
                return null;
            }
        }
    }
}
