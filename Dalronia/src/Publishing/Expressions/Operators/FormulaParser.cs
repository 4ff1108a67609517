/*
 * Parses a spreadsheet formula into a tree of expression nodes and evaluates it by reading the
 * root node's Result. EvaluateText is the entry point. ParseExpression reads one operand (an error
 * literal, number, string, parenthesised group, cell reference or function call), applies a
 * leading minus, and then climbs operator priorities, recursing for each right-hand operand. All
 * helpers share one NumberReader and advance a position passed by ref.
 */
using System;
using System.Collections.Generic;
using Dalronia.Charting.Formatting;

namespace Dalronia.Publishing.Expressions.Operators
{
    internal class FormulaParser
    {
        #region Public Static Methods

        /// <summary>
        /// Вычисляет строку.
        /// </summary>
        /// <param name="text">Выражение внутори кавычек</param>
        /// <param name="fallback">Результат работы с другими ячейками</param>
        /// <param name="layout">Документ в котором находится формула</param>
        /// <param name="format">Формат ячейки в которой записана формула.</param>
        /// <returns>Результат вычисления выражения</returns>
        public static CellValue EvaluateText(string text, string fallback, TableLayout layout, TableLayout.CellMapping format, EvaluationContext context)
        {
            // An invalid cell mapping short-circuits to the fallback text, typed as a string,
            // without any parsing.
            if (format != null && !format.IsValid)
            {
                return new CellValue(CellType.String, fallback);
            }

            var input = NumberReader.Create(text);
            int index = 0;

            // Any exception during parsing or evaluation returns the fallback string instead. This
            // covers the ArgumentException that RangeReference raises for an unknown sheet and the
            // exception raised when the parse yields null and .Result is read.
            try
            {
                // Parsing starts at priority 0 with signs allowed and with strict spacing and
                // inGroup on. Only the leading part that parses is evaluated; text after it is not
                // checked.
                var expressionStr = FormulaParser.ParseExpression(input, ref index, layout, format, context, 0, true, true, true);
                return expressionStr.Result;
            }
            catch (Exception)
            {
                return new CellValue(CellType.String, fallback);
            }
        }

        #endregion Public Static Methods

        #region Private Static Methods

        /// <summary>
        /// Returns null when SkipWhitespace reports no more input. On return, index sits just after
        /// the last operand consumed, before any operator this level did not take.
        /// </summary>
        internal static IExpressionNode ParseExpression(NumberReader input, ref int index, TableLayout layout, TableLayout.CellMapping format, EvaluationContext context, int priority, bool allowSign, bool strictSpacing, bool inGroup)
        {
            if (!input.SkipWhitespace(ref index))
            {
                return null;
            }

            int i = index;

            bool containOperaterMinusInFrontOfToken = false, containOperaterPlusInFrontOfToken = false;

            // A leading '+' is skipped and adds no node; a leading '-' is kept as a flag and
            // applied after the operand is read.
            ReadSign(input, ref i, allowSign, inGroup, ref containOperaterPlusInFrontOfToken, ref containOperaterMinusInFrontOfToken);
            IExpressionNode expression = null;

            char ch = input[i];
            switch (ch)
            {
                // '#' starts a literal that runs through the next '!'.
                case '#': // обозначение ошибки
                    {
                        if ((expression = ReadSheetName(input, ref i, context)) == null)
                        {
                            return null;
                        }

                        break;
                    }
                case '.':
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9': // число
                    {
                        if ((expression = FormulaParser.ReadNumber(input, ref i, layout, context)) == null)
                        {
                            return null;
                        }
                        break;
                    }
                case '"': // строка
                    {
                        if ((expression = ReadString(input, ref i, context)) == null)
                        {
                            return null;
                        }
                        break;
                    }
                // A group is parsed from priority 0 with relaxed spacing and must close with ')';
                // otherwise the whole operand fails with null.
                case '(': // выражение вида '2+(1+2)'
                    {
                        i++;
                        expression = ParseExpression(input, ref i, layout, format, context, 0, true, false, inGroup);
                        if (expression == null || !input.SkipWhitespace(ref i))
                        {
                            return null;
                        }

                        if (input[i++] != ')')
                        {
                            return null;
                        }

                        break;
                    }
                default:
                    {
                        string id;

                        // ReadReference moves i only when it accepts, so after a rejection
                        // ReadFunctionName tries the same text. If neither matches, expression
                        // stays null.
                        if (FormulaParser.ReadReference(input, ref i, out id)) // ссылка на ячейку
                        {
                            expression = new RangeReference(id, layout, format, context);
                        }
                        else if (FormulaParser.ReadFunctionName(input, ref i, out id)) // функция
                        {
                            expression = FormulaParser.ReadFunctionCall(input, ref i, layout, format, context, id);
                        }
                        break;
                    }
            }

            // Unary minus is built as 0 - operand, so "-A1" evaluates as 0 - A1.
            if (containOperaterMinusInFrontOfToken)
            {
                expression = new BinaryOperation(new ConstantNode(CellValue.Zero, context), BinaryOperator.Subtract, expression, context);
            }

            // An operator is taken only when its priority is above the current level, and its
            // right side is parsed at that operator's priority. For "1+2*3" the right side of + is
            // parsed at 2, which takes *3, giving 1+(2*3). For "1-2-3" the inner call stops at the
            // second - because 2 is not above 2, and the outer loop takes it, giving (1-2)-3. ^
            // groups to the left in the same way.
            while (true)
            {
                // index is saved before each operator read. When the loop breaks, the caller
                // therefore resumes at the unconsumed operator rather than after it.
                index = i;
                BinaryOperator op;
                int nextPriority;
                if (!FormulaParser.ReadOperator(input, ref i, out op, out nextPriority, strictSpacing))
                {
                    break;
                }
                if (nextPriority <= priority)
                {
                    break;
                }
                // Right operands get allowSign false, so a sign after an operator is read only
                // when inGroup is set. The calls in this parser and in RangeReference all start
                // with inGroup true and pass it down.
                IExpressionNode next = FormulaParser.ParseExpression(input, ref i, layout, format, context, nextPriority, false, strictSpacing, inGroup);
                if (next == null)
                {
                    break;
                }
                expression = new BinaryOperation(expression, op, next, context);
            }

            return expression;
        }

