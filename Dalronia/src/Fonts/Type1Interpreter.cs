/*
 * Runs a Type 1 font's PostScript program and collects the font dictionaries, header comments and
 * glyph outlines it produces. The constructor builds a dictionary stack, fills the operator table
 * and feeds each lexer object to Execute until the lexer returns a Mark object. Execute dispatches
 * on object type: literals go onto the operand stack, and executable names go to ExecuteName,
 * which runs a handler, collects tokens into a procedure body, or resolves the name through the
 * dictionary stack. Loop operators share the loopLevel counter so that exit can unwind them, and
 * eexec decrypts a stream and runs it with a nested lexer. Fonts stored under the Font resource
 * category are read back by GetFontDictionary, and path operators draw into the GlyphOutline given
 * to SetGraphics.
 */
namespace Dalronia.Fonts {
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System;
    using System.Collections;

    /// <summary>
    /// One instance owns one operand stack, dictionary stack, resource table and lexer. Only the
    /// standard encoding array is static and shared between instances.
    /// </summary>
    class Type1Interpreter {

        // Method is used to execute postscript code.
        private delegate void OperatorHandler();
        
        /// <summary>
        /// Built once for all instances by InitStandardEncoding. Each interpreter's systemdict gets
        /// the result of Clone() rather than this array itself.
        /// </summary>
        static PsArray standardEncoding;
        /// <summary>
        /// Set after the first build, so later constructors skip rebuilding the shared encoding.
        /// </summary>
        static bool standardEncodingReady = false;

         /// <summary>
         /// Raised by ExecuteProcedure while a procedure body runs. Execute only runs executable
         /// arrays when this is zero, so a procedure met as an element inside a running body is
         /// pushed as an operand, ready for if, loop or for to consume.
         /// </summary>
         int executionDepth;
         /// <summary>
         /// Counts '{' tokens that have not been closed yet. While it is nonzero, ExecuteName
         /// pushes names unexecuted so that they become elements of the procedure being built.
         /// </summary>
         int procedureDepth;
         /// <summary>
         /// Each loop operator increments this and remembers the new value. Exit decrements it, so
         /// the remembered value no longer matches and both the loop and every ExecuteProcedure
         /// call inside it stop after their current step. The loop then sets the counter back to
         /// one less than its remembered value.
         /// </summary>
         int loopLevel;
         
         /// <summary>
         /// Text of the comments that appear before the first executed object. Comments later in
         /// the program are not recorded.
         /// </summary>
         List<string> comments = new List<string>();
         Stack<ICloneableFontItem> operandStack = new Stack<ICloneableFontItem>();
         /// <summary>
         /// Index 0 is the bottom of the stack and the last entry is the current dictionary, which
         /// def writes to. Lookups scan the whole list and keep the last hit, so a definition in a
         /// higher dictionary wins.
         /// </summary>
         List<PsDictionary> dictionaryStack = new List<PsDictionary>();
         /// <summary>
         /// Maps operator name strings to OperatorHandler delegates. It is filled by init, and
         /// ExecuteName consults it before the dictionaries.
         /// </summary>
         Hashtable operators = new Hashtable();

         /// <summary>
         /// Created on first access to Comments from the collected comment lines.
         /// </summary>
         Type1FontHeader header;
         /// <summary>
         /// Maps a resource category name to a PsDictionary of key to value. The Font category is
         /// written by definefont and defineresource and read by findfont, findresource and
         /// GetFontDictionary.
         /// </summary>
         PsDictionary resources = new PsDictionary();

         /// <summary>
         /// The lexer currently being read. Run swaps in its own lexer and restores the previous
         /// one afterwards, so currentfile and readstring always use the innermost source, such as
         /// the decrypted eexec stream.
         /// </summary>
         PostScriptLexer lexer;
         /// <summary>
         /// Stays null until SetGraphics is called. The path operators use it without a null check,
         /// while setbbox and setcharwidth skip drawing when it is null.
         /// </summary>
         GlyphOutline graphics;
                 
         /// <summary>
         /// Cleared as soon as Run executes its first non-comment object. After that, comment
         /// objects reach Execute, whose default branch ignores them.
         /// </summary>
         bool readingComments = true;
                 
         /// <summary>
         /// Prepares the interpreter and runs the PostScript program of the font.
         /// </summary>
         /// <param name="stream">Contains the font program.</param>
         public Type1Interpreter(Stream stream) {
            
            // systemdict reaches the other dictionaries through named entries, but only
            // systemdict, localdict and globaldict are placed on the dictionary stack.
            PsDictionary systemdict = new PsDictionary();
            PsDictionary globaldict = new PsDictionary();
            PsDictionary localdict = new PsDictionary();
            PsDictionary localfontdict = new PsDictionary();
            PsDictionary errordict = new PsDictionary();

            systemdict["findfont"] = localfontdict;
            systemdict["errordict"] = errordict;
            systemdict["userdict"] = globaldict;
            
            // The shared encoding must exist before it is cloned into systemdict on the next line.
            InitStandardEncoding();
            systemdict["StandardEncoding"] = standardEncoding.Clone();

            // The order fixes the indexes: systemdict is 0, localdict is 1 and globaldict is 2.
            // globaldict ends up current, so def writes there until begin pushes another
            // dictionary. The globaldict and userdict operators read index 1 and systemdict's
            // userdict entry.
            dictionaryStack.Add(systemdict);
            dictionaryStack.Add(localdict);
            dictionaryStack.Add(globaldict);
            
            // The operator table has to be filled before Run, because ExecuteName checks it for
            // every executable name.
            init();

            // The whole font program runs inside the constructor, so any exception an operator
            // throws escapes from the constructor.
            Run(new PostScriptLexer(stream));
         }

         /// <summary>
         /// Fills the static array from StandardEncodings.Standard, one name per code. Each name
         /// uses the same true flag that Execute passes when it pushes a literal name.
         /// </summary>
         private void InitStandardEncoding() {
            if (standardEncodingReady) {
                return;
            }
            standardEncoding = new PsArray(StandardEncodings.Standard.Length, false);
            for (int index = 0; index < StandardEncodings.Standard.Length; index++) {
                standardEncoding[index] = new PsName(StandardEncodings.Standard[index], true);
            }
            standardEncodingReady = true;
         }

         /// <summary>
         /// The checks run in a fixed order. At top level a registered operator runs. Braces always
         /// run, even inside a body, so nesting stays counted. Inside a body any other name is
         /// pushed for later. Otherwise the name is looked up in the dictionaries. Because
         /// operators are checked first, a font that defines a procedure under an operator's name
         /// never has that procedure called by name.
         /// </summary>
         private void ExecuteName(PsName Name) {
            if ( procedureDepth == 0 && operators.ContainsKey(Name.Value)) {
                ((OperatorHandler)operators[(Name.Value)]).Invoke();
            } else if (Name.Value == StandardEncodings.Operators.BeginProcedure || Name.Value == StandardEncodings.Operators.EndProcedure) {
                ((OperatorHandler)operators[(Name.Value)]).Invoke();
            } else if (procedureDepth != 0) {
                // The name is stored unexecuted and becomes part of the procedure that
                // EndProcedure assembles when the matching brace arrives.
                operandStack.Push(Name as ICloneableFontItem);
            } else {
                ICloneableFontItem cmd, command = null; 
                // This is the same bottom-to-top scan as LookupName, keeping the last non-null
                // hit. For example, /x 5 def in globaldict followed by x finds the PsInteger 5 and
                // pushes a clone of it.
                for (int i = 0, len = dictionaryStack.Count; i < len; i++) {
                    cmd = dictionaryStack[i][Name.Value];
                    if (cmd != null) {
                        command = cmd;
                    }
                }
                if (command != null)
                {
                    // Only executable arrays run as procedures. Plain arrays and every other value
                    // go through Execute, which pushes them.
                    PsArray array = command as PsArray;
                    if (array != null && array.IsExecutable) {
                        ExecuteProcedure(array);
                    } else {
                        Execute(command);
                    }
                }
                else
                {
                    // An undefined name is pushed as itself instead of raising an error, so later
                    // operators may receive a PsName where they expect a value.
                    operandStack.Push(Name);
                }
            }
         }

         /// <summary>
         /// Runs each element of the array through Execute with executionDepth raised. Elements
         /// that are executable arrays are therefore pushed rather than run. The loop compares
         /// loopLevel with the value it saw on entry, so an exit inside the body stops it after the
         /// current element.
         /// </summary>
         private void ExecuteProcedure(PsArray procedure) {
            executionDepth++;
            // For example, if loopLevel is 1 on entry and an element runs exit, the counter drops
            // to 0 and the remaining elements are skipped.
            int level = loopLevel;
            for (int i = 0; i < procedure.Count && loopLevel == level; i++) {
                Execute(procedure[i]);
            }
            executionDepth--;
         }

         /// <summary>
         /// Executes every object from the lexer until ReadObject returns an object of type Mark,
         /// which ends the source. The previous lexer is saved and restored so that a nested Run
         /// started by eexec hands control back to the outer source.
         /// </summary>
         private void Run(PostScriptLexer lexer) {
            PostScriptLexer previous = this.lexer;
            this.lexer = lexer;
            ICloneableFontItem item;
            // The loop has no other exit, so the lexer must eventually return a Mark-typed object.
            while ((item = lexer.ReadObject()).Type != PdfObjectType.Mark) {
                // Comments are recorded only until the first executed object; readingComments is
                // cleared after that Execute call.
                if (readingComments && item.Type == PdfObjectType.Comment) {
                    comments.Add(((PsComment)item).Value);
                } else {
                    Execute(item);
                    readingComments = false;
                }
            }
            this.lexer = previous;
         }

