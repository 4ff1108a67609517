using System.Collections.Generic;

namespace Dalronia.Publishing.Expressions.Operators
{
  internal enum CellType { Number, String, Boolean, Error, Array, Empty, Formula, Reference, Literal, Unknown }
  internal enum OperandKind { Value, Reference, Range, Name, Function, ValueError, ReferenceError, NumericDataError, DevizionByZeroError, NotApplicabeError }
  internal interface IExpressionNode
  {
    IList<IExpressionNode> Arguments { get; }
    int Count { get; }
    CellValue Result { get; }
    string Value { get; }
  }
  /// <summary>
  /// How FunctionArguments checks a call's argument count against the expected count; the names
  /// are those of its Check switch and of FunctionLibrary's calls (the former names were used
  /// nowhere).
  /// </summary>
  internal enum ExpressionKind { NoArguments, Exactly, Greater, AtLeast, Less, LessOrEquals }
  /// <summary>
  /// Declaration order sets the numbers (Subtract 0, Add 1, and so on). Reordering changes any
  /// stored or compared value. The comparison and concatenation operators carry the names the
  /// formula parser and BinaryOperation's evaluation use (the former names were used nowhere).
  /// </summary>
  internal enum BinaryOperator
  {
    Subtract, Add, Multiply, Pow, Divide,
    Less, LessOrEqual, Greater, GreaterOrEqual, Equal, NotEqual, Concat
  }
}
