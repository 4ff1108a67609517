namespace Dalronia.Charting.Layout
{
  internal enum ShapeKind { None, Square, Diamond, Triangle, Circle, Star }
  internal enum Side { Right, Left, Bottom, Top, TopRight }
}