         /// <summary>
         /// Registers one handler per operator name. A name left out of this table falls through to
         /// dictionary lookup or is pushed unresolved. Many graphics-state handlers only pop and
         /// check their operands and keep no state.
         /// </summary>
         private void init() {
            operators[(StandardEncodings.Operators.Def)] = new OperatorHandler(Def);
            operators[(StandardEncodings.Operators.Dup)] = new OperatorHandler(dup);
            operators[(StandardEncodings.Operators.Exch)] = new OperatorHandler(exch);
            operators[(StandardEncodings.Operators.Roll)] = new OperatorHandler(roll);
            operators[(StandardEncodings.Operators.BeginProcedure)] = new OperatorHandler(BeginProcedure);
            operators[(StandardEncodings.Operators.EndProcedure)] = new OperatorHandler(EndProcedure);
            operators[(StandardEncodings.Operators.BeginArray)] = new OperatorHandler(BeginArray);
            operators[(StandardEncodings.Operators.EndArray)] = new OperatorHandler(EndArray);
            operators[(StandardEncodings.Operators.Begin)] = new OperatorHandler(Begin);
            operators[(StandardEncodings.Operators.End)] = new OperatorHandler(End);
            operators[(StandardEncodings.Operators.Dict)] = new OperatorHandler(Dict);
            operators[(StandardEncodings.Operators.CurrentDict)] = new OperatorHandler(CurrentDict);
            operators[(StandardEncodings.Operators.CurrentFile)] = new OperatorHandler(CurrentFile);
            operators[(StandardEncodings.Operators.Eexec)] = new OperatorHandler(Eexec);
            operators[(StandardEncodings.Operators.Put)] = new OperatorHandler(Put);
            operators[(StandardEncodings.Operators.NoAccess)] = new OperatorHandler(NoAccess);
            operators[(StandardEncodings.Operators.ReadOnly)] = new OperatorHandler(ReadOnly);
            operators[(StandardEncodings.Operators.Index)] = new OperatorHandler(Index);
            operators[(StandardEncodings.Operators.If)] = new OperatorHandler(If);
            operators[(StandardEncodings.Operators.IfElse)] = new OperatorHandler(IfElse);
            operators[(StandardEncodings.Operators.CloseFile)] = new OperatorHandler(CloseFile);
            operators[(StandardEncodings.Operators.Mark)] = new OperatorHandler(Mark);
            operators[(StandardEncodings.Operators.ClearToMark)] = new OperatorHandler(ClearToMark);
            operators[(StandardEncodings.Operators.For)] = new OperatorHandler(For);
            operators[(StandardEncodings.Operators.Pop)] = new OperatorHandler(Pop);
            operators[(StandardEncodings.Operators.Get)] = new OperatorHandler(Get);
            operators[(StandardEncodings.Operators.DefineFont)] = new OperatorHandler(DefineFont);
            operators[(StandardEncodings.Operators.Array)] = new OperatorHandler(NewArray);
            operators[(StandardEncodings.Operators.Bind)] = new OperatorHandler(Bind);
            operators[(StandardEncodings.Operators.FindResource)] = new OperatorHandler(FindResource);
            operators[(StandardEncodings.Operators.FindFont)] = new OperatorHandler(FindFont);
            operators[(StandardEncodings.Operators.DefineResource)] = new OperatorHandler(DefineResource);
            operators[(StandardEncodings.Operators.Exec)] = new OperatorHandler(Exec);
            operators[(StandardEncodings.Operators.Not)] = new OperatorHandler(Not);
            operators[(StandardEncodings.Operators.Known)] = new OperatorHandler(Known);
            operators[(StandardEncodings.Operators.String)] = new OperatorHandler(NewString);
            operators[(StandardEncodings.Operators.Mul)] = new OperatorHandler(Mul);
            operators[(StandardEncodings.Operators.Sub)] = new OperatorHandler(Sub);
            operators[(StandardEncodings.Operators.Cvi)] = new OperatorHandler(Cvi);
            operators[(StandardEncodings.Operators.Cvs)] = new OperatorHandler(Cvs);
            operators[(StandardEncodings.Operators.Cvx)] = new OperatorHandler(Cvx);
            operators[(StandardEncodings.Operators.ReadString)] = new OperatorHandler(ReadString);
            operators[(StandardEncodings.Operators.Add)] = new OperatorHandler(Add);
            operators[(StandardEncodings.Operators.Le)] = new OperatorHandler(Le);
            operators[(StandardEncodings.Operators.SystemDict)] = new OperatorHandler(SystemDict);
            operators[(StandardEncodings.Operators.UserDict)] = new OperatorHandler(UserDict);
            operators[(StandardEncodings.Operators.GlobalDict)] = new OperatorHandler(GlobalDict);
            operators[(StandardEncodings.Operators.Gt)] = new OperatorHandler(Gt);
            operators[(StandardEncodings.Operators.Loop)] = new OperatorHandler(Loop);
            operators[(StandardEncodings.Operators.Repeat)] = new OperatorHandler(Repeat);
            operators[(StandardEncodings.Operators.Exit)] = new OperatorHandler(Exit);
            operators[(StandardEncodings.Operators.ForAll)] = new OperatorHandler(ForAll);
            operators[(StandardEncodings.Operators.ExecuteOnly)] = new OperatorHandler(ExecuteOnly);
            operators[(StandardEncodings.Operators.MoveTo)] = new OperatorHandler(MoveTo);
            operators[(StandardEncodings.Operators.LineTo)] = new OperatorHandler(LineTo);
            operators[(StandardEncodings.Operators.ClosePath)] = new OperatorHandler(ClosePath);
            operators[(StandardEncodings.Operators.Fill)] = new OperatorHandler(Fill);
            operators[(StandardEncodings.Operators.SetCacheDevice)] = new OperatorHandler(SetCacheDevice);
            operators[(StandardEncodings.Operators.SetCacheDevice2)] = new OperatorHandler(SetCacheDevice2);
            operators[(StandardEncodings.Operators.Known)] = new OperatorHandler(Known);
            operators[(StandardEncodings.Operators.Copy)] = new OperatorHandler(Copy);
            operators[(StandardEncodings.Operators.RMoveTo)] = new OperatorHandler(RMoveTo);
            operators[(StandardEncodings.Operators.RLineTo)] = new OperatorHandler(RLineTo);
            operators[(StandardEncodings.Operators.CurrentPoint)] = new OperatorHandler(CurrentPoint);
            operators[(StandardEncodings.Operators.CurveTo)] = new OperatorHandler(CurveTo);
            operators[(StandardEncodings.Operators.RCurveTo)] = new OperatorHandler(RCurveTo);
            operators[(StandardEncodings.Operators.NewPath)] = new OperatorHandler(NewPath);
            operators[(StandardEncodings.Operators.Arc)] = new OperatorHandler(Arc);
            operators[(StandardEncodings.Operators.ArcN)] = new OperatorHandler(ArcN);
            operators[(StandardEncodings.Operators.GSave)] = new OperatorHandler(GSave);
            operators[(StandardEncodings.Operators.GRestore)] = new OperatorHandler(GRestore);
            operators[(StandardEncodings.Operators.Translate)] = new OperatorHandler(Translate);
            operators[(StandardEncodings.Operators.Rotate)] = new OperatorHandler(Rotate);
            operators[(StandardEncodings.Operators.Scale)] = new OperatorHandler(Scale);
            operators[(StandardEncodings.Operators.Stroke)] = new OperatorHandler(Stroke);
            operators[(StandardEncodings.Operators.SetLineWidth)] = new OperatorHandler(SetLineWidth);
            operators[(StandardEncodings.Operators.SetMiterLimit)] = new OperatorHandler(SetMiterLimit);
            operators[(StandardEncodings.Operators.SetLineCap)] = new OperatorHandler(SetLineCap);
            operators[(StandardEncodings.Operators.SetLineJoin)] = new OperatorHandler(SetLineJoin);
            operators[(StandardEncodings.Operators.Sin)] = new OperatorHandler(Sin);
            operators[(StandardEncodings.Operators.Cos)] = new OperatorHandler(Cos);
            operators[(StandardEncodings.Operators.Concat)] = new OperatorHandler(Concat);
            operators[(StandardEncodings.Operators.Eq)] = new OperatorHandler(Eq);
            operators[(StandardEncodings.Operators.Ne)] = new OperatorHandler(Ne);
            operators[(StandardEncodings.Operators.Abs)] = new OperatorHandler(Abs);
            operators[(StandardEncodings.Operators.Clip)] = new OperatorHandler(Clip);
            operators[(StandardEncodings.Operators.Aload)] = new OperatorHandler(Aload);
            operators[(StandardEncodings.Operators.Load)] = new OperatorHandler(Load);
            operators[(StandardEncodings.Operators.SetMatrix)] = new OperatorHandler(SetMatrix);
            operators[(StandardEncodings.Operators.CurrentMatrix)] = new OperatorHandler(CurrentMatrix);
            operators[(StandardEncodings.Operators.Neg)] = new OperatorHandler(Neg);
            operators[(StandardEncodings.Operators.Div)] = new OperatorHandler(Div);
            operators[(StandardEncodings.Operators.BeginDictionary)] = new OperatorHandler(BeginDictionary);
            operators[(StandardEncodings.Operators.EndDictionary)] = new OperatorHandler(EndDictionary);
            operators[(StandardEncodings.Operators.Flush)] = new OperatorHandler(Flush);
            operators[(StandardEncodings.Operators.Arct)] = new OperatorHandler(Arct);
            operators[(StandardEncodings.Operators.ArcTo)] = new OperatorHandler(ArcTo);
            operators[(StandardEncodings.Operators.ShowPage)] = new OperatorHandler(ShowPage);
            operators[(StandardEncodings.Operators.SetRgbColor)] = new OperatorHandler(SetRgbColor);
            operators[(StandardEncodings.Operators.CurrentRgbColor)] = new OperatorHandler(CurrentRgbColor);
            operators[(StandardEncodings.Operators.SetOverprint)] = new OperatorHandler(SetOverprint);
            operators[(StandardEncodings.Operators.SetCharWidth)] = new OperatorHandler(SetCharWidth);
            operators[(StandardEncodings.Operators.SetGray)] = new OperatorHandler(SetGray);
            operators[(StandardEncodings.Operators.CurrentGray)] = new OperatorHandler(CurrentGray);
            operators[(StandardEncodings.Operators.SetCmykColor)] = new OperatorHandler(SetCmykColor);
            operators[(StandardEncodings.Operators.CurrentCmykColor)] = new OperatorHandler(CurrentCmykColor);
            operators[(StandardEncodings.Operators.SetFlat)] = new OperatorHandler(SetFlat);
            operators[(StandardEncodings.Operators.SetColor)] = new OperatorHandler(SetColor);
            operators[(StandardEncodings.Operators.CurrentColor)] = new OperatorHandler(CurrentColor);
            operators[(StandardEncodings.Operators.SetDash)] = new OperatorHandler(SetDash);
            operators[(StandardEncodings.Operators.CurrentDash)] = new OperatorHandler(CurrentDash);
            operators[(StandardEncodings.Operators.SetColorSpace)] = new OperatorHandler(SetColorSpace);
            operators[(StandardEncodings.Operators.CurrentColorSpace)] = new OperatorHandler(CurrentColorSpace);
            operators[(StandardEncodings.Operators.SetBBox)] = new OperatorHandler(SetBoundingBox);
            operators[(StandardEncodings.Operators.CurrentLineCap)] = new OperatorHandler(CurrentLineCap);
            operators[(StandardEncodings.Operators.CurrentLineJoin)] = new OperatorHandler(CurrentLineJoin);
            operators[(StandardEncodings.Operators.CurrentLineWidth)] = new OperatorHandler(CurrentLineWidth);
            operators[(StandardEncodings.Operators.CurrentMiterLimit)] = new OperatorHandler(CurrentMiterLimit);
            operators[(StandardEncodings.Operators.CurrentOverprint)] = new OperatorHandler(CurrentOverprint);
            operators[(StandardEncodings.Operators.Matrix)] = new OperatorHandler(IdentityMatrix);
            operators[(StandardEncodings.Operators.InternalDict)] = new OperatorHandler(InternalDict);
            operators[(StandardEncodings.Operators.Where)] = new OperatorHandler(Where);
            operators[(StandardEncodings.Operators.ErrorDict)] = new OperatorHandler(ErrorDict);
         }
         
