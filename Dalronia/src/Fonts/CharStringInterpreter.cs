namespace Dalronia.Fonts
{
    internal abstract class CharStringInterpreter
    {
        #region Enums, Delegates

        /// <summary>
        /// Selects which coordinate AddStems starts its running stem total from; only
        /// HorizontalStem and VerticalStem seed it from currentPoint, while the Hm kinds start from
        /// zero.
        /// </summary>
        private enum HintKind
        {
            HorizontalStem,
            VerticalStem,
            HorizontalStemHm,
            VerticalStemHm
        }

        /// <summary>
        /// Numbers handed to RunOtherSubr: Flex is 0, FlexStart 1, FlexPoint 2 and HintReplace 3,
        /// and the reserved entries run from 14 to 28. Any other number cast to this enum falls
        /// through to the default branch.
        /// </summary>
        private enum OtherSubrId
        {
            Flex,
            FlexStart,
            FlexPoint,
            HintReplace,

            Reserved14 = 14,
            Reserved15,
            Reserved16,
            Reserved17,
            Reserved18,
            Reserved19,
            Reserved20,
            Reserved21,
            Reserved22,
            Reserved23,
            Reserved24,
            Reserved25,
            Reserved26,
            Reserved27,
            Reserved28
        }

        /// <summary>
        /// Each registered operator takes no arguments and works only through the shared stack, the
        /// outline and the fields below.
        /// </summary>
        protected delegate void Operation ();

        #endregion Enums, Delegates

        #region Constants and Private fields

        /// <summary>
        /// Upper bound on operands held at once; PushNumber throws when a 49th value would be
        /// pushed.
        /// </summary>
        protected static readonly int StackCapacity = 48;
        /// <summary>
        /// CallSubr and CallGlobalSubr refuse to call once subrDepth reaches this, so at most ten
        /// interpreter levels can sit below the top-level one.
        /// </summary>
        private static readonly int MaxSubrDepth = 10;

        /// <summary>
        /// Zero for a top-level interpreter; a child built from a parent gets the parent's depth
        /// plus one.
        /// </summary>
        private int subrDepth;

        private int glyphIndex;
        private int stemCount;
        /// <summary>
        /// True until the first operator that may carry a leading width has run; the
        /// width-detection branches run only while it is set.
        /// </summary>
        private bool firstOperator = true;
        /// <summary>
        /// When set, those branches stop right after recording the width, and Run returns after the
        /// first operator that clears firstOperator.
        /// </summary>
        private bool widthOnly;
        internal IStemMetrics provider;
        protected GlyphOutline outline;
        /// <summary>
        /// Null for a top-level interpreter; CommitStemCount writes through it.
        /// </summary>
        private CharStringInterpreter parent; //the previous subroutine
        private System.Collections.Generic.List<string> codeStrings; //code strings
        /// <summary>
        /// Maps each debug tree node to a pair (index of the first outline segment, index of the
        /// last) produced by that node's operator; children share this same dictionary instance.
        /// </summary>
        private System.Collections.Generic.Dictionary<System.Windows.Forms.TreeNode, System.Drawing.Point> nodePositions = new System.Collections.Generic.Dictionary<System.Windows.Forms.TreeNode, System.Drawing.Point>();
        private bool collectCodeStrings; //Get the Charstring code string flag
        /// <summary>
        /// Segment index where the next recorded operator's range begins; ExecuteOperator advances
        /// it after each operator.
        /// </summary>
        private int codeStartIndex; //start index of the code string
        /// <summary>
        /// Node collection that new code-string nodes are added to; a child uses the child
        /// collection of the parent's last node, so a subroutine's lines nest under the call that
        /// entered it.
        /// </summary>
        private System.Windows.Forms.TreeNodeCollection debugNodes; //TreeNodeCollection object of the TreeView (for debug)

        #endregion Constants and Private fields

        #region Protected fields

        protected byte[] data;
        protected int position;
        /// <summary>
        /// Starts at (-1, 0), which differs from the (0, 0) that makes WidthPoint run the code.
        /// </summary>
        protected System.Drawing.Point widthPoint = new System.Drawing.Point(-1, 0);
        protected System.Drawing.Point currentPoint = new System.Drawing.Point(0, 0);
        /// <summary>
        /// Keyed by the operator code that Run builds: the lead byte times 256, plus the second
        /// byte for escaped operators.
        /// </summary>
        protected System.Collections.Generic.Dictionary<CffConstants.PathSegmentKind, Operation> operators = new System.Collections.Generic.Dictionary<CffConstants.PathSegmentKind, Operation>();
        /// <summary>
        /// Holds operands; RemoveFirst takes arguments in the order they were pushed, RemoveLast
        /// takes the most recent one.
        /// </summary>
        protected Dalronia.Collections.Deque<double> stack = new Dalronia.Collections.Deque<double>(StackCapacity);
        /// <summary>
        /// Values left by RunOtherSubr for LoadTransient to pop back onto the stack; children share
        /// the parent's instance.
        /// </summary>
        protected Dalronia.Collections.Deque<double> otherSubrResults = new Dalronia.Collections.Deque<double>();
        /// <summary>
        /// Storage read and written by StoreTransient and GetTransient, keyed by the double index
        /// popped from the stack.
        /// </summary>
        protected System.Collections.Generic.Dictionary<double, double> transientValues = new System.Collections.Generic.Dictionary<double, double>();

        #endregion Protected fields

        #region Protected and Internal methods

        /// <summary>
        /// Supplied by each subclass; it decodes one operand starting at position and must advance
        /// position past it.
        /// </summary>
        protected abstract double ReadNumber();

        /// <summary>
        /// Builds a top-level interpreter; outline stays null until Run is given one.
        /// </summary>
        public CharStringInterpreter(byte[] charString, int glyphIndex, IStemMetrics provider)
        {
            this.glyphIndex = glyphIndex;
            this.data = charString;
            this.provider = provider;
            this.RegisterOperators();
        }

        /// <summary>
        /// Builds a subroutine interpreter that shares the parent's stack, other-subroutine
        /// results, code strings and node map by reference, so operands pushed before a call are
        /// visible inside it and results flow back. stemCount is copied by value, which is why
        /// CommitStemCount exists.
        /// </summary>
        protected CharStringInterpreter(byte[] charString, int glyphIndex, CharStringInterpreter parent)
        {
            this.glyphIndex = glyphIndex;
            this.data = charString;
            this.outline = parent.outline;
            this.stemCount = parent.stemCount;
            this.provider = parent.provider;
            this.stack = parent.stack;
            this.otherSubrResults = parent.otherSubrResults;
            this.parent = parent;
            this.subrDepth = parent.subrDepth + 1;
            this.codeStrings = parent.codeStrings; //the same code string
            this.nodePositions = parent.nodePositions; //the same treenodes and start index
            this.collectCodeStrings = parent.collectCodeStrings; //Get the Charstring code string flag
            // With no debug tree on the parent, collection is turned off for the child, because
            // ExecuteOperator would otherwise index a null node collection after each operator.
            if (parent.debugNodes == null)
                this.collectCodeStrings = false;
            else
                this.debugNodes = parent.debugNodes[parent.debugNodes.Count - 1].Nodes;
            this.codeStartIndex = parent.codeStartIndex; //start index of the code string
            this.RegisterOperators ();
        }

        /// <summary>
        /// Factory for subroutine interpreters; any WeightClass other than Type1 or Type2 yields
        /// null.
        /// </summary>
        public static CharStringInterpreter Create(WeightClass type, byte[] charString, int glyphIndex, CharStringInterpreter parent)
        {
            switch (type)
            {
                case WeightClass.Type1:
                    return new Type1NumberReader(charString, glyphIndex, parent);
                case WeightClass.Type2:
                    return new Type2NumberReader(charString, glyphIndex, parent);
            }
            return null;
        }

        /// <summary>
        /// Factory for top-level interpreters with the same mapping; unknown kinds return null.
        /// </summary>
        public static CharStringInterpreter Create(WeightClass type, byte[] charString, int glyphIndex, IStemMetrics provider)
        {
            switch (type)
            {
                case WeightClass.Type1:
                    return new Type1NumberReader(charString, glyphIndex, provider);
                case WeightClass.Type2:
                    return new Type2NumberReader(charString, glyphIndex, provider);
            }
            return null;
        }

        #endregion Protected and Internal methods

        #region Private methods

        /// <summary>
        /// Stores the full point but passes only its X to the outline; no outline is needed when
        /// only the width is wanted.
        /// </summary>
        private void SetWidth(System.Drawing.Point width)
        {
            widthPoint = width;
            if (outline != null)
                outline.SetWidth(width.X);
        }

        /// <summary>
        /// Carries out an other-subroutine call whose number and argument count CallOtherSubr has
        /// already popped; the cases differ in how many arguments they take from the stack and what
        /// they leave in otherSubrResults.
        /// </summary>
        private void RunOtherSubr(OtherSubrId id, int argCount)
        {
            switch (id)
            {
                case CharStringInterpreter.OtherSubrId.Flex:
                    // Flex needs exactly three arguments, popped from the top as end Y, end X,
                    // then the flex height.
                    if (argCount != 3)
                        throw new System.Exception("Incorrect using SubRoutine number " + id);
                    int endY = (int)stack.RemoveLast();
                    int endX = (int)stack.RemoveLast();
                    int flexHeight = (int)stack.RemoveLast();
                    // Reads the points that FlexStart and seven FlexPoint calls collected: pairs
                    // 0-1 and 4-15, skipping entries 2 and 3. Fewer than sixteen collected values
                    // makes the indexing fail.
                    outline.AddDoubleCurve ((int)otherSubrResults[0], (int)otherSubrResults[1], (int)otherSubrResults[4], (int)otherSubrResults[5], (int)otherSubrResults[6], (int)otherSubrResults[7], (int)otherSubrResults[8], (int)otherSubrResults[9], (int)otherSubrResults[10], (int)otherSubrResults[11], (int)otherSubrResults[12], (int)otherSubrResults[13], (int)otherSubrResults[14], (int)otherSubrResults[15], flexHeight);
                    // Leaves only the end point, so two later LoadTransient calls push endY first
                    // and then endX.
                    otherSubrResults.Clear();
                    otherSubrResults.AddLast(endX);
                    otherSubrResults.AddLast(endY);
                    break;
                case CharStringInterpreter.OtherSubrId.FlexStart:
                    if (argCount != 0)
                        throw new System.Exception("Incorrect using SubRoutine number " + id);
                    // Starts a fresh flex sequence with the current outline point as its first
                    // pair.
                    otherSubrResults.Clear();
                    otherSubrResults.AddLast(outline.CurrentPoint.X);
                    otherSubrResults.AddLast(outline.CurrentPoint.Y);
                    break;
                case CharStringInterpreter.OtherSubrId.FlexPoint:
                    if (argCount != 0)
                        throw new System.Exception("Incorrect using SubRoutine number " + id);
                    // Appends without clearing, so the points of successive FlexPoint calls
                    // accumulate after the FlexStart pair.
                    otherSubrResults.AddLast(outline.CurrentPoint.X);
                    otherSubrResults.AddLast(outline.CurrentPoint.Y);
                    break;
                case CharStringInterpreter.OtherSubrId.HintReplace:
                    if (argCount != 1)
                        throw new System.Exception("Incorrect using SubRoutine number " + id);
                    // The single argument is moved into the results so a following LoadTransient
                    // returns it.
                    otherSubrResults.Clear();
                    otherSubrResults.AddLast(stack.RemoveLast());
                    break;
                case CharStringInterpreter.OtherSubrId.Reserved14:
                case CharStringInterpreter.OtherSubrId.Reserved15:
                case CharStringInterpreter.OtherSubrId.Reserved16:
                case CharStringInterpreter.OtherSubrId.Reserved17:
                case CharStringInterpreter.OtherSubrId.Reserved18:
                case CharStringInterpreter.OtherSubrId.Reserved19:
                case CharStringInterpreter.OtherSubrId.Reserved20:
                case CharStringInterpreter.OtherSubrId.Reserved21:
                case CharStringInterpreter.OtherSubrId.Reserved22:
                case CharStringInterpreter.OtherSubrId.Reserved23:
                case CharStringInterpreter.OtherSubrId.Reserved24:
                case CharStringInterpreter.OtherSubrId.Reserved25:
                case CharStringInterpreter.OtherSubrId.Reserved26:
                case CharStringInterpreter.OtherSubrId.Reserved27:
                case CharStringInterpreter.OtherSubrId.Reserved28:
                    // Reserved numbers do nothing, and their arguments stay on the stack.
                    break;
                default:
                    // Moves argCount values into the results in reverse pop order. For stack [a,
                    // b] with two arguments the results become [b, a], and two LoadTransient calls
                    // then restore a then b.
                    otherSubrResults.Clear();
                    for (int i = 0; i < argCount; i++)
                    {
                        otherSubrResults.AddLast(stack.RemoveLast());
                    }
                    break;
            }
        }

        /// <summary>
        /// stem hint actions
        /// </summary>
        private void AddStems(HintKind type)
        {
            // On the first operator an odd count means a leading width value. For example, five
            // values [w, y1, dy1, y2, dy2] give width w and two stems.
            if (firstOperator)
            {
                firstOperator = false;
                if (stack.Count % 2 == 1)
                {
                    SetWidth (new System.Drawing.Point((int)stack.RemoveFirst(), 0));
                }
                if (widthOnly)
                {
                    return;
                }
            }

            // Any odd leftover beyond the pairs is not consumed here.
            int pairCount = stack.Count / 2;
            // HintMask uses this running total to size its mask bytes.
            stemCount += pairCount;
            int itemCount = 0;
            if (type == HintKind.HorizontalStem)
            {
                itemCount = currentPoint.Y;
            }
            if (type == HintKind.VerticalStem)
            {
                itemCount = currentPoint.X;
            }

            for (int i = 0; i < pairCount; i++)
            {
                int start = (int)stack.RemoveFirst();
                int extent = (int)stack.RemoveFirst();
                itemCount += start;

                itemCount += extent;
            }
        }

        /// <summary>
        /// Every operand read by Run passes through here, as do hint-mask bytes, so the 48-value
        /// limit covers both.
        /// </summary>
        protected void PushNumber(double value)
        {
            if (stack.Count >= StackCapacity)
                throw new System.Exception("Incorrect Charstring");
            stack.AddLast(value);
        }

        /// <summary>
        /// Casts the numeric code to the enum and uses its name; a code without a named member
        /// prints as its number.
        /// </summary>
        private string OperatorName(int op)
        {
            return ((CffConstants.PathSegmentKind)op).ToString();
        }

        private void AppendNumber(System.Text.StringBuilder builder, double value)
        {
            // Uses the current culture's number format, followed by a single space separator.
            builder.Append(value.ToString() + " ");
        }

        /// <summary>
        /// Dispatches one operator code; while collecting, it first records the operator name and
        /// its current operands, and afterwards records which outline segments it produced.
        /// </summary>
        protected void ExecuteOperator(int op)
        {
            if (collectCodeStrings)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < stack.Count; i++)
                {
                    AppendNumber(sb, stack[i]);
                }
                codeStrings.Add(OperatorName(op) + " " + sb.ToString());

                if (debugNodes != null)
                {
                    // The node is added before the action runs, so a subroutine child called by
                    // the action finds this node as the parent's last one and nests its own nodes
                    // under it.
                    debugNodes.Add(codeStrings[codeStrings.Count - 1]); //for debug
                }
            }

            Operation act = null;
            operators.TryGetValue((CffConstants.PathSegmentKind)op, out act);
            // An operator code with no registered action aborts interpretation.
            if (act == null)
                throw new System.Exception("Incorrect Charstring");
            act();

            if (collectCodeStrings)
            {
                // Records the segment range of this operator, including anything added by
                // subroutines it called. Example: with 3 segments before and 5 after, the pair is
                // (3, 4). An operator that adds none gives a pair whose end is below its start.
                nodePositions[debugNodes[debugNodes.Count - 1]] = new System.Drawing.Point(codeStartIndex, outline.Segments.Count - 1);
                codeStartIndex = outline.Segments.Count;
            }
        }
        #endregion Private methods

        #region Charstring operators and their actions

        /// <summary>
        /// Fills the dispatch table; each constructor calls it, so every instance, including
        /// subroutine children, has its own table bound to its own instance.
        /// </summary>
        protected void RegisterOperators()
        {
            operators[CffConstants.PathSegmentKind.Abs] = new Operation(Abs);
            operators[CffConstants.PathSegmentKind.Add] = new Operation(Add);
            operators[CffConstants.PathSegmentKind.And] = new Operation(And);
            operators[CffConstants.PathSegmentKind.NoOperation] = new Operation(NoOperation);
            operators[CffConstants.PathSegmentKind.CallGlobalSubr] = new Operation(CallGlobalSubr);
            operators[CffConstants.PathSegmentKind.CallOtherSubr] = new Operation(CallOtherSubr);
            operators[CffConstants.PathSegmentKind.CallSubr] = new Operation(CallSubr);
            operators[CffConstants.PathSegmentKind.CloseSegment] = new Operation(ClosePath);
            operators[CffConstants.PathSegmentKind.HintMaskImplicit] = new Operation(HintMaskImplicit);
            operators[CffConstants.PathSegmentKind.Div] = new Operation(Div);
            operators[CffConstants.PathSegmentKind.ClearStack] = new Operation(ClearStack);
            operators[CffConstants.PathSegmentKind.Pop] = new Operation(Pop);
            operators[CffConstants.PathSegmentKind.Dup] = new Operation(Dup);
            operators[CffConstants.PathSegmentKind.EndOfGlyph] = new Operation(EndChar);
            operators[CffConstants.PathSegmentKind.Eq] = new Operation(Eq);
            operators[CffConstants.PathSegmentKind.Exch] = new Operation(Exch);
            operators[CffConstants.PathSegmentKind.Flex] = new Operation(Flex);
            operators[CffConstants.PathSegmentKind.Flex1] = new Operation(Flex1);
            operators[CffConstants.PathSegmentKind.GetTransient] = new Operation(GetTransient);
            operators[CffConstants.PathSegmentKind.HFlex] = new Operation(HFlex);
            operators[CffConstants.PathSegmentKind.HFlex1] = new Operation(HFlex1);
            operators[CffConstants.PathSegmentKind.VerticalHorizontalCurve] = new Operation(VerticalHorizontalCurve);
            operators[CffConstants.PathSegmentKind.HintMask] = new Operation(HintMask);
            operators[CffConstants.PathSegmentKind.HorizontalLineTo] = new Operation(HorizontalLineTo);
            operators[CffConstants.PathSegmentKind.VerticalMoveToFirst] = new Operation(VerticalMoveToFirst);
            // Code StartOfGlyph runs HorizontalMoveTo, which takes a side bearing and a width.
            operators[CffConstants.PathSegmentKind.StartOfGlyph] = new Operation(HorizontalMoveTo);
            operators[CffConstants.PathSegmentKind.HorizontalStem] = new Operation(HorizontalStem);
            operators[CffConstants.PathSegmentKind.ConsumeHintYArgs] = new Operation(ConsumeHintYArgs);
            operators[CffConstants.PathSegmentKind.HintMaskOperator] = new Operation(HintMaskOperator);
            operators[CffConstants.PathSegmentKind.VerticalHorizontalCurves] = new Operation(VerticalHorizontalCurves);
            operators[CffConstants.PathSegmentKind.IfElse] = new Operation(IfElse);
            operators[CffConstants.PathSegmentKind.Index] = new Operation(Index);
            operators[CffConstants.PathSegmentKind.NoOperation3] = new Operation(NoOperation3);
            operators[CffConstants.PathSegmentKind.Mul] = new Operation(Mul);
            operators[CffConstants.PathSegmentKind.Neg] = new Operation(Neg);
            operators[CffConstants.PathSegmentKind.Not] = new Operation(Not);
            operators[CffConstants.PathSegmentKind.Or] = new Operation(Or);
            operators[CffConstants.PathSegmentKind.LoadTransient] = new Operation(LoadTransient);
            operators[CffConstants.PathSegmentKind.StoreTransient] = new Operation(StoreTransient);
            operators[CffConstants.PathSegmentKind.Random] = new Operation(Random);
            operators[CffConstants.PathSegmentKind.RelativeCurveLine] = new Operation(RelativeCurveLine);
            operators[CffConstants.PathSegmentKind.CommitStemCount] = new Operation(CommitStemCount);
            operators[CffConstants.PathSegmentKind.RelativeLineCurve] = new Operation(RelativeLineCurve);
            operators[CffConstants.PathSegmentKind.LineSegment] = new Operation(RelativeLineTo);
            operators[CffConstants.PathSegmentKind.MoveSegment] = new Operation(RelativeMoveTo);
            operators[CffConstants.PathSegmentKind.Roll] = new Operation(Roll);
            operators[CffConstants.PathSegmentKind.CurveSegment] = new Operation(RelativeCurveTo);
            operators[CffConstants.PathSegmentKind.MoveToWithWidth] = new Operation(MoveToWithWidth);
            operators[CffConstants.PathSegmentKind.SplitCurve] = new Operation(SplitCurve);
            operators[CffConstants.PathSegmentKind.SetCurrentPoint] = new Operation(SetCurrentPoint);
            operators[CffConstants.PathSegmentKind.Sqrt] = new Operation(Sqrt);
            operators[CffConstants.PathSegmentKind.NoOperation2] = new Operation(NoOperation2);
            operators[CffConstants.PathSegmentKind.Sub] = new Operation(Sub);
            operators[CffConstants.PathSegmentKind.HorizontalVerticalCurves] = new Operation(HorizontalVerticalCurves);
            operators[CffConstants.PathSegmentKind.VerticalLineTo] = new Operation(VerticalLineTo);
            operators[CffConstants.PathSegmentKind.VerticalMoveTo] = new Operation(VerticalMoveTo);
            operators[CffConstants.PathSegmentKind.VerticalStem] = new Operation(VerticalStem);
            operators[CffConstants.PathSegmentKind.ConsumeHintXArgs] = new Operation(ConsumeHintXArgs);
            operators[CffConstants.PathSegmentKind.CounterMask] = new Operation(CounterMask);
            operators[CffConstants.PathSegmentKind.HorizontalVerticalCurve] = new Operation(HorizontalVerticalCurve);
        }

        protected void HorizontalStem()
        {
            // Uses currentPoint.Y as the starting coordinate for the stem pairs.
            AddStems(CharStringInterpreter.HintKind.HorizontalStem);
        }

        protected void VerticalStem()
        {
            // Uses currentPoint.X as the starting coordinate for the stem pairs.
            AddStems(CharStringInterpreter.HintKind.VerticalStem);
        }

        protected void VerticalMoveTo()
        {
            if (firstOperator)
            {
                firstOperator = false;
                // On the first operator, more than one value means the extra leading one is the
                // width.
                if (stack.Count > 1)
                {
                    SetWidth (new System.Drawing.Point((int)stack.RemoveFirst(), 0));
                }
                if (widthOnly)
                {
                    return;
                }
            }
            // Closes any open subpath before starting the new one at a vertical offset.
            outline.ClosePath();
            outline.MoveBy(0, (int)stack.RemoveFirst());
            stack.Clear();
        }

        protected void RelativeLineTo()
        {
            // Consumes whole pairs; an odd trailing value is dropped by the Clear below.
            int pairCount = stack.Count / 2;
            for (int i = 0; i < pairCount; i++)
            {
                int x2, y2;
                x2 = (int)stack.RemoveFirst();
                y2 = (int)stack.RemoveFirst();
                outline.AddRelativeLine(x2, y2);
            }
            stack.Clear();
        }

        protected void HorizontalLineTo()
        {
            // Alternates horizontal and vertical segments, starting horizontal. For example, [10,
            // 20, 30] adds (10,0), (0,20), (30,0). The loop empties the stack itself.
            while (!stack.Empty)
            {
                outline.AddRelativeLine((int)stack.RemoveFirst(), 0);
                if (!stack.Empty)
                {
                    outline.AddRelativeLine(0, (int)stack.RemoveFirst());
                }
            }
        }

        protected void VerticalLineTo()
        {
            // Same alternation starting vertical: [10, 20] adds (0,10), then (20,0).
            while (!stack.Empty)
            {
                outline.AddRelativeLine(0, (int)stack.RemoveFirst());
                if (!stack.Empty)
                {
                    outline.AddRelativeLine((int)stack.RemoveFirst(), 0);
                }
            }
        }

        protected void RelativeCurveTo()
        {
            // Six values per curve; any remainder is discarded by the Clear below.
            int curveCount = stack.Count / 6;
            for (int i = 0; i < curveCount; i++)
            {
                int x1, y1, x2, y2, x3, y3;
                x1 = (int)stack.RemoveFirst();
                y1 = (int)stack.RemoveFirst();
                x2 = (int)stack.RemoveFirst();
                y2 = (int)stack.RemoveFirst();
                x3 = (int)stack.RemoveFirst();
                y3 = (int)stack.RemoveFirst();
                outline.AddRelativeBezier(x1, y1, x2, y2, x3, y3);
            }
            stack.Clear();
        }

        protected void ClosePath() //ClosePath
        {
            outline.ClosePath();
        }

        protected void CallSubr() // CallSubr
        {
            // Refuses deeper nesting before popping the subroutine number.
            if (subrDepth >= MaxSubrDepth)
                throw new System.Exception("Incorrect Charstring");
            int subrNumber = (int)stack.RemoveLast();
            // The subroutine number comes from the top of the stack, and the child runs with a
            // null outline so it keeps the outline copied from this interpreter.
            provider.GetSubroutine(subrNumber, glyphIndex, this).Run(null);
        }

        protected void CommitStemCount()
        {
            // A child's stemCount is a private copy, so this pushes the count back to the calling
            // interpreter; parent is null for a top-level interpreter.
            parent.stemCount = stemCount;
        }

        /// <summary>
        /// Takes two operands, side bearing first and then width. The side bearing becomes
        /// currentPoint.X, which EndChar and SplitCurve later use to offset the component glyphs.
        /// </summary>
        protected void HorizontalMoveTo()
        {
            currentPoint.X = (int)stack.RemoveFirst();
            currentPoint.Y = 0;
            SetWidth (new System.Drawing.Point((int)stack.RemoveFirst(), 0));
            // Set unconditionally, so width detection never runs again for this glyph.
            firstOperator = false;
            if (widthOnly)
            {
                return;
            }
            outline.MoveBy(currentPoint.X, currentPoint.Y);
            stack.Clear();
        }

        protected void EndChar()
        {
            if (firstOperator)
            {
                firstOperator = false;
                // Since && binds tighter than ||, a width is taken when there are one to three
                // values or any odd count. For example, 1 value is a width alone, 5 is a width
                // plus four component arguments, and 4 has no width.
                if (stack.Count > 0 && stack.Count < 4 || stack.Count % 2 == 1)
                {
                    SetWidth (new System.Drawing.Point((int)stack.RemoveFirst(), 0));
                }
                if (widthOnly)
                {
                    return;
                }
            }

            // Four remaining values (x, y, first code, second code) compose the glyph from two
            // other charstrings looked up by code.
            if (stack.Count >= 4)
            {
                int x1 = (int)stack.RemoveFirst();//x1
                int y1 = (int)stack.RemoveFirst();//y1
                int subNum1 = (int)stack.RemoveFirst();
                int subNum2 = (int)stack.RemoveFirst();

                CharStringInterpreter OtherSubPath = provider.GetCharStringByCode(subNum1);

                // Shifts back by the side bearing so the first component is drawn relative to the
                // origin instead of the current side bearing.
                outline.MoveBy(-currentPoint.X, -currentPoint.Y);
                OtherSubPath.Run(outline);

                CharStringInterpreter OtherSubPath1 = provider.GetCharStringByCode(subNum2);
                // Places the second component at the given offset plus currentPoint, which is
                // absolute, unlike the relative MoveBy above.
                outline.MoveTo(x1 + currentPoint.X, y1 + currentPoint.Y);
                OtherSubPath1.Run(outline);
            }
            outline.ClosePath();
            stack.Clear();
        }

        protected void NoOperation() //Reserved
        {
        }

        /// <summary>
        /// Processes stem pairs with no starting coordinate and no width handling beyond the
        /// first-operator rule.
        /// </summary>
        protected void HintMaskOperator()
        {
            AddStems(CharStringInterpreter.HintKind.HorizontalStemHm);
        }

        protected void HintMask()
        {
            // Values still on the stack are treated as a final set of vertical stem pairs before
            // the mask.
            if (stack.Count != 0)
            {
                AddStems(CharStringInterpreter.HintKind.VerticalStem);
            }
            // One mask bit per stem, rounded up to whole bytes. For example, 9 stems need 2 bytes
            // and 16 stems also need 2.
            byte maskLength = System.Convert.ToByte((System.Math.Ceiling((double)stemCount / (double)8)));
            // Throws if the mask would run past the end of the charstring.
            if (position + maskLength > data.Length)
                throw new System.Exception("Incorrect Charstring");
            for (int i = 0; i < maskLength; i++)
            {
                // Mask bytes come straight from the data, not through ReadNumber, and position is
                // advanced past them so Run resumes at the next operator.
                PushNumber(data[position]);
                position++;
            }

            int count = stack.Count;
            byte[] mask = new byte[count];
            // Takes the mask bytes back off the stack, leaving it empty for the next operator.
            for (int i = 0; i < count; i++)
            {
                mask[i] = (byte)(stack.RemoveFirst ());
            }
        }

        protected void HintMaskImplicit()
        {
            // Behaves the same as HintMask.
            HintMask();
        }

        protected void RelativeMoveTo()
        {
            if (firstOperator)
            {
                firstOperator = false;
                // On the first operator, three or more values mean the first one is the width.
                if (stack.Count > 2)
                {
                    SetWidth (new System.Drawing.Point((int)stack.RemoveFirst(), 0));
                }

                if (widthOnly)
                {
                    return;
                }
            }

            outline.ClosePath();
            // Arguments are dx then dy, because C# evaluates arguments left to right.
            outline.MoveBy((int)stack.RemoveFirst(), (int)stack.RemoveFirst());
            stack.Clear();
        }

        protected void VerticalMoveToFirst()
        {
            if (firstOperator)
            {
                firstOperator = false;
                // On the first operator, more than one value means the extra leading one is the
                // width.
                if (stack.Count > 1)
                {
                    SetWidth (new System.Drawing.Point((int)stack.RemoveFirst(), 0));
                }

                if (widthOnly)
                {
                    return;
                }
            }

            outline.ClosePath();
            // Despite the operator kind's name, the offset is applied on X.
            outline.MoveBy((int)stack.RemoveFirst(), 0);

            stack.Clear();
        }

        protected void CounterMask()
        {
            // Processes stem pairs with no starting coordinate.
            AddStems(CharStringInterpreter.HintKind.VerticalStemHm);
        }

        protected void RelativeCurveLine()
        {
            // All but the last two values form curves and the last two form a line. For example, 8
            // values give one curve and one line.
            int curveCount = (stack.Count - 2) / 6;
            for (int i = 0; i < curveCount; i++)
            {
                int x1, y1, x2, y2, x3, y3;

                x1 = (int)stack.RemoveFirst();
                y1 = (int)stack.RemoveFirst();
                x2 = (int)stack.RemoveFirst();
                y2 = (int)stack.RemoveFirst();
                x3 = (int)stack.RemoveFirst();
                y3 = (int)stack.RemoveFirst();
                outline.AddRelativeBezier(x1, y1, x2, y2, x3, y3);
            }

            outline.AddRelativeLine((int)stack.RemoveFirst(), (int)stack.RemoveFirst());

            stack.Clear();
        }

        protected void RelativeLineCurve()
        {
            // All but the last six values form lines, then one curve follows. For example, 10
            // values give two lines and a curve.
            int lineCount = (stack.Count - 6) / 2;
            for (int i = 0; i < lineCount; i++)
            {
                outline.AddRelativeLine((int)stack.RemoveFirst(), (int)stack.RemoveFirst());
            }
            int x1 = (int)stack.RemoveFirst();
            int y1 = (int)stack.RemoveFirst();
            int x2 = (int)stack.RemoveFirst();
            int y2 = (int)stack.RemoveFirst();
            int x3 = (int)stack.RemoveFirst();
            int y3 = (int)stack.RemoveFirst();
            outline.AddRelativeBezier(x1, y1, x2, y2, x3, y3);

            stack.Clear();
        }

        protected void HorizontalVerticalCurve()
        {
            // With an odd count the first curve takes five values: its x1 is the extra one, its
            // end is vertical, and its dx3 is zero.
            if (stack.Count % 2 == 1)
            {
                outline.AddRelativeBezier(
                    (int)stack.RemoveFirst(),
                    (int)stack.RemoveFirst(),
                    (int)stack.RemoveFirst(),
                    (int)stack.RemoveFirst(),
                    0,
                    (int)stack.RemoveFirst());
            }
            // Each later curve takes four values and starts and ends with zero X movement.
            while (stack.Count >= 4)
            {
                outline.AddRelativeBezier(
                    0,
                    (int)stack.RemoveFirst(),
                    (int)stack.RemoveFirst(),
                    (int)stack.RemoveFirst(),
                    0,
                    (int)stack.RemoveFirst());
            }
            stack.Clear();
        }

        protected void VerticalHorizontalCurve()
        {
            // With an odd count the first value is the first curve's dy1, and the next value
            // becomes its dx1.
            if (stack.Count % 2 == 1)
            {
                int first = (int)stack.RemoveFirst();
                outline.AddRelativeBezier(
                    (int)stack.RemoveFirst(),
                    first,
                    (int)stack.RemoveFirst(),
                    (int)stack.RemoveFirst(),
                    (int)stack.RemoveFirst(),
                    0);
            }
            // Each later curve takes four values with zero Y movement at its start and end.
            while (stack.Count >= 4)
            {
                outline.AddRelativeBezier(
                    (int)stack.RemoveFirst(),
                    0,
                    (int)stack.RemoveFirst(),
                    (int)stack.RemoveFirst(),
                    (int)stack.RemoveFirst(),
                    0);
            }
            stack.Clear();
        }

        protected void CallGlobalSubr()
        {
            // Same depth limit as CallSubr; global subroutines are looked up without the glyph
            // index.
            if (subrDepth >= MaxSubrDepth)
                throw new System.Exception("Incorrect Charstring");
            int subrNumber = (int)stack.RemoveLast();
            provider.GetGlobalSubroutine(subrNumber, this).Run(null);
        }

        protected void HorizontalVerticalCurves()
        {
            // Alternates curves that start with zero X and curves that start with zero Y, four
            // values each.
            while (stack.Count >= 4)
            {
                int last = 0;
                // When exactly five values remain, the last one becomes the extra end coordinate
                // of the final curve. For example, 9 values give one four-value curve, and then
                // the second curve takes the fifth value.
                if (stack.Count == 5)
                {
                    last = (int)(stack.RemoveLast());
                }
                outline.AddRelativeBezier(
                    0,
                    (int)(stack.RemoveFirst()),
                    (int)(stack.RemoveFirst()),
                    (int)(stack.RemoveFirst()),
                    (int)(stack.RemoveFirst()),
                    last);

                if (stack.Count >= 4)
                {
                    last = 0;
                    // Same five-value rule for the second curve of each round.
                    if (stack.Count == 5)
                    {
                        last = (int)(stack.RemoveLast());
                    }

                    outline.AddRelativeBezier(
                        (int)(stack.RemoveFirst()),
                        0,
                        (int)(stack.RemoveFirst()),
                        (int)(stack.RemoveFirst()),
                        last,
                        (int)(stack.RemoveFirst()));
                }
            }
            stack.Clear();
        }

        protected void VerticalHorizontalCurves()
        {
            // Mirror of HorizontalVerticalCurves: the first curve of each round starts with zero
            // Y, the second with zero X.
            while (stack.Count >= 4)
            {
                int last = 0;
                // Five remaining values put the extra one into this curve's x3.
                if (stack.Count == 5)
                {
                    last = (int)(stack.RemoveLast());
                }

                outline.AddRelativeBezier(
                    (int)(stack.RemoveFirst()),
                    0,
                    (int)(stack.RemoveFirst()),
                    (int)(stack.RemoveFirst()),
                    last,
                    (int)(stack.RemoveFirst()));

                if (stack.Count >= 4)
                {
                    last = 0;
                    // Five remaining values put the extra one into this curve's y3.
                    if (stack.Count == 5)
                    {
                        last = (int)(stack.RemoveLast());
                    }

                    outline.AddRelativeBezier(
                        0,
                        (int)(stack.RemoveFirst()),
                        (int)(stack.RemoveFirst()),
                        (int)(stack.RemoveFirst()),
                        (int)(stack.RemoveFirst()),
                        last);
                }
            }
            stack.Clear();
        }

        protected void ClearStack()
        {
            stack.Clear();
        }

        /// <summary>
        /// Consumes three stem pairs, adds three to stemCount, and discards anything else on the
        /// stack.
        /// </summary>
        protected void ConsumeHintXArgs() // VStem3
        {
            for (int i = 0; i < 3; i++)
            {
                int itemCount = currentPoint.X;
                itemCount = (int)stack.RemoveFirst();
                itemCount = (int)stack.RemoveFirst();
            }
            stemCount += 3;
            stack.Clear();
        }

        /// <summary>
        /// Y counterpart of ConsumeHintXArgs: three pairs are taken and the stem count grows by
        /// three.
        /// </summary>
        protected void ConsumeHintYArgs() // HStem3
        {
            for (int i = 0; i < 3; i++)
            {
                int itemCount = currentPoint.Y;
                itemCount = (int)stack.RemoveFirst();
                itemCount = (int)stack.RemoveFirst();
            }
            stemCount += 3;
            stack.Clear();
        }

        /// <summary>
        /// Pushes 1 when both top values are nonzero, otherwise 0.
        /// </summary>
        protected void And() // And
        {
            double a = stack.RemoveLast(), b = stack.RemoveLast();
            if (a != 0 && b != 0)
                stack.AddLast(1);
            else
                stack.AddLast(0);
        }

        protected void Or() // Or
        {
            // Pushes 1 when either top value is nonzero.
            double a = stack.RemoveLast(), b = stack.RemoveLast();
            if (a != 0 || b != 0)
                stack.AddLast(1);
            else
                stack.AddLast(0);
        }

        protected void Not() // Not
        {
            // Replaces the top value with 1 if it was zero, otherwise with 0.
            if (stack.RemoveLast() != 0)
            {
                stack.AddLast(0);
            }
            else
            {
                stack.AddLast(1);
            }
        }

        /// <summary>
        /// Pops five values from the bottom: a side-bearing adjustment, an x and a y offset, and
        /// two charstring codes.
        /// </summary>
        protected void SplitCurve()
        {
            int dx1 = (int)stack.RemoveFirst();
            int dx2 = (int)stack.RemoveFirst();
            int dx3 = (int)stack.RemoveFirst();
            int subr1 = (int)stack.RemoveFirst();
            int subr2 = (int)stack.RemoveFirst();

            CharStringInterpreter OtherSubPath = provider.GetCharStringByCode(subr1);

            // Draws the first component with the current side bearing undone.
            outline.MoveBy(-currentPoint.X, -currentPoint.Y);
            OtherSubPath.Run(outline);

            CharStringInterpreter OtherSubPath1 = provider.GetCharStringByCode(subr2);

            // The second component's origin is (dx2 - dx1 + currentPoint.X, dx3 + currentPoint.Y).
            // For example, with currentPoint (50,0), dx1 20, dx2 300 and dx3 100, it is placed at
            // (330, 100).
            outline.MoveTo(dx2 + currentPoint.X - dx1, dx3 + currentPoint.Y);
            OtherSubPath1.Run(outline);
        }

        /// <summary>
        /// Takes four operands: side bearing X and Y, then width X and Y.
        /// </summary>
        protected void MoveToWithWidth()
        {
            currentPoint.X = (int)stack.RemoveFirst();
            currentPoint.Y = (int)stack.RemoveFirst();

            int dy2 = (int)stack.RemoveFirst();
            SetWidth(new System.Drawing.Point(dy2, (int)stack.RemoveFirst()));

            firstOperator = false;
            if (widthOnly)
            {
                return;
            }
            outline.MoveBy(currentPoint.X, currentPoint.Y);
            stack.Clear();
        }

        protected void NoOperation2()
        {
        }

        protected void Abs() // Abs
        {
            // Replaces the top value with its absolute value.
            stack.AddLast(System.Math.Abs(stack.RemoveLast()));
        }

        protected void Add() // Add
        {
            // Adds the top two values.
            stack.AddLast(stack.RemoveLast() + stack.RemoveLast());
        }

        protected void Sub() // Sub
        {
            // Operands a b give a - b; for example, 7 3 gives 4.
            double subtrahend = stack.RemoveLast();
            stack.AddLast(stack.RemoveLast() - subtrahend);
        }

        protected void Div() // Div
        {
            // Operands a b give a / b. A zero divisor yields an infinity or NaN, not an exception,
            // since these are doubles.
            double divisor = stack.RemoveLast();
            stack.AddLast(stack.RemoveLast() / divisor);
        }

        protected void NoOperation3() // Reserved
        {
        }

        protected void Neg() // Neg
        {
            // Negates the top value.
            stack.AddLast(-stack.RemoveLast());
        }

        protected void Eq() // Eq
        {
            // Pushes 1 when the top two values are exactly equal as doubles.
            if (stack.RemoveLast() == stack.RemoveLast())
                stack.AddLast(1);
            else
                stack.AddLast(0);
        }

        protected void CallOtherSubr() // CallOtherSubr
        {
            // The subroutine number is on top, with the argument count below it; the arguments
            // themselves sit under both.
            int subNumber = (int)stack.RemoveLast();
            int ArgCount = (int)stack.RemoveLast();
            // Rejects negative numbers and counts larger than the operands left on the stack.
            if (subNumber < 0 || ArgCount > stack.Count)
                throw new System.Exception("Incorrect using of operator CALLOTHERSUBR");

            RunOtherSubr((OtherSubrId)subNumber, ArgCount);
        }

        protected void LoadTransient()
        {
            // Pops from the end of the results, so the value most recently added by RunOtherSubr
            // comes back first.
            stack.AddLast(otherSubrResults.RemoveLast());
        }

        protected void Pop() // Pop
        {
            // Discards the top value.
            stack.RemoveLast();
        }

        protected void StoreTransient() // Store
        {
            // The top value is the key and the one below it the stored value.
            double i = stack.RemoveLast();
            double v = stack.RemoveLast();
            transientValues[i] = v ;
        }

        protected void GetTransient() // Load
        {
            // An unstored key makes the dictionary indexer throw KeyNotFoundException.
            stack.AddLast(transientValues[stack.RemoveLast()]);
        }

        protected void IfElse() // IfElse
        {
            // Operands v1 v2 s1 s2: v1 is pushed when s1 <= s2, otherwise v2.
            double s2 = stack.RemoveLast();
            double s1 = stack.RemoveLast();
            double v2 = stack.RemoveLast();
            double v1 = stack.RemoveLast();

            if (s1 <= s2)
            {
                stack.AddLast(v1);
            }
            else
            {
                stack.AddLast(v2);
            }
        }

        protected void Random() // Random
        {
            // NextDouble is in [0, 1), so the pushed value lies in (0, 1] and is never zero.
            stack.AddLast(1 - (new System.Random()).NextDouble());
        }

        protected void Mul() // Mul
        {
            // Multiplies the top two values.
            stack.AddLast(stack.RemoveLast() * stack.RemoveLast());
        }

        protected void Sqrt() // Sqrt
        {
             // A negative operand yields NaN, as Math.Sqrt does.
             stack.AddLast (System.Math.Sqrt(stack.RemoveLast()));

        }

        protected void Dup() // Dup
        {
            // Pushes a copy of the top value.
            stack.AddLast(stack.Last);
        }

        protected void Exch() // Exch
        {
            // Swaps the top two values.
            double a = stack.RemoveLast(), b = stack.RemoveLast();
            stack.AddLast(a);
            stack.AddLast(b);
        }

        protected void Index() // Index
        {
            int index = (int)stack.RemoveLast();
            // A negative index is treated as 0, which duplicates the top value.
            if (index < 0) index = 0;
            if (index >= stack.Count) throw new System.Exception("Incorrect using of INDEX operation");

            // Index 0 is the top. For example, with stack [a, b, c] and index 1, b is pushed.
            stack.AddLast(stack[stack.Count - 1 - index]);
        }

        protected void Roll() // Roll
        {
            int j = (int)stack.RemoveLast();
            int n = (int)stack.RemoveLast();
            // n counts the values taking part in the roll and must fit in what remains; n = 0 does
            // nothing.
            if (n < 0 || n > stack.Count) throw new System.Exception("Incorrect using of ROLL operator");
            if (n == 0) return;

            // Brings j into 0..n-1, so -1 with n = 3 becomes 2.
            j %= n;
            if (j < 0) j += n;

            Dalronia.Collections.Deque<double> arr = new Dalronia.Collections.Deque<double>(n);
            for (int i = 0; i < n; i++)
                arr.AddLast(stack.RemoveLast());
            // Rolls the top n values upward by j. For example, [a, b, c] with n = 3 and j = 1 pops
            // c, b, a into arr, then pushes arr[0], arr[2], arr[1], giving [c, a, b].
            for (int i = 1; i <= n; i++)
                stack.AddLast(arr[((j - i) + n) % n]);
        }

        protected void SetCurrentPoint() // SetCurrentPoint
        {
            // Y is on top and X below it; the move is absolute, and the stack is cleared
            // afterwards.
            int y = (int)stack.RemoveLast();
            outline.MoveTo((int)stack.RemoveLast(), y);
            stack.Clear();
        }

        protected void HFlex() // HFlex
        {
            // Seven operands map onto the twelve-delta flex form, with the missing Y deltas filled
            // in.
            int a, b, c, d, e, f, g, h, i, j, k, l;

            a = (int)stack.RemoveFirst();
            b = 0;
            c = (int)stack.RemoveFirst();
            d = (int)stack.RemoveFirst();
            e = (int)stack.RemoveFirst();
            f = 0;
            g = (int)stack.RemoveFirst();
            h = 0;
            i = (int)stack.RemoveFirst();

            // The sixth curve point's dy mirrors the second point's dy, so the flex ends at its
            // starting height.
            j = -d;
            k = (int)stack.RemoveFirst();
            l = 0;

            // Flex depth is fixed at 50, since this operator carries none.
            int m = 50;
            outline.AddCubicBezierDelta(a, b, c, d, e, f, g, h, i, j, k, l, m);
            stack.Clear();
        }

        protected void Flex() // Flex
        {
            // Thirteen operands: six point deltas plus the flex depth, passed on unchanged.
            int a, b, c, d, e, f, g, h, i, j, k, l, m;

            a = (int)stack.RemoveFirst();
            b = (int)stack.RemoveFirst();
            c = (int)stack.RemoveFirst();
            d = (int)stack.RemoveFirst();
            e = (int)stack.RemoveFirst();
            f = (int)stack.RemoveFirst();
            g = (int)stack.RemoveFirst();
            h = (int)stack.RemoveFirst();
            i = (int)stack.RemoveFirst();
            j = (int)stack.RemoveFirst();
            k = (int)stack.RemoveFirst();
            l = (int)stack.RemoveFirst();
            m = (int)stack.RemoveFirst();

            outline.AddCubicBezierDelta(a, b, c, d, e, f, g, h, i, j, k, l, m);
            stack.Clear();
        }

        protected void HFlex1() // HFlex1
        {
            // Nine operands; the Y deltas of the flat middle points are zero.
            int a, b, c, d, e, f, g, h, i, j, k, l;

            a = (int)stack.RemoveFirst();
            b = (int)stack.RemoveFirst();
            c = (int)stack.RemoveFirst();
            d = (int)stack.RemoveFirst();
            e = (int)stack.RemoveFirst();
            f = 0;
            g = (int)stack.RemoveFirst();
            h = 0;
            i = (int)stack.RemoveFirst();
            j = (int)stack.RemoveFirst();
            k = (int)stack.RemoveFirst();
            // Chooses the last dy so the Y deltas sum to zero, returning to the starting height.
            l = (-b) - d - j;

            int m = 50;
            outline.AddCubicBezierDelta(a, b, c, d, e, f, g, h, i, j, k, l, m);
            stack.Clear();
        }

        protected void Flex1() // Flex1
        {
            int dx1 = (int)stack.RemoveFirst();
            int dy1 = (int)stack.RemoveFirst();
            int dx2 = (int)stack.RemoveFirst();
            int dy2 = (int)stack.RemoveFirst();
            int dx3 = (int)stack.RemoveFirst();
            int dy3 = (int)stack.RemoveFirst();
            int dx4 = (int)stack.RemoveFirst();
            int dy4 = (int)stack.RemoveFirst();
            int dx5 = (int)stack.RemoveFirst();
            int dy5 = (int)stack.RemoveFirst();
            // The dominant direction decides which axis the final operand belongs to.
            int sum1 = dx1 + dx2 + dx3 + dx4 + dx5;
            int sum2 = dy1 + dy2 + dy3 + dy4 + dy5;
            // For example, dx sum 100 and dy sum 10 means the last operand is dx6 and dy6 = -10,
            // so Y returns to its start; otherwise X is cancelled instead.
            if (System.Math.Abs(sum1) > System.Math.Abs(sum2))
            {
                outline.AddCubicBezierDelta(dx1, dy1, dx2, dy2, dx3, dy3, dx4, dy4, dx5, dy5, (int)stack.RemoveFirst(), -sum2, 50);
            }
            else
            {
                outline.AddCubicBezierDelta(dx1, dy1, dx2, dy2, dx3, dy3, dx4, dy4, dx5, dy5, -sum1, (int)stack.RemoveFirst(), 50);
            }
            stack.Clear();
        }

        #endregion Charstring operators and their actions

        #region Public methods and properties

        public bool IsEmpty
        {
            // True for null or zero-length data.
            get { return this.data == null || this.data.Length == 0; }
        }

        /// <summary>
        /// Produces one text line per operator: the numbers before it, each followed by a space,
        /// and then its name. Numbers after the last operator are not emitted, and nothing is
        /// executed.
        /// </summary>
        public System.Collections.Generic.List<string> Disassemble()
        {
            // Rewinds to the start, so it can be called after Run; afterwards position rests at
            // the end of the data.
            this.position = 0;
            System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            while (this.position < this.data.Length)
            {
                // Bytes below 32 other than 28 are operators; everything else, including 28,
                // starts a number that ReadNumber decodes.
                if (this.data[this.position] < 32 && this.data[this.position] != 28)
                {
                    // Multiplying by 256 keeps single-byte codes apart from escaped ones. For
                    // example, byte 5 gives 1280, and bytes 12, 3 give 3075.
                    int op = this.data[this.position] * 256;
                    if (this.data[this.position] == 12)
                    {
                        this.position++;
                        op += this.data[this.position];
                    }
                    this.position++; //operator
                    lines.Add(sb.ToString() + OperatorName(op));
                    sb.Length = 0;
                }
                else
                {
                    AppendNumber(sb, ReadNumber());
                }
            }
            return lines;
        }

        /// <summary>
        /// Runs the charstring once with the given tree receiving a node per operator, then
        /// detaches the tree so later collection calls can return the cached map.
        /// </summary>
        public System.Collections.Generic.Dictionary<System.Windows.Forms.TreeNode, System.Drawing.Point> Disassemble(System.Windows.Forms.TreeNodeCollection nodes)
        {
            this.debugNodes = nodes;
            var retVal = this.CollectCodeStrings();
            this.debugNodes = null;
            return retVal;
        }

        /// <summary>
        /// the detail info in CharString
        /// </summary>
        private System.Collections.Generic.Dictionary<System.Windows.Forms.TreeNode, System.Drawing.Point> CollectCodeStrings() //对字符串解析，得到字符串中每条命令及其所在的位置
        {
            // Resets stemCount so hint-mask sizes during this pass are computed from zero.
            stemCount = 0;
            // Once code strings exist and no tree is attached, the earlier map is returned without
            // re-running.
            if (codeStrings != null && debugNodes == null)
            {
                return nodePositions;
            }
            // The real outline is set aside and a throwaway 1x1 outline collects the segments, so
            // recording does not alter the caller's outline.
            GlyphOutline temp = outline;
            codeStartIndex = 0;
            outline = new GlyphOutline(new System.Drawing.Rectangle(0, 0, 1, 1));
            codeStrings = new System.Collections.Generic.List<string>();
            collectCodeStrings = true;

            // Restarts from the first byte, since a previous Run may have left position at the
            // end.
            this.position = 0;
            this.Run(outline);
            collectCodeStrings = false;
            outline = temp;
            return nodePositions;
        }

        /// <summary>
        /// Interprets from the current position to the end of the data; a null outline keeps the
        /// one already held, which subroutine calls rely on.
        /// </summary>
        public void Run(GlyphOutline outline)
        {
            if (outline != null)
                this.outline = outline;
            while (this.position < this.data.Length)
            {
                // Operator detection is the same as in Disassemble, but here each operator is
                // executed.
                if (this.data[this.position] < 32 && this.data[this.position] != 28)
                {
                    #region operators
                    int op = this.data[this.position] * 256;
                    if (this.data[this.position] == 12)
                    {
                        this.position++;
                        op += this.data[this.position];
                    }
                    this.position++; //operator
                    ExecuteOperator (op);
                    // In width-only mode, stops after the first operator that has decided the
                    // width.
                    if (widthOnly && !firstOperator)
                    {
                        return;
                    }
                    #endregion operators
                }
                else
                {
                    // Operands are pushed rather than printed, so the 48-value limit applies.
                    this.PushNumber(ReadNumber());
                }
            }
        }

        public System.Drawing.Point WidthPoint
        {
            get
            {
                // Runs the code only when the stored width is (0,0); the initial (-1,0) does not
                // trigger a run, and Run continues from the current position.
                if (widthPoint == new System.Drawing.Point(0, 0))
                    Run(null);
                return widthPoint;
            }
        }

        public System.Drawing.Point CurrentPoint
        {
            get
            {
                // Runs only when currentPoint is (0,0); currentPoint changes only through
                // HorizontalMoveTo and MoveToWithWidth.
                if (currentPoint == new System.Drawing.Point(0, 0))
                    Run(null);
                return currentPoint;
            }
        }

        #endregion Public methods and properties
    }
}
