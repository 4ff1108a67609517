/*
 * Gathers one complex field while its markers and instruction text arrive. The processor appends
 * instruction text to Buffer and sets Format and ResultNode. Evaluate then builds the Field from
 * the whole buffer, evaluates it, and records both the result and the new state. The builder must
 * already be registered in the processor's FieldNodes map, because Name and Evaluate both index it
 * there.
 */
using System.Text;

using Dalronia.Xml;

namespace Dalronia.Publishing.Formatting.Fields {
    internal class FieldBuilder {
        private Field field = null;
        private string format = null;
        private IXmlNode resultNode = null;
        private CoreSchemaLoader context = null;
        private FieldProcessor processor = null;
        private FieldPosition state = FieldPosition.Begin;
        private FieldResult result = null;
        private DocumentElement2 element = null;

        public Field Field { get { return this.field; } set { this.field = value; } }
        public string Format { get { return format; } set { format = value; } }
        public IXmlNode ResultNode { get { return resultNode; } set { resultNode = value; } }
        /// <summary>
        /// Builds the field lazily from whatever text has been buffered so far. Evaluate later
        /// replaces it with one built from the full buffer.
        /// </summary>
        public string Name { get { if (this.field == null) { this.field = Field.Create(Buffer.ToString(), context, processor, processor.FieldNodes[this], element); } if (this.field != null) { return this.field.Name; } return string.Empty; } }

        public StringBuilder Buffer { get { return buffer; } set { buffer = value; } }

        private StringBuilder buffer = new StringBuilder();

        public FieldBuilder(CoreSchemaLoader context, FieldProcessor processor, IXmlNode element) {
            this.element  = element as DocumentElement2;
            this.context  = context;
            this.processor  = processor;
            this.State = FieldPosition.Begin;
        }

        public FieldResult Result { get { return result; } set { result = value; } }

        public FieldPosition State { get { return state; } set { state = value; } }

        public FieldResult Evaluate() {
            // Rebuilds the field on every call, so text appended after an earlier Name read is
            // included.
            field = Field.Create(Buffer.ToString(), context, processor, processor.FieldNodes[this], element);
            field.Format = format;
            field.ResultNode = ResultNode;
            State = FieldPosition.Evaluated;
            return Result = field.Evaluate();
            
        }

        /// <summary>
        /// Exact, case-sensitive match. For these names the processor writes results into a newly
        /// inserted element rather than into the existing content.
        /// </summary>
        public static bool IsKnownField(string name) {
            foreach (string s in knownFields) {
                if (s == name) {
                    return true;
                }
            }
            return false;
        }
        
        private static string[] knownFields = { "FORMCHECKBOX", "PAGE", "PAGEREF", "MACROBUTTON", "FORMTEXT", "AUTONUM" };
    }
}