         /// <summary>
         /// Returns the value from the highest dictionary that defines the name, or null when none
         /// does. It indexes the dictionaries by the PsName itself rather than by its Value string.
         /// </summary>
         private ICloneableFontItem LookupName(PsName name) {
            int count = dictionaryStack.Count;
            ICloneableFontItem entry;
            ICloneableFontItem found = null;
            for (int i = 0; i < count; i++) {
                entry = dictionaryStack[i][name];
                if (entry != null) {
                    found = entry;
                }
            }
            return found;
         }

         /// <summary>
         /// Pops the procedure and runs it repeatedly until exit lowers loopLevel. Without an exit
         /// in the body, or in something the body calls, this never returns.
         /// </summary>
         private void Loop() {
            PsArray procedure = operandStack.Pop() as PsArray;
            if (procedure == null) {
                throw new Exception("Incorrect using of operator LOOP");
            }                        
            // Example: with loopLevel at 0, endLevel becomes 1. exit sets the counter to 0, the
            // while condition fails, and the last line restores 0.
            int endLevel = ++this.loopLevel;
            while (endLevel == this.loopLevel) {
                ExecuteProcedure(procedure);
            }
            this.loopLevel = endLevel -1;
         }

        /// <summary>
        /// Leaves the operand on the stack and marks it executable. The Peek result is cast to
        /// PsArray, so a non-array operand here causes a null dereference.
        /// </summary>
        void ExecuteOnly() {
            (operandStack.Peek() as PsArray).IsExecutable = true;
        }

         /// <summary>
         /// Pops the procedure first and then the count, which are the reverse of their push order.
         /// A count of zero or less runs the body no times, and exit ends the repetitions early.
         /// </summary>
         private void Repeat() {
            PsArray procedure = operandStack.Pop() as PsArray;
            PsInteger times = operandStack.Pop() as PsInteger;
            if (procedure == null || times == null) {
                throw new Exception("Incorrect using of operator REPEAT");
            }                        
            int endLevel = ++this.loopLevel;
            for (int count = (int)times.AsInt, i = 0; i < count && endLevel == this.loopLevel; i++) {
                ExecuteProcedure(procedure);
            }
            this.loopLevel = endLevel - 1;
         }
        
        /// <summary>
        /// Only lowers the counter. The enclosing loop operator and every ExecuteProcedure call
        /// under it see the mismatch and stop. Outside any loop it still lowers the counter, which
        /// ends any running procedure whose recorded level no longer matches.
        /// </summary>
        void Exit() {
            this.loopLevel--;
        }
        
        /// <summary>
        /// Pushes each element and then runs the procedure. Dictionaries push a name for the key
        /// and then its value. Strings push a one-character PsString per character rather than a
        /// character code. The data operand is popped before the procedure is validated, so both
        /// are gone when the exception is thrown.
        /// </summary>
        void ForAll() {
            PsArray proc = operandStack.Pop() as PsArray;
            ICloneableFontItem data = operandStack.Pop();
            if (proc == null) {
                throw new Exception("Incorrect using of operator FORALL");
            }

            int endLevel = ++this.loopLevel;
            switch (data.Type) {
                case PdfObjectType.Array: {
                        PsArray array = (PsArray)data;
                        for (int i = 0, len = array.Count; i < len; i++) {
                            // The check is made per element, so after an exit the rest of the
                            // array is walked without pushing or running anything.
                            if (endLevel == loopLevel) {
                                operandStack.Push(array[i]);
                                ExecuteProcedure(proc);
                            }
                        }
                    }
                    break;
                case PdfObjectType.Dictionary: {
                    PsDictionary table = (PsDictionary)data;
                    // Keys come out in whatever order the dictionary's Keys collection enumerates
                    // them.
                    foreach (object key in table.Keys) {
                        if (endLevel == loopLevel) {
                            operandStack.Push(new PsName(key.ToString()));
                            operandStack.Push(table[key.ToString()]);
                            ExecuteProcedure(proc);
                        }
                    }
                }
                break;

                case PdfObjectType.String: {
                    string data2 = data.ToString();
                    for (int i = 0; i < data2.Length && endLevel == loopLevel; i++) {
                            operandStack.Push(new PsString(data2.Substring(i, 1)));
                            ExecuteProcedure(proc);
                    }
                }
                break;


                default:
                    throw new Exception("Incorrect using of operator FORALL");
            }
            this.loopLevel = endLevel - 1;
         }
                
        /// <summary>
        /// Two strings are compared with String.CompareTo, which uses the current culture. Two
        /// numbers are compared as doubles. Any other pairing throws.
        /// </summary>
        void Gt() {
            ICloneableFontItem right = operandStack.Pop();
            ICloneableFontItem left = operandStack.Pop();
            if (left.Type == PdfObjectType.String && right.Type == PdfObjectType.String) {
                bool res = left.ToString().CompareTo(right.ToString()) > 0;
                operandStack.Push(new PsBoolean(res));
            } else if (left is INumericObject && right is INumericObject) {
                bool res = (left as INumericObject).AsDouble > (right as INumericObject).AsDouble;
                operandStack.Push(new PsBoolean(res));
            } else {
                throw new Exception("Incorrect using of operator GT");
            }
        }

        /// <summary>
        /// Pushes the dictionary at index 1 of the dictionary stack, which is the local dictionary
        /// created in the constructor.
        /// </summary>
        void GlobalDict() {
            operandStack.Push(dictionaryStack[1]);
        }

        /// <summary>
        /// Pushes whatever systemdict holds under userdict. That is the global dictionary at index
        /// 2 unless the program has replaced the entry.
        /// </summary>
        void UserDict() {
            operandStack.Push(dictionaryStack[0]["userdict"]);
        }

         /// <summary>
         /// Searches from the current dictionary downward. On a hit it pushes that dictionary and
         /// true; on a miss it pushes only false, with no dictionary.
         /// </summary>
         private void Where() {
            PsName key = operandStack.Pop() as PsName;
            if (key == null) {
                throw new Exception("Incorrect using of operator WHERE");
            }                        
            int len = dictionaryStack.Count;
            for (int i = len-1; i >= 0; i--) {
                if (dictionaryStack[i].ContainsKey(key)) {
                    operandStack.Push(dictionaryStack[i]);
                    operandStack.Push(new PsBoolean(true));
                    return;
                }
            }
            operandStack.Push(new PsBoolean(false));
         }
                 
         /// <summary>
         /// Pushes a fresh six-element array [1 0 0 1 0 0] of integers. Every call returns a new
         /// array, so changing one result never changes another.
         /// </summary>
         private void IdentityMatrix() {
            PsArray matr = new PsArray(6, false);
            matr[0] = new PsInteger(1);
            matr[1] = new PsInteger(0);
            matr[2] = new PsInteger(0);
            matr[3] = new PsInteger(1);
            matr[4] = new PsInteger(0);
            matr[5] = new PsInteger(0);
            operandStack.Push(matr);
         }

         /// <summary>
         /// For a name, the looked-up value is run as a procedure whenever it is an array, whether
         /// or not it is marked executable. An undefined name pushes the shared null object instead
         /// of failing. Executable arrays run, and all other operands are handed back to Execute.
         /// </summary>
         private void Exec() {
            ICloneableFontItem command = operandStack.Pop();
            switch (command.Type) {
                case PdfObjectType.Name :
                    ICloneableFontItem cmd = LookupName(command as PsName);
                    if (cmd != null) {
                        if (cmd.Type == PdfObjectType.Array) {
                            ExecuteProcedure((PsArray)cmd);
                        } else {
                            Execute(cmd);
                        }
                    } else {
                        operandStack.Push(PsNull.Instance);
                    }
                break;
                
                case PdfObjectType.Array:
                    PsArray proc = (PsArray)command;
                    if (proc.IsExecutable) {
                        ExecuteProcedure(proc);
                    } else {
                        Execute(proc);
                    }
                break;
                
                default:
                    Execute(command);
                break;
            }
        }

         /// <summary>
         /// Accepts only an integer equal to the fixed constant and throws otherwise. Each
         /// successful call pushes a new empty dictionary, so entries stored in it are not kept
         /// between calls.
         /// </summary>
         private void InternalDict() {
            PsInteger password = operandStack.Pop() as PsInteger;
            if (password == null || password.Value != 1183615869) {
                throw new Exception("Incorrect using of operator INTERNALDICT");
            } else {
                operandStack.Push(new PsDictionary());
            }
         }

        /// <summary>
        /// Pushes the dictionary stored under errordict in systemdict. It is not on the dictionary
        /// stack, so names defined in it are never found by lookup.
        /// </summary>
        void ErrorDict() {
            operandStack.Push(dictionaryStack[0]["errordict"]);
        }

         /// <summary>
         /// Booleans are inverted. Integers get a bitwise complement by XOR with 0xFFFFFFFF and
         /// truncation to int; for example 5 becomes -6 and 0 becomes -1. Any other type throws.
         /// </summary>
         private void Not() {
            ICloneableFontItem operand = operandStack.Pop();
            switch (operand.Type) {
                case PdfObjectType.Boolean:
                    if ((operand as PsBoolean).Value) {
                        operandStack.Push(new PsBoolean(false));
                    } else {
                        operandStack.Push(new PsBoolean(true));
                    }
                    break;
                case PdfObjectType.Integer:
                    int val = (int)(((PsInteger)operand).AsInt ^ 0xFFFFFFFF);
                    operandStack.Push(new PsInteger(val));
                    break;
                default:
                    throw new Exception("Incorrect using of operator NOT");
            }
         }
         
         /// <summary>
         /// Pops the key first, then the dictionary. A non-dictionary container or a non-name key
         /// yields false instead of an error. A key stored with a null value also counts as
         /// unknown.
         /// </summary>
         private void Known() {
            ICloneableFontItem key = operandStack.Pop();
            ICloneableFontItem dictionary = operandStack.Pop();
            
            if (dictionary.Type != PdfObjectType.Dictionary || key.Type != PdfObjectType.Name) {
                operandStack.Push(new PsBoolean(false));
                return;
            }
            
            if ((dictionary as PsDictionary)[(key as PsName).Value] != null) {
                operandStack.Push(new PsBoolean(true));
            } else {
                operandStack.Push(new PsBoolean(false));
            }
         }
         
         /// <summary>
         /// Creates a string of that many spaces. readstring later uses only its length to decide
         /// how many bytes to read.
         /// </summary>
         private void NewString() {
            INumericObject length = (INumericObject)operandStack.Pop();
            string temp = new string(' ', (int)length.AsInt);
            operandStack.Push(new PsString(temp));
         }

         /// <summary>
         /// Two integers give a PsInteger built from the long product. Any real operand makes the
         /// result real; for example, 3 2.5 mul pushes 7.5.
         /// </summary>
         private void Mul() {
            INumericObject right = (INumericObject)operandStack.Pop();
            INumericObject left = (INumericObject)operandStack.Pop();
            if (right.Type == PdfObjectType.Integer && left.Type == PdfObjectType.Integer) {
                operandStack.Push(new PsInteger(left.AsLong * right.AsLong));
            } else {
                operandStack.Push(new PsReal(left.AsDouble * right.AsDouble));
            }
         }
         
