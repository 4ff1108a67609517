namespace LorroTia.EvriVia.UtilitiesStandard.Reflection
{
    using System;
    using System.Linq.Expressions;
    using System.Reflection;

    /// <summary>
    /// Property names and infos from lambda expressions, so that renames are checked by the compiler.
    /// </summary>
    public static class PropertyHelper<T>
    {
        /// <summary>
        /// The name of the last property in the expression: p => p.Style.Width gives "Width".
        /// </summary>
        public static string GetPropertyName<TProperty>(Expression<Func<T, TProperty>> expression)
        {
            return GetMember(expression).Name;
        }

        /// <summary>
        /// The name of the property in the expression: () => Name gives "Name".
        /// </summary>
        public static string GetPropertyName<TProperty>(Expression<Func<TProperty>> expression)
        {
            return GetMember(expression).Name;
        }

        public static PropertyInfo GetProperty<TProperty>(Expression<Func<TProperty>> expression)
        {
            PropertyInfo property = GetMember(expression) as PropertyInfo;
            if (property == null)
            {
                throw new ArgumentException("The expression does not name a property.", nameof(expression));
            }

            return property;
        }

        private static MemberInfo GetMember(LambdaExpression expression)
        {
            if (expression == null)
            {
                throw new ArgumentNullException(nameof(expression));
            }

            Expression body = expression.Body;
            UnaryExpression conversion = body as UnaryExpression;
            if (conversion != null && (conversion.NodeType == ExpressionType.Convert || conversion.NodeType == ExpressionType.ConvertChecked))
            {
                body = conversion.Operand;
            }

            MemberExpression member = body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression does not name a member.", nameof(expression));
            }

            return member.Member;
        }
    }
}
