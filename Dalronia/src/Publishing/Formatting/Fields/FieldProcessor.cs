/*
 * Drives field handling while a document tree is imported. ProcessElement is called for each
 * element and dispatches on its local-name code. Marker elements push and pop FieldBuilder objects
 * on the openFields stack, innermost last, while currentNode walks a matching FieldNode tree. Text
 * elements feed the innermost builder's instruction, and later elements receive the evaluated
 * result through ApplyFieldResult and UpdateFieldResult. ProcessSimpleField handles fields whose
 * whole instruction sits in one attribute, and document properties loaded by LoadProperties are
 * read back through the string indexer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Layout.Formatting;
using Dalronia.Publisher.Configuration;

namespace Dalronia.Publishing.Formatting.Fields {
    internal class FieldProcessor {
        public enum PropertyType {
            Simple,
            Named,
            Custom
        }

        public enum ImportAction {
            Default,
            Replace,
            Skip
        }

        protected CoreSchemaLoader context = null;
        public ContentFormatter Options;
        public XmlTreeParser Document = null;
        public Dictionary<DocumentElement2, DocumentElement2> ElementMap = null;
        /// <summary>
        /// While true, UpdateFieldResult writes only INCLUDETEXT results, and ProcessElement copies
        /// text found outside open fields into newly inserted elements.
        /// </summary>
        public bool InIncludeText;
        
        protected WordInputSettings settings = null;

        private DateTime time;

        /// <summary>
        /// Returns true only when a code-4254 element takes a result whose IsLocked is set; every
        /// other path returns false.
        /// </summary>
        public bool ProcessElement(IXmlNode node) {

            // All element handling is switched off together with complex field processing.
            if (!processComplexFields ) {
                return false;
            }

            switch (node.Name.LocalName.Code) {
                case 2112:
                    // The attribute's Type picks the step: 1 opens a field, 3 evaluates the
                    // innermost one, and 2 closes it.
                    if (node.Attributes[486541377] != null) {
                        switch (node.Attributes[486541377].Type) {
                            case 1:
                                // The builder has to be added to fieldNodes straight away, because
                                // its Name and Evaluate index that map. currentNode also descends
                                // here, so nested fields become children of this one.
                                openFields.Add(new FieldBuilder(context, this, node));
                                FieldNode e = new FieldNode(currentNode);
                                currentNode.Children.Add(e);
                                currentNode = e;
                                fieldNodes.Add(openFields[openFields.Count - 1], e);
                              break;
                            case 3:
                                // The marker is ignored when no field is open or when IsEmbedded
                                // matches; in that case evaluation waits for the closing marker.
                                if (openFields.Count == 0 || IsEmbedded(node)) {
                                    break;
                                }
                                openFields[openFields.Count - 1].Evaluate();
                              break;

                            case 2:
                                    if (openFields.Count == 0) {
                                        break;
                                    }
                                    FieldBuilder d = openFields[openFields.Count - 1];
                                    // A field still in Begin at close was never evaluated by a
                                    // type 3 marker, so it is evaluated here. For the known names
                                    // outside include text, its result goes into a new element
                                    // inserted just after the marker, starting from a fresh
                                    // Default action.
                                    if (d.State == FieldPosition.Begin) {
                                        d.Evaluate();
                                        if (FieldBuilder.IsKnownField(d.Field.Name) && !InIncludeText) {
                                            DocumentElement2 root = new DocumentElement2(context.annotationType, node.Parent, node.Info);
                                            node.Parent.Children3.Insert(node.Parent.Children3.IndexOf(node) + 1, root);
                                            ImportAction state = ImportAction.Default;
                                            UpdateFieldResult(root, d.Field, d.Result, ref state);
                                        }
                                    }

                                    // currentNode and openFields are popped together, which keeps
                                    // the tree position and the stack in step.
                                    currentNode = currentNode.Parent;
                                    openFields.RemoveAt(openFields.Count - 1);
                                break;
                        }
                    }
                    break;

                case 2114:
                    // The text of the first child, or null when there are no children, becomes the
                    // innermost field's format.
                    openFields[openFields.Count - 1].Format = node.Children3.Count > 0 ? (node.Children3[0] as TextElement).Text : null;
                    break;

                case 1999:
                    // Records this element as the place where the innermost field's result
                    // belongs.
                    openFields[openFields.Count - 1].ResultNode = node;
                    break;

                case 2756:
                    // Text outside any open field, or an element without leading text, is ignored.
                    // The exception is text during include-text processing, which is copied into a
                    // new element inserted right after the original.
                    if (openFields.Count == 0 || node.Children3.Count == 0 || !(node.Children3[0] is TextElement)) {
                        if (node.Children3.Count == 0 || !(node.Children3[0] is TextElement) || !InIncludeText) {
                            break;
                        }

                        DocumentElement2 copy = new DocumentElement2(context.annotationType, node.Parent, node.Info);
                        node.Parent.Children3.Insert(node.Parent.Children3.IndexOf(node) + 1, copy);
                        foreach (TextElement source in node.Children3) {
                            copy.Children3.Add(new TextElement(context.anyType, copy, node.Info, source.Text, source.type));
                        }
                        break;
                    }

                        // A space separates appended pieces unless the buffer ends, or the new
                        // text starts, with a quote. So "DATE" plus "\@" gives "DATE \@", while a
                        // buffer ending in a quote takes the next piece directly. The first piece
                        // also gets a leading space, which Field.Create trims off.
                        string th = openFields[openFields.Count - 1].Buffer.ToString().Trim().EndsWith("\"") || (node.Children3[0] as TextElement).Text.Trim().StartsWith("\"") ? string.Empty : " ";
                        StringBuilder b = new StringBuilder();
                        foreach (TextElement part in node.Children3) {
                            b.Append(part.Text);
                        }

                        openFields[openFields.Count - 1].Buffer.Append(th + b.ToString());

                        // Once the result has been written, later text still extends the buffer
                        // but no longer adds nodes to the field tree.
                        if (openFields[openFields.Count - 1].State == FieldPosition.Updated) {
                            break;
                        }

                        fieldNodes[openFields[openFields.Count - 1]].Children.Add(new FieldNode(th + b.ToString()));

                    break;

                case 4254:
                    if (openFields.Count == 0) {
                        break;
                    }

                    FieldBuilder current = openFields[openFields.Count - 1];
                    // After evaluation each such element tries to take the result. Replace moves
                    // the field to Updated, Skip moves it to Skipped, and either way IsLocked is
                    // returned. Default changes nothing, so the next element tries again.
                    if (current.State == FieldPosition.Evaluated) {
                        ImportAction action = ApplyFieldResult(node, current.Field, current.Result, ImportAction.Default);
                        if (action == ImportAction.Default) {
                            break;
                        }
                        current.State = action == ImportAction.Replace ? FieldPosition.Updated : current.State;
                        current.State = action == ImportAction.Skip ? FieldPosition.Skipped : current.State;
                        return current.Result.IsLocked;
                    } else if (current.State == FieldPosition.Updated) {
                        ApplyFieldResult(node, current.Field, current.Result, ImportAction.Replace);
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// Matches a marker when its container and that container's next sibling both pass
        /// IsCollapsed and the sibling's marker has Type 2. In that case the closing marker
        /// evaluates the field instead of this one.
        /// </summary>
        private bool IsEmbedded(IXmlNode node) {
            IXmlNode p = node.Parent;
            var parentIndex = p.Parent.Children3.IndexOf(p);

            if (p == null || p.Parent == null || parentIndex == p.Parent.Children3.Count - 1)
                return false;

            var next = p.Parent.Children3[parentIndex + 1];

            if (IsCollapsed(p) && IsCollapsed(next)) {
                var fd = ((DocumentElement2)next).FindChild(486541376);
                return fd.Attributes[486541377] != null && (fd.Attributes[486541377].Type == 2);
            }
            return false;
        }

        /// <summary>
        /// Fails at once for a non-element candidate or for one lacking the 486541376 child; a
        /// single child of any other kind also fails it.
        /// </summary>
        private bool IsCollapsed(IXmlNode candidate) {
            DocumentElement2 fc = candidate as DocumentElement2;

            if (fc == null) {
                return false;
            }

            if (fc.FindChild(486541376) == null) {
                return false;
            }

            foreach (IXmlNode child in fc.Children3) {
                if ((child.Name.LocalNameHash != 4510) && (child.Name.LocalNameHash != 2112)) {
                    return false;
                }
            }

            return true;
        }

        public void InspectNode(IXmlNode child, ref bool skip, ref bool stop) {
            switch (child.Name.LocalName.Code) {
                default: break;
            }
        }

        private bool IsPlainRun(IXmlNode child) {
            if (child.Name.LocalName.Code != 4254) {
                return false;
            }

            foreach (IXmlNode node in child.Children3) {
                if ((node.Name.LocalName.Code != 2756) &&
                    (node.Name.LocalName.Code != 2112)) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Lookup ignores case because keys are stored upper-cased. Custom properties win over
        /// named ones and named over simple ones, and a name found nowhere yields null, since
        /// TryGetValue resets value on each miss.
        /// </summary>
        public string this[string name] {
            get {
                name = name.ToUpper();
                string value = null;

                if (CustomProperties.TryGetValue(name, out value)) {
                    return value;
                }
                if (DefaultProperties.TryGetValue(name, out value)) {
                    return value;
                }
                if (SimpleProperties.TryGetValue(name, out value)) {
                    return value;
                }

                return value;
            }
        }

        /// <summary>
        /// Each call adds to or overwrites entries in one dictionary. Children without leading text
        /// are skipped rather than stored as empty.
        /// </summary>
        public void LoadProperties(PropertyType type, DocumentElement2 element) {
            switch (type) {
                case PropertyType.Simple:
                    foreach (DocumentElement2 child in element.Children3) {
                        if ((child.Children3.Count == 0) || (!(child.Children3[0] is TextElement))) {
                            continue;
                        }
                        // Simple and named properties are keyed by the child element's local name.
                        SimpleProperties[(child.Name.LocalName).Name.ToUpper()] = (child.Children3[0] as TextElement).Text;
                    }
                    break;

                case PropertyType.Named:
                    foreach (DocumentElement2 property in element.Children3) {
                        if ((property.Children3.Count == 0) || (!(property.Children3[0] is TextElement))) {
                            continue;
                        }
                        DefaultProperties[(property.Name.LocalName).Name.ToUpper()] = (property.Children3[0] as TextElement).Text;
                    }
                    break;

                case PropertyType.Custom:
                    foreach (DocumentElement2 property in element.Children3) {
                        // Custom properties take their name from attribute 3537 and their value
                        // from the text of the first grandchild, one level deeper than the other
                        // two kinds.
                        string propertyName = (property.Attributes[3537] as StringAttribute).Value;
                        if (property.Children3.Count == 0 || !(property.Children3[0] is DocumentElement2) || (property.Children3[0] as DocumentElement2).Children3.Count == 0 || !((property.Children3[0] as DocumentElement2).Children3[0] is TextElement)) {
                            continue;
                        }

                        CustomProperties[propertyName.ToUpper()] = ((property.Children3[0] as DocumentElement2).Children3[0] as TextElement).Text;
                    }
                break;
            }
        }

        public Dictionary<string, string> SimpleProperties {
            get { return simpleProperties; }
            set { simpleProperties = value; }
        }

        public Dictionary<string, string> DefaultProperties {
            get { return defaultProperties; }
            set { defaultProperties = value; }
        }

        public Dictionary<string, string> CustomProperties {
            get { return customProperties; }
            set { customProperties = value; }
        }

        public DateTime Time {
            get { return time; }
            set { time = value; }
        }


        private bool processSimpleFields = true;
        private bool processComplexFields = true;
        private bool updateResults = true;

        /// <summary>
        /// Settings are applied first; with no settings, every processing flag stays true.
        /// </summary>
        public FieldProcessor(CoreSchemaLoader schema, WordInputSettings inputSettings, ContentFormatter options) {
            context = schema;
            this.Options = options;

            settings = inputSettings;

            ApplySettings(settings);

            // Reuses the package's parser when the content collection has one; otherwise a new
            // parser is built from the publisher settings.
            if (options.contentCollection != null && options.contentCollection.ParentPackage.Parser != null) {
                Document = options.contentCollection.ParentPackage.Parser;
            } else {
                Document = new XmlTreeParser(context.AllTypes, options.PublisherSettings.ItemTable,
                                                                                                                     options.PublisherSettings, null, options.PublisherSettings.XmlIndex.Entries);
            }

            ElementMap = new Dictionary<DocumentElement2, DocumentElement2>();
        }

       
        private Dictionary<string, string> simpleProperties = new Dictionary<string, string>();
        private Dictionary<string, string> defaultProperties = new Dictionary<string, string>();
        private Dictionary<string, string> customProperties = new Dictionary<string, string>();
        private List<FieldBuilder> openFields = new List<FieldBuilder>();

        private void ApplySettings(WordInputSettings inputSettings) {
            if (inputSettings != null) {
                // A single UpdateFields flag turns simple fields, complex fields and result
                // writing on or off together.
                processSimpleFields = updateResults = processComplexFields = inputSettings.UpdateFields;
            }
        }
        private Dictionary<IXmlNode, Field> nodeFields = new Dictionary<IXmlNode, Field>();
        /// <summary>
        /// Root of the FieldNode tree; ProcessElement moves currentNode down when a field opens and
        /// back up when it closes.
        /// </summary>
        private FieldNode currentNode = new FieldNode();
        private Dictionary<FieldBuilder, FieldNode> fieldNodes = new Dictionary<FieldBuilder, FieldNode>();
        public XmlTreeParser DocumentRoot {
            get {
                return Document;
            }
        }

        public Dictionary<IXmlNode, Field> NodeFields {
            get {
                return nodeFields;
            }
        }

        internal Dictionary<FieldBuilder, FieldNode> FieldNodes {
            get {
                return fieldNodes;
            }
        }

        #region     Other functions

        /// <summary>
        /// An empty name asks whether any field is open at all. Otherwise names are compared
        /// ignoring case, and reading Name may build a builder's Field from the text buffered so
        /// far.
        /// </summary>
        public bool HasOpenField(string name) {
            if (name == string.Empty) {
                return openFields.Count > 0;
            }

            foreach (FieldBuilder builder in openFields) {
                if (builder.Name.ToUpper() == name.ToUpper()) {
                    return true;
                }
            }

            return false;
        }
        #endregion

        public bool ProcessSimpleField(IXmlNode node) {

            if (!processSimpleFields) {
                return false;
            }

            // The whole instruction sits in attribute 486542018, so elements without it are not
            // simple fields.
            if (node.Attributes[486542018] == null) {
                return false;
            }

            string fld = node.Attributes[486542018].ToString();
            // No FieldNode is passed, so IF and formula fields get no node text here. The
            // instruction is still recorded as a leaf under the current field node.
            Field fi = Field.Create(fld, context, this, null, node as DocumentElement2);
            currentNode.Children.Add(new FieldNode(fld));

            FieldResult result = fi.Evaluate();

            // The result is applied only when it has text, but IsLocked is returned either way.
            if (result.Text != null) {
                ApplyFieldResult(node, fi, result, ImportAction.Default);
            }

            
            return result.IsLocked;
        }
       
        /// <summary>
        /// Walks down to elements with code 4254, threading action through every call. Once one
        /// text node takes the result and action becomes Replace, later siblings and subtrees do
        /// not overwrite it. A null result text leaves action unchanged.
        /// </summary>
        public virtual ImportAction ApplyFieldResult(IXmlNode node, Field field, FieldResult result, ImportAction action) {
            if (result.Text == null) {
                return action;
            }

            if (node.Name.LocalName.Code != 4254) {
                for (int i = 0; i < node.Children3.Count; i++) {
                    action = ApplyFieldResult(node.Children3[i], field, result, action);
                }

                return action;
            }
        
            // Replace here means an earlier element already holds the result, so this one only
            // loses its code-5302 descendants.
            if (action == ImportAction.Replace) {
                RemoveSkippedElements(node);
                return action;
            }

            for (int i = 0; i < node.Children3.Count; i++) {
                UpdateFieldResult(node.Children3[i], field, result, ref action);
            }

            return action;
        }

        /// <summary>
        /// Runs backwards so that RemoveAt does not shift children not yet visited. Returns true if
        /// anything was removed anywhere below this node.
        /// </summary>
        public bool RemoveSkippedElements(IXmlNode node) {
            bool deleted = false;

            for (int i = node.Children3.Count - 1; i >= 0; i--) {
                if (node.Children3[i].Name.LocalName.Code == 5302) {
                    node.Children3.RemoveAt(i);
                    deleted = true;
                } else {
                    deleted = RemoveSkippedElements(node.Children3[i]) ? true : deleted;
                }
            }
            return deleted;
        }

        public virtual void UpdateFieldResult(IXmlNode node, Field field, FieldResult result, ref ImportAction action) {

            // Results are written only when enabled, and during include-text processing only for
            // INCLUDETEXT itself.
            if (!updateResults) {
                return;
            }

            if (InIncludeText && (field.Name != "INCLUDETEXT")) {
                return;
            }

            // Callers may pass no result, in which case the field is evaluated here.
            if (result == null) {
                result = field.Evaluate();
            }

            if (result.Text == null) {
                return;
            }

            switch (node.Name.LocalName.Code) {
                case 5302:
                case 2756:
                    // For known names, a new element is inserted after a 2756 element and receives
                    // the result, leaving the original untouched.
                    if (FieldBuilder.IsKnownField(field.Name) && node.Name.LocalName.Code == 2756) {
                        var e = new DocumentElement2(context.annotationType, node.Parent, node.Info);
                        node.Parent.Children3.Insert(node.Parent.Children3.IndexOf(node) + 1, e);
                        node = e;
                    }
                    TextElement text;
                    // The first child serves as the text holder; an element without children gets
                    // a new empty one.
                    if (node.Children3.Count > 0) {
                        text = node.Children3[0] as TextElement;
                    } else {
                        text = new TextElement(context.anyType, node, node.Info, string.Empty, ContentOptions.FontType.SimpleText);
                        node.Children3.Add(text);
                    }

                    // Tags the text with the names of every open field, outermost first, then the
                    // result's own name, so the nesting stays visible on the text.
                    foreach (FieldBuilder builder in openFields) {
                        text.classes.Add(builder.Name);
                    }

                    text.classes.Add(result.Name);

                    // The first field to reach a text keeps the entry.
                    if (!NodeFields.ContainsKey(text)) {
                        NodeFields.Add(text, field);
                    }

                    // TryApplyResult runs first in every case. Only when it declines and no
                    // earlier node took the result is the text written and action set to Replace.
                    // Visible text children after the first are then removed so only the result
                    // shows, while hidden ones stay.
                    if (!field.TryApplyResult(node, ref action) && action == ImportAction.Default) {
                        text.Text = result.Text;
                        action = ImportAction.Replace;

                        for (int i = node.Children3.Count - 1; i > 0; i--) {
                            if (node.Children3[i] is TextElement) {
                                if (!((TextElement)(node.Children3[i])).isHidden) {
                                    node.Children3.RemoveAt(i);
                                }
                            }
                        }
                    }

                    break;

                default:
                    // Other elements are searched recursively, with action threaded through so
                    // that only the first match takes the text.
                    foreach (IXmlNode child in node.Children3) {
                        UpdateFieldResult(child, field, result, ref action);
                    }
                break;
            }
        }
    }
}