         /// <summary>
         /// The operand below the top is the minuend; for example, 10 3 sub pushes 7. The result is
         /// real as soon as either operand is real.
         /// </summary>
         private void Sub() {
            INumericObject b = (INumericObject)operandStack.Pop();
            INumericObject a = (INumericObject)operandStack.Pop();
            if (b.Type == PdfObjectType.Integer && a.Type == PdfObjectType.Integer) {
                operandStack.Push(new PsInteger(a.AsLong - b.AsLong));
            } else {
                operandStack.Push(new PsReal(a.AsDouble - b.AsDouble));
            }
         }

         /// <summary>
         /// Numbers are truncated through AsInt. Strings are parsed with int.Parse, which throws a
         /// FormatException for text such as 3.5 or letters.
         /// </summary>
         private void Cvi() {
            ICloneableFontItem val = operandStack.Pop();
            switch (val.Type) {
                case PdfObjectType.Integer:
                case PdfObjectType.Real:
                    operandStack.Push(new PsInteger((int)((INumericObject)val).AsInt));
                    break;
                case PdfObjectType.String:
                    operandStack.Push(new PsInteger(int.Parse(val.ToString())));
                    break;
                default:
                    throw new Exception("Incorrect using of operator CVI");
            }
         }
         
         /// <summary>
         /// The buffer is only type-checked. The result is a new string sized to the text and is
         /// not written into the buffer. Reals are formatted with double.ToString in the current
         /// culture, and unsupported types yield the text --nostringval--.
         /// </summary>
         private void Cvs() {
            ICloneableFontItem buffer = operandStack.Pop();
            ICloneableFontItem val = operandStack.Pop();

            if(buffer.Type != PdfObjectType.String) {
                throw new Exception("Incorrect using of operator CVS");
            }
            
            PsString result;
            switch (val.Type) {
                case PdfObjectType.Name:
                case PdfObjectType.Boolean:
                case PdfObjectType.String:
                    result = new PsString(val.ToString());
                    break;
                case PdfObjectType.Integer:
                    int intval = (int)((PsInteger)val).AsInt;
                    result = new PsString(intval.ToString());
                    break;
                case PdfObjectType.Real:
                    double doubleval = ((PsReal)val).AsDouble;
                    result = new PsString(doubleval.ToString());
                    break;
                default:
                    result = new PsString("--nostringval--");
                    break;
            }
            operandStack.Push(result);
         }

         /// <summary>
         /// Only arrays are changed, and they stay on the stack. Other operands are left exactly as
         /// they were.
         /// </summary>
         private void Cvx() {
            if ((operandStack.Peek()).Type == PdfObjectType.Array) {
                ((PsArray)operandStack.Peek()).IsExecutable = true;
            }
         }
         
         /// <summary>
         /// Pops the buffer, then pops and discards the file operand. It reads as many bytes as the
         /// buffer's length from the current lexer, not from the popped object, and always pushes
         /// true after the data. For example, currentfile 100 string readstring pushes the next 100
         /// bytes of the active source.
         /// </summary>
         private void ReadString() {
            ICloneableFontItem buffer = operandStack.Pop();
            if(buffer.Type != PdfObjectType.String) {
                throw new Exception("Incorrect using of operator READSTRING");
            }
            string data = ((PsString)buffer).Value;
            operandStack.Pop();
            operandStack.Push(new PsString(lexer.GetBytes(data.Length)));
            operandStack.Push(new PsBoolean(true));
      
         }

        /// <summary>
        /// Two integers give a PsInteger of their long sum; if either is real the sum is a PsReal.
        /// </summary>
        private void Add() {
            INumericObject right = (INumericObject)operandStack.Pop();
            INumericObject left = (INumericObject)operandStack.Pop();
            if (left.Type == PdfObjectType.Integer && right.Type == PdfObjectType.Integer) {
                operandStack.Push(new PsInteger(left.AsLong + right.AsLong));
            } else {
                operandStack.Push(new PsReal(left.AsDouble + right.AsDouble));
            }
        }
        
         /// <summary>
         /// a is the top operand and b the one beneath it, so the test is b &lt;= a. For example, 2
         /// 3 le pushes true. Strings use culture-aware CompareTo, and any other pairing throws.
         /// </summary>
         private void Le() {
            ICloneableFontItem a = operandStack.Pop();
            ICloneableFontItem b = operandStack.Pop();
            
            if (b.Type == PdfObjectType.String && a.Type == PdfObjectType.String) {
                bool res = b.ToString().CompareTo(a.ToString()) <= 0;
                operandStack.Push(new PsBoolean(res));
            } else if (b is INumericObject && a is INumericObject) {
                bool res = (b as INumericObject).AsDouble <= (a as INumericObject).AsDouble;
                operandStack.Push(new PsBoolean(res));
            } else {
                throw new Exception("Incorrect using of operator LE");
            }
         }
         
         void SystemDict() {
            operandStack.Push(dictionaryStack[0]);
         }

         /// <summary>
         /// Needs the PsStream produced by currentfile. The decrypted stream is rewound and run to
         /// its end by a nested Run before control returns to the outer lexer.
         /// </summary>
         void Eexec() {
            PsStream stm = operandStack.Pop() as PsStream;
            if (stm == null) {
                throw new Exception("Invalid argument found. Stream expected");
            }
            Stream stream = Type1FontDecoder.DecryptEexecStream(stm);
            stream.Seek(0, SeekOrigin.Begin);
            Run(new PostScriptLexer(stream));
         }
         
         /// <summary>
         /// Pops the value, then the key, then the container. Arrays take integer indexes and
         /// dictionaries take name keys stored under the name's string. A null container consumes
         /// all three operands and stores nothing.
         /// </summary>
         private void Put() {
            ICloneableFontItem value = operandStack.Pop();
            ICloneableFontItem key = operandStack.Pop();
            ICloneableFontItem val = operandStack.Pop();
            switch (val.Type) {
                case PdfObjectType.Array:
                    if (key.Type != PdfObjectType.Integer) {
                        throw new Exception("Incorrect using of operator PUT");
                    }
                    (val as PsArray)[(int)(key as PsInteger).AsInt] = value;
                    break;
                case PdfObjectType.Dictionary:
                    if (key.Type != PdfObjectType.Name) {
                        throw new Exception("Incorrect using of operator PUT");
                    }
                    (val as PsDictionary)[(key as PsName).Value] = value;
                    break;
                case PdfObjectType.String:
                    if (key.Type != PdfObjectType.Integer) {
                        throw new Exception("Incorrect using of operator PUT");
                    }
                    string str = (val as PsString).Value;
                    int index = (int)(key as PsInteger).AsInt;
                    int newchar = (int)(value as PsInteger).AsInt;
                    str = str.Substring(0, index) + ((char)newchar) + str.Substring(index + 1, str.Length - index - 1);
                    val = new PsString(str);
                    break;
                case PdfObjectType.Null:
                    break;
                default:
                    throw new Exception("Incorrect using of operator PUT");
            }
         }
                 
         /// <summary>
         /// The operand stays on the stack, so a sequence such as ... noaccess def still finds the
         /// object to define.
         /// </summary>
         private void NoAccess() {
            // ignore
         }
         
         private void Pop() {
            operandStack.Pop();
         }

         /// <summary>
         /// Like noaccess, this leaves the object on the stack for the next operator.
         /// </summary>
         private void ReadOnly() {
            // ignore
         }

         /// <summary>
         /// Pops the operand, casts it to Stream and seeks to its end, so further reads from that
         /// stream return no data.
         /// </summary>
         private void CloseFile() {
            object file = operandStack.Pop();
            ((Stream)file).Seek(0, SeekOrigin.End);
         }
         
         /// <summary>
         /// The mark is a PsName whose value is the mark operator's string, which cleartomark
         /// recognises. It is not the Mark object type that ends Run.
         /// </summary>
         private void Mark() {
            operandStack.Push(new PsName(StandardEncodings.Operators.Mark)); 
         }
         
         /// <summary>
         /// Pops items up to and including the mark. With no mark on the stack, Stack.Pop
         /// eventually throws InvalidOperationException.
         /// </summary>
         private void ClearToMark() {
            bool isContinue = true;
            while (isContinue) {
                ICloneableFontItem item = operandStack.Pop();
                if (item.Type == PdfObjectType.Name && (item as PsName).Value == StandardEncodings.Operators.Mark) {
                    isContinue = false;
                }
            }
         }
         
         /// <summary>
         /// Operands are key, value and category, with the category on top. The category table is
         /// created on first use, and the value is pushed back. For example, /F fontdict /Font
         /// defineresource stores fontdict at resources Font, key F.
         /// </summary>
         private void DefineResource() {
            ICloneableFontItem category = operandStack.Pop();
            ICloneableFontItem val = operandStack.Pop();
            ICloneableFontItem key = operandStack.Pop();
            PsDictionary table = (resources[(category as PsName).Value]) as PsDictionary;
            if (table == null) {
                table = new PsDictionary();
                resources[(category as PsName).Value] = table;
            }
            table[(key as PsName).Value] = val;
            operandStack.Push(val);
        }

         /// <summary>
         /// Throws when no Font category exists yet, when the operand is not a name, or when no
         /// font was stored under that name.
         /// </summary>
         private void FindFont() {
            ICloneableFontItem fontName = operandStack.Pop();
            PsDictionary fonts = resources["Font"] as PsDictionary;
            if (fonts == null || fontName.Type != PdfObjectType.Name) {
                throw new Exception("Incorrect using of operator FINDFONT");
            }
            ICloneableFontItem val = fonts[(fontName as PsName).Value];
            if (val == null) {
                throw new Exception("Incorrect using of operator FINDFONT");
            }
            operandStack.Push(val);
         }

         /// <summary>
         /// A missing category or key pushes a new empty dictionary instead of raising an error, so
         /// later code always receives a dictionary.
         /// </summary>
         private void FindResource() {
            ICloneableFontItem category = operandStack.Pop();
            ICloneableFontItem key = operandStack.Pop();
            PsDictionary table = resources[(category as PsName).Value ] as PsDictionary;
            ICloneableFontItem resource = null;

            if (table == null) {
                resource = new PsDictionary();
            } else {
                resource = table[(key as PsName).Value];
            }

            if (resource == null) {
                resource = new PsDictionary();
            }
            operandStack.Push(resource);
        }

