using System.Collections.Generic;

namespace Dalronia.Publishing.Expressions.Operators
{
    /// <summary>
    /// Wrapper of constant value
    /// </summary>
    class ConstantNode : IExpressionNode
    {
        private CellValue constant;
        private EvaluationContext context;

        #region Constructors

        /// <summary>
        /// Leaf node. Result returns the stored value unchanged, Arguments is null and Count is 1.
        /// </summary>
        public ConstantNode(CellValue value, EvaluationContext context)
        {
            constant = value;
            this.context = context;
        }

        #endregion Constructors

        #region Свойства

        /// <summary>
        /// Список выражений, которые находятся внутри
        /// </summary>
        public IList<IExpressionNode> Arguments
        {
            get
            {
                // Returns null rather than an empty list, so code walking Arguments has to check
                // for null.
                return null;
            }
        }

        /// <summary>
        /// Результат вычисления выражения
        /// </summary>
        public CellValue Result
        {
            get
            {
                return constant;
            }
        }

        /// <summary>
        /// Строковое значение выражения
        /// </summary>
        public string Value
        {
            get
            {
                return constant.ToString();
            }
        }

        /// <summary>
        /// Количество элементов в выражении
        /// </summary>
        public int Count
        {
            get
            {
                return 1;
            }
        }

        #endregion Свойства
    }
}