        #endregion Internals

        #region Works with parsing

        /// <summary>
        /// Приватный, который проверяет наличие арифметических операторов "-"и "+" впереди токена.
        /// </summary>
        /// <param name="input">Выражение</param>
        /// <param name="index">Индекс</param>
        /// <param name="allowSign">Работа с конструкцией: "число"[знак]"число"</param>
        /// <param name="inGroup">Член выражения "группа ячеек"</param>
        /// <param name="hasPlus">Содержит ли впереди токена знак "+"</param>
        /// <param name="hasMinus">Содержит ли впереди токена знак "-"</param>
        protected static void ReadSign(NumberReader input, ref int index, bool allowSign, bool inGroup, ref bool hasPlus, ref bool hasMinus)
        {
            // A sign is read only when allowSign or inGroup is set. At most one '+' or '-' is
            // consumed; a ',' or any other character leaves index unchanged.
            if (allowSign || inGroup)
            {
                switch (input[index])
                {
                    case ',':
                        break;
                    case '-':
                        index++;
                        hasMinus = true;
                        break;
                    case '+':
                    {
                            index++;
                            hasPlus = true;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Читает ошибку
        /// </summary>
        /// <param name="input">входные данные</param>
        /// <param name="index">индекс символа, который надо обработать</param>
        /// <returns>свойство</returns>
        protected static IExpressionNode ReadSheetName(NumberReader input, ref int index, EvaluationContext context)
        {
            // Appends characters from index up to and including the first '!'. So "#REF!" becomes
            // a constant holding "#REF!", and index ends just after the '!'.
            int i = index;
            string error = string.Empty;
            do
            {
                error += input[i];
            } while (input[i++] != '!');
            index = i;
            return new ConstantNode(new CellValue(error), context);
        }

        /// <summary>
        /// Читает строку
        /// </summary>
        /// <param name="input">входные данные</param>
        /// <param name="index">индекс символа, который надо обработать</param>
        /// <returns>свойство</returns>
        protected static IExpressionNode ReadString(NumberReader input, ref int index, EvaluationContext context)
        {
            int i = index;
            string value = string.Empty;

            // Everything between the opening quote and the next quote becomes the string value,
            // and index ends after the closing quote. If index is not at a quote, null is returned
            // and index does not move.
            if (input[i++] == '"')
            {
                char ch;
                while ((ch = input[i++]) != '"')
                    value += ch;

                index = i;

                return new ConstantNode(new CellValue(CellType.String, value), context);
            }

            return null;
        }

        protected static IExpressionNode ReadNumber(NumberReader input, ref int index, TableLayout layout, EvaluationContext context)
        {
            double value;
            if (input.TryParseDouble(ref index, out value))
            {
                // layout.HasRightRule decides whether the number is typed Literal or Number.
                return new ConstantNode(new CellValue(layout.HasRightRule ? CellType.Literal : CellType.Number, value), context);
            }
            return null;
        }

        /// <summary>
        /// Считывает арифметические и логические операторы в выражении
        /// </summary>
        /// <param name="op">операция</param>
        /// <param name="priority">приоритет</param>
        /// <returns>успешность считывание</returns>
        protected static bool ReadOperator(NumberReader input, ref int index, out BinaryOperator op, out int priority, bool strictSpacing)
        {
            // With strictSpacing, whitespace just before '+' or '-' stops them from being
            // operators. So at top level "1 -2" evaluates to 1, while inside parentheses, where
            // strictSpacing is false, "(1 -2)" evaluates to -1.
            bool spaceBefore = strictSpacing && Char.IsWhiteSpace(input[index]);
            input.SkipWhitespace(ref index);
            // Comparisons share priority 1; '+', '-' and '&' have priority 2; '*' and '/' have 3;
            // '^' has 4. A higher number binds tighter.
            switch (input[index])
            {
                case '=':
                    op = BinaryOperator.Equal;
                    index++;
                    priority = 1;
                    return true;
                case '>':
                    if (input.StartsWith("=", index + 1))
                    {
                        op = BinaryOperator.GreaterOrEqual;
                        index += 2;
                    }
                    else
                    {
                        op = BinaryOperator.Greater;
                        index++;
                    }
                    priority = 1;
                    return true;
                case '<':
                    if (input.StartsWith("=", index + 1))
                    {
                        op = BinaryOperator.LessOrEqual;
                        index += 2;
                    }
                    else if (input.StartsWith(">", index + 1))
                    {
                        op = BinaryOperator.NotEqual;
                        index += 2;
                    }
                    else
                    {
                        op = BinaryOperator.Less;
                        index++;
                    }
                    priority = 1;
                    return true;
                case '+':
                    if (!spaceBefore)
                    {
                        op = BinaryOperator.Add;
                        priority = 2;
                        index++;
                        return true;
                    }
                    break;
                case '-':
                    if (!spaceBefore)
                    {
                        op = BinaryOperator.Subtract;
                        priority = 2;
                        index++;
                        return true;
                    }
                    break;
                case '*':
                    op = BinaryOperator.Multiply;
                    priority = 3;
                    index++;
                    return true;
                case '/':
                    op = BinaryOperator.Divide;
                    priority = 3;
                    index++;
                    return true;
                case '^':
                    op = BinaryOperator.Pow;
                    priority = 4;
                    index++;
                    return true;
                case '&':
                    op = BinaryOperator.Concat;
                    priority = 2;
                    index++;
                    return true;
            }
            // On failure, op and priority only receive values to satisfy the out parameters;
            // callers stop at the false return.
            op = BinaryOperator.Subtract;
            priority = 0;
            return false;
        }

        /// <summary>
        /// Определяет, содержит ли строчное представление ссылку на ячейку и возвращает её.
        /// </summary>
        /// <param name="input">Входные данные</param>
        /// <param name="index">Индекс символа, который надо обработать</param>
        /// <param name="reference">Строковое представление ссылки на ячейку</param>
        /// <returns>Если запись ссылки - true, иначе - false</returns>
        protected static bool ReadReference(NumberReader input, ref int index, out string reference)
        {
            int i = index;
            string sheet = String.Empty;
            string str = String.Empty;
            char ch;

            // An optional quoted sheet name is copied with its quotes, plus the one character
            // after the closing quote.
            if (input[i] == '\'')
            {
                sheet += input[i++];
                do
                {
                    ch = input[i++];
                    sheet += ch;
                }
                while (ch != '\'');
                sheet += input[i++];
            }

            // Gathers letters, digits, ':', '$' and '!'. The loop ends one past the first other
            // character, which is why index is later set to i - 1.
            while (true)
            {
                ch = input[i++];
                if (!Char.IsLetter(ch) && !Char.IsNumber(ch) && ch != ':' && ch != '$' && ch != '!')
                    break;
                str += ch;
            }

            // The read is rejected when fewer than two characters were gathered, when the stop
            // character is '(' (a function name), or when the first character is neither a letter
            // nor '$'. For example, "A1+2" gives "A1" with index at '+', and "SUM(" is rejected.
            bool rejected = false;
            // если это функция, то ее не учитываем
            if (str.Length < 2 || ch == '(')
                rejected = true;

            // первый символ всегда буква
            if (!rejected && !Char.IsLetter(str[0]) && str[0] != '$')
                rejected = true;

            if (rejected)
            {
                reference = String.Empty;
                return false;
            }

            // For "'Q 1'!B2:C3" the result is the whole text "'Q 1'!B2:C3", which RangeReference
            // later splits at the last '!'.
            reference = sheet + str;

            index = i - 1;
            return true;
        }

        /// <summary>
        /// Определяет, содержит ли строчное представление объявление функции и возвращает её.
        /// </summary>
        /// <param name="input">Входные данные</param>
        /// <param name="index">Индекс символа, который надо обработать</param>
        /// <param name="name">Имя функции</param>
        /// <returns>Если объявление функции - true, иначе - false</returns>
        protected static bool ReadFunctionName(NumberReader input, ref int index, out string name)
        {
            int i = index;
            string text = String.Empty;
            char ch;

            while (true)
            {
                ch = input[i++];
                if (!Char.IsLetter(ch) && !Char.IsNumber(ch))
                    break;
                text += ch;
            }

            // The name is accepted only when a run of letters or digits that starts with a letter
            // is followed directly by '('. index is left on the '(' for ReadFunctionCall.
            if (ch == '(' && text.Length > 0 && Char.IsLetter(text[0]))
            {
                name = text;
                index = i - 1;
                return true;
            }

            name = String.Empty;
            return false;
        }

        /// <summary>
        /// Функция, которая обрабатывает взов функции, получает всях её параметров
        /// </summary>
        /// <param name="input">входные данные</param>
        /// <param name="index">индекс символа, который надо обработать</param>
        /// <param name="layout">документ, в котором находится функция</param>
        /// <param name="format">формат ячейки, в которой находится функция</param>
        /// <param name="name">название функции</param>
        /// <returns>свойство</returns>
        protected static IExpressionNode ReadFunctionCall(NumberReader input, ref int index, TableLayout layout, TableLayout.CellMapping format, EvaluationContext context, string name)
        {
            if (!input.SkipWhitespace(ref index))
            {
                return null;
            }

            List<IExpressionNode> list = new List<IExpressionNode>();
            input.SkipWhitespace(ref index);
            // Each argument is a full expression at priority 0, with signs allowed and relaxed
            // spacing.
            if (input[index] == '(')
            {
                index++;
                IExpressionNode expression;
                while (input.SkipWhitespace(ref index) && (expression = ParseExpression(input, ref index, layout, format, context, 0, true, false, true)) != null)
                {
                    list.Add(expression);
                    if (!input.TryExpectChar(',', ref index))
                        break;

                    // After a successful comma, each further comma adds an Empty placeholder, and
                    // a comma directly before ')' adds a trailing one. So "F(1,,2)" yields [1,
                    // Empty, 2] and "F(1,)" yields [1, Empty]. "F()" yields no arguments, because
                    // the first ParseExpression returns null at ')'.
                    while (input.TryExpectChar(',', ref index))
                    {
                        list.Add(new ConstantNode(new CellValue(CellType.Empty, 0), context));
                    }
                    if (input[index] == ')')
                    {
                        list.Add(new ConstantNode(new CellValue(CellType.Empty, 0), context));
                    }
                }

                // Without a closing ')' the call returns null. On success, index moves past the
                // ')' and the argument list and layout.HasRightRule go to FunctionCall.
                if (input.SkipWhitespace(ref index) && input[index] == ')')
                {
                    index++;
                    return new FunctionCall(list, name, layout.HasRightRule, context);
                }
            }

            return null;
        }
        #endregion Works with parsing
    }
}