         /// <summary>
         /// Pops the procedure, limit, increment and initial value. Each pass pushes the control
         /// value through Execute and then runs the body. Whole values are pushed as PsInteger and
         /// others as PsReal; for example, 0 0.5 1 pushes 0, 0.5 and 1 in turn. A zero step takes
         /// the ascending branch and repeats until exit when the start is at or below the limit.
         /// </summary>
         private void For() {
            PsArray array = operandStack.Pop() as PsArray;
            INumericObject limit = operandStack.Pop() as INumericObject;
            INumericObject increment = operandStack.Pop() as INumericObject;
            INumericObject initial = operandStack.Pop() as INumericObject;
            if (array == null || limit == null || increment == null || initial == null) {
                throw new Exception("Incorrect using of operator FOR");
            }

            double begin = initial.AsDouble;
            double step = increment.AsDouble;
            double end = limit.AsDouble;

            loopLevel++;
            int endLevel = loopLevel;
            double inductVar;
            object inductObj;
            // Ascending and zero steps stop once the value passes above the limit; negative steps
            // stop once it drops below the limit.
            if (step >= 0) {
                
                for (inductVar = begin; inductVar <= end && endLevel == loopLevel; inductVar += step) {
                    if (inductVar.Equals(Math.Floor(inductVar))) {
                        inductObj = new PsInteger((int)inductVar);
                    } else {
                        inductObj = new PsReal(inductVar);
                    }
                    Execute((ICloneableFontItem)inductObj);
                    ExecuteProcedure(array);
                }
            } else {
                for (inductVar = begin; inductVar >= end && endLevel == loopLevel; inductVar += step) {
                    if (inductVar.Equals(Math.Floor(inductVar))) {
                        inductObj = new PsInteger((int)inductVar);
                    } else {
                        inductObj = new PsReal(inductVar);
                    }
                    Execute((ICloneableFontItem)inductObj);
                    ExecuteProcedure(array);
                }
            }
            this.loopLevel = endLevel - 1;
         }

         /// <summary>
         /// Pops the key, then the container. Arrays take integer indexes, dictionaries take name
         /// keys, and strings return the character code as an integer; for example, (AB) 1 get
         /// pushes 66. A missing entry is pushed as the shared null object.
         /// </summary>
         private void Get() {

            ICloneableFontItem key = operandStack.Pop();
            ICloneableFontItem data = operandStack.Pop();

            ICloneableFontItem res;

            switch (data.Type) {
                case PdfObjectType.Array:
                    if (key.Type != PdfObjectType.Integer) {
                        throw new Exception("Incorrect using of operator GET");
                    }
                    res = (data as PsArray)[(key as PsInteger).AsInt];
                    break;
                case PdfObjectType.Dictionary:
                    if (key.Type != PdfObjectType.Name) {
                        throw new Exception("Incorrect using of operator GET");
                    }
                    res = (data as PsDictionary)[(key as PsName).Value];
                    break;
                case PdfObjectType.String:
                    if (key.Type != PdfObjectType.Integer) {
                        throw new Exception("Incorrect using of operator GET");
                    }
                    char c = (data as PsString)[(key as PsInteger).AsInt];
                    res = new PsInteger(c);
                    break;
                default:
                    throw new Exception("Incorrect using of operator GET");
            }

            if (res == null) {
                res = PsNull.Instance;
            }
            operandStack.Push(res);
         }

         
         /// <summary>
         /// Stores the dictionary in the Font resource category under the key's string, creating
         /// the category if needed, and pushes the font back for a following def or pop.
         /// </summary>
         private void DefineFont() {
            ICloneableFontItem font = operandStack.Pop();
            ICloneableFontItem key = operandStack.Pop();
            if (font.Type != PdfObjectType.Dictionary || key.Type != PdfObjectType.Name) {
                throw new Exception("Incorrect using of operator DEFINEFONT");
            }
            PsDictionary fonts = (resources["Font"]) as PsDictionary;
            if (fonts == null) {
                fonts = new PsDictionary();
                resources["Font"] = fonts;
            }

            fonts[(key as PsName).Value] = font;
            operandStack.Push(font);
         }
         
         /// <summary>
         /// The new array is non-executable and has the popped count as its size.
         /// </summary>
         private void NewArray() {
            PsInteger count = operandStack.Pop() as PsInteger;
            if (count == null) {
                throw new Exception("incorrect using of operator ARRAY");
            }
            operandStack.Push(new PsArray((int)count.AsInt, false));
         }
         
         /// <summary>
         /// The procedure stays on the stack unchanged, so names inside it are still resolved when
         /// it runs.
         /// </summary>
         private void Bind() {
         }

         /// <summary>
         /// n index copies the item n places below the top, where 0 is the top itself; for example,
         /// a b c 1 index leaves a b c b. The copy is the same object reference, not a clone.
         /// </summary>
         private void Index() {
            PsInteger index = operandStack.Pop() as PsInteger;
            if (index == null) {
                throw new Exception("Incorrect using of operator INDEX");
            }
            Stack<ICloneableFontItem> stack = new Stack<ICloneableFontItem>();
            for (int i = 0; i < index.AsInt; i++) {
                stack.Push(operandStack.Pop());
            }
            ICloneableFontItem tmp = operandStack.Peek();
            for (int i = 0; i < index.AsInt; i++) {
                operandStack.Push(stack.Pop());
            }
            operandStack.Push(tmp);
         }

        /// <summary>
        /// The condition is read as a PsBoolean and, when true, the procedure runs through
        /// ExecuteProcedure whatever its executable flag.
        /// </summary>
        void If() {
            ICloneableFontItem proc = operandStack.Pop();
            ICloneableFontItem cond = operandStack.Pop();
            if(cond.Type != PdfObjectType.Boolean && cond.Type != PdfObjectType.Array) {
                throw new Exception("Incorrect using of operator IF");
            }
            if ((cond as PsBoolean).Value) {
                ExecuteProcedure(proc as PsArray);
            }
        }

         /// <summary>
         /// Pops the false branch, then the true branch, then the condition, and requires a boolean
         /// and two arrays.
         /// </summary>
         private void IfElse() {
            ICloneableFontItem proc2 = operandStack.Pop();
            ICloneableFontItem proc1 = operandStack.Pop();
            ICloneableFontItem cond = operandStack.Pop();
            if (cond.Type != PdfObjectType.Boolean || proc1.Type != PdfObjectType.Array || proc2.Type != PdfObjectType.Array) {
                throw new Exception("Incorrect using of operator IFELSE");
            }
            if ((cond as PsBoolean).Value) {
                ExecuteProcedure(proc1 as PsArray);
            } else {
                ExecuteProcedure(proc2 as PsArray);
            }
         }
         
         /// <summary>
         /// Pushes the top of the dictionary stack, which is the same dictionary def writes to.
         /// </summary>
         void CurrentDict() {
            operandStack.Push(dictionaryStack[dictionaryStack.Count - 1]);
        }

        /// <summary>
        /// Wraps the active lexer's stream. Inside an eexec run that is the decrypted stream,
        /// because Run has swapped the lexer in.
        /// </summary>
        void CurrentFile() {
            operandStack.Push(new PsStream(lexer.Stream));
        }
         
         /// <summary>
         /// Pops the value first, then the name, and writes into the current dictionary; for
         /// example, /x 5 def stores 5 under x. A name already defined lower on the stack is
         /// shadowed, not overwritten.
         /// </summary>
         private void Def() {
            ICloneableFontItem val = operandStack.Pop();
            PsName name = operandStack.Pop() as PsName;
            if (name != null) {
                dictionaryStack[dictionaryStack.Count - 1][name] = val;
            } else {
                throw new Exception("Invalid object type");
            }
         }
         
        /// <summary>
        /// Pushes the same reference again, so a duplicated array or dictionary is shared by both
        /// stack entries.
        /// </summary>
        void dup() {
            operandStack.Push(operandStack.Peek());
        }
        
        void exch() {
           ICloneableFontItem first = operandStack.Pop();
            ICloneableFontItem second = operandStack.Pop();
        
            operandStack.Push(first);
            operandStack.Push(second);

        }
         
         /// <summary>
         /// Operands are n and j with j on top, and a negative j is first turned into the matching
         /// positive shift. For example, n=3, j=-1 becomes 2. With a b c on the stack the pops give
         /// [c,b,a], and the pushes take indexes 1, 0 and 2, leaving b c a. With j=1 the result is
         /// c a b. A zero count does nothing.
         /// </summary>
         private void roll() {
            object o2 = operandStack.Pop();
            object o1 = operandStack.Pop();
            if (!(o2 is PsInteger) || !(o1 is PsInteger)) {
                throw new Exception("Invalid 'roll' operand");
            }
            int shift = (int)((PsInteger)o2).AsInt;
            int size = (int)((PsInteger)o1).AsInt;
            if (size == 0) {
                return;
            }

            if (shift < 0) {
                shift += (-(shift / size) + 1) * size;
            }
            shift %= size;
            
            List<ICloneableFontItem> list = new List<ICloneableFontItem>(size);
            for(int i = 0; i < size; i++) {
                list.Add(operandStack.Pop());
            }
            for (int i = 1; i <= size; ++i) {
                operandStack.Push(list[(shift - i + size) % size]);
            }
         }

         /// <summary>
         /// Pushes a '{' name as a marker for EndProcedure and opens one level of procedure
         /// nesting.
         /// </summary>
         private void BeginProcedure() {
            operandStack.Push(new PsName("{"));
            procedureDepth++;
         }
         
         /// <summary>
         /// Pops back to the nearest '{' marker, inserting each item at the front so the elements
         /// keep source order. The result is an executable array pushed as data. An inner body
         /// closes first, so it becomes a single element of the outer one.
         /// </summary>
         private void EndProcedure() {
            PsArray procedure = new PsArray(true);
            bool isContinue = true;
            do {
                ICloneableFontItem name = operandStack.Pop();
                if (name.Type == PdfObjectType.Name && name.ToString() == "{") {
                    isContinue = false;
                }
                if (isContinue) {
                    procedure.Insert(0, name);
                }
            } while (isContinue);
            operandStack.Push(procedure);
            this.procedureDepth--;
         }

         /// <summary>
         /// Pushes the dictionary onto the dictionary stack, making it the target of later def
         /// calls.
         /// </summary>
         private void Begin() {
            ICloneableFontItem dictionary = operandStack.Pop();
            if (dictionary.Type == PdfObjectType.Dictionary) {
                dictionaryStack.Add(dictionary as PsDictionary);
            } else {
                throw new Exception("Invalid 'begin' operand");
            }
         }
         
         /// <summary>
         /// Removes the current dictionary, so the one below becomes the target of def again.
         /// </summary>
         private void End() {
            dictionaryStack.RemoveAt(dictionaryStack.Count - 1);
         }

         /// <summary>
         /// Discards the requested capacity and pushes an empty dictionary.
         /// </summary>
         private void Dict() {
            operandStack.Pop();
            operandStack.Push(new PsDictionary());
         }
         
         /// <summary>
         /// Pushes a '[' name as the marker EndArray searches for.
         /// </summary>
         private void BeginArray() {
            operandStack.Push(new PsName("["));
         }
         
         /// <summary>
         /// Collects everything above the nearest '[' marker into a non-executable array in source
         /// order. Names between the brackets were executed, or pushed unresolved, on the way in.
         /// </summary>
         private void EndArray() {
            PsArray array = new PsArray(false);
            bool isContinue = true;
            do {
                ICloneableFontItem name = operandStack.Pop();
                if (name.Type == PdfObjectType.Name && name.ToString() == "[") {
                    isContinue = false;
                }
                if (isContinue) {
                    array.Insert(0, name);
                }
            } while (isContinue);
            operandStack.Push(array);
         }
         
