namespace Dalronia.Xml
{
    /// <summary>
    /// Operator of a length expression such as "10pt + 5%" (see AttributeDefinition.ParseOperator);
    /// Add and Subtract bind weaker than Multiply2, Divide and Modulo.
    /// </summary>
    internal enum ArithmeticOperator
    {
        Add,
        Subtract,
        Multiply2,
        Divide,
        Modulo,
    }
}
