namespace Dalronia.Charting.Layout
{
  /// <summary>
  /// Trendline types in the order of the chart format's keywords (exp, linear, log, movingAvg,
  /// poly, power), under the names the trendline reader and renderer use (the former names were
  /// used nowhere).
  /// </summary>
  internal enum ShapeKind { Exponential, Linear, Logarithmic, MovingAverage, Polynomial, Power }
  internal enum Side { Right, Left, Bottom, Top, TopRight }
}
