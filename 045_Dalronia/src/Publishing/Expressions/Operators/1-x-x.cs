using System.Collections.Generic;

namespace Dalronia.Publishing.Expressions.Operators
{
  internal enum CellType { Number, String, Boolean, Error, Array, Empty, Formula, Reference, Literal }
  internal enum OperandKind { Value, Reference, Range, Name, Function, ValueError, ReferenceError, NumericDataError, DevizionByZeroError, NotApplicabeError }
  internal interface IExpressionNode
  {
    IList<IExpressionNode> Arguments { get; }
    int Count { get; }
    CellValue Result { get; }
    string Value { get; }
  }
  internal enum ExpressionKind { Constant, Reference, Name, Function, Unary, Array }
  /// <summary>
  /// Declaration order sets the numbers (Subtract 0, Add 1, and so on). Reordering changes any
  /// stored or compared value.
  /// </summary>
  internal enum BinaryOperator
  {
    Subtract, Add, Multiply, Pow, Divide, Unary,
    Constant, Function, Reference, Name, Number, Text
  }
}
