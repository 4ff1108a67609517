/*
 * Splits a field instruction into tokens on construction. On Evaluate it sorts them into plain
 * words and backslash switches, then builds the result from the first word with each switch
 * applied in order. Three switch names go to shared formatters; any other is looked up in
 * switchHandlers, which subclasses can fill, and switches found in neither are ignored. An empty
 * final string gives a null result text, which the processor treats as nothing to write.
 */
using System;
using System.Collections.Generic;

namespace Dalronia.Publishing.Formatting.Fields {
    internal class TokenizedField : Field {
        protected CoreSchemaLoader context;
        protected DocumentElement2 element;
        
        protected List<string> tokens = new List<string>();

        protected Dictionary<string, SwitchHandler> switchHandlers = new Dictionary<string, SwitchHandler>();
        protected FieldArguments parsedArguments = new FieldArguments();

        public TokenizedField(string name, CoreSchemaLoader context, string code, DocumentElement2 element)
            : base(name, code) {
            this.element = element;
            this.context = context;
            
            // Doubled backslashes collapse to one, and single quotes become double quotes, so both
            // quote styles delimit tokens below.
            code = code.Replace("\\\\", "\\");
            code = code.Replace("'", "\"");

            for (int i = 0; i < code.Length; i++) {
                // A quote not preceded by a backslash starts a quoted token that runs to the next
                // unescaped quote and excludes the quotes; an unclosed quote takes the rest of the
                // text. Setting i to j, plus the loop's own increment, skips past the closing
                // quote.
                if (code[i] == '"') {
                    if (i == 0 || code[i - 1] != '\\') {
                        int j = i + 1;
                        for (; j < code.Length; j++) {
                            if (code[j] == '"' && code[j - 1] != '\\') {
                                tokens.Add(code.Substring(i + 1, j - i - 1));
                                break;
                            }
                        }
                        if (j == code.Length) {
                            tokens.Add(code.Substring(i + 1));
                        }

                        i = j; 
                        continue;
                    }
                }
                // Otherwise a run of letters, digits, symbols and punctuation forms one token, and
                // whitespace ends it. Backslash and quote count as punctuation, so for \@ "d MMM"
                // the tokens are \@ and d MMM.
                if (Char.IsLetterOrDigit(code, i) || Char.IsSymbol(code, i) || Char.IsPunctuation(code, i)) {
                    int j = i + 1;
                    for (; j < code.Length && (Char.IsLetterOrDigit(code, j) || Char.IsSymbol(code, j) || Char.IsPunctuation(code, j)); j++) {
                    }
                    tokens.Add(code.Substring(i, j - i));
                    i = j;
                }
            }
        }

        public override FieldResult Evaluate() {
            SplitSwitches();
            return BuildResult(parsedArguments.Words.ToArray(), parsedArguments.Switches.ToArray());
        }

        protected FieldResult BuildResult(FieldArguments arguments) {
            return BuildResult(arguments.Words.ToArray(), arguments.Switches.ToArray());
        }

        /// <summary>
        /// A switch takes the next token as its value unless that token is itself a switch or
        /// absent, so \* Upper \b gives (\*, Upper) and (\b, empty). Each call appends to
        /// parsedArguments.
        /// </summary>
        protected void SplitSwitches() {
            for (int i = 0; i < tokens.Count; i++) {
                if (tokens[i].StartsWith("\\")) {
                    if (i == tokens.Count - 1 || tokens[i + 1].StartsWith("\\")) {
                        parsedArguments.Switches.Add(new FieldArgument(tokens[i], string.Empty));
                    } else {
                        parsedArguments.Switches.Add(new FieldArgument(tokens[i], tokens[i + 1]));
                        i++;
                    }
                } else {
                    parsedArguments.Words.Add(tokens[i]);
                }
            }
        }

        protected virtual FieldResult BuildResult(string[] words, FieldArgument[] switches) {
            FieldResult result = new FieldResult();

            //argument 0 - text
            string s = (words != null && words.Length > 0) ? words[0] : string.Empty;

            // Switches run in their written order on the same string, so each one sees the
            // previous one's output.
            if (switches != null) {
                foreach (FieldArgument o in switches) {
                    switch (o.Name) {
                        case "\\*":
                            FormatSwitches.TryApply(ref s, o.Value);
                            continue;
                        case "\\@":
                            DateFormatter.ApplyDateFormat(ref s, o.Value, element);
                            continue;
                        case "\\#":
                            NullFormatter.Apply(ref s, o.Value);
                            continue;
                    }

                    // Reached only for names other than the three handled above.
                    if (switchHandlers.ContainsKey(o.Name)) {
                        switchHandlers[o.Name](o.Value, ref s);
                    }
                }
            }

            // An empty string becomes null so that the processor writes nothing.
            result.Text = s == string.Empty ? null : s;
            result.Name = Name;

            return result;
        }
        
        protected class FieldArguments {
            public List<string> Words = new List<string>();
            public List<FieldArgument> Switches = new List<FieldArgument>();
        }

        /// <summary>
        /// Handlers change the value through ref; BuildResult does not use the bool they return.
        /// </summary>
        protected delegate bool SwitchHandler(string argument, ref string value);
    }
}