         /// <summary>
         /// The y value is on top and x beneath it. Both are truncated through AsInt before
         /// becoming the new current point.
         /// </summary>
         private void MoveTo() {
            INumericObject operand0 = (INumericObject)operandStack.Pop();
            INumericObject operand1 = (INumericObject)operandStack.Pop();
            graphics.MoveTo((int)operand1.AsInt, (int)operand0.AsInt);
         }

         /// <summary>
         /// Turns the absolute target into an offset from the current point. For example, from
         /// (10,20), 30 50 lineto adds a relative line of (20,30).
         /// </summary>
         private void LineTo() {
            int cy = (int)((INumericObject)operandStack.Pop()).AsInt - graphics.CurrentPoint.Y;
            int cx = (int)((INumericObject)operandStack.Pop()).AsInt - graphics.CurrentPoint.X;
            graphics.AddRelativeLine(cx, cy);
         }

        void Fill() {
            // ignore
        }

        void Clip() {
            // ignore
        }

        void Stroke() {
            // ignore
        }
         
         /// <summary>
         /// Closes the current subpath in the outline.
         /// </summary>
         private void ClosePath() {
            graphics.ClosePath();
         }
         
        /// <summary>
        /// Pops ury, urx, lly and llx and builds a rectangle whose size is the difference of the
        /// corners; for example, 0 -10 500 700 gives Rectangle(0,-10,500,710). Without graphics the
        /// operands are still consumed.
        /// </summary>
        private void SetBoundingBox() {
            int ury = (int)((INumericObject)operandStack.Pop()).AsInt;
            int urx = (int)((INumericObject)operandStack.Pop()).AsInt;
            int lly = (int)((INumericObject)operandStack.Pop()).AsInt;
            int llx = (int)((INumericObject)operandStack.Pop()).AsInt;
            
            if (graphics != null) {
                graphics.SetBounds(new Rectangle(llx, lly, urx - llx, ury - lly));
            }
        }
        
        /// <summary>
        /// setcachedevice takes wx wy llx lly urx ury. The top four form the bounding box, and the
        /// remaining two are then read as the width.
        /// </summary>
        void SetCacheDevice() {
            SetBoundingBox();
            SetCharWidth();
        }

         /// <summary>
         /// The four vertical-metric operands above the setcachedevice operands are popped and not
         /// used.
         /// </summary>
         private void SetCacheDevice2() {
            int vy = (int)((INumericObject)operandStack.Pop()).AsInt;
            int vx = (int)((INumericObject)operandStack.Pop()).AsInt;
            int w1y = (int)((INumericObject)operandStack.Pop()).AsInt;
            int w1x = (int)((INumericObject)operandStack.Pop()).AsInt;
            SetCacheDevice();
         }

        /// <summary>
        /// Pops the two width components, named end and then start, and passes only start to the
        /// outline.
        /// </summary>
        private void SetCharWidth() {
            int end = (int)((INumericObject)operandStack.Pop()).AsInt;
            int start = (int)((INumericObject)operandStack.Pop()).AsInt;
            if (graphics != null) {
                graphics.SetWidth(start);
            }
        }

        /// <summary>
        /// Integer form: the top n items are copied and pushed twice, restoring the originals and
        /// adding the copies, so a b c 2 copy leaves a b c b c. Array form: the top array is
        /// cleared, filled with the elements of the array below, and pushed. The elements are
        /// shared, not cloned.
        /// </summary>
        void Copy() {
            ICloneableFontItem count = operandStack.Pop();
            PsArray temp = new PsArray(false);
            switch (count.Type) {
                case PdfObjectType.Integer :
                    int val = (int)((PsInteger)count).AsInt;
                    for (int i = 0; i < val; i++) {
                        temp.Insert(0, operandStack.Pop());
                    }
                    for (int i = 0; i < val; i++) {
                        operandStack.Push(temp[i]);
                    }
                    for (int i = 0; i < val; i++) {
                        operandStack.Push(temp[i]);
                    }
                    break;
                case PdfObjectType.Array :
                    ICloneableFontItem data = operandStack.Pop();
                    (count as PsArray).Clear();
                    int len = (data as PsArray).Count;
                    for(int i = 0 ; i < len ; i++) {
                        (count as PsArray).Add((data as PsArray)[i]);
                    }
                    operandStack.Push(count as PsArray);
                    break;
                default:
                    throw new Exception("Incorrect using of operator COPY");
            };
        }

         /// <summary>
         /// Point.IsEmpty is true at (0,0), so a current point at the origin also raises this
         /// exception.
         /// </summary>
         private void RMoveTo() {
            if (graphics.CurrentPoint.IsEmpty) {
                throw new Exception("Incorrect using of operator RMOVETO 'Current point is undefined'");
            }
            INumericObject operand0 = (INumericObject)operandStack.Pop();
            INumericObject operand1 = (INumericObject)operandStack.Pop();
            graphics.MoveBy((int)operand1.AsInt, (int)operand0.AsInt);
         }
         
         /// <summary>
         /// The operands are passed straight through as the offset from the current point, after
         /// AsInt truncation.
         /// </summary>
         private void RLineTo() {
            if (graphics.CurrentPoint.IsEmpty) {
                throw new Exception("Incorrect using of operator RLINETO 'Current point is undefined'");
            }
            INumericObject operand0 = (INumericObject)operandStack.Pop();
            INumericObject operand1 = (INumericObject)operandStack.Pop();
            graphics.AddRelativeLine((int)operand1.AsInt, (int)operand0.AsInt);
         }
         
         /// <summary>
         /// Pushes x and then y of the outline's current point, with the same origin check as
         /// rmoveto.
         /// </summary>
         private void CurrentPoint() {
            Point currPos = graphics.CurrentPoint;
            if(currPos.IsEmpty) {
                throw new Exception("Incorrect using of operator CURRENTPOINT 'Current point is undefined'");
            }
            operandStack.Push(new PsInteger((int)graphics.CurrentPoint.X));
            operandStack.Push(new PsInteger((int)graphics.CurrentPoint.Y));
         }

         /// <summary>
         /// Converts absolute PostScript points into a chain of offsets: the first control point
         /// relative to the current point, the second relative to the first, and the end relative
         /// to the second. For example, from (10,10), 20 30 40 50 60 70 curveto gives (10,20),
         /// (20,20) and (20,20).
         /// </summary>
         private void CurveTo() {
            INumericObject y2 = (INumericObject)operandStack.Pop();
            INumericObject x2 = (INumericObject)operandStack.Pop();
            INumericObject y1 = (INumericObject)operandStack.Pop();
            INumericObject x1 = (INumericObject)operandStack.Pop();
            INumericObject y0 = (INumericObject)operandStack.Pop();
            INumericObject x0 = (INumericObject)operandStack.Pop();
            graphics.AddRelativeBezier(x0.AsInt - graphics.CurrentPoint.X, y0.AsInt - graphics.CurrentPoint.Y, x1.AsInt - x0.AsInt, y1.AsInt - y0.AsInt, x2.AsInt - x1.AsInt, y2.AsInt - y1.AsInt);
         }
         
         /// <summary>
         /// The first point is passed unchanged and each later point is differenced from the one
         /// before it. For example, 10 0 20 10 30 30 gives (10,0), (10,10) and (10,20).
         /// </summary>
         private void RCurveTo() {
            INumericObject y2 = (INumericObject)operandStack.Pop();
            INumericObject x2 = (INumericObject)operandStack.Pop();
            INumericObject y1 = (INumericObject)operandStack.Pop();
            INumericObject x1 = (INumericObject)operandStack.Pop();
            INumericObject y0 = (INumericObject)operandStack.Pop();
            INumericObject x0 = (INumericObject)operandStack.Pop();    
            graphics.AddRelativeBezier(x0.AsInt, y0.AsInt, x1.AsInt - x0.AsInt, y1.AsInt - y0.AsInt, x2.AsInt - x1.AsInt, y2.AsInt - y1.AsInt);
         }
         
         /// <summary>
         /// Resets the subpath start in the outline. Segments already added are not removed by this
         /// call.
         /// </summary>
         private void NewPath() {
            graphics.ResetSubpathStart();
         }
         
         /// <summary>
         /// After the two angles, the three remaining operands are passed to AddArc in the order
         /// they were pushed. The final false selects the drawing direction.
         /// </summary>
         private void Arc() {
            INumericObject angle2 = (INumericObject)operandStack.Pop();
            INumericObject angle1 = (INumericObject)operandStack.Pop();
            INumericObject y1 = (INumericObject)operandStack.Pop();
            INumericObject x1 = (INumericObject)operandStack.Pop();
            INumericObject r = (INumericObject)operandStack.Pop();
            graphics.AddArc(r.AsInt, x1.AsInt, y1.AsInt, angle1.AsDouble, angle2.AsDouble, false);
         }
         
         /// <summary>
         /// Same as arc except that it passes true for the direction flag.
         /// </summary>
         private void ArcN() {
            INumericObject angle2 = (INumericObject)operandStack.Pop();
            INumericObject angle1 = (INumericObject)operandStack.Pop();
            INumericObject y1 = (INumericObject)operandStack.Pop();
            INumericObject x1 = (INumericObject)operandStack.Pop();
            INumericObject r = (INumericObject)operandStack.Pop();
            graphics.AddArc(r.AsInt, x1.AsInt, y1.AsInt, angle1.AsDouble, angle2.AsDouble, true);
         }
         
         /// <summary>
         /// Adds the tangent arc and discards the four tangent-point outputs.
         /// </summary>
         private void Arct() {
            int radius = (int)((INumericObject)operandStack.Pop()).AsInt;
            int y2 = (int)((INumericObject)operandStack.Pop()).AsInt;
            int x2 = (int)((INumericObject)operandStack.Pop()).AsInt;
            int y1 = (int)((INumericObject)operandStack.Pop()).AsInt;
            int x1 = (int)((INumericObject)operandStack.Pop()).AsInt;
            int unused;
            graphics.AddTangentArc(x1, y1, x2, y2, radius, out unused, out unused, out unused, out unused);
         }
         
         /// <summary>
         /// Same as arct, but the tangent points are pushed in the order xt1, yt1, xt2, yt2.
         /// </summary>
         private void ArcTo() {
            int radius = (int)((INumericObject)operandStack.Pop()).AsInt;
            int y2 = (int)((INumericObject)operandStack.Pop()).AsInt;
            int x2 = (int)((INumericObject)operandStack.Pop()).AsInt;
            int y1 = (int)((INumericObject)operandStack.Pop()).AsInt;
            int x1 = (int)((INumericObject)operandStack.Pop()).AsInt;

            int xt1;
            int yt1;
            int xt2;
            int yt2;
            graphics.AddTangentArc(x1, y1, x2, y2, radius, out xt1, out yt1, out xt2, out yt2);
            operandStack.Push(new PsInteger(xt1));
            operandStack.Push(new PsInteger(yt1));
            operandStack.Push(new PsInteger(xt2));
            operandStack.Push(new PsInteger(yt2));
         }
         
