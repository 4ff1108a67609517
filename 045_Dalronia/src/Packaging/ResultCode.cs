namespace Dalronia.Packaging
{
  internal enum ResultCode { Success, Warning, Error }
}
