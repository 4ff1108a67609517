// Stand-in for the mXparser math library (MathParser.org-mXparser), which no package registry here
// serves. It offers the one call the provision test support makes: new Expression(text).calculate()
// with numbers, + - * /, unary signs and parentheses.
using System;
using System.Globalization;

namespace org.mariuszgromada.math.mxparser
{
    /// <summary>
    /// An arithmetic expression; <see cref="calculate"/> gives its value, or NaN when the text is
    /// not a valid expression.
    /// </summary>
    public class Expression
    {
        private readonly string text;
        private int position;

        public Expression(string expressionString)
        {
            this.text = expressionString ?? string.Empty;
        }

        public double calculate()
        {
            this.position = 0;
            try
            {
                double value = this.ParseSum();
                this.SkipSpaces();
                return this.position == this.text.Length ? value : double.NaN;
            }
            catch (FormatException)
            {
                return double.NaN;
            }
        }

        private double ParseSum()
        {
            double value = this.ParseProduct();
            while (this.TryTake('+', '-', out char op))
            {
                double right = this.ParseProduct();
                value = op == '+' ? value + right : value - right;
            }

            return value;
        }

        private double ParseProduct()
        {
            double value = this.ParseFactor();
            while (this.TryTake('*', '/', out char op))
            {
                double right = this.ParseFactor();
                value = op == '*' ? value * right : value / right;
            }

            return value;
        }

        private double ParseFactor()
        {
            if (this.TryTake('+', '-', out char sign))
            {
                double operand = this.ParseFactor();
                return sign == '-' ? -operand : operand;
            }

            if (this.TryTake('(', '(', out _))
            {
                double value = this.ParseSum();
                if (!this.TryTake(')', ')', out _))
                {
                    throw new FormatException();
                }

                return value;
            }

            this.SkipSpaces();
            int start = this.position;
            while (this.position < this.text.Length && (char.IsDigit(this.text[this.position]) || this.text[this.position] == '.'))
            {
                this.position++;
            }

            return double.Parse(this.text.Substring(start, this.position - start), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
        }

        private bool TryTake(char first, char second, out char taken)
        {
            this.SkipSpaces();
            taken = this.position < this.text.Length ? this.text[this.position] : '\0';
            if (taken == first || taken == second)
            {
                this.position++;
                return true;
            }

            return false;
        }

        private void SkipSpaces()
        {
            while (this.position < this.text.Length && char.IsWhiteSpace(this.text[this.position]))
            {
                this.position++;
            }
        }
    }
}