        /// <summary>
        /// No graphics state is saved, so gsave and grestore only need to balance and never change
        /// the outline.
        /// </summary>
        void GSave() {

        }

        void GRestore() {

        }
         
         /// <summary>
         /// When the top operand is a number, one more value is popped and nothing is transformed.
         /// When it is a matrix array, the offsets are applied with
         /// System.Drawing.Drawing2D.Matrix.Translate and a new array is pushed in its place.
         /// </summary>
         private void Translate() {
            ICloneableFontItem param = operandStack.Pop();
            
            switch (param.Type) {
                case PdfObjectType.Integer:
                case PdfObjectType.Real:
                    int angle = (int)((INumericObject)operandStack.Pop()).AsInt;
                    break;
                case PdfObjectType.Array: {
                    int y = (int)((INumericObject)operandStack.Pop()).AsInt;
                    int x = (int)((INumericObject)operandStack.Pop()).AsInt;
                    Matrix matrix = (param as PsArray).ToMatrix();
                    matrix.Translate(x, y);
                    PsArray matr = PsArray.FromMatrix(matrix);
                    operandStack.Push(matr);
                    break; }
                default:
                    throw new Exception("Incorrect using of operator TRANSLATE");
            }
         }

         /// <summary>
         /// A numeric top operand is consumed and nothing else happens. For a matrix array, the
         /// angle beneath it is applied in degrees by Matrix.Rotate and the result is pushed as a
         /// new array.
         /// </summary>
         private void Rotate() {
            ICloneableFontItem param = operandStack.Pop();
            
            switch (param.Type) {
                case PdfObjectType.Integer:
                case PdfObjectType.Real:
                    break;
                case PdfObjectType.Array:
                    double angle2 = (operandStack.Pop() as INumericObject).AsDouble;
                    Matrix matrix = (param as PsArray).ToMatrix();
                    matrix.Rotate((float)angle2);
                    PsArray matr = PsArray.FromMatrix(matrix);
                    operandStack.Push(matr);
                    break;
                default:
                    throw new Exception("Incorrect using of operator ROTATE");
            }
         }
         
         /// <summary>
         /// The numeric form pops and discards one more value. The matrix form truncates both
         /// factors through AsInt before calling Matrix.Scale and pushes the result as a new array.
         /// </summary>
         private void Scale() {
            ICloneableFontItem param = operandStack.Pop();
            
            switch (param.Type) {
                case PdfObjectType.Integer:
                case PdfObjectType.Real:
                    int angle = (int)((INumericObject)operandStack.Pop()).AsInt;
                    break;
                case PdfObjectType.Array:
                    int dy = (int)((INumericObject)operandStack.Pop()).AsInt;
                    int dx = (int)((INumericObject)operandStack.Pop()).AsInt;
                    Matrix matrix = (param as PsArray).ToMatrix();
                    matrix.Scale(dx, dy);
                    PsArray matr = PsArray.FromMatrix(matrix);
                    operandStack.Push(matr);
                    break;
                default:
                    throw new Exception("Incorrect using of operator SCALE()");
            }
         }

         /// <summary>
         /// The operand is cast to PsInteger, so any other type throws InvalidCastException, and a
         /// negative value raises an exception. The width is not stored anywhere.
         /// </summary>
         private void SetLineWidth() {
            int value = (int)((PsInteger)operandStack.Pop()).AsInt;
            if (value < 0) {
                throw new Exception("Incorrect using of operator SETLINEWIDTH 'Incorrect int argument. It must be 0 or greater'");
            }
         }
         
         /// <summary>
         /// Always reports 1.0 because no line width is tracked.
         /// </summary>
         private void CurrentLineWidth() {
            operandStack.Push(new PsReal(1.0));
         }
         
         /// <summary>
         /// The cast requires a PsReal, and negative values are rejected. The limit is not stored.
         /// </summary>
         private void SetMiterLimit() {
            double value = ((PsReal)operandStack.Pop()).AsDouble;
            if (value < 0) {
                throw new Exception("Incorrect using of operator SETMITERLIMIT 'Incorrect int argument. It must be 1.0 or greater'");
            }
         }
         
         /// <summary>
         /// Reports a fixed 10 because setmiterlimit keeps nothing.
         /// </summary>
         private void CurrentMiterLimit() {
            double val = 10;
            operandStack.Push(new PsReal(val));
         }
         
         /// <summary>
         /// Only caps 0, 1 and 2 are accepted, and the accepted value is discarded.
         /// </summary>
         private void SetLineCap() {
            PsInteger val = (PsInteger)operandStack.Pop();
            switch (val.AsInt) {
                case 0:
                case 1:
                case 2:
                    break;
                default:
                    throw new Exception("Incorrect using of operator SETLINECAP 'Incorrect int argument. It must be 0, 1 or 2'");
            }
         }
         
         private void CurrentLineCap() {
            int lineCap = 0;
            operandStack.Push(new PsInteger(lineCap));
         }
         
         /// <summary>
         /// The cast only checks that the operand is an integer; the join style is dropped.
         /// </summary>
         private void SetLineJoin() {
            PsInteger value = (PsInteger)operandStack.Pop();
         }
         
         private void CurrentLineJoin() {
            int lineJoinTip = 0;
            operandStack.Push(new PsInteger(lineJoinTip));
         }
         
         /// <summary>
         /// The angle is in degrees and goes through AsInt before conversion to radians; for
         /// example, 90 sin pushes 1.0.
         /// </summary>
         private void Sin() {
            INumericObject angle = (INumericObject)operandStack.Pop();
            ICloneableFontItem ret = new PsReal(Math.Sin(angle.AsInt * Math.PI / 180));
            operandStack.Push(ret);
         }
         
         /// <summary>
         /// Same conversion as sin; for example, 60 cos pushes about 0.5.
         /// </summary>
         private void Cos() {
            INumericObject angle = (INumericObject)operandStack.Pop();
            ICloneableFontItem ret = new PsReal(Math.Cos(angle.AsInt * Math.PI / 180));
            operandStack.Push(ret);
         }
         
         /// <summary>
         /// Converts the popped array to a matrix and then drops it, so concat only consumes its
         /// operand.
         /// </summary>
         private void Concat() {
            ICloneableFontItem param = operandStack.Pop();
            Matrix matrix = (param as PsArray).ToMatrix();
         }

         /// <summary>
         /// Arrays and dictionaries are equal only when they are the same object. Booleans, reals
         /// and integers must share a type, so 1 and 1.0 compare unequal. Names and strings compare
         /// equal when their text matches, in either order.
         /// </summary>
         private void Eq() {
            ICloneableFontItem op2 = operandStack.Pop();
            ICloneableFontItem op1 = operandStack.Pop();

            switch (op1.Type) {

                case PdfObjectType.Dictionary:
                case PdfObjectType.Array:
                    operandStack.Push(new PsBoolean(op1 == op2));
                    break;

                case PdfObjectType.Boolean:
                    if (op2.Type == PdfObjectType.Boolean && ((op1 as PsBoolean).Value == (op2 as PsBoolean).Value)) {
                        operandStack.Push(new PsBoolean(true));
                    } else {
                        operandStack.Push(new PsBoolean(false));
                    }
                    break;

                case PdfObjectType.Real:
                    if (op2.Type == PdfObjectType.Real && ((op1 as PsReal).Value == (op2 as PsReal).Value)) {
                        operandStack.Push(new PsBoolean(true));
                    } else {
                        operandStack.Push(new PsBoolean(false));
                    }
                    break;

                case PdfObjectType.Integer:
                    if (op2.Type == PdfObjectType.Integer && ((op1 as PsInteger).Value == (op2 as PsInteger).Value)) {
                        operandStack.Push(new PsBoolean(true));
                    } else {
                        operandStack.Push(new PsBoolean(false));
                    }
                    break;

                case PdfObjectType.Null:
                    if ((int)op2.Type == 0) {
                        operandStack.Push(new PsBoolean(true));
                    } else {
                        operandStack.Push(new PsBoolean(false));
                    }
                    break;

                case PdfObjectType.Name:
                    if ((op2.Type == PdfObjectType.Name && ((op1 as PsName).Value == (op2 as PsName).Value)) ||
                                (op2.Type == PdfObjectType.String && ((op1 as PsName).Value == (op2 as PsString).Value))) {
                        operandStack.Push(new PsBoolean(true));
                    } else {
                        operandStack.Push(new PsBoolean(false));
                    }
                    break;

                case PdfObjectType.String:
                    if ((op2.Type == PdfObjectType.Name && ((op1 as PsString).Value == (op2 as PsName).Value)) ||
                                (op2.Type == PdfObjectType.String && ((op1 as PsString).Value == (op2 as PsString).Value))) {
                        operandStack.Push(new PsBoolean(true));
                    } else {
                        operandStack.Push(new PsBoolean(false));
                    }
                    break;

                default:
                    throw new Exception("Incorrect using of operator EQ 'Can't compare these objects'");
            }
         }
         
         /// <summary>
         /// Eq leaves a boolean, which Not then inverts in place.
         /// </summary>
         private void Ne() {
            Eq();
            Not();
         }
         
         /// <summary>
         /// Always pushes a real; for example, -3 abs gives 3.0.
         /// </summary>
         private void Abs() {
            INumericObject value = (INumericObject)operandStack.Pop();
            ICloneableFontItem ret = new PsReal(Math.Abs(value.AsDouble));
            operandStack.Push(ret);
         }
         
         /// <summary>
         /// Uses the same bottom-to-top lookup as LookupName, but an undefined name throws here,
         /// whereas exec pushes null.
         /// </summary>
         private void Load() {
            PsName param = (PsName)operandStack.Pop();
            int index = dictionaryStack.Count;
            ICloneableFontItem dict;
            ICloneableFontItem found = null;
            for (int i = 0; i < index; i++) {
                dict = dictionaryStack[i][param.Value];
                if (dict != null) {
                    found = dict;
                }
            }
            if (found == null) {
                throw new Exception("Incorrect using of operator LOAD 'PS error: undefined'");
            }
            operandStack.Push(found);
         }
         
         /// <summary>
         /// Pushes every element in order and then the array itself, as in [1 2] aload giving 1 2
         /// [1 2].
         /// </summary>
         private void Aload() {
            PsArray matrix = (PsArray)operandStack.Pop();
            for (int i = 0; i < matrix.Count; i++) {
                operandStack.Push(matrix.GetItem(i));
            }
            operandStack.Push(matrix);
         }
         
         /// <summary>
         /// Consumes the matrix without keeping it.
         /// </summary>
         private void SetMatrix() {
            PsArray matrix = (PsArray)operandStack.Pop();
         }
         
         /// <summary>
         /// Discards the matrix operand and pushes a new array built from an identity Matrix.
         /// </summary>
         private void CurrentMatrix() {
            operandStack.Pop();
            Matrix matrix = new Matrix();
            operandStack.Push(PsArray.FromMatrix(matrix));
         }
         
         /// <summary>
         /// Reals stay real and integers stay integer; other types throw.
         /// </summary>
         private void Neg() {
            ICloneableFontItem val = operandStack.Pop();
            switch (val.Type) {
                case PdfObjectType.Real:
                    operandStack.Push(new PsReal((val as PsReal).AsDouble * -1));
                    break;
                case PdfObjectType.Integer:
                    operandStack.Push(new PsInteger((val as PsInteger).AsInt * -1));
                    break;
                default:
                    throw new Exception("Incorrect using of operator NEG 'Invalid argument type'");
            }
         }
         
         /// <summary>
         /// Always divides as doubles and pushes a real; for example, 6 3 div gives 2.0. A zero
         /// divisor follows IEEE rules instead of throwing.
         /// </summary>
         private void Div() {
            INumericObject divisor = (INumericObject)operandStack.Pop();
            INumericObject dividend = (INumericObject)operandStack.Pop();
            operandStack.Push(new PsReal(dividend.AsDouble / divisor.AsDouble));
         }
         
         /// <summary>
         /// Pushes a '&lt;&lt;' name as the marker EndDictionary searches for.
         /// </summary>
         private void BeginDictionary() {
            operandStack.Push(new PsName("<<"));
         }
         
         /// <summary>
         /// Pops value and key pairs until the '&lt;&lt;' marker, so &lt;&lt; /A 1 /B 2 &gt;&gt;
         /// pops 2, /B, 1, /A. Each key must be a PsName or the cast throws.
         /// </summary>
         private void EndDictionary() {
            PsDictionary table = new PsDictionary();
            bool ex = true;
            do {
                ICloneableFontItem pre = operandStack.Pop();
                if (pre.Type == PdfObjectType.Name && pre.ToString() == "<<") {
                    ex = false;
                }
                if (ex) {
                    PsName key = (PsName)operandStack.Pop();
                    table.Add(key, pre);
                }
            } while (ex);
            operandStack.Push(table);
         }
         
         private void Flush() {
            // ignore
         }
         
         private void ShowPage() {
            // ignore
         }
         
         /// <summary>
         /// The cast checks that the operand is a boolean, and the setting is discarded.
         /// </summary>
         private void SetOverprint() {
            PsBoolean overprint = (PsBoolean)operandStack.Pop();
         }
         
         /// <summary>
         /// Reports false because overprint is never stored.
         /// </summary>
         private void CurrentOverprint() {
            operandStack.Push(new PsBoolean(false));
         }
         
         /// <summary>
         /// Pops the offset, which is cast to PsInteger, and then the dash array. Both are
         /// discarded.
         /// </summary>
         private void SetDash() {
            PsInteger count = (PsInteger)operandStack.Pop();
            PsArray array = (PsArray)operandStack.Pop();
         }
         
         /// <summary>
         /// Reports an empty dash array with offset 1.
         /// </summary>
         private void CurrentDash() {
            PsArray array = new PsArray(false);
            PsInteger length = new PsInteger(1);
            operandStack.Push(array);
            operandStack.Push(length);
         }

        /// <summary>
        /// Accepts a colour space name, or an array whose first element is a name, and ignores it.
        /// Any other operand throws.
        /// </summary>
        private void SetColorSpace() {
            ICloneableFontItem name = operandStack.Pop();
            switch (name.Type) {
                case PdfObjectType.Name: {
                    string value = (name as PsName).Value;
                    break;
                }
                case PdfObjectType.Array: {
                    PsArray array = (PsArray)name;
                    string value = (array.GetItem(0) as PsName).Value;
                    break;
                }
                default:
                    throw new Exception("Incorrect using of operator SETCOLORSPACE 'Incorrect parameters'");
            }
        }
         
         /// <summary>
         /// Always reports DeviceGray with its component count pushed as a real, whatever
         /// setcolorspace was given.
         /// </summary>
         private void CurrentColorSpace() {
            PsArray array = new PsArray(false);
            array.Add(new PsName(ColorSpaceTable.Name(ColorSpaceKind.DeviceGray)));
            array.Add(new PsReal(ColorSpaceTable.ComponentCount(ColorSpaceKind.DeviceGray)));
            operandStack.Push(array);
         }
         
         /// <summary>
         /// The colour space is fixed at DeviceGray, so a numeric operand is pushed back and
         /// consumed by SetGray. The other branches are not reached from here. A non-numeric
         /// operand throws.
         /// </summary>
         private void SetColor() {
            ICloneableFontItem param = (ICloneableFontItem)operandStack.Pop();
            switch (param.Type) {
                case PdfObjectType.Integer:
                case PdfObjectType.Real: {
                    ColorSpaceKind colorSpace = ColorSpaceKind.DeviceGray;
                    switch (colorSpace) {
                        case ColorSpaceKind.CIEBasedABC:
                        case ColorSpaceKind.CIEBasedA:
                        case ColorSpaceKind.CIEBasedDEF:
                        case ColorSpaceKind.CIEBasedDEFG:
                        case ColorSpaceKind.Separation:
                        case ColorSpaceKind.Indexed:
                        case ColorSpaceKind.DeviceN:
                        case ColorSpaceKind.Pattern:
                            break;

                        case ColorSpaceKind.DeviceCMYK:
                            operandStack.Push(param);
                            SetCmykColor();
                            break;

                        case ColorSpaceKind.DeviceGray:
                            operandStack.Push(param);
                            SetGray();
                            break;

                        case ColorSpaceKind.DeviceRGB:
                            operandStack.Push(param);
                            SetRgbColor();
                            break;

                        default:
                            throw new Exception("Incorrect using of operator SETCOLOR");
                    }
                    break;
                }
                default:
                    throw new Exception("Incorrect using of operator SETCOLOR 'Incorrect parameters'");
            }
         }
         
         // Pushes default values of color (for current Color Space) to the stack.
         private void CurrentColor() {
            // The component count comes from DeviceGray, so this pushes the matching number of
            // zeros.
            int componentCount = ColorSpaceTable.ComponentCount(ColorSpaceKind.DeviceGray);
            for (int i = 0; i < componentCount; i++) {
                operandStack.Push(new PsReal(0));
            }
         }

         /// <summary>
         /// Pops blue, green and red, which must be PsReal values, and clamps each through
         /// ColorMath.Clamp01. Nothing is stored.
         /// </summary>
         private void SetRgbColor() {
            double blue = ColorMath.Clamp01((double)((PsReal)operandStack.Pop()).AsDouble);
            double green = ColorMath.Clamp01((double)((PsReal)operandStack.Pop()).AsDouble);
            double red = ColorMath.Clamp01((double)((PsReal)operandStack.Pop()).AsDouble);
         }
         
         /// <summary>
         /// Pushes three components derived from byte 0, with no stored colour behind them.
         /// </summary>
         private void CurrentRgbColor() {
            operandStack.Push(new PsReal(ColorMath.FromByte(0)));
            operandStack.Push(new PsReal(ColorMath.FromByte(0)));
            operandStack.Push(new PsReal(ColorMath.FromByte(0)));
         }
         
         /// <summary>
         /// Pops k, y, m and c in reverse order and clamps each component. The values are not kept.
         /// </summary>
         private void SetCmykColor() {
            double koeff = ColorMath.Clamp01((double)((PsReal)operandStack.Pop()).AsDouble);
            double yellow = ColorMath.Clamp01((double)((PsReal)operandStack.Pop()).AsDouble);
            double magenta = ColorMath.Clamp01((double)((PsReal)operandStack.Pop()).AsDouble);
            double cyan = ColorMath.Clamp01((double)((PsReal)operandStack.Pop()).AsDouble);
         }
         
         /// <summary>
         /// Reports all four CMYK components as zero.
         /// </summary>
         private void CurrentCmykColor() {
            double cyan = 0;
            double magenta = 0;
            double yellow = 0;
            double koeff = 0;
            operandStack.Push(new PsReal(cyan));
            operandStack.Push(new PsReal(magenta));
            operandStack.Push(new PsReal(yellow));
            operandStack.Push(new PsReal(koeff));
         }
         
         /// <summary>
         /// Accepts any numeric operand, clamps it and then discards it.
         /// </summary>
         private void SetGray() {
            double gray = ColorMath.Clamp01(((INumericObject)operandStack.Pop()).AsDouble);
         }
         
         /// <summary>
         /// Reports gray 0, because setgray stores nothing.
         /// </summary>
         private void CurrentGray() {
            double val = 0;
            operandStack.Push(new PsReal(val));
         }
         
        /// <summary>
        /// Consumes the flatness value only.
        /// </summary>
        void SetFlat() {
            operandStack.Pop();
        }
         
         /// <summary>
         /// Integers, reals, booleans and strings are pushed as Clone() results, while dictionaries
         /// and streams are pushed as the same object. An executable array runs only when no
         /// procedure is already running; inside a body it is pushed as an operand. Literal names
         /// push a new literal name. Comments and other types are ignored.
         /// </summary>
         public void Execute(ICloneableFontItem item) {
            switch (item.Type) {
                case PdfObjectType.Integer:
                case PdfObjectType.Real:
                case PdfObjectType.Boolean:
                case PdfObjectType.String:
                    operandStack.Push(item.Clone());
                    break;

                case PdfObjectType.Dictionary:
                case PdfObjectType.Stream:
                    operandStack.Push(item);
                    break;

                case PdfObjectType.Null:
                    operandStack.Push(PsNull.Instance);
                    break;

                case PdfObjectType.Array:
                    PsArray command = (PsArray)item;
                    if (command.IsExecutable && executionDepth == 0) {
                        ExecuteProcedure(command);
                    } else {
                        operandStack.Push(command);
                    }
                    break;


                case PdfObjectType.Name:
                    PsName name = (PsName)item;
                    if (name.IsLiteral) {
                        // The pushed name carries the same literal flag, so a later Execute of it
                        // pushes it again instead of resolving it.
                        operandStack.Push(new PsName(name.Value, true));
                        break;
                    } else {
                        ExecuteName(name);
                        break;
                    }
                default:
                    break;
            }
         }
         
         /// <summary>
         /// Path operators dereference this outline, so it must be set before Execute runs drawing
         /// code. It cannot affect the constructor's run, which finishes before any call to this
         /// method.
         /// </summary>
         public void SetGraphics(GlyphOutline graphics) {
            this.graphics = graphics;
         }
         
         /// <summary>
         /// Built once from the comments gathered during the constructor's run, and the same
         /// instance is returned afterwards.
         /// </summary>
         public Type1FontHeader Comments {
            get {
                if (header == null) {
                    header = new Type1FontHeader(comments);
                }
                return header;
            }
         }
         
         /// <summary>
         /// Returns the first value in the Font category by key order. If that category exists with
         /// no entries, the category table itself is returned. Without a Font category, the top of
         /// the operand stack is cast to a dictionary, and an empty stack throws
         /// InvalidOperationException.
         /// </summary>
         public PsDictionary GetFontDictionary() {
            PsDictionary fonts = resources["Font"] as PsDictionary;
            if (fonts != null) {
                foreach (PsName key in fonts.Keys) {
                    fonts = (PsDictionary)fonts[key];
                    break;
                }
                return fonts;
            }
            return (PsDictionary)operandStack.Peek();
         }
    }
}
